/*
 * Moves pie-chart labels and their leader lines so that label rectangles overlap less, then
 * reports each label's final top-left corner and link points. Arrange is the entry point, and it
 * runs its steps in a fixed order. First an angle-sorted linear pass (MoveInLinear) shifts
 * crossing labels and offsets labels at zone boundaries. Then link ends are snapped to label
 * edges, and two per-zone passes try shorter links or rotated positions. A final step trims both
 * ends of long links. All work edits each PieLabel's Bounds, Link and CrossInfo in place, and
 * ZoneBuckets groups labels into 45-degree zones for the passes. SetMovdLblProps is a separate
 * entry that shifts the labels of a slice pulled out of the pie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace App.Charts
{
    /// <summary>
    /// Holds no state of its own: every member called from Arrange or SetMovdLblProps is static and
    /// works only on the PieLabel objects passed in.
    /// </summary>
    class LabelArranger
    {

        public LabelArranger()
        {
        }
        /// <summary>
        /// Applies one displacement to every label in the list, as needed when the slice they
        /// belong to is drawn pulled out of the pie.
        /// </summary>
        public static void SetMovdLblProps(List<PieLabel> Lbls, float dsplX, float dsplY)
        {
            foreach(PieLabel l in Lbls)
            {
                prv_SetMovdLblProps(l, dsplX, dsplY);
            }
        }

        /// <summary>
        /// Sets PieceOut, which makes the arrangement passes leave this label where it is and makes
        /// overlap measuring use LblCrssdMvdPie instead of plain rectangle intersection. It then
        /// rebuilds the label's ellipse with the same radii, projection and rotation around a
        /// shifted center. A new LeaderLine is made at the old angle and length on that ellipse, so
        /// the line's start follows the slice. For example, center (100, 80) with displacement (5,
        /// -3) gives a new center of (105, 77).
        /// </summary>
        private static void prv_SetMovdLblProps(PieLabel lbl, float dsplX, float dsplY)
        {
            lbl.PieceOut = true;

            double x = lbl.eInfo.Center.X + dsplX;
            double y = lbl.eInfo.Center.Y + dsplY;
            Point newCnt = new Point(x, y);

            EllipseRegion einew = new EllipseRegion(lbl.eInfo.RadiusA, lbl.eInfo.RadiusB,
                                                newCnt, lbl.eInfo.Projection, lbl.eInfo.Rotation);
            // Link is replaced by a new object rather than edited, so any bend points set on the
            // old line are dropped.
            LeaderLine lknInf = new LeaderLine(lbl.Link.angle, einew, lbl.Link.length);
            lbl.Link = lknInf;
            // The label rectangle moves by exactly the slice displacement, keeping its size, so
            // the label stays in the same place relative to its moved line.
            lbl.Bounds = new Rect(lbl.Bounds.X + (double)dsplX,
                                                        lbl.Bounds.Y + (double)dsplY,
                                                        lbl.Bounds.Width,
                                                        lbl.Bounds.Height);
        }

        /// <summary>
        /// displ becomes the extra step MoveInLinear adds to each shift, and the sign of Rotation
        /// picks the sort direction used when zone boundaries are offset. lngth is the link-length
        /// increment for the shortening pass, and linkDispl is how much is trimmed from each end of
        /// a link. Lbls is re-sorted in place by the passes, so the two output lists follow the
        /// list's final order, not the order it arrived in.
        /// </summary>
        public static void Arrange(List<PieLabel> Lbls, float displ, float Rotation, 
                                   float lngth,  float linkDispl, out List<Point> LblPostn,
                                   out List<List<Point>> LblLinkPts)
        {
            LblPostn = new List<Point>();
            LblLinkPts = new List<List<Point>>();
            // Both values are overwritten by prv_CalcMinWidthHight before they are used.
            double lblWidth = 10000;// min lbl width to serve as an interval for labels moving to avoid intesection
            double lblHeight = 10000;// min lbl height to serve as an interval for labels moving to avoid intesection

            // The linear pass runs first; the consolidation that follows recomputes each link end
            // from the bounds it moved, so the later length-based steps start from real link
            // lengths.
            prv_Arrange(Lbls, displ, Rotation);
            prv_Consolidate(Lbls);
            prv_CalcMinWidthHight(Lbls, out lblHeight, out lblWidth);
            // The second per-zone pass runs after a fresh consolidation, so it sees link lengths
            // that already reflect the moves made by the first.
            prv_MoveParallelWithInterval(Lbls, lblHeight, lblWidth, lngth);
            prv_Consolidate(Lbls);
            prv_MoveParallelWithInterval(Lbls, lblHeight, lblWidth, lngth);
            prv_Consolidate(Lbls);
            // The trimming overload runs last because it shortens both ends of each link; any
            // earlier consolidation would move the end back onto the label edge.
            prv_Consolidate(Lbls, linkDispl);

            foreach (PieLabel l in Lbls)
            {
                // Positions are the top-left corners of the final bounds, index-matched to the
                // link point lists added beside them.
                LblPostn.Add(new Point(l.Bounds.X, l.Bounds.Y));
                LblLinkPts.Add(l.Link.GetPoints);
            }
        }

        /// <summary>
        /// Sorting by entry angle first matters because MoveInLinear and its helpers look up
        /// neighbours by list index. Rotation arrives here as MoveInLinear's minDif, which is only
        /// handed on to prv_OfsetInterval for its sort-direction test.
        /// </summary>
        private static void prv_Arrange(List<PieLabel> Lbls, float displ, float Rotation)
        {
            Lbls.Sort(new EntryAngleComparer());
            MoveInLinear(Lbls, displ, Rotation);
        }

        /// <summary>
        /// Runs one length/rotation pass over each of the eight 45-degree zones, treating every
        /// label as a possible obstacle.
        /// </summary>
        private static void prv_MoveParallelWithInterval(List<PieLabel> Lbls, double minLblHight, double minLblWidth, float Lngth)
        {
            // A zero increment would keep the inner length loop's counter at zero forever, so it
            // is replaced with 0.001.
            if (Lngth == 0)
                Lngth += 0.001f;

            // Sorting the full list also fixes the neighbour order that the above and below
            // placement helpers read by index from allLbls.
            Lbls.Sort(new EntryAngleComparer());

            ZoneBuckets SpLbls = new ZoneBuckets();
            SpLbls.FillArrays(Lbls);

            // Visits bucket keys 45, 90, …, 360: eight zones in all.
            for (int i = 45; i <= 360; i += 45)
            {
                List<PieLabel> sortedList = new List<PieLabel>();
                sortedList = SpLbls.GetList(i);

                NeighborScope ctdInf = SpLbls.GetInfoCrossed(i);

                // The zone list is the set of labels to move; the whole list is passed as the set
                // of obstacles to test against.
                prv_MoveParallelWithInterval(sortedList, Lbls, minLblWidth, minLblHight, Lngth);
            }
        }

        /// <summary>
        /// Returns the smallest height and width found among all labels, each taken separately. For
        /// example, heights 14, 12 and 20 give 12. An empty list leaves both at 10000.
        /// </summary>
        private static void prv_CalcMinWidthHight(List<PieLabel> Lbls, out double minLblHight, out double minLblWidth)
        {
            minLblHight = 10000;
            minLblWidth = 10000;
            foreach (PieLabel l in Lbls)
            {
                if (l.Bounds.Height < minLblHight)
                    minLblHight = l.Bounds.Height;
                if (l.Bounds.Width < minLblWidth)
                    minLblWidth = l.Bounds.Width;
            }
        }

        /// <summary>
        /// Works in two phases on one zone. First, each label that isn't pulled out tries, in
        /// order, to move along its link, then to rotate toward its previous neighbour, then toward
        /// its next one; a later option runs only if the earlier one failed. Second, after the link
        /// ends are re-snapped, labels are tried at growing link distances starting from the
        /// smallest. minLblWidth and minLblHight are accepted but play no part in the steps.
        /// </summary>
        private static void prv_MoveParallelWithInterval(List<PieLabel> degLabels, List<PieLabel> allLbls, double minLblWidth, double minLblHight, float Lngth)
        {
            degLabels.Sort(new EntryLengthComparer());
            // minLength defaults to 1 for an empty zone; otherwise it is the link length of the
            // first label after the length sort.
            float minLength = 1;
            // Rotation step handed to the above/below helpers, which add it to or subtract it from
            // link angles measured in degrees.
            float linkStp = 1;
            if (degLabels.Count != 0)
            {
                PieLabel lbl = degLabels[0];
                minLength = lbl.Link.length;
            }

            for (int i = 0; i < degLabels.Count; i++)
            {
                PieLabel lbl = degLabels[i];

                // The label's shorter side is the threshold calcStep compares the link length
                // against.
                double prp = Math.Min(lbl.Bounds.Height, lbl.Bounds.Width);
                // A step of zero makes all three placement helpers return false at once, so such a
                // label is not moved in this phase.
                double stp = calcStep(lbl, degLabels.Count, prp);

                if (!lbl.PieceOut)
                {
                    if (!prv_RedofintesectionByLength(lbl, allLbls, stp))
                        if (!prv_RedofintesectionByPlaceBelow(lbl, allLbls, stp, linkStp, Lngth))
                            prv_RedofintesectionByPlaceabove(lbl, allLbls, stp, linkStp, Lngth);
                }
            }
            // Re-snaps each link end in this zone to its label's possibly moved rectangle before
            // lengths are compared again.
            prv_Consolidate(degLabels);
            degLabels.Sort(new EntryLengthComparer(EntryLengthComparer.SortOrder.Descending));
            // Tries distances Lngth, 2·Lngth, … up to minLength; with Lngth 5 and minLength 12
            // that is j = 5 and j = 10. A successful move sets the link length to j or less, so
            // the `length > j` test fails for every larger j. In effect each label settles at the
            // smallest tried distance that causes no overlap.
            for (float j = Lngth; j <= minLength; j = j + Lngth)
            {
                for (int i = 0; i < degLabels.Count; i++)
                {
                    PieLabel lbl1 = degLabels[i];
                    if (!lbl1.PieceOut)
                    {
                        if (lbl1.Link.length > j)
                            prv_RedofintesectionByLength(lbl1, allLbls, j);
                    }
                }
            }
        }

        /// <summary>
        /// Tries placing the label with its link end stp units from the link start along the
        /// label's measure axis. It moves right or down for +1 and left or up for -1, as
        /// CalcXlp/CalcYlp decide. The label is moved only if the new rectangle overlaps no other
        /// label, and the method returns whether it moved. For example, with a start of (200, 100),
        /// an X axis, the right side and stp 2, the candidate end is (202, 100).
        /// </summary>
        private static bool prv_RedofintesectionByLength(PieLabel lbl, List<PieLabel> allLbls, double stp)
        {
            // A zero step would leave the end on the link start, so it is refused without moving
            // anything.
            if (stp == 0)
                return false;

            int lblIndx = allLbls.IndexOf(lbl);
            Point NewEnd = lbl.Link.beginPnt;

            if (lbl.MeasureAxis == PointAxis.X)
                NewEnd = new Point(NewEnd.X + CalcXlp(lbl) * stp, NewEnd.Y);
            else
                NewEnd = new Point(NewEnd.X, NewEnd.Y + CalcYlp(lbl) * stp);

            double x = NewEnd.X;
            double y = NewEnd.Y;

            double newX = x;
            double newY = y;

            // Labels whose link ends left of the ellipse center grow leftward from the anchor, so
            // the rectangle sits on the outer side of the link end.
            if (lbl.Link.endPnt.X < lbl.eInfo.Center.X)
                newX = x - lbl.Bounds.Width;
            // Above the center, an X-axis label is centered vertically on the anchor, while a
            // Y-axis label sits fully above it.
            if (lbl.Link.endPnt.Y < lbl.eInfo.Center.Y)
            {
                if (lbl.MeasureAxis == PointAxis.X)
                    newY = y - lbl.Bounds.Height / 2;
                else
                    newY = y - lbl.Bounds.Height;
            }
            Rect NewLblBound = new Rect(newX, newY, lbl.Bounds.Width, lbl.Bounds.Height);

            // Counts overlapping labels; one that shares the candidate's exact X or exact Y is not
            // counted.
            int i = 0;
            foreach (PieLabel lbl2 in allLbls)
            {
                if (lbl2 != lbl)
                {
                    if (ChartUtilities.IntersectsWith(NewLblBound, lbl2.Bounds))
                    {
                        if (NewLblBound.X != lbl2.Bounds.X)
                            if (NewLblBound.Y != lbl2.Bounds.Y)
                                i += 1;
                    }
                }
            }
            if (i == 0)
            {
                // The link end becomes whichever is nearer the link start: the anchor point or the
                // new rectangle's top-left corner. The stored length is that distance, which the
                // growing-distance loop then compares against.
                lbl.Bounds = NewLblBound;

                Point AnotherEnd = new Point(x, y);
                Point anotherNewEnd = new Point(newX, newY);

                float dstBE = GeometryUtils.Distance(AnotherEnd, lbl.Link.beginPnt);
                float dstBN = GeometryUtils.Distance(anotherNewEnd, lbl.Link.beginPnt);
                if (dstBE < dstBN)
                {
                    lbl.Link.endPnt = AnotherEnd;
                    lbl.Link.length = dstBE;
                }
                else
                {
                    lbl.Link.endPnt = anotherNewEnd;
                    lbl.Link.length = dstBN;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sweeps the link angle upward from the label's own angle in rotStep increments, stopping
        /// before the next label's angle in allLbls; after the last label the next one is the
        /// first. At each angle the anchor is the point `length` beyond the ellipse
        /// (GeometryUtils.CalcPntEnd), and the first rectangle with no counted overlap is kept. For
        /// example, with its own angle 30, the neighbour at 38 and a step of 1, angles 30 through
        /// 37 are tried. If the neighbour's angle is not greater, nothing is tried and false is
        /// returned.
        /// </summary>
        private static bool prv_RedofintesectionByPlaceabove(PieLabel lbl, List<PieLabel> allLbls, double stp, float rotStep, float length)
        {
            if (stp == 0)
                return false;

            int lblIndx = allLbls.IndexOf(lbl);
            int lblIndxAbove;

            if (lblIndx == allLbls.Count - 1)
                lblIndxAbove = 0;
            else
                lblIndxAbove = lblIndx + 1;
            
            PieLabel lblAbove = allLbls[lblIndxAbove];

            bool done = false;

            double rotStrt = lbl.Link.angle;

            for (double rotCrnt = rotStrt; rotCrnt < lblAbove.Link.angle; rotCrnt += rotStep)
            {
                Point oldEnd = GeometryUtils.GetEllipsePoint(rotCrnt, lbl.eInfo);
                Point NewEnd = GeometryUtils.CalcPntEnd(rotCrnt, lbl.eInfo, length);

                double x = NewEnd.X;
                double y = NewEnd.Y;

                double newX = x;
                double newY = y;

                // The side is taken from the current link direction, not from the new angle, so
                // the label keeps the side of the link it had while it rotates.
                if (lbl.Link.endPnt.X < lbl.Link.beginPnt.X)
                    newX = x - lbl.Bounds.Width;
                if (lbl.Link.endPnt.Y < lbl.eInfo.Center.Y)
                    newY = y - lbl.Bounds.Height / 2;
               
                Rect NewLblBound = new Rect(newX, newY, lbl.Bounds.Width, lbl.Bounds.Height);

                int i = 0;
                foreach (PieLabel lbl2 in allLbls)
                {
                    if (lbl2 != lbl)
                    {
                        if (ChartUtilities.IntersectsWith(NewLblBound, lbl2.Bounds))
                        {
                            if (NewLblBound.X != lbl2.Bounds.X)
                                if (NewLblBound.Y != lbl2.Bounds.Y)
                                    i += 1;
                        }
                    }
                }
                if (i == 0)
                {
                    // Only Bounds changes here; the link end and length are left for the next
                    // consolidation to recompute.
                    lbl.Bounds = NewLblBound;
                    done = true;
                    break;
                }
                else
                {
                    done = false;
                }
            }

            return done;
        }

        /// <summary>
        /// Mirror of the upward sweep: the angle moves downward toward the previous label in
        /// allLbls. Before the first label, the previous one is the last. The first candidate
        /// rectangle with no counted overlap is kept, and the method returns whether one was found.
        /// </summary>
        private static bool prv_RedofintesectionByPlaceBelow(PieLabel lbl, List<PieLabel> allLbls, double stp, float rotStep, float length)
        {
            if (stp == 0)
                return false;

            int lblIndx = allLbls.IndexOf(lbl);
            int lblIndxBelow;

            if (lblIndx == 0)
                lblIndxBelow = allLbls.Count - 1;
            else
                lblIndxBelow = lblIndx - 1;


            PieLabel lblBelow = allLbls[lblIndxBelow];

            bool done = false;

            double rotStrt = lbl.Link.angle;
            // For the first label the start is raised by 360 so that a downward sweep can still
            // reach the last label's angle. For example, its own angle 10 becomes 370, and with
            // the last label at 350 angles 370 down to 351 are tried.
            if (lblIndx == 0)
                rotStrt += 360;
            double rotCrnt;

            for (rotCrnt = rotStrt; rotCrnt > lblBelow.Link.angle; rotCrnt -= rotStep)
            {
                Point oldEnd = GeometryUtils.GetEllipsePoint(rotCrnt, lbl.eInfo);
                Point NewEnd = GeometryUtils.CalcPntEnd(rotCrnt, lbl.eInfo, length);

                double x = NewEnd.X;
                double y = NewEnd.Y;

                double newX = x;
                double newY = y;

                if (lbl.Link.endPnt.X < lbl.Link.beginPnt.X)
                    newX = x - lbl.Bounds.Width;
                if (lbl.Link.endPnt.Y < lbl.eInfo.Center.Y)
                    newY = y - lbl.Bounds.Height / 2;

                Rect NewLblBound = new Rect(newX, newY, lbl.Bounds.Width, lbl.Bounds.Height);

                int i = 0;
                foreach (PieLabel lbl2 in allLbls)
                {
                    if (lbl2 != lbl)
                    {
                        if (ChartUtilities.IntersectsWith(NewLblBound, lbl2.Bounds))
                        {
                            if (NewLblBound.X != lbl2.Bounds.X)
                                if (NewLblBound.Y != lbl2.Bounds.Y)
                                    i += 1;
                        }
                    }
                }
                if (i == 0)
                {
                    lbl.Bounds = NewLblBound;

                    done = true;
                    break;
                }
                else
                {
                    done = false;
                }
            }

            return done;
        }

        /// <summary>
        /// Returns 2 only when the link is at least as long as the label's shorter side, the zone
        /// holds more than one label and the label measures along X. Every other case returns 0.
        /// For example, a link of 20 with bounds 60×14 gives prp 14, and in a zone of 3 an X-axis
        /// label gets 2.
        /// </summary>
        private static double calcStep(PieLabel lbl, int NoOfDegInst, double prp)
        {
            double stp;
            if (lbl.Link.length >= prp && NoOfDegInst > 1)
            {
                if (lbl.MeasureAxis == PointAxis.X)
                    stp = 2;
                else
                    stp = 0;
            }
            else
            {
                stp = 0;
            }
            return stp;
        }

        /// <summary>
        /// Re-attaches every link to its label's rectangle and makes it a straight two-point line.
        /// The preferred end is the middle of the label's side that faces the ellipse center. Two
        /// probe points, each 0.1 in from the corner formed by the larger X and the smaller or
        /// larger Y of start and candidate, test whether that end would run the line through the
        /// label. If so, the bottom edge at the start's X is tried next, and then the top edge.
        /// </summary>
        private static void prv_Consolidate(List<PieLabel> Lbls)
        {
            double xl = 0;
            double yl = 0;
            double xlnk = 0;
            double ylnk = 0;
            foreach (PieLabel l in Lbls)
            {
                LeaderLine lnkInfo = l.Link;
                
                // A link ending right of the center meets the label's left edge; otherwise it
                // meets the right edge. For example, bounds (300, 90, 60, 14) on the right give xl
                // = 300 and yl = 97.
                if(lnkInfo.endPnt.X > l.eInfo.Center.X)
                    xl = l.Bounds.Left ;
                else
                    xl = l.Bounds.Right  ;

                yl = l.Bounds.Top+l.Bounds.Height/2;

                Point op = new Point(Math.Max(lnkInfo.beginPnt.X,xl) - 0.1f, Math.Min(lnkInfo.beginPnt.Y,yl) + 0.1f);
                Point op1 = new Point(Math.Max(lnkInfo.beginPnt.X, xl) - 0.1f, Math.Max(lnkInfo.beginPnt.Y, yl) - 0.1f);
                if(!( l.Bounds.Contains(op) || l.Bounds.Contains(op1))){
                    xlnk = xl;
                    ylnk = yl;
                }
                else
                {
                    // Fallback: the end goes straight below or above the link start, on the
                    // label's bottom edge first.
                    xl = l.Link.beginPnt.X;
                    yl = l.Bounds.Bottom;
                    op = new Point(Math.Max(lnkInfo.beginPnt.X, xl) - 0.1f, Math.Min(lnkInfo.beginPnt.Y, yl) + 0.1f);
                    op1 = new Point(Math.Max(lnkInfo.beginPnt.X, xl) - 0.1f, Math.Max(lnkInfo.beginPnt.Y, yl) - 0.1f);
                    if (!(l.Bounds.Contains(op) || l.Bounds.Contains(op1)))
                    {
                        xlnk = xl;
                        ylnk = yl;
                    }
                    else
                    {
                        // If the bottom edge also fails the probe test, the top edge is used with
                        // no further check.
                        xlnk = l.Link.beginPnt.X;
                        ylnk = l.Bounds.Top ;
                        
                    }
                }

                l.Link.endPnt = new Point(xlnk, ylnk );

                // Replacing the point list removes any bends, so GetPoints returns just the start
                // and the new end.
                List<Point> points = new List<Point>();
                points.Add(l.Link.beginPnt);
                points.Add(l.Link.endPnt);
                l.Link.SetPoints=points;

                // The length is refreshed because the length-based passes and the trimming
                // overload read it.
                l.Link.length = (float)Math.Sqrt( ( lnkInfo.beginPnt.X - lnkInfo.endPnt.X)*( lnkInfo.beginPnt.X - lnkInfo.endPnt.X)
                                                + (lnkInfo.beginPnt.Y - lnkInfo.endPnt.Y) * (lnkInfo.beginPnt.Y - lnkInfo.endPnt.Y) );
            }

        }

        /// <summary>
        /// Shortens each link by linkDispl at both ends, moving each end along the line toward the
        /// other. For example, start (0, 0), end (30, 40), length 50 and linkDispl 5 give t = 0.1
        /// and a start of (3, 4), then t = 0.9 and an end of (27, 36), for a new length of 40.
        /// Links not longer than twice linkDispl are left untouched, so no link collapses or
        /// reverses.
        /// </summary>
        private static void prv_Consolidate(List<PieLabel> Lbls, float linkDispl)
        {
            foreach (PieLabel l in Lbls)
            {
                
                if (l.Link.length > 2 * linkDispl)
                {
                    List<Point> points = new List<Point>();
                    double t = linkDispl / l.Link.length;

                    double x = l.Link.endPnt.X - l.Link.beginPnt.X;
                    double y = l.Link.endPnt.Y - l.Link.beginPnt.Y;

                    double xbn = t * x + l.Link.beginPnt.X;
                    double ybn = t * y + l.Link.beginPnt.Y;

                    t = (l.Link.length - linkDispl) / l.Link.length;

                    double xen = t * x + l.Link.beginPnt.X;
                    double yen = t * y + l.Link.beginPnt.Y;

                    l.Link.beginPnt = new Point(xbn, ybn);
                    l.Link.endPnt = new Point(xen, yen);
                    points.Add(l.Link.beginPnt);
                    points.Add(l.Link.endPnt);
                    l.Link.SetPoints = points;
                    l.Link.length = (float)Math.Sqrt((l.Link.beginPnt.X - l.Link.endPnt.X) * (l.Link.beginPnt.X - l.Link.endPnt.X)
                                                    + (l.Link.beginPnt.Y - l.Link.endPnt.Y) * (l.Link.beginPnt.Y - l.Link.endPnt.Y));
                }
            }
        }

        private static void MoveLblByLinkJump(List<PieLabel> Lbls)
        {
            PieLabel l;
            PieLabel l1;
            List<Point> points = new List<Point>();
            for (int i = 0; i < Lbls.Count; i++)
            {
                l1 = Lbls[i];
                for (int j = 0; j < Lbls.Count; j++)
                {
                    l = Lbls[j];
                    if (l != l1)
                    {

                        if (l.LabelCrssdline(l1.Link))
                        {
                            if (l.XLabelSide == CompassDirection.Right)
                            {
                                if (l1.Bounds.X > l.Bounds.X)
                                {
                                    if (l1.Bounds.Y < l.Bounds.Y)
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Bottom));
                                        points.Add(new Point(l.Bounds.Right + 2, l1.Bounds.Bottom));
                                        l1.Link.SetPoints = points;
                                    }
                                    else
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Top));
                                        points.Add(new Point(l.Bounds.Right + 2, l1.Bounds.Top));
                                        l1.Link.SetPoints = points;
                                    }
                                }
                                else
                                {
                                    if (l1.Bounds.Y < l.Bounds.Y)
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Bottom));
                                        points.Add(new Point(l1.Bounds.Left, l.Bounds.Bottom));
                                        l1.Link.SetPoints = points;
                                    }
                                    else
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Top));
                                        points.Add(new Point(l1.Bounds.Left, l.Bounds.Top));
                                        l1.Link.SetPoints = points;
                                    }
                                }
                            }
                            else
                            {
                                if (l1.Bounds.X > l.Bounds.X)
                                {
                                    if (l1.Bounds.Y < l.Bounds.Y)
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Bottom));
                                        points.Add(new Point(l.Bounds.Right + 2, l1.Bounds.Bottom));
                                        l1.Link.SetPoints = points;
                                    }
                                    else
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Right + 2, l.Bounds.Top));
                                        points.Add(new Point(l.Bounds.Right + 2, l1.Bounds.Top));
                                        l1.Link.SetPoints = points;
                                    }
                                }
                                else
                                {
                                    if (l1.Bounds.Y < l.Bounds.Y)
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Left + 2, l.Bounds.Bottom));
                                        points.Add(new Point(l.Bounds.Left + 2, l1.Bounds.Bottom));
                                        l1.Link.SetPoints = points;
                                    }
                                    else
                                    {
                                        points.Add(l1.Link.beginPnt);
                                        points.Add(new Point(l.Bounds.Left + 2, l.Bounds.Top));
                                        points.Add(new Point(l1.Bounds.Left, l1.Bounds.Top));
                                        l1.Link.SetPoints = points;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a four-phase cycle driven by the counter i. Phase 0 offsets labels at zone
        /// boundaries. Phases 1 and 2 find crossings inside each label's own zone and shift along Y
        /// or X mode. Phase 3 finds crossings among angle neighbours of the whole list and shifts
        /// in Y mode. Labels with PieceOut set are never shifted.
        /// </summary>
        private static void MoveInLinear(List<PieLabel> Lbls, float stp, float minDif)
        {
            int i = 0;
            bool done = true;
            ZoneBuckets SpLbls = new ZoneBuckets();
            SpLbls.FillArrays(Lbls);

            List<PieLabel> sortedList = new List<PieLabel>();
            while (done)
            {
                // Phase 0 always advances i without checking for a stop, so the first stop check
                // comes after phase 1.
                if (i % 4 == 0)
                {
                    prv_OfsetInterval(SpLbls, minDif);
                    i += 1;
                }
                else
                {
                    PointAxis md;
                    if (i % 4 == 1)
                        md = PointAxis.Y;
                    else if (i % 4 == 2)
                        md = PointAxis.X;
                    else
                        md = PointAxis.Y;
                    int k = 0;

                    // Phases 1 and 2 add one to k after their loop whatever happened, so they
                    // never end the cycle; only phase 3 or the cap does.
                    if (i % 4 == 1 || i % 4 == 2)
                    {
                        for (int j = 0; j < Lbls.Count; j++)
                        {
                            PieLabel l = Lbls[j];
                            sortedList = SpLbls.GetList(l);
                            NeighborScope ctdInfo = SpLbls.GetInfoCrossed(l);
                            // The sign of the label's ellipse rotation decides which way the zone
                            // list is sorted, and that sets which neighbours count as "next".
                            if (l.eInfo.Rotation >= 0)
                                sortedList.Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
                            else
                                sortedList.Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
                            if (!l.PieceOut)
                            {
                                if (PostionLabelsIn2Sides(ctdInfo, l, sortedList))
                                {
                                    shftLbl(md, l, stp);
                                }
                            }
                        }
                        k += 1;
                    }
                    else if (i % 4 == 3)
                    {
                        md = PointAxis.Y;
                        for (int j = 0; j < Lbls.Count; j++)
                        {
                            PieLabel l = Lbls[j];
                            sortedList = SpLbls.GetList(l);
                            if (!l.PieceOut)
                            {

                                // Here k counts labels actually shifted, so a phase 3 that shifts
                                // nothing ends the cycle.
                                if (PosionInLine(l, Lbls))
                                {
                                    shftLbl(md, l, stp);
                                    k += 1;
                                }
                            }
                        }
                    }
                    i += 1;
                    // The cycle stops when a phase reports no work or once i exceeds 100. For
                    // example, if the first phase 3 (i = 3) shifts nothing, i becomes 4 and the
                    // loop exits.
                    if (k == 0 || i > 100)
                        done = false;
                }
            }
        }

        /// <summary>
        /// Moves a label away from the labels recorded in its CrossInfo by the distance from
        /// shiftDistance. In Y mode it moves only along the label's own measure axis. In X mode it
        /// moves along whichever component of the distance is smaller, then measures again; if the
        /// overlap grew in that direction, it moves back from the shifted spot by the new amount. A
        /// label with no recorded crossings is re-set to the bounds it already has.
        /// </summary>
        private static void shftLbl(PointAxis down, PieLabel l, float step)
        {
            List<PieLabel> crssdLbls = GetCrossedLabels(l);
            double newX;
            double newY;
            newX = l.Bounds.X;
            newY = l.Bounds.Y;
            if (crssdLbls.Count > 0)
            {
                Point mp = shiftDistance(down, l, crssdLbls, step);
                if (down == PointAxis.Y)
                {
                    if (l.MeasureAxis == down)
                    {
                        newY += mp.Y;
                    }
                    else
                    {
                        newX += mp.X;
                    }
                }
                else
                {
                    // For example, mp = (-20, 6) moves Y by +6, since |6| < |20|.
                    if (Math.Abs(mp.Y) < Math.Abs(mp.X))
                    {
                        newY += mp.Y;
                        l.Bounds = new Rect(newX, newY, l.Bounds.Width, l.Bounds.Height);
                        // The trial bounds are stored before re-measuring because shiftDistance
                        // reads the label's current Bounds.
                        Point mp0 = shiftDistance(down, l, crssdLbls, step);
                        if (Math.Abs(mp0.Y) > Math.Abs(mp.Y))
                        {
                            newY = l.Bounds.Y - mp0.Y;
                        }
                    }
                    else
                    {
                        newX += mp.X;
                        l.Bounds = new Rect(newX, newY, l.Bounds.Width, l.Bounds.Height);
                        Point mp1 = shiftDistance(down, l, crssdLbls, step);
                        if (Math.Abs(mp1.X) > Math.Abs(mp.X))
                        {
                            newX = l.Bounds.X - mp1.X;
                        }
                    }
                }
            }
            l.Bounds = new Rect(newX, newY, l.Bounds.Width, l.Bounds.Height);
        }

        /// <summary>
        /// Picks the crossing list that matches CrossedLabels. For Both, CrossedNext is appended
        /// into the CrossedPrvs list object itself, which is then returned. For NON a new empty
        /// list is returned, which makes shftLbl leave the label in place.
        /// </summary>
        private static List<PieLabel> GetCrossedLabels(PieLabel lbl)
        {
            List<PieLabel> crossdLbl = new List<PieLabel>();
            if (lbl.CrossInfo.CrossedLabels == NeighborScope.PrevOnly)
                crossdLbl = lbl.CrossInfo.CrossedPrvs;
            else if (lbl.CrossInfo.CrossedLabels == NeighborScope.NextOnly)
                crossdLbl = lbl.CrossInfo.CrossedNext;
            else if (lbl.CrossInfo.CrossedLabels == NeighborScope.Both)
            {
                crossdLbl = lbl.CrossInfo.CrossedPrvs;
                crossdLbl.AddRange(lbl.CrossInfo.CrossedNext);
            }
            return crossdLbl;
        }

        private static int CalcXlp(PointAxis dgrees, PieLabel lbl)
        {
            if (dgrees == PointAxis.Y)
                return CalcXlp(lbl);
            else
            {
                if (lbl.XLabelSide == CompassDirection.Left)
                    return 1;
                else
                    return -1;
            }
        }

        private static int CalcYlp(PointAxis dgrees, PieLabel lbl)
        {
            if (dgrees == PointAxis.Y)
                return CalcYlp(lbl);
            else
            {
                if (lbl.YLabelSide == CompassDirection.Down)
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// +1 for a label on the right side and -1 for any other side value; shift distances are
        /// multiplied by this sign.
        /// </summary>
        private static int CalcXlp(PieLabel lbl)
        {
            if (lbl.XLabelSide == CompassDirection.Right)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// +1 for a label below the center and -1 for any other side value.
        /// </summary>
        private static int CalcYlp(PieLabel lbl)
        {
            if (lbl.YLabelSide == CompassDirection.Down)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Gathers overlap rectangles in a chain: between the label and each crossed label, then
        /// between the first crossed label and each one after it, and so on. It sums their widths
        /// and heights, adds the step to each sum and gives each the label's side sign. For
        /// example, overlaps of 8×5 and 4×3 with step 2, for a label on the right and not below,
        /// give (14, -10).
        /// </summary>
        private static Point shiftDistance(PointAxis dgrees, PieLabel lbl, List<PieLabel> crssdLbls, float step)
        {
            List<Rect> tmp = new List<Rect>();

            List<PieLabel> shftLabels = new List<PieLabel>();
            shftLabels.AddRange(crssdLbls);

            PieLabel prvLbl = lbl;
            while (shftLabels.Count > 0)
            {
                foreach (PieLabel l in shftLabels)
                {
                    Rect ovrlpRct = RectOverlapRect(prvLbl, l);
                    tmp.Add(ovrlpRct);
                }
                prvLbl = shftLabels[0];
                shftLabels.RemoveAt(0);
            }
            Point mxCrsd = calcMaxDistCrossd(tmp);
            double shiftX = CalcXlp(lbl) * (mxCrsd.X + step);
            double shiftY = CalcYlp(lbl) * (mxCrsd.Y + step);
            return new Point(shiftX, shiftY);
        }

        /// <summary>
        /// Sums, rather than takes the maximum of, the widths and heights of the rectangles left
        /// after GeometryUtils.Unique. Rect.Intersect leaves Rect.Empty when two rectangles don't
        /// meet, and its Width and Height are negative infinity; the IsInfinity checks keep such
        /// entries out of the sums.
        /// </summary>
        private static Point calcMaxDistCrossd(List<Rect> ovrlprcts)
        {
            double mxW = 0;
            double mxH = 0;
            List<Rect> ovarlpLblRct = GeometryUtils.Unique(ovrlprcts);
            foreach (Rect ovArct in ovarlpLblRct)
            {
                if(!Double.IsInfinity(ovArct.Width))
                    mxW += ovArct.Width;
                if (!Double.IsInfinity(ovArct.Height))
                    mxH += ovArct.Height;
            }
            return new Point(mxW, mxH);
        }

        /// <summary>
        /// Records which labels of one zone list chain-cross the given label, looking only forward
        /// in the list for NextOnly and only backward otherwise. The forward or backward labels are
        /// first tested against the label itself, then against the first of them, and so on, so a
        /// label can be added more than once. CrossedLabels becomes NextOnly, PrevOnly or NON, and
        /// true is returned when any crossing was found.
        /// </summary>
        private static bool PostionLabelsIn2Sides(NeighborScope cls, PieLabel lbl, List<PieLabel> LblsAtDeg)
        {
            // If the label isn't in the list this is -1, so the forward branch scans the whole
            // list and the backward branch scans nothing.
            int WhereIsLbl = LblsAtDeg.IndexOf(lbl);
            List<PieLabel> crossd2side = new List<PieLabel>();
            List<PieLabel> crssdDgrLbls1 = new List<PieLabel>();
            // Both lists are cleared first, so CrossInfo only ever holds the results of the latest
            // check.
            lbl.CrossInfo.CrossedNext.Clear();
            lbl.CrossInfo.CrossedPrvs.Clear();
            if (cls == NeighborScope.NextOnly)
            {
                for (int j = WhereIsLbl + 1; j < LblsAtDeg.Count; j++)
                {
                    crossd2side.Add(LblsAtDeg[j]);
                }
                PieLabel lp = lbl;
                while (crossd2side.Count > 0)
                {
                    foreach (PieLabel l in crossd2side)
                    {
                        if (l.IntersectWithLabel(lp))
                            lbl.CrossInfo.CrossedNext.Add(l);
                    }
                    lp = crossd2side[0];
                    crossd2side.Remove(crossd2side[0]);
                }               
            }
            else
            {
                for (int j = WhereIsLbl - 1; j >= 0; j--)
                {
                    crssdDgrLbls1.Add(LblsAtDeg[j]);
                }
                PieLabel lp = lbl;
                while (crssdDgrLbls1.Count > 0)
                {
                    foreach (PieLabel l in crssdDgrLbls1)
                    {
                        if (l.IntersectWithLabel(lp))
                            lbl.CrossInfo.CrossedPrvs.Add(l);
                    }
                    lp = crssdDgrLbls1[0];
                    crssdDgrLbls1.Remove(crssdDgrLbls1[0]);
                }
            }
            if (lbl.CrossInfo.CrossedNext.Count > 0)
            {
                lbl.CrossInfo.CrossedLabels = NeighborScope.NextOnly;
                return true;
            }
            else
            {
                if (lbl.CrossInfo.CrossedPrvs.Count > 0)
                {
                    lbl.CrossInfo.CrossedLabels = NeighborScope.PrevOnly;
                    return true;
                }
                else
                {
                    lbl.CrossInfo.CrossedLabels = NeighborScope.NON;
                    return false;
                }
            }
        }

        /// <summary>
        /// Like PostionLabelsIn2Sides, but it looks both ways through the whole angle-sorted list
        /// and wraps at both ends. It always includes the immediate neighbour on each side. Further
        /// labels count only while their link angle is within 45 degrees and their measure axis
        /// matches this label's. For example, a label at 100 with later labels at 120, 140 and 150
        /// checks up to 140 and stops at 150.
        /// </summary>
        private static bool PosionInLine(PieLabel lbl, List<PieLabel> LblsAtDeg)
        {
            PieLabel LabelCurnt;
            int WhereIsLbl = LblsAtDeg.IndexOf(lbl);
            PointAxis mdActv = lbl.MeasureAxis;
            List<PieLabel> crossd2side = new List<PieLabel>();
            List<PieLabel> crssdDgrLbls1 = new List<PieLabel>();
            lbl.CrossInfo.CrossedNext.Clear();
            lbl.CrossInfo.CrossedPrvs.Clear();
            if (WhereIsLbl == LblsAtDeg.Count - 1)
                crossd2side.Add(LblsAtDeg[0]);
            else
            {
                // The next neighbour (not wrapped) is skipped when the rotated link angle,
                // normalised, is 315 or more.
                if (GeometryUtils.NormalizeAngle(lbl.Link.angle + lbl.eInfo.Rotation) < 315)
                    crossd2side.Add(LblsAtDeg[WhereIsLbl + 1]);
            }

            for (int j = WhereIsLbl + 2; j < LblsAtDeg.Count; j++)
            {
                LabelCurnt = LblsAtDeg[j];
                // The scan stops at the first label more than 45 degrees away, because the list is
                // sorted by angle and later ones only get farther.
                if (Math.Abs(lbl.Link.angle - LabelCurnt.Link.angle) > 45)
                    break;
                if (LabelCurnt.MeasureAxis == mdActv)
                    crossd2side.Add(LabelCurnt);
            }
            PieLabel lp = lbl;
            while (crossd2side.Count > 0)
            {
                foreach (PieLabel l in crossd2side)
                {
                    if (l.IntersectWithLabel(lp))
                        lbl.CrossInfo.CrossedNext.Add(l);
                }
                lp = crossd2side[0];
                crossd2side.Remove(crossd2side[0]);
            }
            if (WhereIsLbl == 0)
                crssdDgrLbls1.Add(LblsAtDeg[LblsAtDeg.Count - 1]);
            else
                crssdDgrLbls1.Add(LblsAtDeg[WhereIsLbl - 1]);
            for (int j = WhereIsLbl - 2; j >= 0; j--)
            {
                LabelCurnt = LblsAtDeg[j];
                if (Math.Abs(lbl.Link.angle - LabelCurnt.Link.angle) > 45)
                    break;
                if (LabelCurnt.MeasureAxis == mdActv)
                    crssdDgrLbls1.Add(LabelCurnt);
            }
            lp = lbl;
            while (crssdDgrLbls1.Count > 0)
            {
                foreach (PieLabel l in crssdDgrLbls1)
                {
                    if (l.IntersectWithLabel(lp))
                        lbl.CrossInfo.CrossedPrvs.Add(l);
                }
                lp = crssdDgrLbls1[0];
                crssdDgrLbls1.Remove(crssdDgrLbls1[0]);
            }

            if (lbl.CrossInfo.CrossedPrvs.Count > 0)
            {
                if (lbl.CrossInfo.CrossedNext.Count > 0)
                {
                    lbl.CrossInfo.CrossedLabels = NeighborScope.Both;
                    // For Both, the next-side crossings are merged into CrossedPrvs as well.
                    lbl.CrossInfo.CrossedPrvs.AddRange(lbl.CrossInfo.CrossedNext);
                    return true;
                }
            }

            if (lbl.CrossInfo.CrossedNext.Count > 0)
            {
                lbl.CrossInfo.CrossedLabels = NeighborScope.NextOnly;
                return true;
            }
            else
            {
                if (lbl.CrossInfo.CrossedPrvs.Count > 0)
                {
                    lbl.CrossInfo.CrossedLabels = NeighborScope.PrevOnly;
                    return true;
                }
                else
                {
                    lbl.CrossInfo.CrossedLabels = NeighborScope.NON;
                    return false;
                }
            }
        }

        /// <summary>
        /// Measures how much two labels overlap. If either belongs to a pulled-out slice, the
        /// line/slice test is used with that label as the second argument; otherwise plain
        /// rectangle intersection is used.
        /// </summary>
        private static Rect RectOverlapRect(PieLabel lbl1, PieLabel lbl2)
        {
            if (lbl1.PieceOut)
                return CntrlrtIntrsctn(lbl2, lbl1);
            if (lbl2.PieceOut)
                return CntrlrtIntrsctn(lbl1, lbl2);
            return LineLineIntrsctn(lbl1, lbl2);
        }

        /// <summary>
        /// Gives the plain rectangle overlap. Rect is a value type, so calling Intersect on the
        /// copy leaves lbl1.Bounds as it was. Identical bounds and a zero-size overlap both yield a
        /// zero rectangle, while no overlap at all yields Rect.Empty.
        /// </summary>
        private static Rect LineLineIntrsctn(PieLabel lbl1, PieLabel lbl2)
        {
            Rect overLap = lbl1.Bounds;

            if (overLap != lbl2.Bounds)
                overLap.Intersect(lbl2.Bounds);
            else
                overLap = new Rect(0, 0, 0, 0);
            if (overLap.Width == 0.0 && overLap.Height == 0.0)
                return new Rect(0, 0, 0, 0);
            else
                return overLap;
        }

        /// <summary>
        /// When LblCrssdMvdPie reports a crossing and returns points, the result is a rectangle at
        /// the origin sized to the points' X and Y spread. For example, points (10, 5), (14, 9) and
        /// (12, 2) give width 4 and height 7. A crossing with no points falls back to rectangle
        /// intersection, and no crossing gives a zero rectangle.
        /// </summary>
        private static Rect CntrlrtIntrsctn(PieLabel lblcontrd, PieLabel lblcord)
        {
            List<Point> ips = new List<Point>();
            double root1;
            double root2;
            Rect xRct = new Rect(0, 0, 0, 0);
            if (lblcontrd.LblCrssdMvdPie(lblcord, ips))
            {
                if (ips.Count > 0)
                {
                    ips.Sort(new PointXYComparer(PointXYComparer.SortOrder.AscendingX));

                    Point p1 = ips[0];
                    Point p2 = ips[ips.Count - 1];
                    root1 = Math.Abs(p1.X - p2.X);

                    ips.Sort(new PointXYComparer(PointXYComparer.SortOrder.AscendingY));
                    Point p3 = ips[0];
                    Point p4 = ips[ips.Count - 1];
                    root2 = Math.Abs(p3.Y - p4.Y);

                    xRct = new Rect(0, 0, root1, root2);
                }
                else
                {
                    xRct = LineLineIntrsctn(lblcontrd, lblcord);
                }
            }
            return xRct;

        }

        /// <summary>
        /// Eases overlaps across zone boundaries, one pair of neighbouring buckets at a time, in
        /// the order shown: 45/90, 90/135, 135/180, 270/225, 270/315, 315/360.
        /// </summary>
        private static void prv_OfsetInterval(ZoneBuckets separatedtLbls, float displ)
        {
            prv_OffsetOnHt_Next(LabelDirection.Right, separatedtLbls, 45, 90, displ);
            prv_OffsetOnHt_Parrlel(LabelDirection.Right, separatedtLbls, 90, 135, displ);
            prv_OffsetOnHt_PrevParrlel(separatedtLbls, 135, 180, displ);
            prv_OffsetOnHt_Previous(separatedtLbls, 270, 225, displ);
            prv_OffsetOnHt_Parrlel(LabelDirection.Reverse, separatedtLbls, 270, 315, displ);
            prv_OffsetOnHt_Next(LabelDirection.Reverse, separatedtLbls, 315, 360, displ);
        }

        /// <summary>
        /// Sorts both buckets, ascending by adjusted angle when displ is zero or more and
        /// descending otherwise, then compares the last label of the earlier bucket with the first
        /// of the later one. With Right, the later bucket's first label moves down to clear the
        /// earlier bucket's last label, unless that would hit the later bucket's second label.
        /// Otherwise the earlier bucket's last label moves down to clear the later bucket's first
        /// label, unless that would hit its own bucket's second-to-last label.
        /// </summary>
        private static void prv_OffsetOnHt_Next(LabelDirection markDown, ZoneBuckets separatedtLbls, int prvDegre,
                                           int afterDegre, float displ)
        {

            if (displ >= 0)
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
            }
            else
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
            }


            // Nothing happens unless both buckets hold labels.
            if (separatedtLbls.GetList(prvDegre).Count != 0)
            {
                if (separatedtLbls.GetList(afterDegre).Count != 0)
                {
                    PieLabel prvevLbl = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 1];
                    PieLabel lbfst = separatedtLbls.GetList(afterDegre)[0];
                    // A pulled-out first label of the later bucket blocks both directions.
                    if (!lbfst.PieceOut)
                    {
                        if (markDown == LabelDirection.Right)
                        {
                            PieLabel lbsc;
                            // With a single label there is no third label to check against, so the
                            // unguarded two-label overload is used.
                            if (separatedtLbls.GetList(afterDegre).Count > 1)
                            {
                                lbsc = separatedtLbls.GetList(afterDegre)[1];
                                OffsetDown(prvevLbl, lbfst, lbsc);
                            }
                            else
                            {
                                OffsetDown(prvevLbl, lbfst);
                            }
                        }
                        else
                        {
                            if (!prvevLbl.PieceOut)
                            {
                                if (separatedtLbls.GetList(prvDegre).Count > 1)
                                {
                                    PieLabel lbsc = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 2];
                                    OffsetDown(lbfst, prvevLbl, lbsc);
                                }
                                else
                                {
                                    OffsetDown(lbfst, prvevLbl);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the first label of the prvDegre bucket with the last of afterDegre; at its only
        /// call these are buckets 270 and 225. The first label moves up by the overlap height plus
        /// 2, unless it is pulled out or the move would hit the next label in its own bucket.
        /// </summary>
        private static void prv_OffsetOnHt_Previous(
            ZoneBuckets separatedtLbls, int prvDegre, int afterDegre, float displ)
        {
            if (displ >= 0)
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
            }
            else
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
            }
            if (separatedtLbls.GetList(prvDegre).Count != 0)
            {
                if (separatedtLbls.GetList(afterDegre).Count != 0)
                {
                    PieLabel prvevLbl = separatedtLbls.GetList(prvDegre)[0];
                    PieLabel lbfst = separatedtLbls.GetList(afterDegre)[separatedtLbls.GetList(afterDegre).Count - 1];
                    if (!prvevLbl.PieceOut)
                    {
                        if (separatedtLbls.GetList(prvDegre).Count > 1)
                        {
                            PieLabel lbsc = separatedtLbls.GetList(prvDegre)[1];
                            OffsetUp(lbfst, prvevLbl, lbsc);
                        }
                        else
                        {
                            OffsetUp(lbfst, prvevLbl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the last two labels of the prvDegre bucket and the first of afterDegre. The last
        /// label moves up to clear the later bucket's first label, unless that would hit the
        /// second-to-last label of its own bucket. At least two labels in the earlier bucket are
        /// needed.
        /// </summary>
        private static void prv_OffsetOnHt_PrevParrlel(
            ZoneBuckets separatedtLbls, int prvDegre, int afterDegre, float displ)
        {
            if (displ >= 0)
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
            }
            else
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
            }

            if (separatedtLbls.GetList(prvDegre).Count > 1)
            {
                if (separatedtLbls.GetList(afterDegre).Count != 0)
                {
                    PieLabel prvevLbl = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 2];
                    PieLabel lbfst = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 1];
                    if (!lbfst.PieceOut)
                    {
                        if (separatedtLbls.GetList(afterDegre).Count > 0)
                        {
                            PieLabel lbsc = separatedtLbls.GetList(afterDegre)[0];
                            OffsetUp(lbsc, lbfst, prvevLbl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the last two labels of the earlier bucket and the first of the later one. With
        /// Right, the last label moves down to clear the one before it, guarded by the later
        /// bucket's first label. Otherwise it moves down to clear the later bucket's first label,
        /// guarded by its own predecessor.
        /// </summary>
        private static void prv_OffsetOnHt_Parrlel(
            LabelDirection markDown, ZoneBuckets separatedtLbls, int prvDegre, int afterDegre, float displ)
        {

            if (displ >= 0)
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedAscending));
            }
            else
            {
                separatedtLbls.GetList(prvDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
                separatedtLbls.GetList(afterDegre).Sort(new EntryAngleComparer(EntryAngleComparer.SortOrder.AdjustedDescending));
            }

            if (separatedtLbls.GetList(prvDegre).Count > 1)
            {
                if (separatedtLbls.GetList(afterDegre).Count != 0)
                {
                    PieLabel prvevLbl = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 2];
                    PieLabel lbfst = separatedtLbls.GetList(prvDegre)[separatedtLbls.GetList(prvDegre).Count - 1];
                    if (!lbfst.PieceOut)
                    {
                        if (separatedtLbls.GetList(afterDegre).Count > 0)
                        {
                            PieLabel lbsc = separatedtLbls.GetList(afterDegre)[0];
                            bool done;
                            if (markDown == LabelDirection.Right)
                                done = OffsetDown(prvevLbl, lbfst, lbsc);
                            else
                                done = OffsetDown(lbsc, lbfst, prvevLbl);
                            // If the first move was refused, a second try uses the first label of
                            // the earlier bucket. It moves down to clear the last label of the
                            // later bucket, guarded by the earlier bucket's second label, and is
                            // skipped if that first label is pulled out.
                            if (separatedtLbls.GetList(prvDegre).Count > 1 &&
                               !done)
                            {
                                prvevLbl = separatedtLbls.GetList(prvDegre)[0];
                                lbfst = separatedtLbls.GetList(afterDegre)[separatedtLbls.GetList(afterDegre).Count - 1];
                                lbsc = separatedtLbls.GetList(prvDegre)[1];
                                if (!prvevLbl.PieceOut)
                                    OffsetDown(lbfst, prvevLbl, lbsc);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Moves lbl2 down by the overlap height plus a 2-unit gap; for example, an overlap 6 high
        /// moves it 8. A zero rectangle still moves it 2. Rect.Empty, whose height is negative
        /// infinity, refuses the move and returns false.
        /// </summary>
        private static bool OffsetDown(PieLabel lbl1, PieLabel lbl2)
        {
            Rect ovrlp = RectOverlapRect(lbl1, lbl2);
            double offst = ovrlp.Height;
            Rect moved = new Rect(lbl2.Bounds.X, lbl2.Bounds.Y + offst + 2, lbl2.Bounds.Width, lbl2.Bounds.Height);
            if (!double.IsInfinity(offst))
            {
                lbl2.Bounds = moved;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as the two-label form, but the move is also refused when the moved rectangle would
        /// intersect lbl3.
        /// </summary>
        private static bool OffsetDown(PieLabel lbl1, PieLabel lbl2, PieLabel lbl3)
        {
            Rect ovrlp = RectOverlapRect(lbl1, lbl2);
            double offst = ovrlp.Height;
            Rect moved = new Rect(lbl2.Bounds.X, lbl2.Bounds.Y + offst + 2, lbl2.Bounds.Width, lbl2.Bounds.Height);
            if (!ChartUtilities.IntersectsWith(moved, lbl3.Bounds))
            {
                if (!double.IsInfinity(offst))
                {
                    lbl2.Bounds = moved;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves lbl2 up by the overlap height plus 2; for example, an overlap 6 high moves it from
        /// Y 50 to 42. An infinite height, as from Rect.Empty, refuses the move and returns false.
        /// </summary>
        private static bool OffsetUp(PieLabel lbl1, PieLabel lbl2)
        {
            Rect ovrlp = RectOverlapRect(lbl1, lbl2);
            double offst = ovrlp.Height;
            Rect moved = new Rect(lbl2.Bounds.X, lbl2.Bounds.Y - offst - 2, lbl2.Bounds.Width, lbl2.Bounds.Height);
            if (!double.IsInfinity(offst))
            {
                lbl2.Bounds = moved;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Upward move as in the two-label form, refused when the moved rectangle would intersect
        /// lbl3.
        /// </summary>
        private static bool OffsetUp(PieLabel lbl1, PieLabel lbl2, PieLabel lbl3)
        {
            Rect ovrlp = RectOverlapRect(lbl1, lbl2);
            double offst = ovrlp.Height;
            Rect moved = new Rect(lbl2.Bounds.X, lbl2.Bounds.Y - offst - 2, lbl2.Bounds.Width, lbl2.Bounds.Height);
            if (!ChartUtilities.IntersectsWith(moved, lbl3.Bounds))
            {
                if (!double.IsInfinity(offst))
                {
                    lbl2.Bounds = moved;
                    return true;
                }
            }
            return false;
        }
    }
}
