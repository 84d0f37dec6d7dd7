/*
 * Models an axis-aligned ellipse by its centre and two radii, and tests points and rectangles
 * against it. Contain applies the ellipse equation to one point, and IntersectWith calls Contain
 * on up to five points of a rectangle, stopping at the first hit. Rotation and Projection are
 * stored and exposed, but neither test reads them.
 */
namespace App.Charts
{
    using System;
    using System.Windows;

    internal class EllipseRegion
    {
        double radiusA;
        double radiusB;
        double projection;
        double rotation;
        Point center;

        /// <summary>
        /// Leaves every field at zero, so both radii are zero until set; Contain then divides by
        /// zero, gets an infinite or NaN sum, and returns false.
        /// </summary>
        public EllipseRegion()
        {
        }

        public EllipseRegion(double a, double b, Point pf, float p)
        {
            this.projection = (double) p;
            this.radiusA = a;
            this.radiusB = b;
            this.rotation = 0d;
            this.center = pf;
        }

        public EllipseRegion(double a, double b, Point pf, double p, double r)
        {
            this.projection = p;
            this.radiusA = a;
            this.radiusB = b;
            this.rotation = r;
            this.center = pf;
        }

        public EllipseRegion(double a, double b, Point pf)
        {
            this.projection = 0.0;
            this.radiusA = a;
            this.radiusB = b;
            this.rotation = 0d;
            this.center = pf;
        }

        public Point Center
        {
            get
            {
                return this.center;
            }
            set
            {
                this.center = value;
            }
        }

        public double Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                this.rotation = value;
            }
        }

        public double Projection
        {
            get
            {
                return this.projection;
            }
            set
            {
                this.projection = value;
            }
        }

        public double RadiusA
        {
            get
            {
                return this.radiusA;
            }
            set
            {
                this.radiusA = value;
            }
        }

        public double RadiusB
        {
            get
            {
                return this.radiusB;
            }
            set
            {
                this.radiusB = value;
            }
        }

        public bool Contain(Point pf) // check if a point is within the ellipse
        {
            // The comparison is strictly less than one, so points on the outline count as outside.
            // For centre (0,0), RadiusA 2, RadiusB 1 and point (1, 0.5), the sum is 0.25 + 0.25 =
            // 0.5, so the result is true.
            if ((pf.X - Center.X) * (pf.X - Center.X) / (RadiusA * RadiusA) + (pf.Y - Center.Y) * (pf.Y - Center.Y) / (RadiusB * RadiusB) < 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The four corners and the rectangle's point nearest the centre are tested, so a rectangle
        /// that crosses the ellipse without any corner inside it still intersects it.
        /// </summary>
        public bool IntersectWith(Rect rf) // check if any corner of the rect is within the ellipse
        {
            // Clamping the centre into the rectangle gives its nearest point, or the centre itself
            // when the rectangle holds it. With centre (0,0), radii 4 and 1, and a 2x2 rect at
            // (3,-1), every corner sums above 1, but the clamped point (3,0) gives 9/16, so the
            // result is true.
            if (!this.Contain(new Point(rf.X, rf.Y)))
                if (!this.Contain(new Point(rf.X + rf.Width, rf.Y)))
                    if (!this.Contain(new Point(rf.X, rf.Y + rf.Height)))
                        if (!this.Contain(new Point(rf.X + rf.Width, rf.Y + rf.Height)))
                            if (!this.Contain(new Point(Math.Max(rf.X, Math.Min(Center.X, rf.Right)), Math.Max(rf.Y, Math.Min(Center.Y, rf.Bottom)))))
                                return false;
            return true;
        }
    }
}
