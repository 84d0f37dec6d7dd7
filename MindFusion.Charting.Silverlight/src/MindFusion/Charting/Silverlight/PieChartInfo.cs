/*
 * Computes where each pie slice's label and its pointer line go around an elliptical chart. The
 * constructor turns the radii, centre, projection and a rotation offset by 90 degrees into one
 * EllipseInfo. It then runs SetLabelInfo once, so Labels is ready as soon as construction
 * finishes. For each slice, SetLabelInfo aims a pointer at the slice's middle angle and sets the
 * label beside the pointer's end, away from the centre. It adds half-size shifts for slices that
 * cross the vertical or horizontal axes. It then tries up to three shifted rectangles and keeps
 * the first one that stays clear of the ellipse. The default constructor builds no labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
    internal class PieChartInfo
    {
        private double[] _degree;
        /// <summary>
        /// Row 0 holds the label heights and row 1 the widths, one column per slice. The array
        /// therefore needs two rows and at least as many columns as _degree has entries.
        /// </summary>
        private double[,] _labelSize;
        private Point _ellipseCenter;
        private double _radiusA;
        private double _radiusB;
        /// <summary>
        /// Passed to the EllipseInfo as its Projection. Half of it is used when end points are
        /// recomputed for slices crossing the vertical axis.
        /// </summary>
        private float _division;
        private float _rotation;
        private float _lineLength;
        private EllipseInfo _eInfo;
        private List<Label> _lbls;

        public PieChartInfo()
        {
            _degree = new double[1];
            _degree[0] = 0;

            _labelSize = new double[1, 1];
            _labelSize[0, 0] = 0;
            
            _ellipseCenter = new Point(0,0);
            _radiusA = 0;
            _radiusB = 0;
            _division = 0;
            _rotation = 0;
            _lineLength = 0;

            _eInfo = new EllipseInfo();
            _lbls = new List<Label>();
        }

        public PieChartInfo(double[] degree, double[,] labelSize, Point EllipseCenter,
                                            double RadiusA , double RadiusB, float Division, float Rotation, float lineLength)
        {
            _degree = degree;
            _labelSize = labelSize;
            _ellipseCenter = EllipseCenter;
            _radiusA = RadiusA;
            _radiusB = RadiusB;
            _division = Division;
            // Stored 90 degrees ahead of the value passed in. This shifted value is the one the
            // EllipseInfo and every label angle use.
            _rotation = Rotation + 90;
            _lineLength = lineLength;

            _eInfo = new EllipseInfo(_radiusA, _radiusB, _ellipseCenter, _division, _rotation);
            // SetLabelInfo may overwrite the entries of degree when they total 360. That array is
            // the same one held in _degree and by the caller.
            _lbls = SetLabelInfo(_degree, _labelSize, _lineLength, _eInfo);
        }

        private List<Label> SetLabelInfo(double[] degree, double[,] labelSize, float lineLength, EllipseInfo ei)
        {
            List<Label> ls = new List<Label>();

            Pointer p;
            double[] dgr = new double[degree.Length];
            double src = 0;
            double dgr_i;
            int i;
            double angle;//label's angle
            double labelwdth;//width of the label
            double labellwdt;//angle of the previous vertex
            double lblhght;//height of the label
            double lblhgh;//angle of the current vertex
            double xShift = 0;
            double yShift = 0;

            Point ptEndPoint;
            Point ptStatPoint;
            int idxOfVertex;
            Point pntCrndEnd;
            int jshift;

            double LbltPntX;
            double LbltPntY;

            List<Point> vpnts;
            double PointX;
            double PointY;

            double xShiftEnd = 0;
            double yShiftEnd = 0;

            Rect rf;
            Label l;

            foreach (double r in degree)
                src += r;

            // The input may hold cumulative end angles or per-slice sizes. A total other than
            // 360 (within 0.00001) is read as cumulative and differenced; a total of 360 is read as
            // sizes and accumulated in place. For example, {90,180,360} totals 630 and gives sizes
            // {90,90,180}, while {90,90,180} becomes ends {90,180,360}.
            if (Math.Abs(src - 360f) > 0.00001)
            {
                // For cumulative input, the first slice is measured from 0, so its size is its own
                // end angle.
                dgr[0] = degree[0];
                for (i = 1; i < degree.Length; i++)
                    dgr[i] = degree[i] - degree[i - 1];
            }
            else
            {
                degree.CopyTo(dgr, 0);
                dgr_i = 0;
                for (i = 0; i < degree.Length; i++)
                {
                    dgr_i += dgr[i];
                    degree[i] = dgr_i;
                }
            }

            for (int j = 0; j < degree.Length; j++)
            {
                // Points the label at the middle of its slice. For example, an end of 180 with a
                // size of 90 gives 135.
                angle = degree[j] - dgr[j] / 2;
                labelwdth = labelSize[1, j];
                lblhght = labelSize[0, j];
                xShift = 0;
                yShift = 0;

                ptEndPoint = CommonMethod.CalcPntEnd(angle, ei, lineLength);
                ptStatPoint = CommonMethod.CalcPntEnd(angle, ei);

                // The previous entry's end is this slice's start. Slice 0 takes the last entry as
                // its start.
                if (j == 0) idxOfVertex = degree.Length - 1;
                else idxOfVertex = j - 1;

                labellwdt = CommonMethod.RealAngle(degree[idxOfVertex], ei.Rotation);
                lblhgh = CommonMethod.RealAngle(degree[j], ei.Rotation);
                // Checks whether the rotated slice starts below 80 and ends at or above 100, or
                // starts below 260 and ends at or above 280. For example, start 70 and end 110
                // pass with jshift 1, and start 250 and end 290 pass with jshift -1.
                if (((labellwdt < 260 && lblhgh >= 280) || (labellwdt < 80 && lblhgh >= 100)))
                {
                    jshift = 1;
                    if (labellwdt < 260 && lblhgh >= 280) jshift = -1;

                    pntCrndEnd = CommonMethod.CalcPntEnd(angle + ei.Rotation, ei.RadiusA, ei.RadiusB, ei.Center, ei.Projection / 2, 0);

                    // The point computed at half the projection replaces the pointer's start only
                    // when Contain says it lies outside the ellipse. In that case the end point
                    // gets a line of jshift times lineLength.
                    if (!ei.Contain(pntCrndEnd))
                    {
                        ptStatPoint = pntCrndEnd;
                        ptEndPoint = CommonMethod.CalcPntEnd(angle + ei.Rotation, ei.RadiusA, ei.RadiusB, ei.Center, ei.Projection / 2, jshift * lineLength);
                    }
                    // xShift is half the label height. It is added to the label's Y below, so it
                    // moves the label vertically.
                    xShift = lblhght / 2;
                }
                // yShift is half the label width, used when the rotated slice spans 180. It is
                // added to X below.
                if (labellwdt < 180 && lblhgh > 180)
                    yShift = labelwdth / 2;

                // For the wrap test the first slice starts one turn before the last slice's end.
                labellwdt = (j == 0 ? degree[idxOfVertex] - 360 : degree[idxOfVertex]) + ei.Rotation;
                lblhgh = degree[j] + ei.Rotation;
                // Uses raw angles plus rotation, without RealAngle, so this test catches a slice
                // crossing 0 or 360. For example, with a rotation of 90, ends of 250 and 290
                // become 340 and 380, which span 360.
                if ((labellwdt < 360 && lblhgh > 360) || (labellwdt < 0 && lblhgh > 0))
                    yShift = labelwdth / 2;

                vpnts = new List<Point>();
                vpnts.Add(ptStatPoint);
                vpnts.Add(ptEndPoint);

                p = new Pointer(vpnts, angle);
                LbltPntX = p.endPnt.X;
                LbltPntY = p.endPnt.Y;

                // These are the signs of the shifts: 1 when the end point is left of or above the
                // centre, and -1 otherwise. Each shift therefore moves the label back toward the
                // centre.
                PointX = -1;
                PointY = -1;

                // When the end point is left of the centre, the label's right edge sits on it.
                // When it is at or above the centre (Silverlight Y grows downward), the label's
                // bottom edge sits on it. Otherwise the end point is the label's top-left corner.
                if (p.endPnt.X < ei.Center.X)
                {
                    LbltPntX = (p.endPnt.X - labelwdth);
                    PointX = 1;
                }
                if (p.endPnt.Y <= ei.Center.Y)
                {
                    LbltPntY = (p.endPnt.Y - lblhght);
                    PointY = 1;
                }
                // The candidates are tried in order: both shifts, the vertical shift only, then
                // the horizontal shift only. The first rectangle that misses the ellipse wins. If
                // all three hit, the unshifted X is kept and Y becomes the end point's own Y,
                // which also drops the height offset.
                if (!ei.IntersectWith(new Rect(LbltPntX + PointX * yShift, LbltPntY + PointY * xShift, labelwdth, lblhght)))
                {
                    xShiftEnd = LbltPntX + PointX * yShift;
                    yShiftEnd = LbltPntY + PointY * xShift;
                }
                else
                    if (!ei.IntersectWith(new Rect(LbltPntX, LbltPntY + PointY * xShift, labelwdth, lblhght)))
                    {
                        xShiftEnd = LbltPntX;
                        yShiftEnd = LbltPntY + PointY * xShift;
                    }
                    else
                        if (!ei.IntersectWith(new Rect(LbltPntX + PointX * yShift, LbltPntY, labelwdth, lblhght)))
                        {
                            xShiftEnd = LbltPntX + PointX * yShift;
                            yShiftEnd = LbltPntY;
                        }
                        else
                        {
                            xShiftEnd = LbltPntX;
                            yShiftEnd = p.endPnt.Y;
                        }

                rf = new Rect(xShiftEnd, yShiftEnd, labelwdth, lblhght);

                // Each label gets its placed rectangle, its pointer, its slice size and the
                // EllipseInfo shared by all slices.
                l = new Label(rf, p, dgr[j], ei);

                ls.Add(l);
            }

            return ls;
        }
        public List<Label> Labels
        {
            get
            {
                return _lbls;
            }
        }

        /// <summary>
        /// Returns the pointer line length given to the constructor, which is 0 for the default
        /// one.
        /// </summary>
        public float InitLength
        {
            get
            {
                return _lineLength;
            }
        }
    }
}
