/*
 * Computes label rectangles and leader lines for slices arranged around an elliptical region. The
 * constructor stores the geometry, adds 90 to the rotation, builds an EllipseRegion and runs
 * CalculateLabels at once, so Labels is fixed when construction ends. For each slice, the
 * mid-angle gives a point on the ellipse and a point pushed out by the line length. The label is
 * anchored at the leader line's end and then shifted by trial offsets until its rectangle no
 * longer overlaps the ellipse. The parameterless constructor leaves one-element placeholder arrays
 * and an empty label list.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;


namespace App.Charts
{
    internal class RadialLabelLayout
    {
        private double[] degrees;
        /// <summary>
        /// Row 0 holds label heights and row 1 holds widths, with one column per slice in the same
        /// order as degrees.
        /// </summary>
        private double[,] labelSizes;
        private Point center;
        private double radiusA, radiusB;
        private float division, rotation, initLength;
        private EllipseRegion region;
        private List<PieLabel> labels;

        public RadialLabelLayout()
        {
            degrees = new double[1];
            degrees[0] = 0;

            labelSizes = new double[1, 1];
            labelSizes[0, 0] = 0;

            center = new Point(0, 0);
            radiusA = 0;
            radiusB = 0;
            division = 0; 
            rotation = 0; 
            initLength = 0;
            region = new EllipseRegion();

            labels = new List<PieLabel>();

        }

        public RadialLabelLayout(double[] degree, double[,] labelSize, Point EllipseCenter, double RadiusA, double RadiusB, float Division, float Rotation, float lineLength)
        {
            degrees = degree;
            labelSizes = labelSize;
            center = EllipseCenter;
            radiusA = RadiusA;
            radiusB = RadiusB;
            division = Division;
            // The 90-degree shift is applied before the EllipseRegion is built, so every angle the
            // region works with includes it.
            rotation = Rotation + 90f;
            initLength = lineLength;
            region = new EllipseRegion(radiusA, radiusB, center, (double)division, (double)rotation);

            //Calculates all the positions of the labels
            labels = CalculateLabels(degrees, labelSizes, initLength, region);
        }

        /// <summary>
        /// Works out each slice's sweep and cumulative end angle, then builds one PieLabel per
        /// slice in input order. In the sweep case the end angles are written back into the passed
        /// array, which is the caller's degrees array.
        /// </summary>
        private List<PieLabel> CalculateLabels(double[] angles, double[,] sizes, float length, EllipseRegion ellipse)
        {
            List<PieLabel> result = new List<PieLabel>();

            double[] sweeps = new double[angles.Length];
            double value;
            double total = 0;

            foreach (double angle in angles)
            {
                value = angle;
                total += value;
            }
            // A total of 360 (within 0.00001) means the input is per-slice sweeps; any other total
            // means cumulative end angles. Example: {90, 90, 180} sums to 360 and becomes end angles
            // {90, 180, 360}; {90, 180, 360} sums to 630 and yields sweeps {90, 90, 180}.
            if (Math.Abs(total - 360) > 0.00001)
            {
                // In the cumulative case the first sweep equals the first end angle, so slices
                // begin at 0. An empty array totals 0 and reaches this branch, where reading
                // angles[0] throws.
                sweeps[0] = angles[0];
                for (int i = 1; i < angles.Length; i++)
                {
                    sweeps[i] = angles[i] - angles[i - 1];
                }
            }
            else
            {
                sweeps = (double[])angles.Clone();
                double sum = 0;
                for (int i = 0; i < angles.Length; i++)
                {
                    sum += sweeps[i];
                    angles[i] = sum;
                }
            }

            double labelX, labelY, left, top;

            for (int index = 0; index < angles.Length; index++)
            {
                // The label is aimed at the slice's middle: an end angle of 180 with a sweep of 90
                // gives a mid-angle of 135.
                double midAngle = (angles[index]) - (sweeps[index] / 2);

                double width = sizes[1, index];
                double height = sizes[0, index];

                double offsetX = 0;
                double offsetY = 0;

                // The line runs from the point on the ellipse outward by the requested length. The
                // points are later passed ellipse point first, then the outer point.
                Point startPnt = GeometryUtils.CalcPntEnd(midAngle, ellipse, length);
                Point endPnt = GeometryUtils.GetEllipsePoint(midAngle, ellipse);

                int previous;
                if (index == 0)
                {
                    // The first slice's neighbour is the last one, so the boundary tests below
                    // wrap around the ellipse.
                    previous = angles.Length - 1;
                }
                else
                {
                    previous = index - 1;
                }
                double previousAngle = GeometryUtils.NormalizeAngle(angles[previous], ellipse.Rotation);
                double currentAngle = GeometryUtils.NormalizeAngle(angles[index], ellipse.Rotation);
                // When a slice's end angle jumps from below 260 to at least 280, or from below 80
                // to at least 100, the leader line is recomputed using half the projection. It
                // also gets a vertical shift of half the label height. The 260–280 case points the
                // line the opposite way, with a direction of -1.
                if ((previousAngle < 260 && currentAngle >= 280) || (previousAngle < 80 && currentAngle >= 100))
                {
                    Point candidate;
                    int direction = 1;
                    if (previousAngle < 260 && currentAngle >= 280)
                    {
                        direction = -1;
                    }
                    candidate = GeometryUtils.CalcPntEnd(midAngle + ellipse.Rotation, ellipse.RadiusA, ellipse.RadiusB, ellipse.Center, ellipse.Projection / 2, 0);

                    // The recomputed points are kept only when the candidate falls outside the
                    // region. Otherwise the original line stays, but the vertical offset still
                    // applies.
                    if (!ellipse.Contain(candidate))
                    {
                        endPnt = candidate;
                        startPnt = GeometryUtils.CalcPntEnd(midAngle + ellipse.Rotation, ellipse.RadiusA, ellipse.RadiusB, ellipse.Center, ellipse.Projection / 2, direction * length);
                    }
                    offsetY = height / 2;
                }

                // A slice that spans 180 after normalization gets a horizontal shift of half the
                // label width.
                if (previousAngle < 180 && currentAngle > 180)
                {
                    offsetX = width / 2;
                }

                // The wrap test below uses raw angles plus rotation, not normalized ones, so it
                // can see a slice crossing 0 or 360. The first slice starts one turn before the last
                // slice's end.
                previousAngle = (index == 0 ? angles[previous] - 360 : angles[previous]) + ellipse.Rotation;
                currentAngle = angles[index] + ellipse.Rotation;

                if ((previousAngle < 360 && currentAngle > 360) || (previousAngle < 0 && currentAngle > 0))
                {
                    offsetX = width / 2;
                }
                
                List<Point> points = new List<Point>();
                points.Add(endPnt);
                points.Add(startPnt);
                LeaderLine leaderLine = new LeaderLine(points, midAngle);

                labelX = leaderLine.endPnt.X;
                labelY = leaderLine.endPnt.Y;
                int dirX = -1, dirY = -1;

                // Left of the centre, the rectangle grows leftward from the anchor. For a width of
                // 40 and an anchor at X 10, labelX becomes -30. dirX then turns the offset
                // rightward.
                if (leaderLine.endPnt.X < ellipse.Center.X)
                {
                    labelX = leaderLine.endPnt.X - width;
                    dirX = 1;
                }
                // At or above the centre's Y, the rectangle grows upward and dirY turns the
                // vertical offset downward.
                if (leaderLine.endPnt.Y <= ellipse.Center.Y)
                {
                    labelY = leaderLine.endPnt.Y - height;
                    dirY = 1;
                }

                // Tries both offsets first, then the vertical offset only, then the horizontal
                // offset only, and takes the first rectangle that does not intersect the ellipse.
                if (!ellipse.IntersectWith(new Rect(labelX + dirX * offsetX, labelY + dirY * offsetY, width, height)))
                {
                    left = labelX + dirX * offsetX;
                    top = labelY + dirY * offsetY;
                }
                else if (!ellipse.IntersectWith(new Rect(labelX, labelY + dirY * offsetY, width, height)))
                {
                    left = labelX;
                    top = labelY + dirY * offsetY;
                }
                else if (!ellipse.IntersectWith(new Rect(labelX + dirX * offsetX, labelY, width, height)))
                {
                    left = labelX + dirX * offsetX;
                    top = labelY;
                }
                else
                {
                    left = labelX;
                    // If every try overlaps, the top goes back to the anchor's Y, which drops the
                    // upward growth applied above the centre.
                    top = leaderLine.endPnt.Y;
                }

                Rect bounds = new Rect(left, top, width, height);

                PieLabel label = new PieLabel(bounds, leaderLine, sweeps[index], ellipse);
                result.Add(label);
            }
            return result;
        }

        /// <summary>
        /// The list is built only in the constructor, and later changes to the fields do not
        /// rebuild it.
        /// </summary>
        public List<PieLabel> Labels { get { return labels; } }
        public float InitLength { get { return initLength; } }
    }
}
