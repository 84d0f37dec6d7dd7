/*
 * Lays out pie chart labels so they stop overlapping and stay near their slices, then builds the
 * link lines from each label back to its point. Arrange drives the work on one shared List<Label>.
 * MoveLbl corrects labels where groups meet and pushes overlapping labels apart, and ResetLinks
 * reattaches links to the new bounds. ReArrangeEnlarged then pulls distant labels back toward
 * their points, and the two-argument ResetLinks trims the link ends. All state lives on the Label
 * objects (Bounds, Link, CrossInfo, PieceOut), which the methods read and change in place; steps
 * that look up neighbours by index need the list sorted with LabelComparer first, and labels
 * flagged PieceOut are left out of the overlap pushes and the pull-back passes.
 */
namespace MindFusion.Charting.Silverlight {
    using System.Collections.Generic;
    using System.Windows;
    using System;
    /// <summary>
    /// Stateless helper: every member is static and works only on the labels passed in.
    /// </summary>
    internal class PieView {

        /// <summary>
        /// Sets the properties of the moved label.
        /// </summary>
        /// <param name="Lbls">List of modified labels</param>
        /// <param name="dsplX">Displasement by X </param>
        /// <param name="dsplY">Displasement by Y </param>
        public static void SetMovdLblProps(List<Label> Lbls, float dsplX, float dsplY) {
            // Each label gets the same displacement on its own; the labels are not checked against
            // each other, and an empty list changes nothing.
            foreach (Label l in Lbls) {
                SetMovdLblProps(l, dsplX, dsplY);
            }
        }

        /// <summary>
        /// Sets the properties of the moved label.
        /// </summary>
        /// <param name="l">Label</param>
        /// <param name="dsplX">Displasement by X </param>
        /// <param name="dsplY">Displasement by Y </param>
        private static void SetMovdLblProps(Label l, float dsplX, float dsplY) {
            // PieceOut makes MoveLbl and BackLbl leave this label in place, and makes
            // IntersectSctn measure overlap with it through LblCrssdMvdPie instead of plain
            // bounds.
            l.PieceOut = true;
            // The ellipse is rebuilt around a shifted centre with the same radii, projection and
            // rotation, so the link start follows the displaced slice; e.g. centre (100,80) with
            // displacement (6,-3) becomes (106,77).
            double x = l.eInfo.Center.X + dsplX;
            double y = l.eInfo.Center.Y + dsplY;
            Point p = new Point(x, y);
            EllipseInfo ei = new EllipseInfo(l.eInfo.RadiusA, l.eInfo.RadiusB, p, l.eInfo.Projection, l.eInfo.Rotation);
            // A new Pointer keeps the link's angle and length but is anchored on the moved
            // ellipse, and it replaces the old one on the label.
            Pointer ptr = new Pointer(l.Link.angle, ei, l.Link.length);
            l.Link = ptr;
            // The label rectangle is shifted by the same amount with its size kept, so label and
            // link keep the same relation as before the move.
            double lblX = l.Bounds.X + dsplX;
            double lblY = l.Bounds.Y + dsplY;
            l.Bounds = new Rect(lblX, lblY, l.Bounds.Width, l.Bounds.Height);
        }

        /// <summary>
        /// Main method for arranging  labels.
        /// </summary>
        /// <param name="Lbls">List of labels</param>
        /// <param name="displ">Initial linear displacement </param>
        /// <param name="Rotation">Rotation of the PieChart</param>
        /// <param name="lngth">max distance from label to PieChart point </param>
        /// <param name="linkDispl">displacement for links </param>
        /// <param name="LblPostn">List of positions of labels</param>
        /// <param name="LblLinkPts">List of links for all labels</param>
        public static void Arrange(List<Label> Lbls, float displ, float Rotation, float lngth, float linkDispl, out List<Point> LblPostn, out List<List<Point>> LblLinkPts) {
            // Both outputs are created fresh and filled only at the end, with one entry per label.
            LblPostn = new List<Point>();
            LblLinkPts = new List<List<Point>>();
            // First pass: sorts the labels, corrects labels where groups meet and pushes
            // overlapping labels apart.
            ArrangeCrossed(Lbls, displ, Rotation);
            // Link ends must follow the moved bounds before the pull-back passes, because those
            // passes compare Link.length with label size and read Link.endPnt to decide which side
            // of the ellipse a label hangs on.
            ResetLinks(Lbls);
            double stepW = 10000;
            double stepH = 10000;
            // Smallest label height and width, handed on to ReArrangeEnlarged.
            InitStepMvmnt(Lbls, out stepH, out stepW);
            // arrange distance labels
            ReArrangeEnlarged(Lbls, stepH, stepW, lngth);
            // The pull-back runs twice with a link reset after each, so the second round sees link
            // lengths measured from the bounds the first round produced.
            ResetLinks(Lbls);
            ReArrangeEnlarged(Lbls, stepH, stepW, lngth);
            ResetLinks(Lbls);
            // Each link longer than twice linkDispl finally loses linkDispl at both ends, leaving
            // a gap at the pie point and at the label.
            ResetLinks(Lbls, linkDispl);
            // ReArrangeEnlarged re-sorted Lbls in place with LabelComparer, so positions and link
            // point lists come out in that order, not the caller's original order; each position
            // is the label's top-left corner.
            foreach (Label l in Lbls) {
                LblPostn.Add(new Point(l.Bounds.X, l.Bounds.Y));
                LblLinkPts.Add(l.Link.GetPoints);
            }
        }


        #region Crossed labels arrange methods
        /// <summary>
        /// Runs the overlap-removal pass on the sorted list.
        /// </summary>
        private static void ArrangeCrossed(List<Label> Lbls, float displ, float Rotation) {
            // MoveLbl and the neighbour lookups by index rely on Lbls being in LabelComparer
            // order.
            Lbls.Sort(new LabelComparer());
            MoveLbl(Lbls, displ, Rotation);
        }
        #endregion

