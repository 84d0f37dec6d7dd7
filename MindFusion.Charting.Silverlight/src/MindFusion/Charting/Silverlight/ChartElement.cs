using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// A drawable part of a chart (a line, a bar, a scatter marker or a pie piece) that builds its
	/// own shape from the brushes and stroke settings the chart gives it.
	/// </summary>
	public abstract class ChartElement
	{
		/// <summary>
		/// The backing fields of Fill, Stroke and StrokeThickness; the pie chart sets them
		/// directly.
		/// </summary>
		internal Brush brush;
		internal Brush sectionBrush;
		internal double strokeThickness = 1;

		protected ChartElement()
		{
			StrokeDashArray = new DoubleCollection();
			StrokeMiterLimit = 10;
		}

		/// <summary>
		/// Builds a new shape for this element.
		/// </summary>
		public abstract Shape CreateShape();

		public Brush Fill
		{
			get { return brush; }
			set { brush = value; }
		}

		public Brush Stroke
		{
			get { return sectionBrush; }
			set { sectionBrush = value; }
		}

		public double StrokeThickness
		{
			get { return strokeThickness; }
			set { strokeThickness = value; }
		}

		public Effect Effect { get; set; }

		/// <summary>
		/// The shape that CreateShape built last.
		/// </summary>
		public Shape Shape { get; set; }

		public DoubleCollection StrokeDashArray { get; set; }

		public PenLineCap StrokeDashCap { get; set; }

		public double StrokeDashOffset { get; set; }

		public PenLineCap StrokeEndLineCap { get; set; }

		public PenLineCap StrokeStartLineCap { get; set; }

		public PenLineJoin StrokeLineJoin { get; set; }

		public double StrokeMiterLimit { get; set; }

		/// <summary>
		/// Gives the shape this element's stroke, with its own copy of the dash pattern, since a
		/// DoubleCollection can belong to only one element.
		/// </summary>
		internal void ApplyStroke(Shape shape)
		{
			shape.Stroke = Stroke;
			shape.StrokeThickness = StrokeThickness;
			if (StrokeDashArray != null && StrokeDashArray.Count > 0)
				shape.StrokeDashArray = ChartUtilities.CopyDoubleCollection(StrokeDashArray);
			shape.StrokeDashCap = StrokeDashCap;
			shape.StrokeDashOffset = StrokeDashOffset;
			shape.StrokeEndLineCap = StrokeEndLineCap;
			shape.StrokeStartLineCap = StrokeStartLineCap;
			shape.StrokeLineJoin = StrokeLineJoin;
			shape.StrokeMiterLimit = StrokeMiterLimit;
			shape.Effect = Effect;
			shape.Tag = this;
			Shape = shape;
		}
	}
}
