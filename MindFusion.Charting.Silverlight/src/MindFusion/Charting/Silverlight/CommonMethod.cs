/*
 * Static geometry helpers for the charts: they normalize angles into 0 to 360, test two segments
 * for a crossing, measure point distances, find points on an ellipse and drop duplicates from
 * lists while keeping their order. The ellipse helpers build on Utilities.PolarToCartesian and
 * RealAngle, and the crossing tests measure with DistanceBetweenPoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace MindFusion.Charting.Silverlight
{
    class CommonMethod
    {
       
        internal static double RealAngle(double Angle)
        {
            double latestAngle;
            // The int cast truncates toward zero, so ts * 360 removes whole turns and leaves a
            // remainder with the same sign, and a negative remainder is shifted up by 360. For
            // example, -450 gives ts = -1 and a remainder of -90, returned as 270; 725.5 gives ts
            // = 2 and returns 5.5.
            int ts = (int)Angle / 360;
            latestAngle = Angle - (ts * 360);
            if (latestAngle < 0.0) return (360.0 + latestAngle);
            else return latestAngle;
        }
        /// <summary>
        /// Normalizes the sum, so an angle of 300 with a rotation of 100 gives 40.
        /// </summary>
        internal static double RealAngle(double angle, double rotation)
        {
            return CommonMethod.RealAngle(angle + rotation);
        }
        /// <summary>
        /// Returns true when the two segments meet at a single point that lies on both segments,
        /// and writes that point into crossingPoint.
        /// </summary>
        internal static bool LinesCrossing(Pointer l1, Pointer l2, ref Point crossingPoint)
        {
            bool isParallel = false;
            double Slope1, Slope2, Xintersection, yintersection;
            Point START1 = l1.beginPnt;
            Point END1 = l1.endPnt;
            Point START2 = l2.beginPnt;
            Point END2 = l2.endPnt;

            // Rejects pairs where both segments are vertical or both are horizontal. Without this
            // guard the slope divisions below could divide by zero on both sides.
            if (!((START1.X != END1.X || START2.X != END2.X) &&
                (START1.Y != END1.Y || START2.Y != END2.Y)))
                return false;


            // A vertical first segment fixes x, and y is read off the second segment's line at
            // that x. The guard above keeps the second segment from also being vertical, so its
            // slope has a nonzero divisor.
            if (START1.X == END1.X)
            {
                Xintersection = END1.X;
                Slope2 = ((START2.Y - END2.Y) / (START2.X - END2.X));
                yintersection = START2.Y - Slope2 * (START2.X - Xintersection);
            }
            else if (START2.X == END2.X)
            {
                Xintersection = START2.X;
                Slope1 = ((START1.Y - END1.Y) / (START1.X - END1.X));
                yintersection = START1.Y - Slope1 * (START1.X - Xintersection);
            }
            else
            {
                Slope1 = ((START1.Y - END1.Y) / (START1.X - END1.X));
                Slope2 = ((START2.Y - END2.Y) / (START2.X - END2.X));

                // Equal slopes mean parallel or overlapping lines, which count as no crossing; the
                // division below then gives an infinity or NaN that is never used.
                if (Slope1 == Slope2) isParallel = true;

                // Solves S1(x - x1) + y1 = S2(x - x2) + y2 for x. For example, (0,0)-(2,2) with
                // slope 1 and (0,2)-(2,0) with slope -1 give x = (2 + 0 - 0 - 0) / 2 = 1, and then
                // y = 1.
                Xintersection = ((START2.Y + Slope1 * START1.X - START1.Y - Slope2 * START2.X) / (Slope1 - Slope2));
                yintersection = -Slope2 * (START2.X - Xintersection) + START2.Y;
            }

            if (!isParallel)                
            {
                // crossingPoint is written whenever the lines are not parallel, so it changes even
                // when the result is false because the point lies off a segment.
                crossingPoint = new Point(Xintersection, yintersection);
                // The point lies on a segment when its distances to the two ends add up to the
                // segment length, within 1e-5 of that length, as the distances are floats. For
                // example, on a segment of length 10, a point 4 from one end and 6 from the other
                // passes.
                if (Math.Abs(l1.length - (DistanceBetweenPoints(crossingPoint, START1) + DistanceBetweenPoints(crossingPoint, END1))) <= 0.00001 * l1.length && Math.Abs(l2.length - (DistanceBetweenPoints(crossingPoint, START2) + DistanceBetweenPoints(crossingPoint, END2))) <= 0.00001 * l2.length)
                    return true;
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// The same test as the overload above, without handing back the point.
        /// </summary>
        internal static bool LinesCrossing(Pointer l1, Pointer l2)
        {
            bool isParallel = false;
            double Slope1, Slope2, Xintersection, yintersection;
            Point START1 = l1.beginPnt;
            Point END1 = l1.endPnt;
            Point START2 = l2.beginPnt;
            Point END2 = l2.endPnt;

            if (START1.X != END1.X || START2.X != END2.X)
                if (START1.Y != END1.Y || START2.Y != END2.Y)
                { }
                else
                    return false;
            else
                return false;

            if (START1.X == END1.X)
            {
                Xintersection = END1.X;
                Slope2 = ((START2.Y - END2.Y) / (START2.X - END2.X));
                yintersection = START2.Y - Slope2 * (START2.X - Xintersection);
            }
            else if (START2.X == END2.X)
            {
                Xintersection = START2.X;
                Slope1 = ((START1.Y - END1.Y) / (START1.X - END1.X));
                yintersection = START1.Y - Slope1 * (START1.X - Xintersection);
            }
            else
            {
                Slope1 = ((START1.Y - END1.Y) / (START1.X - END1.X));
                Slope2 = ((START2.Y - END2.Y) / (START2.X - END2.X));

                if (Slope1 == Slope2) isParallel = true;

                Xintersection = ((START2.Y + Slope1 * START1.X - START1.Y - Slope2 * START2.X) / (Slope1 - Slope2));
                yintersection = -Slope2 * (START2.X - Xintersection) + START2.Y;
            }

            if (!isParallel)
            {
                Point crossingPoint = new Point(Xintersection, yintersection);
                if (Math.Abs(l1.length - (DistanceBetweenPoints(crossingPoint, START1) + DistanceBetweenPoints(crossingPoint, END1))) <= 0.00001 * l1.length && Math.Abs(l2.length - (DistanceBetweenPoints(crossingPoint, START2) + DistanceBetweenPoints(crossingPoint, END2))) <= 0.00001 * l2.length)
                    return true;
                else return false;
            }
            else return false;
        }
        
        /// <summary>
        /// Euclidean distance, narrowed to float; (0,0) to (3,4) gives 5.
        /// </summary>
        internal static float DistanceBetweenPoints(Point p1, Point p2)
        {
            return (float)Math.Sqrt(((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y)));
        }
        internal static Point CalcPntEnd(double Angle, EllipseInfo ei)
        {
            double pX, pY, pYY;
            Rect rc = new Rect(ei.Center.X - ei.RadiusA, ei.Center.Y - ei.RadiusB, 2 * ei.RadiusA, 2 * ei.RadiusB);
            Point pnt = new Point(0.0, 0.0);
            Utilities.PolarToCartesian(ei.Center, Angle + ei.Rotation - 90, ei.RadiusA, ei.RadiusB, ref pnt);
           
            pX = pnt.X; pY = pnt.Y;
            
            // When the normalized sum of Angle and Rotation lies in 90 to 270 inclusive,
            // Projection is added to Y. For example, Angle 100 with Rotation 100 gives 200 and is
            // shifted; Angle 300 with Rotation 100 gives 40 and is not.
            double tetta = RealAngle(Angle,ei.Rotation);
            if (tetta >= 90 && tetta <= 270) pYY = pY + ei.Projection;
            else pYY = pY;
            return new Point(pX, pYY);
        }
        /// <summary>
        /// Finds the point at Angle on an ellipse centered at pf with the given radii, with no
        /// rotation or projection; Angle - 90 goes to PolarToCartesian as in the overload above.
        /// </summary>
        public static Point CalcPntEnd(double Angle, double RadiusA, double RadiusB, Point pf, double Prolongtn, float Length)
        {
            double pX, pY;
            Rect rc = new Rect(pf.X - RadiusA, pf.Y - RadiusB, 2 * RadiusA, 2 * RadiusB);
            Point pnt = new Point(0.0, 0.0);
            Utilities.PolarToCartesian(pf, Angle - 90, RadiusA, RadiusB, ref pnt);
            pX = pnt.X; pY = pnt.Y;
           
            return new Point(pX, pY);
        }

        /// <summary>
        /// Measures on an ellipse grown by length on both radii around the same center, keeping
        /// Projection and Rotation; radii 50 and 30 with length 10 become 60 and 40.
        /// </summary>
        public static Point CalcPntEnd(double Angle, EllipseInfo ei, float length)
        {
            EllipseInfo newei = new EllipseInfo();
            newei.Center = ei.Center; 
            newei.RadiusA = ei.RadiusA + length;
            newei.RadiusB = ei.RadiusB + length;
            newei.Projection = ei.Projection;
            newei.Rotation = ei.Rotation;
            Point pnt = CommonMethod.CalcPntEnd(Angle, newei);
            return pnt;
        }
        /// <summary>
        /// Keeps the first occurrence of each element in input order, testing with IndexOf and so
        /// with the element type's Equals; [a, b, a, c] gives [a, b, c]. Each lookup scans the
        /// result, so the work grows with the square of the count.
        /// </summary>
        public static List<Label> Unique(List<Label> arry)
        {
            int indx = -1;
            List<Label> newArry = new List<Label>();
            int k = 0;
            while (k < arry.Count) { 
                indx = newArry.IndexOf(arry[k]);
                if (indx >= 0)
                {  }
                else
                    newArry.Add(arry[k]);
                k++;
            }
            return newArry;
        }
        /// <summary>
        /// Works as the Label overload does; Rect compares by value, so rects with the same
        /// position and size count as duplicates.
        /// </summary>
        public static List<Rect> Unique(List<Rect> arry)
        {
            int indx = -1;
            List<Rect> newArry = new List<Rect>();
            int k = 0;
            while (k < arry.Count)
            {
                indx = newArry.IndexOf(arry[k]);
                if (indx >= 0)
                { }
                else
                    newArry.Add(arry[k]);
                k++;
            }
            return newArry;
        }
      
    }
}
