/*
 * Geometry helpers for pie-chart label layout: wrapping angles into the 0 to 360 range, testing
 * whether two LeaderLine segments cross, finding points on a rotated, projected EllipseRegion, and
 * removing duplicates while keeping order. GetEllipsePoint relies on NormalizeAngle to decide
 * which points get the Projection offset, and the EllipseRegion overload of CalcPntEnd builds on
 * GetEllipsePoint. Both SegmentsIntersect overloads use Distance for their on-segment check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
namespace App.Charts {
    class GeometryUtils {
        /// <summary>
        /// Wraps any angle into [0, 360). The truncating cast removes whole turns toward zero, and
        /// a negative remainder is lifted by 360: 725 gives 5, and -390 gives -30 and then 330.
        /// Fractions survive, so 360.5 gives 0.5.
        /// </summary>
        internal static double NormalizeAngle( double angle ) {
            double number;
            int time = (int)angle / 360;
            number = angle - time * 360;
            if ( number < 0d ) {
                return 360d + number;
            }
            else {
                return number;
            }
        }
        internal static double NormalizeAngle( double angle, double Rotation ) {
            return NormalizeAngle( angle + Rotation );
        }
        /// <summary>
        /// Intersects the lines through both segments using their slopes, then returns true only if
        /// that point lies on both segments. For (0,0)-(2,2) and (0,2)-(2,0), K1 is 1 and K2 is -1,
        /// so PX is 2/2 = 1 and PY is 1. InterP is written only when the slopes differ, so it keeps
        /// its old value on the early exits. It still holds the line crossing when the on-segment
        /// check then fails.
        /// </summary>
        internal static Boolean SegmentsIntersect( LeaderLine Line1, LeaderLine Line2, ref Point InterP ) {
            Boolean flag = false;
            double K1, K2, PX, PY;
            Point Pnt1 = Line1.beginPnt, Pnt2 = Line1.endPnt, Pnt3 = Line2.beginPnt, Pnt4 = Line2.endPnt;
            // Both vertical, or both horizontal, count as no crossing even when the segments
            // overlap.
            if ( ( Pnt1.X == Pnt2.X && Pnt3.X == Pnt4.X ) || ( Pnt1.Y == Pnt2.Y && Pnt3.Y == Pnt4.Y ) ) {
                //不存在交点
                return false;
            }
            else if ( Pnt1.X == Pnt2.X ) {
                // Line1 is vertical, so the crossing takes its X, and Line2's slope at that X
                // gives Y.
                PX = Pnt2.X;
                K2 = ( Pnt3.Y - Pnt4.Y ) / ( Pnt3.X - Pnt4.X );
                PY = Pnt3.Y - K2 * ( Pnt3.X - PX );
            }
            else if ( Pnt3.X == Pnt4.X ) {
                PX = Pnt3.X;
                K1 = ( Pnt1.Y - Pnt2.Y ) / ( Pnt1.X - Pnt2.X );
                PY = Pnt1.Y - K1 * ( Pnt1.X - PX );
            }
            else {
                K1 = ( Pnt1.Y - Pnt2.Y ) / ( Pnt1.X - Pnt2.X );
                K2 = ( Pnt3.Y - Pnt4.Y ) / ( Pnt3.X - Pnt4.X );
                // Parallel or coincident lines set the flag, which forces a false result, so the
                // division by K1 - K2 just below is never used for them.
                if ( K1 == K2 ) {
                    flag = true;
                }
                PX = ( Pnt3.Y + K1 * Pnt1.X - Pnt1.Y - K2 * Pnt3.X ) / ( K1 - K2 );
                PY = -K2 * ( Pnt3.X - PX ) + Pnt3.Y;
            }
            if ( !flag ) {
                InterP = new Point( PX, PY );
                //判断点InterP是否都在线段Line1和Line2上。
                if ( Math.Abs( Line1.length - ( Distance( InterP, Pnt1 ) + Distance( InterP, Pnt2 ) ) ) <= 0.00001 * Line1.length ) {
                    // Line2 gets the same check as Line1: the point's distances to both ends must
                    // add up to the length field within 0.00001 of it. A point off the segment
                    // makes that sum larger.
                    if ( Math.Abs( Line2.length - ( Distance( InterP, Pnt3 ) + Distance( InterP, Pnt4 ) ) ) <= 0.00001 * Line2.length ) {
                        return true;
                    }
                }
                return false;
            }
            else {
                return false;
            }
        }
        /// <summary>
        /// Same test as the overload above, for callers that need only the yes or no and not the
        /// point.
        /// </summary>
        internal static Boolean SegmentsIntersect( LeaderLine Line1, LeaderLine Line2 ) {
            Boolean flag = false;
            double K1, K2, PX, PY;
            Point Pnt1 = Line1.beginPnt, Pnt2 = Line1.endPnt, Pnt3 = Line2.beginPnt, Pnt4 = Line2.endPnt, InterP;
            if ( ( Pnt1.X == Pnt2.X && Pnt3.X == Pnt4.X ) || ( Pnt1.Y == Pnt2.Y && Pnt3.Y == Pnt4.Y ) ) {
                //不存在交点
                return false;
            }
            else if ( Pnt1.X == Pnt2.X ) {
                PX = Pnt2.X;
                K2 = ( Pnt3.Y - Pnt4.Y ) / ( Pnt3.X - Pnt4.X );
                PY = Pnt3.Y - K2 * ( Pnt3.X - PX );
            }
            else if ( Pnt3.X == Pnt4.X ) {
                PX = Pnt3.X;
                K1 = ( Pnt1.Y - Pnt2.Y ) / ( Pnt1.X - Pnt2.X );
                PY = Pnt1.Y - K1 * ( Pnt1.X - PX );
            }
            else {
                K1 = ( Pnt1.Y - Pnt2.Y ) / ( Pnt1.X - Pnt2.X );
                K2 = ( Pnt3.Y - Pnt4.Y ) / ( Pnt3.X - Pnt4.X );
                if ( K1 == K2 ) {
                    flag = true;
                }
                PX = ( Pnt3.Y + K1 * Pnt1.X - Pnt1.Y - K2 * Pnt3.X ) / ( K1 - K2 );
                PY = -K2 * ( Pnt3.X - PX ) + Pnt3.Y;
            }
            if ( !flag ) {
                InterP = new Point( PX, PY );
                //判断点InterP是否都在线段Line1和Line2上。
                if ( Math.Abs( Line1.length - ( Distance( InterP, Pnt1 ) + Distance( InterP, Pnt2 ) ) ) <= 0.00001 * Line1.length ) {
                    if ( Math.Abs( Line2.length - ( Distance( InterP, Pnt3 ) + Distance( InterP, Pnt4 ) ) ) <= 0.00001 * Line2.length ) {
                        return true;
                    }
                }
                return false;
            }
            else {
                return false;
            }
        }
        internal static float Distance( Point start, Point end ) {
            return (float)Math.Sqrt( ( start.X - end.X ) * ( start.X - end.X ) + ( start.Y - end.Y ) * ( start.Y - end.Y ) );
        }
        /// <summary>
        /// Adds Rotation and subtracts 90 before the polar conversion. If the rotated angle,
        /// wrapped by NormalizeAngle, lies in 90 through 270 inclusive, Projection is added to Y.
        /// So Angle 100 with Rotation 0 gets the offset, while Angle 300 does not.
        /// </summary>
        internal static Point GetEllipsePoint( double Angle, EllipseRegion ei ) {
            double X, Y, PCircle;
            double angle;
            Point Center = ei.Center;
            Rect arc = new Rect( Center.X - ei.RadiusA, Center.Y - ei.RadiusB, 2 * ei.RadiusA, 2 * ei.RadiusB );
            Point tempPnt = new Point( 0, 0 );
            ChartUtilities.PolarToCartesian( ei.Center, Angle + ei.Rotation - 90, ei.RadiusA, ei.RadiusB, ref tempPnt );
            X = tempPnt.X;
            PCircle = tempPnt.Y;
            angle = NormalizeAngle( Angle, ei.Rotation );
            if ( angle >= 90 && angle <= 270 ) {
                Y = PCircle + ei.Projection;
            }
            else {
                Y = PCircle;
            }
            return new Point( X, Y );
        }
        public static Point CalcPntEnd( double Angle, double RadiusA, double RadiusB, Point pf, double Prolongtn, float Length ) {
            Rect arc = new Rect( pf.X - RadiusA, pf.Y - RadiusB, 2 * RadiusA, 2 * RadiusB );
            double X, Y, PCircle;
            Point tempPnt = new Point( 0, 0 );
            ChartUtilities.PolarToCartesian( pf, Angle - 90, RadiusA, RadiusB, ref tempPnt );
            X = tempPnt.X;
            Y = tempPnt.Y;
            return new Point( X, Y );
        }
        /// <summary>
        /// Grows both radii by length on a new region with the same center, projection and
        /// rotation. This gives the point that far beyond the edge without changing ei's radii.
        /// </summary>
        public static Point CalcPntEnd( double Angle, EllipseRegion ei, float length ) {
            EllipseRegion ellipse = new EllipseRegion();
            ellipse.Center = ei.Center;
            ellipse.RadiusA = ei.RadiusA + length;
            ellipse.RadiusB = ei.RadiusB + length;
            ellipse.Projection = ei.Projection;
            ellipse.Rotation = ei.Rotation;
            Point pf = GetEllipsePoint( Angle, ellipse );
            return pf;
        }
        /// <summary>
        /// Keeps the first occurrence of each item in the original order; IndexOf judges sameness
        /// by PieLabel's Equals. Each item scans the growing result, so the cost is quadratic.
        /// </summary>
        public static List<PieLabel> Unique( List<PieLabel> arry ) {
            int indexTarget = -1;
            List<PieLabel> temporaryArry = new List<PieLabel>();
            for ( int index = 0; index < arry.Count; index++ ) {
                indexTarget = temporaryArry.IndexOf( arry[ index ] );
                if ( indexTarget < 0 ) {
                    temporaryArry.Add( arry[ index ] );
                }
            }
            return temporaryArry;
        }
        /// <summary>
        /// Rect equality compares position and size, so rects with equal fields count as one.
        /// </summary>
        public static List<Rect> Unique( List<Rect> arry ) {
            int indexTarget = -1;
            List<Rect> temporaryArry = new List<Rect>();
            for ( int index = 0; index < arry.Count; index++ ) {
                indexTarget = temporaryArry.IndexOf( arry[ index ] );
                if ( indexTarget < 0 ) {
                    temporaryArry.Add( arry[ index ] );
                }
            }
            return temporaryArry;
        }
    }
}
