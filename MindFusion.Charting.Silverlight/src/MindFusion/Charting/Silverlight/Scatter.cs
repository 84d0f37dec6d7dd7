using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Specifies how the chart displays its data in a scatter series.
	/// </summary>
	/// <seealso cref="MindFusion.Charting.Silverlight.DataSeries.ScatterType"/>
	/// <seealso cref="MindFusion.Charting.Silverlight.Scatter.ScatterType"/>
	public enum ScatterType
	{
		/// <summary>
		/// Specifies that a circle is drawn at each data point of the series.
		/// </summary>
		Circle = 1,

		/// <summary>
		/// Specifies that a cross is drawn at each data point of the series.
		/// </summary>
		Cross = 2,

		/// <summary>
		/// Specifies that a diamond shape is drawn at each data point of the series.
		/// </summary>
		Diamond = 3,

		/// <summary>
		/// Specifies that no scatter graphics are drawn for the series elements.
		/// </summary>
		None = 5,

        /// <summary>
        /// Specifies that inverted triangles are created for each series data item.
        /// </summary>
        InvertedTriangle = 4,

		/// <summary>
		/// Specifies that a square is drawn at each data point of the series.
		/// </summary>
		Square = 6,

		/// <summary>
		/// Specifies that a five-pointed star is drawn at each data point of the series.
		/// </summary>
		Star = 7,

        /// <summary>
        /// Specifies that horizontal scatter sticks are drawn for each series data item.
        /// </summary>
        HorStick = 8,

        /// <summary>
        /// Specifies that a triangle is drawn at each data point of the series.
        /// </summary>
        Triangle = 9,

        /// <summary>
        /// Specifies that a plus sign is drawn for each X point of the series.
        /// </summary>
        Plus = 10,

        /// <summary>
        /// Specifies that vertical scatter sticks are drawn for each series data item.
        /// </summary>
        VertStick = 11
	}

	/// <summary>
	/// Represents a single scatter in a series. 
	/// </summary>
	/// <remarks>
	/// Scatter graphics are the visual elements that mark each data point in a scatter chart.
	/// </remarks>
	/// <seealso cref="MindFusion.Charting.Silverlight.DataSeries.ScatterType"/>
	/// <seealso cref="MindFusion.Charting.Silverlight.ScatterType"/>
	public class Scatter : ChartElement, IShapeProvider
	{
		/// <summary>
		/// Set only from inside the assembly; the public getters below expose these as read-only
		/// values.
		/// </summary>
		internal ScatterType ShapeKind;
		internal Point CenterPoint;
		internal double SymbolSize;
		/// <summary>
		/// Both indexes stay -1 until the owning chart assigns a real position, so -1 means the
		/// scatter is not yet placed in a series.
		/// </summary>
		internal int PointIndex, SeriesOrdinal;

		/// <summary>
		/// Gets the center point of the scatter.
		/// </summary>
		public Point Center
		{
			get { return CenterPoint; }
		}

		/// <summary>
		/// Gets the size of the scatter.
		/// </summary>
		public double ScatterSize
		{
			get { return SymbolSize; }
		}

		/// <summary>
		/// Gets the type of the scatter.
		/// </summary>
		public ScatterType ScatterType
		{
			get { return ShapeKind; }
		}

		/// <summary>
		/// Gets the index of the scatter in its data series.
		/// </summary>
		public int ScatterIndex
		{
			get { return PointIndex; }
		}

		/// <summary>
		/// Gets the index of the scatter's series in the series collection in the ScatterChart object that owns this scatter.
		/// </summary>
		public int SeriesIndex
		{
			get { return SeriesOrdinal; }
		}

		/// <summary>
		/// Initializes a new instance of the Scatter class.
		/// </summary>
		public Scatter()
		{
			// With None and size 0, CreateShape returns an empty default ellipse until the chart
			// fills these fields in.
			this.ShapeKind = ScatterType.None;
			this.CenterPoint = new Point(0, 0);
			this.SymbolSize = 0;
			this.PointIndex = -1;
			this.SeriesOrdinal = -1;
		}

		/// <summary>
		/// Creates a UI object that represents the scatter.
		/// </summary>
		/// <returns>Shape object corresponding to the type of the scatter.</returns>
		public override Shape CreateShape()
		{
			// Every shape is built around (0,0), so the caller must position the shape at
			// CenterPoint; the geometry itself holds no location.
			Point origin = new Point(0, 0);
			// Fallback for None and any value outside the switch: an ellipse with no width or
			// height, which still gets fill, stroke and Tag below.
			Shape shape = new Ellipse();

			switch (ScatterType)
			{
				case ScatterType.Circle:
					Ellipse ellipse = new Ellipse();
					ellipse.Width = ScatterSize;
					ellipse.Height = ScatterSize;
					TranslateTransform t = new TranslateTransform();
					// An Ellipse is laid out from its top-left corner, so shifting by half the
					// size centers it on the origin like the other shapes; with size 10 it spans
					// -5 to 5.
					t.X = -ScatterSize / 2;
					t.Y = -ScatterSize / 2;
					ellipse.RenderTransform = t;
					shape = ellipse;
					break;
				case ScatterType.Cross:
					// At 45 degrees sin equals cos, so l is both the x and y offset of an arm end
					// lying on a circle of radius ScatterSize/2; size 10 gives l ≈ 3.54.
					double angle = 45 * System.Math.PI / 180;
					double l = System.Math.Sin(angle) * ScatterSize / 2;

					Path path = new Path();

					PathGeometry pathGeometry = new PathGeometry();
					PathFigureCollection pathFigureCollection = new PathFigureCollection();

					PathFigure pathFigure1 = new PathFigure();
					PathSegmentCollection pathSegmentCollection1 = new PathSegmentCollection();
					pathFigure1.StartPoint = new Point(origin.X + l, origin.Y - l);
					LineSegment lineSegment = new LineSegment();
					lineSegment.Point = new Point(origin.X - l, origin.Y + l);
					pathSegmentCollection1.Add(lineSegment);
					// Open, unfilled figures keep each arm a bare stroked line, so Fill has no
					// visible effect on a cross.
					pathFigure1.IsClosed = false;
					pathFigure1.IsFilled = false;
					pathFigure1.Segments = pathSegmentCollection1;
					pathFigureCollection.Add(pathFigure1);

					PathFigure pathFigure2 = new PathFigure();
					PathSegmentCollection pathSegmentCollection2 = new PathSegmentCollection();
					pathFigure2.StartPoint = new Point(origin.X - l, origin.Y - l);
					LineSegment lineSegment1 = new LineSegment();
					lineSegment1.Point = new Point(origin.X + l, origin.Y + l);
					pathSegmentCollection2.Add(lineSegment1);
					pathFigure2.IsClosed = false;
					pathFigure2.IsFilled = false;
					pathFigure2.Segments = pathSegmentCollection2;
					pathFigureCollection.Add(pathFigure2);

					pathGeometry.Figures = pathFigureCollection;

					path.Data = pathGeometry;

					shape = path;
					break;
				case ScatterType.Diamond:
					// Vertices run top, right, bottom, left at half the size from the origin, so
					// the diamond's width and height both equal ScatterSize.
					Polygon polygon = new Polygon();
					PointCollection pointCollection = new PointCollection();
					pointCollection.Add(new Point(origin.X, origin.Y - ScatterSize / 2));
					pointCollection.Add(new Point(origin.X + ScatterSize / 2, origin.Y));
					pointCollection.Add(new Point(origin.X, origin.Y + ScatterSize / 2));
					pointCollection.Add(new Point(origin.X - ScatterSize / 2, origin.Y));
					polygon.Points = pointCollection;

					shape = polygon;
					break;
				case ScatterType.InvertedTriangle:
					Polygon triangle = new Polygon();
					PointCollection pointCollection1 = new PointCollection();
					// The flat edge is at the top (negative y is up on screen) and the point is at
					// the bottom.
					pointCollection1.Add(new Point(origin.X - ScatterSize / 2, origin.Y - ScatterSize / 2));
					pointCollection1.Add(new Point(origin.X + ScatterSize / 2, origin.Y - ScatterSize / 2));
					pointCollection1.Add(new Point(origin.X, origin.Y + ScatterSize / 2));
					triangle.Points = pointCollection1;

					shape = triangle;
					break;
				case ScatterType.Plus:
					Path lpath = new Path();

					PathGeometry lpathGeometry = new PathGeometry();
					PathFigureCollection lpathFigureCollection = new PathFigureCollection();

					PathFigure lpathFigure1 = new PathFigure();
					PathSegmentCollection lpathSegmentCollection1 = new PathSegmentCollection();
					// Arms are axis-aligned and span the full ScatterSize, unlike the cross whose
					// arm ends lie on the circle of radius ScatterSize/2.
					lpathFigure1.StartPoint = new Point(origin.X, origin.Y - ScatterSize / 2);
					LineSegment llineSegment = new LineSegment();
					llineSegment.Point = new Point(origin.X, origin.Y + ScatterSize / 2);
					lpathSegmentCollection1.Add(llineSegment);
					lpathFigure1.IsClosed = false;
					lpathFigure1.IsFilled = false;
					lpathFigure1.Segments = lpathSegmentCollection1;
					lpathFigureCollection.Add(lpathFigure1);

					PathFigure lpathFigure2 = new PathFigure();
					PathSegmentCollection lpathSegmentCollection2 = new PathSegmentCollection();
					lpathFigure2.StartPoint = new Point(origin.X - ScatterSize / 2, origin.Y);
					LineSegment llineSegment1 = new LineSegment();
					llineSegment1.Point = new Point(origin.X + ScatterSize / 2, origin.Y);
					lpathSegmentCollection2.Add(llineSegment1);
					lpathFigure2.IsClosed = false;
					lpathFigure2.IsFilled = false;
					lpathFigure2.Segments = lpathSegmentCollection2;
					lpathFigureCollection.Add(lpathFigure2);

					lpathGeometry.Figures = lpathFigureCollection;

					lpath.Data = lpathGeometry;

					shape = lpath;
					break;
				// Sticks start at the origin and run one full ScatterSize in one direction rather
				// than being centered on it.
				case ScatterType.HorStick:
					System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
					line.X1 = origin.X;
					// Shifting by half the stroke thickness centers the line's thickness on the
					// origin row; StrokeThickness is read here before it is copied to the shape
					// below.
					line.Y1 = origin.Y - this.StrokeThickness / 2;
					line.X2 = origin.X + ScatterSize;
					line.Y2 = origin.Y - this.StrokeThickness / 2;
					shape = line;
					break;
				case ScatterType.VertStick:
					System.Windows.Shapes.Line line1 = new System.Windows.Shapes.Line();
					// The same half-thickness shift as the horizontal stick, applied on the x
					// axis.
					line1.X1 = origin.X - this.StrokeThickness / 2;
					line1.Y1 = origin.Y;
					line1.X2 = origin.X - this.StrokeThickness / 2;
					line1.Y2 = origin.Y + ScatterSize;
					shape = line1;
					break;
				case ScatterType.Square:
					Polygon squarePolygon = new Polygon();
					PointCollection squarePoints = new PointCollection();
					squarePoints.Add(new Point(origin.X - ScatterSize / 2, origin.Y - ScatterSize / 2));
					squarePoints.Add(new Point(origin.X + ScatterSize / 2, origin.Y - ScatterSize / 2));
					squarePoints.Add(new Point(origin.X + ScatterSize / 2, origin.Y + ScatterSize / 2));
					squarePoints.Add(new Point(origin.X - ScatterSize / 2, origin.Y + ScatterSize / 2));
					squarePolygon.Points = squarePoints;

					shape = squarePolygon;
					break;
				// The star is the plus figure with the diagonal cross laid over it: four open
				// lines through the origin, so it has eight points, not five.
				case ScatterType.Star:
					Path starPath = new Path();

					PathGeometry starPathGeometry = new PathGeometry();
					PathFigureCollection starPathFigureCollection = new PathFigureCollection();

					PathFigure starPathFigure1 = new PathFigure();
					PathSegmentCollection starPathSegmentCollection1 = new PathSegmentCollection();
					starPathFigure1.StartPoint = new Point(origin.X, origin.Y - ScatterSize / 2);
					LineSegment starLineSegment = new LineSegment();
					starLineSegment.Point = new Point(origin.X, origin.Y + ScatterSize / 2);
					starPathSegmentCollection1.Add(starLineSegment);
					starPathFigure1.IsClosed = false;
					starPathFigure1.IsFilled = false;
					starPathFigure1.Segments = starPathSegmentCollection1;
					starPathFigureCollection.Add(starPathFigure1);

					PathFigure starPathFigure3 = new PathFigure();
					PathSegmentCollection starPathSegmentCollection3 = new PathSegmentCollection();
					starPathFigure3.StartPoint = new Point(origin.X - ScatterSize / 2, origin.Y);
					LineSegment starLineSegment2 = new LineSegment();
					starLineSegment2.Point = new Point(origin.X + ScatterSize / 2, origin.Y);
					starPathSegmentCollection3.Add(starLineSegment2);
					starPathFigure3.IsClosed = false;
					starPathFigure3.IsFilled = false;
					starPathFigure3.Segments = starPathSegmentCollection3;
					starPathFigureCollection.Add(starPathFigure3);

					// Same 45-degree offset as the cross, so the diagonals end on the circle of
					// radius ScatterSize/2 while the straight arms reach the bounding square.
					double x = 45 * System.Math.PI / 180;
					double y = System.Math.Sin(x) * ScatterSize / 2;

					PathFigure starPathFigure2 = new PathFigure();
					PathSegmentCollection starPathSegmentCollection2 = new PathSegmentCollection();
					starPathFigure2.StartPoint = new Point(origin.X + y, origin.Y - y);
					LineSegment starLineSegment1 = new LineSegment();
					starLineSegment1.Point = new Point(origin.X - y, origin.Y + y);
					starPathSegmentCollection2.Add(starLineSegment1);
					starPathFigure2.IsClosed = false;
					starPathFigure2.IsFilled = false;
					starPathFigure2.Segments = starPathSegmentCollection2;
					starPathFigureCollection.Add(starPathFigure2);

					PathFigure starPathFigure4 = new PathFigure();
					PathSegmentCollection starPathSegmentCollection4 = new PathSegmentCollection();
					starPathFigure4.StartPoint = new Point(origin.X - y, origin.Y - y);
					LineSegment starLineSegment3 = new LineSegment();
					starLineSegment3.Point = new Point(origin.X + y, origin.Y + y);
					starPathSegmentCollection4.Add(starLineSegment3);
					starPathFigure4.IsClosed = false;
					starPathFigure4.IsFilled = false;
					starPathFigure4.Segments = starPathSegmentCollection4;
					starPathFigureCollection.Add(starPathFigure4);

					starPathGeometry.Figures = starPathFigureCollection;

					starPath.Data = starPathGeometry;

					shape = starPath;
					break;
				case ScatterType.Triangle:
					Polygon trianglePolygon = new Polygon();
					PointCollection trianglePoints = new PointCollection();
					// The base is at the bottom and the tip at the top, the mirror image of
					// InvertedTriangle.
					trianglePoints.Add(new Point(origin.X - ScatterSize / 2, origin.Y + ScatterSize / 2));
					trianglePoints.Add(new Point(origin.X + ScatterSize / 2, origin.Y + ScatterSize / 2));
					trianglePoints.Add(new Point(origin.X, origin.Y - ScatterSize / 2));
					trianglePolygon.Points = trianglePoints;

					shape = trianglePolygon;
					break;
			}

			// Styling is applied after the switch so every branch, including the fallback, gets
			// the same fill, stroke, thickness and effect.
			shape.Fill = Fill;
			shape.Stroke = Stroke;
			shape.StrokeThickness = StrokeThickness;
			// Tag points back to this scatter so event handlers can map the clicked shape to its
			// point and series indexes.
			shape.Tag = this;
			shape.Effect = Effect;

			// Each call builds a new shape and replaces the stored one.
			this.Shape = shape;

			return shape;
		}
	}
}
