using System.Windows.Media;
using System.Windows.Shapes;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// The line or area of one line series. ScreenData holds its points on the canvas: for an
	/// Area2D line they end with the two baseline points, and for an Area2DStack line they form
	/// the closed outline of the band.
	/// </summary>
	public class Line : ChartElement
	{
		public int SeriesOrdinal { get; set; }

		/// <summary>
		/// The data values of the line's points.
		/// </summary>
		public PointCollection LineData { get; set; }

		/// <summary>
		/// The canvas positions of the line's points.
		/// </summary>
		public PointCollection ScreenData { get; set; }

		public LineType LineType { get; set; }

		public DoubleCollection LineStrokeDashArray
		{
			get { return StrokeDashArray; }
			set { StrokeDashArray = value; }
		}

		public PenLineCap LineStrokeDashCap
		{
			get { return StrokeDashCap; }
			set { StrokeDashCap = value; }
		}

		public double LineStrokeDashOffset
		{
			get { return StrokeDashOffset; }
			set { StrokeDashOffset = value; }
		}

		public PenLineCap LineStrokeEndLineCap
		{
			get { return StrokeEndLineCap; }
			set { StrokeEndLineCap = value; }
		}

		public PenLineJoin LineStrokeLineJoin
		{
			get { return StrokeLineJoin; }
			set { StrokeLineJoin = value; }
		}

		public double LineStrokeMiterLimit
		{
			get { return StrokeMiterLimit; }
			set { StrokeMiterLimit = value; }
		}

		public PenLineCap LineStrokeStartLineCap
		{
			get { return StrokeStartLineCap; }
			set { StrokeStartLineCap = value; }
		}

		/// <summary>
		/// A plain line is an unfilled polyline through the points; the area types are polygons
		/// filled with Fill.
		/// </summary>
		public override Shape CreateShape()
		{
			Shape shape;
			if (LineType == LineType.Line)
			{
				Polyline polyline = new Polyline();
				polyline.Points = ScreenData;
				shape = polyline;
			}
			else
			{
				Polygon polygon = new Polygon();
				polygon.Points = ScreenData;
				polygon.Fill = Fill;
				shape = polygon;
			}
			ApplyStroke(shape);
			return shape;
		}
	}
}
