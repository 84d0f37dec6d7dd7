/*
 * Makes a content control report a scaled version of its content's desired size during layout.
 * MeasureOverride measures the content, multiplies each axis by its factor, and clamps the result
 * to the available space. When a UseMin flag is set, only the part above MinWidth or MinHeight is
 * scaled. The defaults leave the size unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation;

namespace MindFusion.DataViews.Silverlight
{
	internal class Sizer : ContentControl
	{
		public Sizer()
		{
		}

		/// <summary>
		/// A default of 1.0 means no scaling.
		/// </summary>
		public static readonly DependencyProperty WidthMultiplyProperty =
			DependencyProperty.Register("WidthMultiply", typeof(double), typeof(Sizer), new PropertyMetadata(1.0));

		public static readonly DependencyProperty UseMinWidthProperty =
			DependencyProperty.Register("UseMinWidth", typeof(bool), typeof(Sizer), new PropertyMetadata(false));

		public static readonly DependencyProperty HeightMultiplyProperty =
			DependencyProperty.Register("HeightMultiply", typeof(double), typeof(Sizer), new PropertyMetadata(1.0));

		public static readonly DependencyProperty UseMinHeightProperty =
			DependencyProperty.Register("UseMinHeight", typeof(bool), typeof(Sizer), new PropertyMetadata(false));

		protected override Size MeasureOverride(Size constraint)
		{
			Size desiredSize = base.MeasureOverride(constraint);

			double width;
			// For example, with a desired width of 300, MinWidth 100 and factor 0.5, this gives
			// 200 rather than 150.
			if (UseMinWidth)
				width = (desiredSize.Width - MinWidth) * WidthMultiply + MinWidth;
			else
				width = desiredSize.Width * WidthMultiply;

			double height;
			if (UseMinHeight)
				height = (desiredSize.Height - MinHeight) * HeightMultiply + MinHeight;
			else
				height = desiredSize.Height * HeightMultiply;

			// A factor above 1 could exceed the offered space. An infinite constraint never
			// clamps.
			if (width > constraint.Width)
				width = constraint.Width;

			if (height > constraint.Height)
				height = constraint.Height;

			return new Size(width, height);
		}

		public double WidthMultiply
		{
			get { return (double)GetValue(WidthMultiplyProperty); }
			set { SetValue(WidthMultiplyProperty, value); }
		}

		public bool UseMinWidth
		{
			get { return (bool)GetValue(UseMinWidthProperty); }
			set { SetValue(UseMinWidthProperty, value); }
		}

		public double HeightMultiply
		{
			get { return (double)GetValue(HeightMultiplyProperty); }
			set { SetValue(HeightMultiplyProperty, value); }
		}

		public bool UseMinHeight
		{
			get { return (bool)GetValue(UseMinHeightProperty); }
			set { SetValue(UseMinHeightProperty, value); }
		}
	}
}