        #region "enlarged labels arrange methods"
        /// <summary>
        /// method for rearranging  labels, which are placed far away from points.
        /// </summary>
        /// <param name="Lbls">List of labels</param>
        /// <param name="stepW">horiz step in penetaration</param>
        /// <param name="stepH">vert step in penetaration</param>
        /// <param name="lngth">max distance from label to PieChart point </param>
        private static void ReArrangeEnlarged(List<Label> Lbls, double stepW, double stepH, float lngth) {
            // A zero step would keep BackLbl's k loop (k += lngth) from ever advancing, so it is
            // raised to a tiny positive value.
            if (lngth == 0)
                lngth += 0.001f;
            // Sorting keeps Lbls in the order AngleBack and AngleFrwrd rely on when they take
            // index-1 and index+1 as neighbours.
            Lbls.Sort(new LabelComparer());
            LabelsToCompare lTc = new LabelsToCompare();
            lTc.FillArrays(Lbls);
            // lTc groups the labels, and GetList is queried for 45, 90, ... 360, eight groups in
            // all; each group is pulled back on its own, while collision checks still run against
            // the full Lbls list.
            for (int i = 45; i <= 360; i += 45) {
                List<Label> Lbls_ls = new List<Label>();
                Lbls_ls = lTc.GetList(i);
                InfoCrossed info = lTc.GetInfoCrossed(i);
                BackLbl(Lbls_ls, Lbls, stepW, stepH, lngth);
            }
        }

        /// <summary>
        /// Finds the smallest label height and width. Both start at 10000, so an empty list returns
        /// 10000 for each; e.g. labels of 40x12 and 25x18 give height 12 and width 25.
        /// </summary>
        private static void InitStepMvmnt(List<Label> Lbls, out double stepW, out double stepH) {
            stepH = 10000;
            stepW = 10000;
            foreach (Label ll in Lbls) {
                if (ll.Bounds.Height < stepH)
                    stepH = ll.Bounds.Height;
                if (ll.Bounds.Width < stepW)
                    stepW = ll.Bounds.Width;
            }
        }


