/*
 * Models one chart label as a rectangle tied to its pointer line, and tests whether two labels
 * collide. Each constructor stores the rectangle, its area and the link, then uses the link's
 * angle to work out which side the label sits on and along which axis it should be shifted.
 * Collision checks go through IntersectWithLabel. Plain labels compare rectangles, while a label
 * whose piece is pulled out is tested by LblCrssdMvdPie, which builds a wedge outline from this
 * label's segment and ellipse. LabelCrssdline supplies the test against the four rectangle sides
 * that both wedge checks rely on.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
    internal class Label
    {
        private Double _surface;
        private Rect _rctngl;
        private Pointer _line;
        private Pointer _lineB;
        private Pointer _lineE;
        /// <summary>
        /// Angular width of the pie segment; LblCrssdMvdPie spreads it half on each side of the
        /// link angle.
        /// </summary>
        private Double _angleSgmnt;
        private Cursor _c;
        private LblPos _xlp;
        private LblPos _ylp;
        private MoveDirection _md;
        private EllipseInfo _ei;
        /// <summary>
        /// False from every constructor; it changes only through PieceOut.
        /// </summary>
        private bool pieMark;
        
        public Label(Rect rf, Pointer l) 
        { 
            _surface = rf.Height * rf.Width; _rctngl = rf; _line = l; _angleSgmnt = 0; 
            // Without an ellipse, DefineLblPos takes the angle unrotated.
            DefineLblPos(l); _c = new Cursor(); 
            pieMark = false;
           
        }

        public Label(Rect rf, Pointer l,float aSgmnt) 
        { 
            // The float segment angle is widened to double here.
            _surface = rf.Height * rf.Width; _rctngl = rf; _line = l; _angleSgmnt = aSgmnt;
            DefineLblPos(l); _c = new Cursor(); 
            pieMark = false;
           
        }

        public Label(Rect rf, Pointer l,Double aSgmnt, EllipseInfo ei)
        {
            // _ei must be assigned before DefineLblPos runs, because that method reads it to apply
            // the pie rotation.
            _ei = ei;
            _surface = rf.Height * rf.Width; _rctngl = rf; _line = l; _angleSgmnt = aSgmnt;
            DefineLblPos(l); _c = new Cursor(); 
            pieMark = false; 
            
        }

        private void DefineLblPos(Pointer l) 
        {
            // Sides follow the real angle after pie rotation: up to 180 is right, and below 90 or
            // above 270 is up.
            double rl = _ei != null ? CommonMethod.RealAngle(l.angle, _ei.Rotation) : CommonMethod.RealAngle(l.angle);
            // Example: a real angle of 100 is at most 180, so Right; it lies between 90 and 270,
            // so Down; and 45 <= 100 <= 145 gives MoveDirection.X. At the boundaries, 180 counts
            // as Right and both 90 and 270 count as Down.
            if (rl <= 180) _xlp = LblPos.Right; else _xlp = LblPos.Left; 
            if (rl < 90 || rl > 270) _ylp = LblPos.Up; else _ylp = LblPos.Down;
            // Labels near the vertical axis (45–145 and 215–315) are moved along X, and all others
            // along Y.
            if (((45 <= rl && rl <= 145) || (215 <= rl && rl <= 315))) _md = MoveDirection.X; else _md = MoveDirection.Y;
 
        }

        public bool IntersectWithLabel(Label l)
        {
            bool result = false;

            // A label on a pulled-out piece is tested against its whole wedge outline, not only
            // against its rectangle.
            if (!l.PieceOut) 
                result = Utilities.IntersectsWith(this.Bounds, l.Bounds);
            else 
            {
                PieView pv = new PieView(); 
                // Only the argument's PieceOut is checked, so a.IntersectWithLabel(b) and
                // b.IntersectWithLabel(a) can differ. The wedge comes from this label's segment
                // and eInfo, so this label needs an ellipse. The other label only supplies its
                // link end and bounds.
                result = LblCrssdMvdPie(l);
            }
            
            return result;
        }

        public bool LblCrssdMvdPie(Label mvdLbl, List<Point> crssdPts)
        {
            // The wedge is bounded by the centre, the two segment edges on the ellipse, and the
            // moved label's link end.
            double angleBegin = Link.angle - this.SegmentAngle / 2;
            double angleEnd = Link.angle + this.SegmentAngle / 2;
            // Example: a link angle of 60 and a segment angle of 40 put the wedge edges on the
            // ellipse at angles 40 and 80.
            Point pb = (Point)CommonMethod.CalcPntEnd(Link.angle - this.SegmentAngle / 2, this.eInfo); 
            Point pe = (Point)CommonMethod.CalcPntEnd(Link.angle + this.SegmentAngle / 2, this.eInfo,1); 
            Pointer fPnt = new Pointer(this.eInfo.Center,pb); 
            Pointer sPnt;
            Pointer tPnt = new Pointer(pb,mvdLbl.Link.endPnt); 
            Pointer lstPnt = new Pointer(mvdLbl.Link.endPnt,pe);
            sPnt = new Pointer(this.eInfo.Center, pe);
            // crssdPts must be non-null. If only the two rectangles overlap, the method returns
            // true even when no edge crossing adds a point.
            if (LabelCrssdline(fPnt) || LabelCrssdline(tPnt) || LabelCrssdline(sPnt) || LabelCrssdline(lstPnt)
                || Utilities.IntersectsWith(this.Bounds, mvdLbl.Bounds))
            {
                // The edges are tested again only to collect crossing points, and only once a hit
                // is known.
                LabelCrssdline(fPnt,crssdPts); LabelCrssdline(tPnt,crssdPts); LabelCrssdline(sPnt,crssdPts); LabelCrssdline(lstPnt,crssdPts);
                return true; 
            }

            else return false;
        }

        /// <summary>
        /// Same test as the overload above, without collecting crossing points; IntersectWithLabel
        /// calls this one.
        /// </summary>
        public bool LblCrssdMvdPie(Label mvdLbl)
        {
            double angleBegin = Link.angle - this.SegmentAngle / 2;
            double angleEnd = Link.angle + this.SegmentAngle / 2;
            Point pb = (Point)CommonMethod.CalcPntEnd(Link.angle - this.SegmentAngle / 2, this.eInfo); 
            Point pe = (Point)CommonMethod.CalcPntEnd(Link.angle + this.SegmentAngle / 2, this.eInfo,1); 
            Pointer fPnt = new Pointer(this.eInfo.Center,pb); 
            Pointer sPnt;
            Pointer tPnt = new Pointer(pb,mvdLbl.Link.endPnt); 
            Pointer lstPnt = new Pointer(mvdLbl.Link.endPnt,pe);
            sPnt = new Pointer(this.eInfo.Center, pe);
            if (LabelCrssdline(fPnt) || LabelCrssdline(tPnt) || LabelCrssdline(sPnt) || LabelCrssdline(lstPnt)
                || Utilities.IntersectsWith(this.Bounds, mvdLbl.Bounds)) return true; else return false;
        }

        public bool LabelCrssdline(Pointer l,List<Point> crossingPoint_ls)
        {
            // Rect.Y is the top edge because Silverlight's Y axis points down. So p1 is
            // bottom-left, p2 top-left, p3 top-right and p4 bottom-right, going clockwise.
            Point p1 = new Point(this.Bounds.X, this.Bounds.Bottom);
            Point p2 = new Point(this.Bounds.X, this.Bounds.Y);
            Point p3 = new Point(this.Bounds.Right, this.Bounds.Y);
            Point p4 = new Point(this.Bounds.Right, this.Bounds.Bottom);
            List<Point> l_ls = new List<Point>(); l_ls.Add(p1); l_ls.Add(p2);
            List<Point> t_ls = new List<Point>(); t_ls.Add(p2); t_ls.Add(p3);
            List<Point> r_ls = new List<Point>(); r_ls.Add(p3); r_ls.Add(p4);
            List<Point> b_ls = new List<Point>(); b_ls.Add(p4); b_ls.Add(p1);
            // Vertical sides get angle 0 and horizontal sides 90. This matches the scheme in
            // DefineLblPos, where 0 points up and 90 to the right.
            Pointer left = new Pointer(l_ls, 0);
            Pointer top = new Pointer(t_ls, 90);
            Pointer right = new Pointer(r_ls, 0);
            Pointer bottom = new Pointer(b_ls, 90);

            // A hit on any of the four rectangle sides counts. Crossing points are gathered only
            // afterwards, in a second pass.
            if (CommonMethod.LinesCrossing(left, l) || CommonMethod.LinesCrossing(top, l) || CommonMethod.LinesCrossing(right, l) || CommonMethod.LinesCrossing(bottom, l))
            {
                // LinesCrossing writes each hit's crossing point into crossPnt.
                Point crossPnt = new Point(0, 0);
                // Point is a struct, so each Add stores a copy, and reusing crossPnt across the
                // four calls leaves earlier entries unchanged. Points are appended in the order
                // left, top, right, bottom.
                if (CommonMethod.LinesCrossing(left, l, ref crossPnt)) crossingPoint_ls.Add(crossPnt);
                if (CommonMethod.LinesCrossing(top, l, ref crossPnt)) crossingPoint_ls.Add(crossPnt);
                if (CommonMethod.LinesCrossing(right, l, ref crossPnt)) crossingPoint_ls.Add(crossPnt);
                if (CommonMethod.LinesCrossing(bottom, l, ref crossPnt)) crossingPoint_ls.Add(crossPnt);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Quick yes/no form of the same four-side test, used by both LblCrssdMvdPie overloads.
        /// </summary>
        public bool LabelCrssdline(Pointer l)
        {
            Point p1 = new Point(this.Bounds.X, this.Bounds.Bottom);
            Point p2 = new Point(this.Bounds.X, this.Bounds.Y);
            Point p3 = new Point(this.Bounds.Right, this.Bounds.Y);
            Point p4 = new Point(this.Bounds.Right, this.Bounds.Bottom);
            List<Point> l_ls = new List<Point>(); l_ls.Add(p1); l_ls.Add(p2);
            List<Point> t_ls = new List<Point>(); t_ls.Add(p2); t_ls.Add(p3);
            List<Point> r_ls = new List<Point>(); r_ls.Add(p3); r_ls.Add(p4);
            List<Point> b_ls = new List<Point>(); b_ls.Add(p4); b_ls.Add(p1);
            Pointer left = new Pointer(l_ls, 0);
            Pointer top = new Pointer(t_ls, 90);
            Pointer right = new Pointer(r_ls, 0);
            Pointer bottom = new Pointer(b_ls, 90);

            if (CommonMethod.LinesCrossing(left, l) || CommonMethod.LinesCrossing(top, l) || CommonMethod.LinesCrossing(right, l) || CommonMethod.LinesCrossing(bottom, l))
                return true;
            else return false;
        }

        /// <summary>
        /// No constructor sets BeginSegmentLine or EndSegmentLine, so both stay null until a caller
        /// assigns them.
        /// </summary>
        public Pointer BeginSegmentLine
        {
            get { return _lineB; }
            set { _lineB = value; }
        }

        public Pointer EndSegmentLine
        {
            get { return _lineE; }
            set { _lineE = value; }
        }

        public double SegmentAngle
        {
            get { return _angleSgmnt; }
            set { _angleSgmnt = value; }
        }

        public EllipseInfo eInfo
        {
            get { return _ei; }
            set { _ei = value; }
        }
     
        /// <summary>
        /// Md, xLp and yLp are computed once by DefineLblPos at construction; assigning Link later
        /// does not refresh them.
        /// </summary>
        public MoveDirection Md
        {
            get { return _md; }
            set { _md = value; }
        }
     
        public LblPos xLp
        {
            get { return _xlp; }
            set { _xlp = value; }
        }

        public LblPos yLp
        {
            get { return _ylp; }
            set { _ylp = value; }
        }

        /// <summary>
        /// Holds the area taken from the rectangle at construction; assigning Bounds later does not
        /// change it.
        /// </summary>
        public double Surface
        {
            get { return _surface; }
            set { _surface = value; }
        }

        /// <summary>
        /// These are the rectangle edges that LabelCrssdline tests lines against and that
        /// IntersectWithLabel compares between labels.
        /// </summary>
        public Rect Bounds
        {
            get { return _rctngl; }
            set { _rctngl = value; }
        }

        public Cursor CrossInfo
        {
            // Each label gets its own new Cursor from its constructor.
            get { return _c; }
            set { _c = value; }
        }

        public Pointer Link
        {
            get { return _line; }
            set { _line = value; }
        }

        public bool PieceOut
        {
            // When this is set on the label passed to IntersectWithLabel, that check switches from
            // a rectangle overlap to the wedge test.
            get { return pieMark; }
            set { pieMark = value; }
        }
       
    }
}
