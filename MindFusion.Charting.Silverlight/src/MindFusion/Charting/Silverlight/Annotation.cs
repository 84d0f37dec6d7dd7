using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Marks a value on one bar of a bar series: Index picks the bar and Value the position on
	/// the value axis, in data units. Every change raises AnnotationChanged, which the owning
	/// series turns into a refresh.
	/// </summary>
	public class Annotation
	{
		public event EventHandler AnnotationChanged;

		private int index;
		private double axisValue;
		private AnnotationType annotationType = AnnotationType.Point;
		private Brush fill = new SolidColorBrush(Colors.Black);
		private Brush stroke = new SolidColorBrush(Colors.Black);
		private double strokeThickness = 1;
		private double size = 6;
		private string label = string.Empty;

		public int Index
		{
			get { return index; }
			set { Set(ref index, value); }
		}

		public double Value
		{
			get { return axisValue; }
			set { Set(ref axisValue, value); }
		}

		public AnnotationType AnnotationType
		{
			get { return annotationType; }
			set { Set(ref annotationType, value); }
		}

		public Brush Fill
		{
			get { return fill; }
			set { Set(ref fill, value); }
		}

		public Brush Stroke
		{
			get { return stroke; }
			set { Set(ref stroke, value); }
		}

		public double StrokeThickness
		{
			get { return strokeThickness; }
			set { Set(ref strokeThickness, value); }
		}

		/// <summary>
		/// The diameter of a Point annotation.
		/// </summary>
		public double Size
		{
			get { return size; }
			set { Set(ref size, value); }
		}

		/// <summary>
		/// The text drawn beside the annotation; empty draws none.
		/// </summary>
		public string Label
		{
			get { return label; }
			set { Set(ref label, value ?? string.Empty); }
		}

		private void Set<T>(ref T field, T newValue)
		{
			if (EqualityComparer<T>.Default.Equals(field, newValue))
				return;
			field = newValue;
			EventHandler handler = AnnotationChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
