/*
 * PiePiece holds the data and geometry of one pie slice and builds the Path that draws it. Other
 * code sets its internal fields, and the read-only properties expose them. CreateShape builds one
 * closed figure from them: an arc at the ScaleFactor-scaled radii, a line out to the full radii, a
 * second arc back, and a closing edge. With ScaleFactor 0 the first arc collapses onto the center
 * offset, giving a plain wedge; otherwise the figure is a ring segment. A positive Detached value
 * moves the whole figure out along the slice's middle angle.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
    public class PiePiece : ChartElement, IShapeProvider
    {
        internal double RadiusXValue;
        internal double RadiusYValue;
        /// <summary>
        /// Scales both radii for the slice's other curved edge; 0 puts that edge on the center
        /// point.
        /// </summary>
        internal double ScaleFactor;
        internal double DetachedValue;
        internal double StartAngleValue;
        internal double SweepAngleValue;
        internal double PieceValueValue;
        internal double PercentValue;
        /// <summary>
        /// Added to every computed point, so the slice is drawn around this point instead of the
        /// origin.
        /// </summary>
        internal Point CenterOffset;
        internal int SeriesIndexValue;
        internal int PieceIndexValue;
        internal PiePiece()
        {
            RadiusXValue = 0;
            RadiusYValue = 0;
            ScaleFactor = 0;
            DetachedValue = 0;
            StartAngleValue = 0;
            SweepAngleValue = 0;
            PieceValueValue = 0;
            PercentValue = 0;
            CenterOffset = new Point(0, 0);

            // Indices stay -1 until code sets them, since 0 would name a real series and piece.
            PieceIndexValue = -1;
            SeriesIndexValue = -1;
        }

        public double RadiusX
        {
            get { return RadiusXValue; }
        }

        public double RadiusY
        {
            get { return RadiusYValue; }
        }

        public double Detached
        {
            get { return DetachedValue; }
        }

        public double StartAngle
        {
            get { return StartAngleValue; }
        }

        public double SweepAngle
        {
            get { return SweepAngleValue; }
        }

        public double PieceValue
        {
            get { return PieceValueValue; }
        }

        public double Percent
        {
            get { return PercentValue; }
        }

        public override Shape CreateShape()
        {
            Point StartPoint = ChartUtilities.ComputeCartesianCoordinate(StartAngleValue, ScaleFactor * RadiusXValue, ScaleFactor * RadiusYValue);
            StartPoint = ChartUtilities.OffsetPoint(StartPoint, CenterOffset.X, CenterOffset.Y);

            // A full circle's arcs would start and end on one point and vanish, so the end stops
            // just short of 360 degrees.
            double EndAngle = StartAngleValue + Math.Min(SweepAngleValue, 359.99);
            Point SegmentPoint1 = ChartUtilities.ComputeCartesianCoordinate(EndAngle, RadiusXValue * ScaleFactor, RadiusYValue * ScaleFactor);
            SegmentPoint1 = ChartUtilities.OffsetPoint(SegmentPoint1, CenterOffset.X, CenterOffset.Y);
            Point SegmentPoint2 = ChartUtilities.ComputeCartesianCoordinate(StartAngleValue, RadiusXValue, RadiusYValue);
            SegmentPoint2 = ChartUtilities.OffsetPoint(SegmentPoint2, CenterOffset.X, CenterOffset.Y);
            Point SegmentPoint3 = ChartUtilities.ComputeCartesianCoordinate(EndAngle, RadiusXValue, RadiusYValue);
            SegmentPoint3 = ChartUtilities.OffsetPoint(SegmentPoint3, CenterOffset.X, CenterOffset.Y);

            // Both arcs span the same sweep, so one large-arc flag serves both.
            bool IsLargeArc = SweepAngleValue > 180;
           
            // Every point moves the same distance, along the bisector of the slice. The Y distance
            // is scaled by RadiusY / RadiusX so the shift follows the ellipse's shape. With
            // RadiusX 100, RadiusY 50 and Detached 10, the shift is 10 along X and 5 along Y.
            if (this.DetachedValue >0  )
            {
                double temp_detached = this.DetachedValue;
                double temp_detached_Y = DetachedValue * (RadiusYValue / RadiusXValue);
                Point OffsetPnt = ChartUtilities.ComputeCartesianCoordinate(StartAngleValue + SweepAngleValue/2, temp_detached, temp_detached_Y );
                
                SegmentPoint1 = ChartUtilities.OffsetPoint(SegmentPoint1, OffsetPnt.X, OffsetPnt.Y);
                SegmentPoint2 = ChartUtilities.OffsetPoint(SegmentPoint2, OffsetPnt.X, OffsetPnt.Y);
                SegmentPoint3 = ChartUtilities.OffsetPoint(SegmentPoint3, OffsetPnt.X, OffsetPnt.Y);

                StartPoint = ChartUtilities.OffsetPoint(StartPoint, OffsetPnt.X, OffsetPnt.Y);
            }
        

            Path path = new Path();
            PathGeometry geometry = new PathGeometry();
            PathFigureCollection channelPath = new PathFigureCollection();
            PathFigure figure = new PathFigure();
            PathSegmentCollection segments = new PathSegmentCollection();
            // The figure starts at the scaled arc's end point and runs counterclockwise back to
            // its start. It then goes out to the full radius at the start angle and clockwise to
            // the full radius at the end angle. Closing the figure draws the edge back to the
            // first point.
            figure.StartPoint = SegmentPoint1;

            ArcSegment seg2 = new ArcSegment();
            seg2.Point = StartPoint;
            // Radii are clamped at 0 because a Size cannot be negative.
            seg2.Size = new Size(Math.Max(RadiusXValue * ScaleFactor, 0), Math.Max(RadiusYValue * ScaleFactor, 0));
            seg2.RotationAngle = 0;
            seg2.IsLargeArc = IsLargeArc;
            seg2.SweepDirection = SweepDirection.Counterclockwise;
            segments.Add(seg2);

            LineSegment seg3 = new LineSegment();
            seg3.Point = SegmentPoint2;
            segments.Add(seg3);

            ArcSegment seg4 = new ArcSegment();
            seg4.Point = SegmentPoint3;
            seg4.Size = new Size(Math.Max(RadiusXValue, 0), Math.Max(RadiusYValue, 0));
            seg4.RotationAngle = 0;
            seg4.IsLargeArc = IsLargeArc;
            seg4.SweepDirection = SweepDirection.Clockwise;
            segments.Add(seg4);

            figure.IsClosed = true;
            figure.IsFilled = true;
            
            figure.Segments = segments;
            channelPath.Add(figure);

            geometry.Figures = channelPath;
            path.Data = geometry;

            path.Fill = Fill;
            path.Stroke = Stroke;
            path.StrokeThickness = StrokeThickness;   
            path.StrokeThickness = StrokeThickness;
            // The dash pattern is copied, so the Path gets its own collection instead of sharing
            // the piece's.
            if (StrokeDashArray.Count > 0)
            {
                DoubleCollection dc = ChartUtilities.CopyDoubleCollection(StrokeDashArray);
                path.StrokeDashArray = dc;
            }
            path.StrokeDashCap = StrokeDashCap;
            path.StrokeDashOffset = StrokeDashOffset;
            path.StrokeEndLineCap = StrokeEndLineCap;
            path.StrokeLineJoin = StrokeLineJoin;
            path.StrokeMiterLimit = StrokeMiterLimit;
            path.StrokeStartLineCap = StrokeStartLineCap;

            // Tag points back to this piece, so code holding only the Path can reach the slice's
            // data.
            path.Tag = this;

            return path;
        }

        public int SeriesIndex
        {
            get { return SeriesIndexValue; }
        }

        public int PieceIndex
        {
            get { return PieceIndexValue; }
        }
    }
}