        /// <summary>
        /// method for rearranging  labels, which are placed far away from points.
        /// <c>BackLbl</c> doing this by moving labels ,which are far used from their points, to them.
        /// </summary>
        /// <param name="Lbls_ls">List of labels, which have no crosses</param>
        /// <param name="Lbls">List of all labels</param>
        /// <param name="stepW">horiz step in penetaration</param>
        /// <param name="stepH">vert step in penetaration</param>
        /// <param name="lngth">max distance from label to PieChart point </param>
        private static void BackLbl(List<Label> Lbls_ls, List<Label> Lbls, double stepW, double stepH, float lngth) {
            // The first label after this sort supplies the upper bound of the second pass.
            Lbls_ls.Sort(new LabelLinkComparer());
            // backAngle serves only as the upper limit of the k loop below, and length (1) is
            // passed to AngleBack and AngleFrwrd as their angle step; with an empty group the k
            // loop can still run but visits no labels.
            float backAngle = 1, length = 1;
            if (Lbls_ls.Count != 0) {
                Label l = Lbls_ls[0];
                backAngle = l.Link.length;
            }
            for (int u = 0; u < Lbls_ls.Count; u++) {
                Label l = Lbls_ls[u];
                // dim is the label's smaller side; a link at least this long counts as too long in
                // TakeBackCoef.
                double dim = Math.Min(l.Bounds.Height, l.Bounds.Width);
                double backCoef = TakeBackCoef(l, Lbls_ls.Count, dim);
                // A label not PieceOut tries three moves in turn: straight along its link by
                // backCoef, then sweeping back toward the previous label's angle, then forward
                // toward the next one's; the first that finds a free spot ends the chain, and a
                // zero backCoef makes all three refuse at once.
                if (!l.PieceOut) {
                    if (!StrghtBack(l, Lbls, backCoef))
                        if (!AngleBack(l, Lbls, backCoef, length, lngth)) {
                            AngleFrwrd(l, Lbls, backCoef, length, lngth);
                        }
                }
            }
            // Links are reattached to the new bounds so the second pass compares up-to-date
            // lengths.
            ResetLinks(Lbls_ls);
            // The second pass visits the group in the descending order of LabelLinkComparer.
            Lbls_ls.Sort(new LabelLinkComparer(LabelLinkComparer.SortOrder.Descending));
            // Tries distances k = lngth, 2*lngth, ... up to backAngle and places each label whose
            // link is longer than k at distance k from its link start when that spot is free; e.g.
            // lngth 10 and backAngle 35 try 10, 20 and 30. A placed label's link becomes at most k
            // long, so later, larger k rounds skip it.
            for (float k = lngth; k <= backAngle; k += lngth) {
                for (int u = 0; u < Lbls_ls.Count; u++) {
                    Label l = Lbls_ls[u];
                    if (!l.PieceOut) {
                        if (l.Link.length > k) {
                            StrghtBack(l, Lbls, k);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// method for rearranging  labels, which are placed far away from points.
        /// <c>StrghtBack</c> doing this by moving labels ,which are far used from their points, to them by their links.
        /// </summary>
        /// <param name="l">the label, which we must rearrange</param>
        /// <param name="Lbls">List of all labels</param>
        /// <param name="backCoef">takeback coef. for cuts, which are too big</param>
        private static bool StrghtBack(Label l, List<Label> Lbls, double backCoef) {
            // A zero coefficient means no move is wanted, so the call reports failure without
            // touching the label.
            if (backCoef == 0)
                return false;
            int crrntIndex = Lbls.IndexOf(l);
            Point begin = l.Link.beginPnt;
            Point end;
            // The target point lies backCoef units from the link start along one axis: along X for
            // labels whose Md is X, signed by xMoveSign, otherwise along Y, signed by yMoveSign;
            // e.g. begin (200,50), Md X, xLp Right and backCoef 2 give (202,50).
            if (l.Md == MoveDirection.X)
                end = new Point(begin.X + xMoveSign(l) * backCoef, begin.Y);
            else
                end = new Point(begin.X, begin.Y + yMoveSign(l) * backCoef);
            double pntX = end.X;
            double pntY = end.Y;
            double labX = pntX, labY = pntY;
            // The label's right edge touches the point when the link ends left of the ellipse
            // centre; otherwise its left edge does.
            if (l.Link.endPnt.X < l.eInfo.Center.X) labX = pntX - l.Bounds.Width;
            // Above the centre, labels with Md X are centred vertically on the point and the
            // others sit with their bottom on it; below the centre the label's top is on the
            // point.
            if (l.Link.endPnt.Y < l.eInfo.Center.Y) {
                if (l.Md == MoveDirection.X) labY = pntY - l.Bounds.Height / 2;
                else labY = pntY - l.Bounds.Height;
            }
            //CHECK FOR Intersection 
            Rect rect = new Rect(labX, labY, l.Bounds.Width, l.Bounds.Height);
            int i = 0;
            foreach (Label ll in Lbls) {
                // A neighbour counts as a collision only if it overlaps and shares neither the
                // candidate's X nor its Y coordinate exactly; l itself is excluded by reference.
                if (ll != l && Utilities.IntersectsWith(rect, ll.Bounds) && rect.X != ll.Bounds.X && rect.Y != ll.Bounds.Y) i++;
            }
            //No intersections
            if (i == 0) {
                // On success the link end becomes whichever of the target point or the label's
                // top-left corner is nearer the link start, and the stored length equals that
                // distance.
                l.Bounds = rect;
                Point pt1 = new Point(pntX, pntY);
                Point pt2 = new Point(labX, labY);
                float dist1 = CommonMethod.DistanceBetweenPoints(pt1, l.Link.beginPnt);
                float dist2 = CommonMethod.DistanceBetweenPoints(pt2, l.Link.beginPnt);
                if (dist1 < dist2) {
                    l.Link.endPnt = pt1;
                    l.Link.length = dist1;
                }
                else {
                    l.Link.endPnt = pt2;
                    l.Link.length = dist2;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// method for rearranging  labels, which are placed far away from points.
        /// <c>AngleFrwrd</c> doing this by moving labels ,which are far used from their points, forward by their angles.
        /// </summary>
        /// <param name="l">the label, which we must rearrange</param>
        /// <param name="Lbls">List of all labels</param>
        /// <param name="backCoef">coef. for cuts, which are too big</param>
        /// <param name="backAngle">step for angles</param>
        /// <param name="length">length of the link</param>
        private static bool AngleFrwrd(Label l, List<Label> Lbls, double backCoef, float backAngle, float length) {
            // Zero means no move is wanted, as in StrghtBack.
            if (backCoef == 0)
                return false;
            int crrntIndex = Lbls.IndexOf(l);
            int nextIndex;
            // The next label wraps to index 0 after the last one, so Lbls must be in the
            // LabelComparer order that ReArrangeEnlarged sets up.
            if (crrntIndex == Lbls.Count - 1)
                nextIndex = 0;
            else nextIndex = crrntIndex + 1;
            Label ll = Lbls[nextIndex];
            bool result = false;
            //calcul. angles
            for (double angle = l.Link.angle; angle < ll.Link.angle; angle += backAngle) {
                Point begin = CommonMethod.CalcPntEnd(angle, l.eInfo);
                // The candidate point is CommonMethod.CalcPntEnd for this angle and length. The
                // label hangs to its left when the current link points left, and is centred
                // vertically on it when the link ends above the ellipse centre.
                Point end = CommonMethod.CalcPntEnd(angle, l.eInfo, length);
                double pntX = end.X;
                double pntY = end.Y;
                double labX = pntX, labY = pntY;
                if (l.Link.endPnt.X < l.Link.beginPnt.X) labX = pntX - l.Bounds.Width;
                if (l.Link.endPnt.Y < l.eInfo.Center.Y) labY = pntY - l.Bounds.Height / 2;
                //CHECK FOR Intersection 
                Rect rect = new Rect(labX, labY, l.Bounds.Width, l.Bounds.Height);
                int i = 0;
                // Same collision rule as StrghtBack: overlaps with an exactly shared X or Y
                // coordinate are ignored.
                foreach (Label ll_2 in Lbls) {
                    if (ll_2 != l && Utilities.IntersectsWith(rect, ll_2.Bounds) && rect.X != ll_2.Bounds.X && rect.Y != ll_2.Bounds.Y)
                        i++;
                }
                //No intersect.
                if (i == 0) {
                    // Only Bounds changes here; BackLbl reattaches the link afterwards through
                    // ResetLinks.
                    l.Bounds = rect;
                    result = true;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// method for rearranging  labels, which are placed far away from points.
        /// <c>AngleBack</c> doing this by moving labels ,which are far used from their points, to them by their angles.
        /// </summary>
        /// <param name="l">the label, which we must rearrange</param>
        /// <param name="Lbls">List of all labels</param>
        /// <param name="backCoef">takeback coef. for cuts, which are too big</param>
        /// <param name="backAngle">step for angles</param>
        /// <param name="length">length of the link</param>
        private static bool AngleBack(Label l, List<Label> Lbls, double backCoef, float backAngle, float length) {
            // Zero means no move is wanted.
            if (backCoef == 0)
                return false;
            int crrntIndex = Lbls.IndexOf(l);
            int nextIndex;
            // The previous label wraps to the last one when this is the first in the list.
            if (crrntIndex == 0)
                nextIndex = Lbls.Count - 1;
            else
                nextIndex = crrntIndex - 1;
            Label ll = Lbls[nextIndex];
            bool result = false;
            double angle = l.Link.angle;
            // For the first label the previous one is the last in the list, whose angle can be
            // larger, so 360 is added to let the downward sweep cross the 0/360 seam; e.g. angle
            // 10 with the last at 350 sweeps 370, 369, ... down to 351.
            if (crrntIndex == 0) {
                angle += 360;

            }
            double angle2 = angle;
            // Sweeps down by backAngle until the previous label's angle and keeps the first spot
            // free of other labels; if none is found the label stays put and false is returned.
            for (; angle2 > ll.Link.angle; angle2 -= backAngle) {
                Point begin = CommonMethod.CalcPntEnd(angle2, l.eInfo);
                Point end = CommonMethod.CalcPntEnd(angle2, l.eInfo, length);
                double pntX = end.X;
                double pntY = end.Y;
                double labX = pntX, labY = pntY;
                if (l.Link.endPnt.X < l.Link.beginPnt.X) labX = pntX - l.Bounds.Width;
                if (l.Link.endPnt.Y < l.eInfo.Center.Y) labY = pntY - l.Bounds.Height / 2;
                //CHECK FOR Intersection 
                Rect rect = new Rect(labX, labY, l.Bounds.Width, l.Bounds.Height);
                int i = 0;
                foreach (Label ll_2 in Lbls) {
                    if (ll_2 != l && Utilities.IntersectsWith(rect, ll_2.Bounds) && rect.X != ll_2.Bounds.X && rect.Y != ll_2.Bounds.Y)
                        i++;
                }
                //No intersections
                if (i == 0) {
                    // As in AngleFrwrd, only the bounds move.
                    l.Bounds = rect;
                    result = true;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// the method, which calculate the coef. , dividing when moving from point. 
        /// <c>TakeBackCoef</c> calculate the coef. for labels with links, which are to big (in comparison to the sizes of labels)
        /// </summary>
        /// <param name="l">the label, which we must rearrange</param>
        /// <param name="LblCnt">number of labels</param>
        /// <param name="dim">label's size</param>
        private static double TakeBackCoef(Label l, int LblCnt, double dim) {
            // Returns 2 only when the group holds more than one label, the label's Md is X and its
            // link is at least dim long; all other cases return 0, which makes the back-moves
            // refuse. E.g. a 40x20 label has dim 20: a link of 25 in a group of 3 with Md X gives
            // 2, and a link of 15 gives 0.
            double backCoef;
            if (l.Link.length >= dim && LblCnt > 1) {
                if (l.Md == MoveDirection.X) {
                    backCoef = 2;
                }
                else {
                    backCoef = 0;
                }
            }
            else backCoef = 0;
            return backCoef;
        }
        #endregion

        #region "Links Methods"

        /// <summary>
        /// <c>ResetLinks</c>  rearranges Links from label to point for all labels .
        /// </summary>
        /// <param name="Lbls">List of all labels</param>
        private static void ResetLinks(List<Label> Lbls) {
            double newBeginX = 0;
            double newBeginY = 0;
            double x = 0;
            double y = 0;
            // Each link keeps its start; only its end is chosen anew against the current Bounds,
            // and then the two-point polyline and the stored length are rebuilt.
            foreach (Label l in Lbls) {
                Pointer ptr = l.Link;
                if (Math.Abs(l.Link.beginPnt.X - l.Bounds.Right) < l.Bounds.Width || Math.Abs(l.Link.beginPnt.X - l.Bounds.Left) < l.Bounds.Width) x = l.Bounds.X + l.Bounds.Width / 2;
                // The end's X is the label's left edge when the link now ends right of the ellipse
                // centre and its right edge otherwise, which is the side facing the centre.
                if (ptr.endPnt.X > l.eInfo.Center.X) x = l.Bounds.Left;
                else x = l.Bounds.Right;
                if (Math.Abs(l.Link.beginPnt.Y - l.Bounds.Top) < l.Bounds.Height || Math.Abs(l.Link.beginPnt.Y - l.Bounds.Bottom) < l.Bounds.Height)
                    y = l.Bounds.Top + l.Bounds.Height / 2;
                else {
                    if (l.Link.beginPnt.Y < l.eInfo.Center.Y) y = l.Bounds.Bottom;
                    else y = l.Bounds.Top;
                }
                // The first candidate end sits at the label's vertical middle.
                y = l.Bounds.Top + l.Bounds.Height / 2;
                // Two probe points 0.1 inside the corner formed by the link start and the
                // candidate end test whether the straight link would run through the label; e.g.
                // start (100,40) and candidate (120,60) give probes (119.9,40.1) and (119.9,59.9).
                // If either lies in Bounds, the end moves to the bottom edge at the start's X, and
                // failing that to the top edge.
                Point end = new Point(Math.Max(ptr.beginPnt.X, x) - 0.1f, (Math.Min(ptr.beginPnt.Y, y) + 0.1f));
                Point end2 = new Point((Math.Max(ptr.beginPnt.X, x) - 0.1f), (Math.Max(ptr.beginPnt.Y, y) - 0.1f));
                if (!l.Bounds.Contains(end) && !l.Bounds.Contains(end2)) {
                    newBeginX = x;
                    newBeginY = y;
                }
                else {
                    x = l.Link.beginPnt.X;
                    y = l.Bounds.Bottom;
                    end = new Point(Math.Max(ptr.beginPnt.X, x) - 0.1f, (Math.Min(ptr.beginPnt.Y, y) + 0.1f));
                    end2 = new Point((Math.Max(ptr.beginPnt.X, x) - 0.1f), (Math.Max(ptr.beginPnt.Y, y) - 0.1f));
                    if (!l.Bounds.Contains(end) && !l.Bounds.Contains(end2)) {
                        newBeginX = x;
                        newBeginY = y;
                    }
                    else {
                        newBeginX = l.Link.beginPnt.X;
                        newBeginY = l.Bounds.Top;
                    }
                }
                l.Link.endPnt = new Point(newBeginX, newBeginY);
                List<Point> pnts = new List<Point>();
                pnts.Add(l.Link.beginPnt);
                pnts.Add(l.Link.endPnt);
                l.Link.SetPoints = (pnts);
                // Length is the Euclidean distance between ptr's begin and end points, stored as a
                // float.
                l.Link.length = (float)Math.Sqrt(((ptr.beginPnt.X - ptr.endPnt.X) * (ptr.beginPnt.X - ptr.endPnt.X)) + (((ptr.beginPnt.Y - ptr.endPnt.Y) * (ptr.beginPnt.Y - ptr.endPnt.Y))));
            }
        }


        /// <summary>
        /// Rearranges links to moved labels.
        /// Useful cos of displasement on Link Move value.
        /// </summary>
        /// <param name="Lbls">List of modified labels</param>
        /// <param name="move">value of displacement for links</param>
        private static void ResetLinks(List<Label> Lbls, float move) {
            double step, x1, x2, y1, y2;
            foreach (Label ll in Lbls) {
                // Only links longer than 2*move are trimmed, so a trimmed link cannot shrink to
                // zero or turn around; shorter links are left as they are.
                if (ll.Link.length > 2 * move) {
                    List<Point> lst = new List<Point>();
                    // Both ends move along the line: the start to fraction move/length and the end
                    // to (length-move)/length. E.g. start (0,0), end (50,0) and move 5 give start
                    // (5,0), end (45,0) and length 40.
                    step = move / ll.Link.length;
                    x1 = ll.Link.endPnt.X - ll.Link.beginPnt.X;
                    y1 = ll.Link.endPnt.Y - ll.Link.beginPnt.Y;
                    x2 = step * x1 + ll.Link.beginPnt.X;
                    y2 = step * y1 + ll.Link.beginPnt.Y;
                    step = (ll.Link.length - move) / ll.Link.length;
                    // x1 and y1 still hold the original end-minus-start offsets here, because the
                    // new start is written only after both fractions are applied.
                    x1 = step * x1 + ll.Link.beginPnt.X;
                    y1 = step * y1 + ll.Link.beginPnt.Y;
                    ll.Link.beginPnt = new Point(x2, y2);
                    ll.Link.endPnt = new Point(x1, y1);
                    lst.Add(ll.Link.beginPnt);
                    lst.Add(ll.Link.endPnt);
                    ll.Link.SetPoints = (lst);
                    ll.Link.length = (float)Math.Sqrt(((ll.Link.beginPnt.X - ll.Link.endPnt.X) * (ll.Link.beginPnt.X - ll.Link.endPnt.X)) + (((ll.Link.beginPnt.Y - ll.Link.endPnt.Y) * (ll.Link.beginPnt.Y - ll.Link.endPnt.Y))));
                }
            }
        }


        /// <summary>
        /// For every ordered pair where l1.LabelCrssdline(l2.Link) is true, l2's link becomes a
        /// three-point polyline from its start. The corner points sit 2 units from l1's right or
        /// left edge, at l1's top or bottom edge, and the choice depends on l1.xLp and on whether
        /// l2 lies right of or above l1.
        /// </summary>
        private static void ResetCrssdLinks(List<Label> Lbls) {
            List<Point> pnts = new List<Point>();
            for (int j = 0; j < Lbls.Count; j++) {
                Label l2 = Lbls[j];
                for (int g = 0; g < Lbls.Count; g++) {
                    Label l1 = Lbls[g];
                    if (l1 != l2) {
                        if (l1.LabelCrssdline(l2.Link)) {
                            if (l1.xLp == LblPos.Right) {
                                if (l2.Bounds.X > l1.Bounds.X) {
                                    if (l2.Bounds.Y < l1.Bounds.Y) { // Top
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Bottom));
                                        l2.Link.SetPoints = pnts;
                                    }
                                    else { // Bottom
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Top));
                                        l2.Link.SetPoints = pnts;
                                    }
                                }
                                else {
                                    if (l2.Bounds.Y < l1.Bounds.Y) { //top
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
                                        pnts.Add(new Point(l2.Bounds.Left, l1.Bounds.Bottom));
                                        l2.Link.SetPoints = pnts;
                                    }
                                    else { // DOWN
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
                                        pnts.Add(new Point(l2.Bounds.Left, l1.Bounds.Top));
                                        l2.Link.SetPoints = pnts;
                                    }
                                }
                            }
                            else {
                                if (l2.Bounds.X > l1.Bounds.X) {
                                    if (l2.Bounds.Y < l1.Bounds.Y) { // Top
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Bottom));
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Bottom));
                                        l2.Link.SetPoints = pnts;
                                    }
                                    else { // Bottom
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l1.Bounds.Top));
                                        pnts.Add(new Point(l1.Bounds.Right + 2, l2.Bounds.Top));
                                        l2.Link.SetPoints = pnts;
                                    }
                                }
                                else {
                                    if (l2.Bounds.Y < l1.Bounds.Y) { //top
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Left + 2, l1.Bounds.Bottom));
                                        pnts.Add(new Point(l1.Bounds.Left + 2, l2.Bounds.Bottom));
                                        l2.Link.SetPoints = pnts;
                                    }
                                    else { // Bottom
                                        pnts.Add(l2.Link.beginPnt);
                                        pnts.Add(new Point(l1.Bounds.Left + 2, l1.Bounds.Top));
                                        pnts.Add(new Point(l2.Bounds.Left, l2.Bounds.Top));
                                        l2.Link.SetPoints = pnts;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region "General Move methods"
        private static void MoveLbl(List<Label> Lbls, float dspl, float Rotation) {
            Label l;
            // q drives a four-phase cycle: q%4 == 0 corrects labels where groups meet, 1 and 2
            // push crossing labels apart within their group along Y and then X, and 3 checks each
            // label against nearby labels across the whole list and pushes it along Y.
            int q = 0;
            bool qBorder = true;
            LabelsToCompare lTc = new LabelsToCompare();
            lTc.FillArrays(Lbls);
            List<Label> lblsIn = new List<Label>();
            MoveDirection MoveMd = MoveDirection.Y;
            // The loop ends after a phase-3 pass that moved nothing, or once q passes 100. Phases
            // 1 and 2 always raise count once, so they never end it; e.g. if the first phase-3
            // pass (q=3) finds no crossing, the loop stops with q at 4.
            while (qBorder) {
                if (q % 4 == 0) {
                    BorderCorrection(lTc, Rotation);
                    q++;
                }
                else {
                    // Phase 1 moves along Y and phase 2 along X.
                    if (q % 4 == 1) MoveMd = MoveDirection.Y;
                    else {
                        if (q % 4 == 2) MoveMd = MoveDirection.X;
                    }
                    int count = 0;
                    if (q % 4 == 1 || q % 4 == 2) {
                        for (int i = 0; i < Lbls.Count; i++) {
                            l = Lbls[i];
                            lblsIn = lTc.GetList(l);
                            InfoCrossed ic = lTc.GetInfoCrossed(l);
                            // The group lTc returns for the label is sorted Asc for a non-negative
                            // ellipse rotation and Dsc otherwise, so IsCrossed's before/after
                            // split depends on the sign of the rotation.
                            if (l.eInfo.Rotation >= 0)
                                lblsIn.Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
                            else lblsIn.Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
                            if (!l.PieceOut) {
                                // IsCrossed refreshes l.CrossInfo, which MoveLabel then reads to
                                // decide how far to move.
                                if (IsCrossed(ic, l, lblsIn)) {
                                    MoveLabel(MoveMd, l, dspl);
                                }
                            }
                        }
                        count++;
                    }
                    else {
                        MoveMd = MoveDirection.Y;
                        for (int i = 0; i < Lbls.Count; i++) {
                            l = Lbls[i];
                            lblsIn = lTc.GetList(l);
                            if (!l.PieceOut) {
                                // Only labels actually moved here count toward keeping the loop
                                // going.
                                if (IsCrossedAll(l, Lbls)) {
                                    MoveLabel(MoveMd, l, dspl);
                                    count++;
                                }
                            }
                        }
                    }
                    q++;
                    if (count == 0 || q > 100)
                        qBorder = false;
                }
            }
        }

        private static void MoveLabel(MoveDirection md, Label l, float dspl) {
            // The move is computed from the labels recorded in CrossInfo by the preceding
            // IsCrossed or IsCrossedAll call; with none recorded, the bounds are written back
            // unchanged.
            List<Label> lblsIn = TakeCrossedLabel_ls(l);
            double x = l.Bounds.X, y = l.Bounds.Y;
            if (lblsIn.Count > 0) {
                Point movePnt = TakeMovePnt(md, l, lblsIn, dspl);
                // In Y mode the label moves along one axis only: vertically when its own Md is Y,
                // otherwise horizontally by the X part of the move.
                if (md == MoveDirection.Y) {
                    if (l.Md == md)
                        y += movePnt.Y;
                    else
                        x += movePnt.X;
                }
                else {
                    // In X mode the smaller offset is applied first, and the overlap is measured
                    // again from the moved bounds; if it grew, the label goes to its moved
                    // position minus the new offset. E.g. offset (12,3) moves Y from 100 to 103,
                    // and a new Y offset of 5 then gives 98.
                    if (Math.Abs(movePnt.Y) < Math.Abs(movePnt.X)) {
                        y += movePnt.Y;
                        Rect rct = new Rect(x, y, l.Bounds.Width, l.Bounds.Height);
                        l.Bounds = rct;
                        Point p = TakeMovePnt(md, l, lblsIn, dspl);
                        if (Math.Abs(p.Y) > Math.Abs(movePnt.Y))
                            y = l.Bounds.Y - p.Y;
                    }
                    else {
                        x += movePnt.X;
                        Rect rct = new Rect(x, y, l.Bounds.Width, l.Bounds.Height);
                        l.Bounds = rct;
                        Point p = TakeMovePnt(md, l, lblsIn, dspl);
                        if (Math.Abs(p.X) > Math.Abs(movePnt.X))
                            x = l.Bounds.X - p.X;
                    }
                }
            }
            Rect rect = new Rect(x, y, l.Bounds.Width, l.Bounds.Height);
            l.Bounds = rect;
        }

        private static List<Label> TakeCrossedLabel_ls(Label l) {
            // Returns the crossed-label list matching CrossInfo.CrossedLabels, or an empty list
            // for any other value; for Both, CrossedNext is appended to the list that CrossedPrvs
            // returns.
            List<Label> lblsIn = new List<Label>();
            if (l.CrossInfo.CrossedLabels == InfoCrossed.PrevOnly)
                lblsIn = l.CrossInfo.CrossedPrvs;
            else if (l.CrossInfo.CrossedLabels == InfoCrossed.NextOnly) {
                lblsIn = l.CrossInfo.CrossedNext;
            }
            else if (l.CrossInfo.CrossedLabels == InfoCrossed.Both) {
                lblsIn = l.CrossInfo.CrossedPrvs;
                lblsIn.AddRange(l.CrossInfo.CrossedNext);
            }
            return lblsIn;
        }

        private static int xMoveSign(MoveDirection md, Label l) {
            // In Y mode the one-argument overload decides; in X mode xLp Left gives +1 and any
            // other position -1.
            if (md == MoveDirection.Y) return xMoveSign(l);
            else {
                if (l.xLp == LblPos.Left) return 1;
                else return -1;
            }
        }

        private static int yMoveSign(MoveDirection md, Label l) {
            // In Y mode the one-argument overload decides; in X mode yLp Up gives +1 and any other
            // position -1.
            if (md == MoveDirection.Y) return yMoveSign(l);
            else {
                if (l.yLp == LblPos.Up) return 1;
                else return -1;
            }
        }

        private static int xMoveSign(Label l) {
            // +1 for xLp Right and -1 otherwise; it sets the direction of X offsets in StrghtBack
            // and TakeMovePnt.
            if (l.xLp == LblPos.Right) return 1;
            else return -1;
        }

        private static int yMoveSign(Label l) {
            // +1 for yLp Down and -1 otherwise, since Y grows downward on screen.
            if (l.yLp == LblPos.Down) return 1;
            else return -1;
        }

        private static Point TakeMovePnt(MoveDirection md, Label l, List<Label> lblsIn, float dspl) {
            // Collects overlap rectangles for every pair in the chain l, lblsIn[0], lblsIn[1],
            // ...: first l against each listed label, then each listed label against those after
            // it.
            List<Rect> array = new List<Rect>();
            List<Label> lblsin1 = new List<Label>();
            lblsin1.AddRange(lblsIn);
            Label l1 = l;
            while (lblsin1.Count > 0) {
                foreach (Label ll in lblsin1) {
                    Rect rect = IntersectSctn(l1, ll);
                    array.Add(rect);
                }
                l1 = lblsin1[0];
                lblsin1.RemoveAt(0);
            }
            // The summed overlap widths and heights plus dspl give the distance, and xLp/yLp give
            // the direction. E.g. overlaps of 10x4 and 6x3 with dspl 2 give (18,9) for a
            // right/down label and (-18,-9) for a left/up one.
            Point pnt = MovePnt(array);
            double pntX = xMoveSign(l) * (pnt.X + dspl);
            double pntY = yMoveSign(l) * (pnt.Y + dspl);
            return new Point(pntX, pntY);
        }

        private static Point MovePnt(List<Rect> array) {
            double rectW = 0;
            double rectH = 0;
            // The list passes through CommonMethod.Unique before summing; infinite sizes, such as
            // the empty result of a non-overlapping Rect.Intersect, are skipped so they add
            // nothing.
            List<Rect> mas = CommonMethod.Unique(array);
            foreach (Rect rct in mas) {
                if (!double.IsInfinity(rct.Width))
                    rectW = rectW + rct.Width;
                if (!double.IsInfinity(rct.Height))
                    rectH = rectH + rct.Height;
            }
            return new Point(rectW, rectH);
        }

        private static bool IsCrossed(InfoCrossed ic, Label l, List<Label> lbls) {
            // Scans only one side of l in lbls: the labels after it when ic is NextOnly, otherwise
            // the labels before it, nearest first.
            int index1 = lbls.IndexOf(l);
            List<Label> nextLabels = new List<Label>();
            List<Label> prevLabels = new List<Label>();
            l.CrossInfo.CrossedNext.Clear();
            l.CrossInfo.CrossedPrvs.Clear();
            if (ic == InfoCrossed.NextOnly) {
                for (int i = index1 + 1; i < lbls.Count; i++) {
                    nextLabels.Add(lbls[i]);
                }
                // Records every scanned label that overlaps l or overlaps any label scanned before
                // it, crossed or not, so overlaps further along that side count as well.
                Label l1 = l;
                while (nextLabels.Count > 0) {
                    foreach (Label l2 in nextLabels) {
                        if (l2.IntersectWithLabel(l1))
                            l.CrossInfo.CrossedNext.Add(l2);
                    }
                    l1 = nextLabels[0];
                    nextLabels.RemoveAt(0);
                }
            }
            else {
                for (int i = index1 - 1; i >= 0; i--) {
                    prevLabels.Add(lbls[i]);
                }
                Label l1 = l;
                while (prevLabels.Count > 0) {
                    foreach (Label l2 in prevLabels) {
                        if (l2.IntersectWithLabel(l1))
                            l.CrossInfo.CrossedPrvs.Add(l2);
                    }
                    l1 = prevLabels[0];
                    prevLabels.RemoveAt(0);
                }
            }
            // Next crossings take priority and give NextOnly; failing that PrevOnly, or NON with a
            // false result.
            if (l.CrossInfo.CrossedNext.Count > 0) {
                l.CrossInfo.CrossedLabels = InfoCrossed.NextOnly;
                return true;
            }
            else if (l.CrossInfo.CrossedPrvs.Count > 0) {
                l.CrossInfo.CrossedLabels = InfoCrossed.PrevOnly;
                return true;
            }
            else {
                l.CrossInfo.CrossedLabels = InfoCrossed.NON;
                return false;
            }
        }

        private static bool IsCrossedAll(Label l, List<Label> lbls) {
            int index1 = lbls.IndexOf(l);
            MoveDirection md = l.Md;
            List<Label> nextLabels = new List<Label>();
            List<Label> prevLabels = new List<Label>();
            l.CrossInfo.CrossedNext.Clear();
            l.CrossInfo.CrossedPrvs.Clear();
            // The following neighbour wraps to index 0 for the last label; otherwise the immediate
            // next label is used only when CommonMethod.RealAngle of its link angle plus the
            // ellipse rotation is below 315.
            if (index1 == lbls.Count - 1)
                nextLabels.Add(lbls[0]);
            else {
                if (CommonMethod.RealAngle(l.Link.angle + l.eInfo.Rotation) < 315)
                    nextLabels.Add(lbls[index1 + 1]);
            }
            // After the immediate neighbour, labels are scanned while their link angle stays
            // within 45 degrees of l's and added only if they share l's Md; the scan stops at the
            // first label further away, e.g. angles 100 and 150 differ by 50.
            for (int i = index1 + 2; i < lbls.Count; i++) {
                Label l2 = lbls[i];
                if (Math.Abs(l.Link.angle - l2.Link.angle) > 45) break;
                if (l2.Md == md) nextLabels.Add(l2);
            }
            Label l1 = l;
            while (nextLabels.Count > 0) {
                foreach (Label l2 in nextLabels) {
                    if (l2.IntersectWithLabel(l1))
                        l.CrossInfo.CrossedNext.Add(l2);
                }
                l1 = nextLabels[0];
                nextLabels.RemoveAt(0);
            }
            // The preceding neighbour is always included, wrapping to the last label for index 0,
            // and then the same 45-degree, same-Md scan runs backward.
            if (index1 == 0)
                prevLabels.Add(lbls[lbls.Count - 1]);
            else
                prevLabels.Add(lbls[index1 - 1]);
            for (int i = index1 - 2; i >= 0; i--) {
                Label l2 = lbls[i];
                if (Math.Abs(l.Link.angle - l2.Link.angle) > 45) break;
                if (l2.Md == md) prevLabels.Add(l2);
            }
            Label l3 = l;
            while (prevLabels.Count > 0) {
                foreach (Label l2 in prevLabels) {
                    if (l2.IntersectWithLabel(l3))
                        l.CrossInfo.CrossedPrvs.Add(l2);
                }
                l3 = prevLabels[0];
                prevLabels.RemoveAt(0);
            }
            // When both sides cross, CrossedNext is appended to CrossedPrvs and the flag is Both.
            if (l.CrossInfo.CrossedPrvs.Count > 0 && l.CrossInfo.CrossedNext.Count > 0) {
                l.CrossInfo.CrossedLabels = InfoCrossed.Both;
                l.CrossInfo.CrossedPrvs.AddRange(l.CrossInfo.CrossedNext);
                return true;
            }
            else if (l.CrossInfo.CrossedNext.Count > 0) {
                l.CrossInfo.CrossedLabels = InfoCrossed.NextOnly;
                return true;
            }
            else if (l.CrossInfo.CrossedPrvs.Count > 0) {
                l.CrossInfo.CrossedLabels = InfoCrossed.PrevOnly;
                return true;
            }
            else {
                l.CrossInfo.CrossedLabels = InfoCrossed.NON;
                return false;
            }
        }

        private static Rect IntersectSctn(Label l1, Label l2) {
            // When either label is PieceOut the overlap comes from IntrsctWithMvdLbl with that
            // label as the moved one; l1 is tested first, so if both are out, l1 is treated as the
            // moved one.
            if (l1.PieceOut) return IntrsctWithMvdLbl(l2, l1);
            else if (l2.PieceOut) return IntrsctWithMvdLbl(l1, l2);
            else return IntrsctLblBnds(l1, l2);
        }

        private static Rect IntrsctLblBnds(Label l1, Label l2) {
            // Identical bounds give a zero rectangle. Otherwise Rect.Intersect applies: without
            // overlap it yields Rect.Empty, whose infinite sizes make MovePnt, MoveDown and MoveUp
            // treat the pair as not overlapping.
            Rect rect = l1.Bounds;
            if (rect != l2.Bounds) rect.Intersect(l2.Bounds);
            else rect = new Rect(0, 0, 0, 0);
            if (rect.Width != 0 || rect.Height != 0) return rect;
            else return new Rect(0, 0, 0, 0);
        }

        private static Rect IntrsctWithMvdLbl(Label lbl, Label mvdLbl) {
            List<Point> pnts = new List<Point>();
            double width = 0;
            double height = 0;
            Point pt1, pt2;
            Rect rect = new Rect(0, 0, 0, 0);
            // If LblCrssdMvdPie reports a crossing and fills points, the result is a rectangle at
            // the origin sized by the spread of those points in X and Y; e.g. (3,5), (9,2) and
            // (6,8) give 6 by 6. A crossing without points falls back to the bounds overlap, and
            // no crossing gives a zero rectangle.
            if (lbl.LblCrssdMvdPie(mvdLbl, pnts)) {
                if (pnts.Count > 0) {
                    pnts.Sort(new PointComparer(PointComparer.SortOrder.AscendingX));
                    pt1 = pnts[0];
                    pt2 = pnts[pnts.Count - 1];
                    width = Math.Abs(pt1.X - pt2.X);
                    pnts.Sort(new PointComparer(PointComparer.SortOrder.AscendingY));
                    pt1 = pnts[0];
                    pt2 = pnts[pnts.Count - 1];
                    height = Math.Abs(pt1.Y - pt2.Y);
                    rect = new Rect(0, 0, width, height);
                }
                else rect = IntrsctLblBnds(lbl, mvdLbl);
            }
            return rect;
        }
        #endregion

        #region "Border Correction methods"
        private static void BorderCorrection(LabelsToCompare lTc, float Rotation) {
            // Adjusts the labels where the groups 45/90, 90/135, 135/180, 270/225, 270/315 and
            // 315/360 of lTc meet, in that order. Each helper first sorts both groups with
            // LabelComparer, Asc for a non-negative Rotation and Dsc otherwise, and then picks the
            // labels at the meeting ends.
            LastMoveDown(Order.Right, lTc, 45, 90, Rotation);
            FirstMoveDown(Order.Right, lTc, 90, 135, Rotation);
            LastMoveUp(lTc, 135, 180, Rotation);
            FirstMoveUp(lTc, 270, 225, Rotation);
            FirstMoveDown(Order.Reverse, lTc, 270, 315, Rotation);
            LastMoveDown(Order.Reverse, lTc, 315, 360, Rotation);
        }

        private static void LastMoveDown(Order o, LabelsToCompare lTc, int prvs, int nxt, float Rotation) {
            Label l1;
            Label l2;
            Label l3;
            if (Rotation >= 0) {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
            }
            else {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
            }
            // Takes the last label of prvs and the first of nxt. With Order.Right the nxt label
            // moves down past its overlap with the prvs label unless it would then hit the second
            // nxt label. Otherwise the prvs label moves down past the nxt label unless it would
            // hit the one before it. Nothing moves when a group is empty or the nxt label is
            // PieceOut.
            if (lTc.GetList(prvs).Count != 0 && lTc.GetList(nxt).Count != 0) {
                l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
                l2 = lTc.GetList(nxt)[0];
                if (!l2.PieceOut) {
                    if (o == Order.Right) {
                        if (lTc.GetList(nxt).Count > 1) {
                            l3 = lTc.GetList(nxt)[1];
                            MoveDown(l1, l2, l3);
                        }
                        else
                            MoveDown(l1, l2);
                    }
                    else {
                        if (!l1.PieceOut) {
                            if (lTc.GetList(prvs).Count > 1) {
                                l3 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
                                MoveDown(l2, l1, l3);
                            }
                            else
                                MoveDown(l2, l1);
                        }
                    }
                }
            }
        }

        private static void FirstMoveUp(LabelsToCompare lTc, int prvs, int nxt, float Rotation) {
            Label l1;
            Label l2;
            Label l3;
            if (Rotation >= 0) {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
            }
            else {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
            }
            // The first label of prvs moves up past its overlap with the last label of nxt unless
            // it would then hit the second prvs label; it stays put when a group is empty or it is
            // PieceOut.
            if (lTc.GetList(prvs).Count != 0 && lTc.GetList(nxt).Count != 0) {
                l1 = lTc.GetList(prvs)[0];
                l2 = lTc.GetList(nxt)[lTc.GetList(nxt).Count - 1];
                if (!l1.PieceOut) {
                    if (lTc.GetList(prvs).Count > 1) {
                        l3 = lTc.GetList(prvs)[1];
                        MoveUp(l2, l1, l3);
                    }
                    else
                        MoveUp(l2, l1);
                }
            }
        }

        private static void LastMoveUp(LabelsToCompare lTc, int prvs, int nxt, float Rotation) {
            Label l1;
            Label l2;
            Label l3;
            if (Rotation >= 0) {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
            }
            else {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
            }
            // Needs at least two labels in prvs. The last one moves up past its overlap with the
            // first nxt label unless it would then hit the second-to-last prvs label or is
            // PieceOut.
            if (lTc.GetList(prvs).Count > 1 && lTc.GetList(nxt).Count != 0) {
                l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
                l2 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
                if (!l2.PieceOut) {
                    if (lTc.GetList(nxt).Count > 0) {
                        l3 = lTc.GetList(nxt)[0];
                        MoveUp(l3, l2, l1);
                    }
                }
            }
        }

        private static void FirstMoveDown(Order o, LabelsToCompare lTc, int prvs, int nxt, float Rotation) {
            Label l1;
            Label l2;
            Label l3;
            if (Rotation >= 0) {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Asc));
            }
            else {
                lTc.GetList(prvs).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
                lTc.GetList(nxt).Sort(new LabelComparer(LabelComparer.SortOrder.Dsc));
            }
            // Needs two labels in prvs and one in nxt. With Order.Right the last prvs label moves
            // down past the second-to-last, blocked by the first nxt label; with Order.Reverse it
            // moves past the first nxt label, blocked by the second-to-last. If that move is
            // refused, the first prvs label moves down past the last nxt label instead, blocked by
            // the second prvs label.
            if (lTc.GetList(prvs).Count > 1 && lTc.GetList(nxt).Count != 0) {
                l1 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 2];
                l2 = lTc.GetList(prvs)[lTc.GetList(prvs).Count - 1];
                if (!l2.PieceOut) {
                    if (lTc.GetList(nxt).Count > 0) {
                        l3 = lTc.GetList(nxt)[0];
                        bool b;
                        if (o == Order.Right) b = MoveDown(l1, l2, l3);
                        else b = MoveDown(l3, l2, l1);
                        if (lTc.GetList(prvs).Count > 1 && !b) {
                            l1 = lTc.GetList(prvs)[0];
                            l2 = lTc.GetList(nxt)[lTc.GetList(nxt).Count - 1];
                            l3 = lTc.GetList(prvs)[1];
                            if (!l1.PieceOut)
                                MoveDown(l2, l1, l3);
                        }
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Shifts l2 down by the height of its overlap with l1 plus a 2-unit gap, e.g. 8 for a
        /// 6-high overlap. Without overlap the height is infinite and l2 stays put; identical
        /// bounds give height 0 and still move it by 2.
        /// </summary>
        private static bool MoveDown(Label l1, Label l2) {
            Rect r = IntersectSctn(l1, l2);
            double h = r.Height;
            Rect rct = new Rect(l2.Bounds.X, l2.Bounds.Y + h + 2, l2.Bounds.Width, l2.Bounds.Height);
            if (!double.IsInfinity(h)) {
                l2.Bounds = rct;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The same move, also refused when the new rectangle would intersect l3; the result tells
        /// whether l2 moved.
        /// </summary>
        private static bool MoveDown(Label l1, Label l2, Label l3) {
            Rect r = IntersectSctn(l1, l2);
            double h = r.Height;
            Rect rct = new Rect(l2.Bounds.X, l2.Bounds.Y + h + 2, l2.Bounds.Width, l2.Bounds.Height);
            if (!(Utilities.IntersectsWith(rct, l3.Bounds) || double.IsInfinity(h))) {
                l2.Bounds = rct;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Mirror of MoveDown: shifts l2 up by the overlap height plus 2, and does nothing when the
        /// height is infinite.
        /// </summary>
        private static bool MoveUp(Label l1, Label l2) {
            Rect r = IntersectSctn(l1, l2);
            double h = r.Height;
            Rect rct = new Rect(l2.Bounds.X, l2.Bounds.Y - h - 2, l2.Bounds.Width, l2.Bounds.Height);
            if (!double.IsInfinity(h)) {
                l2.Bounds = rct;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The same upward move, also refused when the new rectangle would intersect l3.
        /// </summary>
        private static bool MoveUp(Label l1, Label l2, Label l3) {
            Rect r = IntersectSctn(l1, l2);
            double h = r.Height;
            Rect rct = new Rect(l2.Bounds.X, l2.Bounds.Y - h - 2, l2.Bounds.Width, l2.Bounds.Height);
            if (!(Utilities.IntersectsWith(rct, l3.Bounds) || double.IsInfinity(h))) {
                l2.Bounds = rct;
                return true;
            }
            else return false;
        }
    }
}
