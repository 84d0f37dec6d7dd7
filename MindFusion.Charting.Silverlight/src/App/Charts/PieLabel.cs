/*
 * Describes one pie chart label: its rectangle, area, leader line, segment angle and optional
 * EllipseRegion. It also holds the compass sides and measuring axis derived from the leader line
 * angle when the label is built. IntersectWithLabel decides overlap with another label. Normally
 * this is rectangle overlap. When the other label is pieced out, it tests this label's edges
 * against an outline built from this label's segment angle, the ellipse and the other label's
 * leader end. The LabelCrssdline overloads turn Bounds into four edge segments, test each against
 * a LeaderLine with GeometryUtils.SegmentsIntersect, and can collect the crossing points.
 */
using System.Collections.Generic;
using System.Windows;

using MindFusion.Charting;
using MindFusion.Charting.Silverlight;


namespace App.Charts{
    class PieLabel
    {

        #region fields

        double _surface;
        Rect _bounds;
        LeaderLine _link;
        /// <summary>
        /// Never assigned by any constructor, so both stay null until set through BeginSegmentLine
        /// and EndSegmentLine.
        /// </summary>
        LeaderLine _beginSegmentLine;
        LeaderLine _endSegmentLine;
        double _segmentAngle;

        /// <summary>
        /// Every constructor gives the label its own new CrossingInfo.
        /// </summary>
        CrossingInfo _crossInfo;

        CompassDirection _xLabelSide;
        CompassDirection _yLabelSide;

        PointAxis _measureAxis;

        /// <summary>
        /// Null after the two shorter constructors. DetermineLabelPlacement then normalizes without
        /// rotation, and LblCrssdMvdPie cannot run because it reads eInfo.Center.
        /// </summary>
        EllipseRegion _ellipse;


        /// <summary>
        /// Read by another label's IntersectWithLabel to choose between rectangle overlap and the
        /// pie outline test.
        /// </summary>
        bool _pieceOut;

        #endregion

        #region constructors
        
        /// <summary>
        /// The ellipse is not set here, so DetermineLabelPlacement takes the link angle unrotated.
        /// </summary>
        public PieLabel(Rect rf, LeaderLine l)
        {
            // Area of the rectangle, e.g. 40 by 20 gives 800; setting Bounds later does not update
            // it.
            _surface = rf.Height * rf.Width;

            _bounds = rf;

            _link = l;
            _segmentAngle = 0;

            DetermineLabelPlacement(l);

            _crossInfo = new CrossingInfo();

            _pieceOut = false;
        }

        public PieLabel(Rect rf, LeaderLine l, float aSgmnt)
        {
            _surface = rf.Height * rf.Width;

            _bounds = rf;

            _link = l;
            // Kept as given; the two-argument constructor stores 0 instead.
            _segmentAngle = aSgmnt;

            DetermineLabelPlacement(l);

            _crossInfo = new CrossingInfo();
            _pieceOut = false;
        }

        public PieLabel(Rect rf, LeaderLine l, double aSgmnt, EllipseRegion ei)
        {
            // Assigned before DetermineLabelPlacement runs so that the ellipse Rotation is applied
            // to the link angle.
            _ellipse = ei;
            _surface = rf.Height * rf.Width;

            _bounds = rf;

            _link = l;
            _segmentAngle = aSgmnt;

            DetermineLabelPlacement(l);

            _crossInfo = new CrossingInfo();
            _pieceOut = false;
        }

        /// <summary>
        /// Runs once per constructor, and changing Link later does not redo it. With normalized
        /// angles: 100 gives Right, Down and axis X. 200 gives Left, Down and axis Y, because it
        /// lies outside both 45–145 and 215–315. 30 gives Right, Up and axis Y. At exactly 180 the
        /// side is Right, and at exactly 90 or 270 it is Down.
        /// </summary>
        private void DetermineLabelPlacement(LeaderLine link)
        {
            double angle = _ellipse != null ? GeometryUtils.NormalizeAngle(link.angle, _ellipse.Rotation) : GeometryUtils.NormalizeAngle(link.angle);

            if (angle <= 180.0)
            {
                _xLabelSide = CompassDirection.Right;

            }
            else
            {
                _xLabelSide = CompassDirection.Left;
            }

            if (angle < 90 || angle > 270)
                _yLabelSide = CompassDirection.Up;
            else
                _yLabelSide = CompassDirection.Down;

            if ((angle >= 45 && angle <= 145) || (angle >= 215 && angle <= 315))
            {
                _measureAxis = PointAxis.X;
            }
            else
            {
                _measureAxis = PointAxis.Y;
            }
        }

        #endregion


        #region methods

