/*
 * Describes an ellipse by its centre, two radii, a rotation and a projection value, and answers
 * whether a point or a rectangle overlaps it. Contain tests a point against the axis-aligned
 * ellipse built from the centre and the two radii. IntersectWith reduces a rectangle to five probe
 * points and asks Contain about each one. The parameterless constructor leaves every value at
 * zero, the float overload sets no rotation, and the three-argument overload sets neither
 * projection nor rotation.
 */
using System;
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
    internal class EllipseInfo
    {
        private double _a;
        private double _b;
        private double _p;
        private double _r;
        private Point _c;


        public EllipseInfo() { }

        public EllipseInfo(double a, double b, Point pf, float p)
        {
            _p = p;
            _a = a;
            _b = b;
            _r = 0;
            _c = pf;
        }

        public EllipseInfo(double a, double b, Point pf,double p,double r)
        {
            _p = p;
            _a = a;
            _b = b;
            _r = r;
            _c = pf;
        }

        public EllipseInfo(double a, double b, Point pf)
        {
            _p = 0;
            _a = a;
            _b = b;
            _r = 0;
            _c = pf;
        }

        public Point Center
        {
            get
            {
                return _c;
            }
            set
            {
                _c = value;
            }
        }

        public double Rotation
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
            }
        }

        public double Projection
        {
            get
            {
                return _p;
            }
            set
            {
                _p = value;
            }
        }

        public double RadiusA
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
            }
        }
        public double RadiusB
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
            }
        }

        /// <summary>
        /// Uses the standard ellipse equation with a strict comparison, so points on the outline
        /// count as outside. Rotation and Projection play no part in it. For example, with centre
        /// (0,0), RadiusA 4 and RadiusB 2, the point (2,1) gives 4/16 + 1/4 = 0.5 and is inside.
        /// The point (4,0) gives exactly 1 and is outside.
        /// </summary>
        public bool Contain(Point pf)
        {
            if ((pf.X - Center.X) * (pf.X - Center.X) / (RadiusA * RadiusA) + (pf.Y - Center.Y) * (pf.Y - Center.Y) / (RadiusB * RadiusB) < 1)
                return true;
            return false;
        }

        /// <summary>
        /// Tests the four corners and the rectangle's point nearest the centre, so a thin bar
        /// through the ellipse with every corner outside still intersects it.
        /// </summary>
        public bool IntersectWith(Rect rf)
        {
            // The fifth point clamps the centre into the rectangle on each axis. For a rectangle
            // spanning X 10 to 20, a centre X of 5 gives 10 and a centre X of 15 gives 15. When
            // the centre lies inside the rectangle, this point is the centre itself. The method
            // returns true as soon as any probe point is inside.
            if (!Contain(new Point(rf.X, rf.Y))
                && !Contain(new Point(rf.X + rf.Width, rf.Y))
                && !Contain(new Point(rf.X, rf.Y + rf.Height))
                && !Contain(new Point(rf.X + rf.Width, rf.Y + rf.Height))
                && !Contain(new Point(Math.Max(rf.X, Math.Min(Center.X, rf.Right)), Math.Max(rf.Y, Math.Min(Center.Y, rf.Bottom)))))
                return false;
            return true;
        }
    }
}