        /// <summary>
        /// The branch follows the other label's PieceOut, not this one's; the outline test uses
        /// this label's ellipse and segment angle.
        /// </summary>
        public bool IntersectWithLabel(PieLabel l)
        {
            bool intersection = false;

            if (!l.PieceOut)
            {
                intersection = ChartUtilities.IntersectsWith(Bounds, l.Bounds);
            }
            else
            {
                new LabelArranger();
                intersection = LblCrssdMvdPie(l);
            }

            return intersection;

        }

        /// <summary>
        /// Runs the same test as the one-argument overload. When any test succeeds, it appends the
        /// crossings of this label's edges with all four outline lines to crssdPts. It still
        /// returns true when only rectangle overlap matched, and then nothing is appended.
        /// </summary>
        public bool LblCrssdMvdPie(PieLabel mvdLbl, List<Point> crssdPts)
        {
            double angle = Link.angle;
            double beginAngl = (angle - SegmentAngle / 2.0);
            double endAngl = (angle + SegmentAngle / 2.0);
            // beginPt comes from GetEllipsePoint at the angle minus half the segment angle. endPt
            // comes from CalcPntEnd with length 1 at the angle plus half. For angle 60 and segment
            // 40 these use 40 and 80.
            Point beginPt = GeometryUtils.GetEllipsePoint(angle - SegmentAngle / 2.0, eInfo);
            Point endPt = GeometryUtils.CalcPntEnd(angle + SegmentAngle / 2.0, eInfo, 1.0f);

            // fSide and sSide run from the ellipse centre to the two segment ends. sSide1 and
            // sSide2 join those ends through the moved label's leader end, closing a four-line
            // outline.
            var fSide = new LeaderLine(eInfo.Center, beginPt);
            LeaderLine sSide;

            var sSide1 = new LeaderLine(beginPt, mvdLbl.Link.endPnt);
            var sSide2 = new LeaderLine(mvdLbl.Link.endPnt, endPt);
            sSide = new LeaderLine(eInfo.Center, endPt);



            // Stops at the first outline line that this label's Bounds crosses, and falls back to
            // plain rectangle overlap with the moved label.
            if (LabelCrssdline(fSide)
                || LabelCrssdline(sSide1)
                || LabelCrssdline(sSide)
                || LabelCrssdline(sSide2)
                || ChartUtilities.IntersectsWith(Bounds, mvdLbl.Bounds))
            {
                // All four calls run unconditionally so that crossings from every outline line are
                // gathered, not just the first found.
                bool t1 = LabelCrssdline(fSide, crssdPts);
                bool t2 = LabelCrssdline(sSide1, crssdPts);
                bool t3 = LabelCrssdline(sSide, crssdPts);
                bool t4 = LabelCrssdline(sSide2, crssdPts);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Needs eInfo to be set, since eInfo.Center is read; a label built without an ellipse
        /// throws NullReferenceException here.
        /// </summary>
        public bool LblCrssdMvdPie(PieLabel mvdLbl)
        {
            double angle = Link.angle;
            double beginAngl = (angle - SegmentAngle / 2.0);
            double endAngl = (angle + SegmentAngle / 2.0);
            Point beginPt = GeometryUtils.GetEllipsePoint(angle - SegmentAngle / 2.0, eInfo);
            Point endPt = GeometryUtils.CalcPntEnd(angle + SegmentAngle / 2.0, eInfo, 1.0f);

            var fSide = new LeaderLine(eInfo.Center, beginPt);
            LeaderLine sSide;

            var sSide1 = new LeaderLine(beginPt, mvdLbl.Link.endPnt);
            var sSide2 = new LeaderLine(mvdLbl.Link.endPnt, endPt);
            sSide = new LeaderLine(eInfo.Center, endPt);



            if (LabelCrssdline(fSide)
                || LabelCrssdline(sSide1)
                || LabelCrssdline(sSide)
                || LabelCrssdline(sSide2)
                || ChartUtilities.IntersectsWith(Bounds, mvdLbl.Bounds))
            {                
                return true;
            }
            else
                return false;
        }


        #region LabelCrssdline

        /// <summary>
        /// crossingPoint_ls is only appended to, never cleared, and is touched only when some edge
        /// is crossed.
        /// </summary>
        public bool LabelCrssdline(LeaderLine l,List<Point> crossingPoint_ls)
        {

            // The edges run (X,Bottom) to (X,Y), (X,Y) to (Right,Y), (Right,Y) to (Right,Bottom),
            // and back to (X,Bottom). A rectangle at (10,20) sized 30 by 40 has corners at x 10 or
            // 40 and y 20 or 60. The 0 and 90 passed as angles below are only stored.
            var pntLT = new Point(Bounds.X,Bounds.Bottom);
            var pntLF = new Point(Bounds.X, Bounds.Y);
            var pntRT = new Point(Bounds.Right,Bounds.Y);
            var pntRB = new Point(Bounds.Right, Bounds.Bottom);

            var left = new List<Point>();
            left.Add(pntLT);
            left.Add(pntLF);
            var up = new List<Point>();
            up.Add(pntLF);
            up.Add(pntRT);
            var right = new List<Point>();
            right.Add(pntRT);
            right.Add(pntRB);
            var down = new List<Point>();
            down.Add(pntRB);
            down.Add(pntLT);

            var leftBorder = new LeaderLine(left, 0);
            var topBorder =new LeaderLine(up,90);
            var rightBorder =new LeaderLine(right,0);
            var downBorder =new LeaderLine(down,90);

            bool intersect = GeometryUtils.SegmentsIntersect(leftBorder, l) || GeometryUtils.SegmentsIntersect(topBorder, l)
                           || GeometryUtils.SegmentsIntersect(rightBorder, l) || GeometryUtils.SegmentsIntersect(downBorder, l);
            // The first pass only decides; this pass repeats the edge tests with the ref overload
            // to capture the points.
            if (intersect == true)
            {
                // One Point is passed by ref to every edge test, so each added entry is the
                // crossing that test found.
                var pntInters = new Point(0, 0);
                if (GeometryUtils.SegmentsIntersect(leftBorder, l, ref pntInters))
                    crossingPoint_ls.Add(pntInters);
                if (GeometryUtils.SegmentsIntersect(topBorder, l, ref pntInters))
                    crossingPoint_ls.Add(pntInters);
                if (GeometryUtils.SegmentsIntersect(rightBorder, l, ref pntInters))
                    crossingPoint_ls.Add(pntInters);
                if (GeometryUtils.SegmentsIntersect(downBorder, l, ref pntInters))
                    crossingPoint_ls.Add(pntInters);
                return true;
            }

            return intersect;
        }

        /// <summary>
        /// Boolean-only form of the overload above: it builds the same four edges but collects no
        /// crossing points.
        /// </summary>
        public bool LabelCrssdline(LeaderLine l)
        {

            var pntLT = new Point(Bounds.X, Bounds.Bottom);
            var pntLF = new Point(Bounds.X, Bounds.Y);
            var pntRT = new Point(Bounds.Right, Bounds.Y);
            var pntRB = new Point(Bounds.Right, Bounds.Bottom);

            var left = new List<Point>();
            left.Add(pntLT);
            left.Add(pntLF);
            var up = new List<Point>();
            up.Add(pntLF);
            up.Add(pntRT);
            var right = new List<Point>();
            right.Add(pntRT);
            right.Add(pntRB);
            var down = new List<Point>();
            down.Add(pntRB);
            down.Add(pntLT);

            var leftBorder = new LeaderLine(left, 0);
            var topBorder = new LeaderLine(up, 90);
            var rightBorder = new LeaderLine(right, 0);
            var downBorder = new LeaderLine(down, 90);

            bool intersect = GeometryUtils.SegmentsIntersect(leftBorder, l) || GeometryUtils.SegmentsIntersect(topBorder, l)
              || GeometryUtils.SegmentsIntersect(rightBorder, l) || GeometryUtils.SegmentsIntersect(downBorder, l);

            if (intersect == true)
            {
                return true;
            }

            return intersect;
        }
        #endregion

        #endregion

        #region properties

        public LeaderLine BeginSegmentLine
        {
            get { return _beginSegmentLine; }
            set { _beginSegmentLine = value; }
        }

        public LeaderLine EndSegmentLine
        {
            get { return _endSegmentLine; }
            set { _endSegmentLine = value; }
        }

        public double SegmentAngle
        {
            get { return _segmentAngle; }
            set { _segmentAngle = value; }
        }

        /// <summary>
        /// Setting it after construction affects LblCrssdMvdPie but not the sides and axis already
        /// derived.
        /// </summary>
        public EllipseRegion eInfo
        {
            get { return _ellipse; }
            set { _ellipse = value; }
        }

        public PointAxis MeasureAxis
        {
            get { return _measureAxis; }
            set { _measureAxis = value; }
        }

        public CompassDirection XLabelSide
        {
            get { return _xLabelSide; }
            set { _xLabelSide = value; }
        }

        public CompassDirection YLabelSide
        {
            get { return _yLabelSide; }
            set { _yLabelSide = value; }
        }

        public double Surface
        {
            get { return _surface; }
            set { _surface = value; }
        }

        /// <summary>
        /// Bounds drives every overlap and crossing test; writing it leaves Surface unchanged.
        /// </summary>
        public Rect Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public CrossingInfo CrossInfo
        {
            get { return _crossInfo; }
            set { _crossInfo = value; }
        }

        /// <summary>
        /// Replacing Link keeps XLabelSide, YLabelSide and MeasureAxis as derived from the original
        /// link.
        /// </summary>
        public LeaderLine Link
        {
            get { return _link; }
            set { _link = value; }
        }

        public bool PieceOut
        {
            get { return _pieceOut; }
            set { _pieceOut = value; }
        }

        #endregion
    }
}
