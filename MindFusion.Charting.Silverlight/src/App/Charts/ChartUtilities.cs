/*
 * Static helpers used while drawing charts. They pick brushes from palettes that repeat by index,
 * place labels around pie slices and bars, build and measure text labels, turn angles into points,
 * convert dates to and from OLE Automation doubles, and round values up to tidy numbers. Most
 * methods are independent pure functions. The CalculateLabelSize and CalculateRotatedLabelSize
 * overloads that take a string build a label through the matching Create method and then measure
 * it. Only RotatePointAroundCenter uses stored state: a single shared transform that each call
 * overwrites.
 */
using System.Windows.Media;
using System.Windows;
using System.Collections.Generic;

using System;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Xml.Linq;
using MindFusion.Charting.Silverlight;

namespace App.Charts {
    static class ChartUtilities {
        /// <summary>
        /// Shared by every call to RotatePointAroundCenter, which overwrites its center and angle
        /// before each use, so calls must not overlap.
        /// </summary>
        private static RotateTransform rotateTf = new System.Windows.Media.RotateTransform();

        /// <summary>
        /// Picks a brush by cycling through the list, so series beyond the list length reuse
        /// earlier brushes. With three fills, index 7 gives 7-3-3 = 1. An entry that is not a Brush
        /// comes back as null because of the as-cast.
        /// </summary>
        public static Brush GetFill(IList fills, int index) {
            // An empty palette falls back to a new solid blue brush instead of failing.
            if (fills.Count == 0) {
                return new SolidColorBrush(Colors.Blue);
            }

            while (index >= fills.Count) {
                index -= fills.Count;
            }

            return fills[index] as Brush;
        }

        /// <summary>
        /// Same cycling as GetFill, but an empty list gives a dark grey brush (50,50,50).
        /// </summary>
        public static Brush GetStroke(IList strokes, int index) {
            if (strokes.Count == 0) {
                return new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
            }

            while (index >= strokes.Count) {
                index -= strokes.Count;
            }

            return strokes[index] as Brush;
        }

        /// <summary>
        /// Approximates a circle by 360 points, one per degree from angle 0. The last point is not
        /// joined back to the first. Because Y is added, the angle grows clockwise on screen.
        /// </summary>
        public static PointCollection FlattenCircle(Point center, double radius) {
            PointCollection retVal = new PointCollection();

            for (int i = 0; i < 360; i++) {
                double angle = i * Math.PI / 180;

                double x = center.X + (double)(radius * Math.Cos(angle));
                double y = center.Y + (double)(radius * Math.Sin(angle));

                retVal.Add(new System.Windows.Point(x, y));
            }

            return retVal;
        }

        /// <summary>
        /// Cycles the list like GetFill. Only the empty-list fallback is made half transparent:
        /// blue with alpha 127. Brushes from the list are returned as they are.
        /// </summary>
        public static Brush GetTransparentFill(List<Brush> fills, int index) {
            if (fills.Count == 0) {
                SolidColorBrush clr = new SolidColorBrush(Color.FromArgb(127, Colors.Blue.R, Colors.Blue.G, Colors.Blue.B));

                return clr;
            }

            while (index >= fills.Count) {
                index -= fills.Count;
            }

            return fills[index];
        }

        /// <summary>
        /// Only the empty-list fallback gets alpha 127. Brushes from the list are returned
        /// unchanged.
        /// </summary>
        public static Brush GetTransparentStroke(List<Brush> strokes, int index) {
            if (strokes.Count == 0) {
                Color strokeClr = Color.FromArgb(255, 50, 50, 50);
                SolidColorBrush transparentSCB = new SolidColorBrush(Color.FromArgb(127, strokeClr.R, strokeClr.G, strokeClr.B));
                return transparentSCB;
            }

            while (index >= strokes.Count) {
                index -= strokes.Count;
            }

            return strokes[index];
        }

        /// <summary>
        /// All four edges count as inside, so a point lying exactly on the border returns true.
        /// </summary>
        public static bool PointWithinRect(Rect rect, Point p) {
            if (p.X < rect.Left || p.X > rect.Right) {
                return false;
            }

            if (p.Y < rect.Top || p.Y > rect.Bottom) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Point is a struct, so only the local copy changes. Callers must use the returned value.
        /// </summary>
        public static Point OffsetPoint(Point point, double xOffset, double yOffset) {
            point.X += xOffset;
            point.Y += yOffset;

            return point;
        }

        /// <summary>
        /// Rect is a struct, so the caller's rectangle is untouched. The moved copy is returned.
        /// </summary>
        public static Rect OffsetRect(Rect rect, double xOffset, double yOffset) {
            rect.X += xOffset;
            rect.Y += yOffset;

            return rect;
        }

        /// <summary>
        /// Rounds the absolute value of the input up to a tidy bound, so negative inputs give
        /// positive results. Up to 10 it rounds up to a whole number: 3.2 gives 4, and 3.7 gives 4.
        /// Between 10 and 100 it rounds up to the next 5 or 10: 43 gives 45, 47 gives 50, and 60
        /// stays 60. Above 100 it keeps two leading digits and adds one: 1234 gives 1300, while a
        /// multiple of 100 such as 1200 is kept. NaN matches no branch and returns 0.
        /// </summary>
        public static double CalculateBiggerRoundNumber(double minValue) {
            double d = 0;

            minValue = Math.Abs(minValue);

            // Math.Round can land below the value, as with 3.2 giving 3, so one is added when that
            // happens.
            if (minValue <= 10) {
                d = Math.Round(minValue);
                if (minValue > d) {
                    d++;
                }
            } else if (minValue <= 100 && (minValue % 10) != 0) {
                d = (int)(minValue / 10);
                // Remainders up to 5 go to the half step: 45 stays 45, while 46 becomes 50.
                if ((minValue % 10) <= 5) {
                    d *= 10;
                    d += 5;
                } else {
                    d++;
                    d *= 10;
                }
            } else if (minValue <= 100 && (minValue % 10) != 0) {
                d = (int)(minValue / 10);
                d++;
                d *= 10;
            } else if (minValue <= 100 && (minValue % 10) == 0) {
                d = minValue;
            } else if (minValue > 100 && (minValue % 100) != 0) {
                int factor = 1;
                d = minValue;

                // Divides by 10 until two leading digits remain and counts the scale: 1234 becomes
                // 12.34 with factor 100.
                while (d > 100) {
                    d /= 10;
                    factor *= 10;
                }

                d = (int)d;

                d++;

                d *= factor;


            } else if (minValue > 100 && (minValue % 100) == 0) {
                d = minValue;
            }

            return d;
        }

        /// <summary>
        /// Returns a point relative to the origin on an ellipse, with separate X and Y radii. The
        /// angle is in degrees, and Y is added, so 90 degrees points down on screen.
        /// </summary>
        public static Point ComputeCartesianCoordinate(double angle, double radiusX, double radiusY) {
            double angleInRadians = ((Math.PI / 180) * angle);
            double x = (radiusX) * Math.Cos(angleInRadians);
            double y = (radiusY) * Math.Sin(angleInRadians);

            return new Point(x, y);
        }

        /// <summary>
        /// Centers the label box on location. The angle does not affect the result.
        /// </summary>
        public static Point LocateInnerPieLabel(double angle, Size labelSize, Point location) {
            double labelOffset = labelSize.Width / 2;

            location.Y -= labelSize.Height / 2;
            location.X -= labelOffset;

            return location;
        }

        /// <summary>
        /// Moves the box so its center sits on the bar's inner center, whatever the orientation.
        /// </summary>
        public static Point LocateInnerBarLabel(bool horizontal, Point barInnerCenter, Size labelSize) {
            Point returnPoint = barInnerCenter;
            returnPoint.X -= labelSize.Width / 2;
            returnPoint.Y -= labelSize.Height / 2;

            return returnPoint;
        }

        /// <summary>
        /// Places a label just beyond the end of the bar, labelOffset away. Negative bars put it on
        /// the opposite side. For a vertical positive bar with top center (100,50), offset 5 and
        /// size 40x20, the result is X = 100-20 = 80 and Y = 50-5-20 = 25.
        /// </summary>
        public static Point LocateTopBarLabel(bool horizontal, bool positiveValue,
double labelOffset, Point barTopCenter, Size labelSize) {
            Point returnPoint = barTopCenter;

            if (horizontal) {
                if (positiveValue) {
                    returnPoint.X = returnPoint.X + labelOffset;
                } else {
                    returnPoint.X -= (labelOffset + labelSize.Width);
                }

                returnPoint.Y -= labelSize.Height / 2;
            } else {
                if (positiveValue) {
                    returnPoint.Y -= (labelOffset + labelSize.Height);
                } else {
                    returnPoint.Y = returnPoint.Y + labelOffset;
                }

                returnPoint.X -= labelSize.Width / 2;
            }

            return returnPoint;
        }

        /// <summary>
        /// The parent must be an XElement, or the as-cast yields null before Element is called.
        /// Returns the first child with that name, or null if none exists.
        /// </summary>
        public static XElement SelectSingleNode(XNode parent, string name) {
            return (parent as XElement).Element(name);
        }

        /// <summary>
        /// Chooses which side of location the label sits on, based on the angle in degrees. From 45
        /// to 135 it goes below, centered. From 135 to 255 it goes left, centered vertically. From
        /// 255 to 285 it goes above. Any other angle, including values outside 0 to 360, puts it to
        /// the right.
        /// </summary>
        public static Point LocateOuterPieLabel(double angle, Size labelSize,
    double labelOffset, Point location) {
            if (angle > 45 && angle <= 135) {
                location.Y += labelOffset;
                location.X -= labelSize.Width / 2;
            } else if (angle > 135 && angle <= 255) {
                location.X -= labelSize.Width;
                location.X -= labelOffset;
                location.Y -= labelSize.Height / 2;
            } else if (angle > 255 && angle <= 285) {
                location.X -= labelSize.Width / 2;
                location.Y -= labelOffset;
                location.Y -= labelSize.Height;
            } else {
                location.Y -= labelSize.Height / 2;
                location.X += labelOffset;
            }

            return location;
        }

        /// <summary>
        /// Measures with unlimited space so the text does not wrap, then reads the actual width and
        /// height as the label's size.
        /// </summary>
        public static Size CalculateLabelSize(TextBlock label) {
            label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(label.ActualWidth, label.ActualHeight);
        }

        public static Size CalculateLabelSize(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight) {
            TextBlock txtB = CreateLabel(label, fontFamily, fontSize, fontStyle, fontWeight);

            txtB.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            return new Size(txtB.ActualWidth, txtB.ActualHeight);
        }

        public static Size CalculateRotatedLabelSize(RotatedLabel label) {
            return label.GetRotatedSize();
        }

        /// <summary>
        /// Builds a throwaway rotated label with no angle set and returns the size it reports.
        /// </summary>
        public static Size CalculateRotatedLabelSize(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight) {
            RotatedLabel txtB = CreateRotatedLabel(label, fontFamily, fontSize, fontStyle, fontWeight);

            return txtB.GetRotatedSize();
        }

        public static TextBlock CreateLabel(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight) {
            return CreateLabel(label, fontFamily, fontSize, fontStyle, fontWeight, new SolidColorBrush(Colors.Black));
        }

        public static TextBlock CreateLabel(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight, Brush stroke) {
            TextBlock lbl = new TextBlock();
            lbl.Text = label;
            lbl.FontFamily = fontFamily;
            lbl.FontSize = fontSize;
            lbl.FontStyle = fontStyle;
            lbl.FontWeight = fontWeight;
            lbl.Foreground = stroke;

            return lbl;
        }

        /// <summary>
        /// Applies the control template before the text and font properties are set.
        /// </summary>
        public static RotatedLabel CreateRotatedLabel(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight, Brush stroke) {
            RotatedLabel lbl = new RotatedLabel();
            bool applyTemplate = lbl.ApplyTemplate();

            lbl.Text = label;
            lbl.FontFamily = fontFamily;
            lbl.FontSize = fontSize;
            lbl.FontStyle = fontStyle;
            lbl.FontWeight = fontWeight;
            lbl.Foreground = stroke;

            return lbl;
        }

        /// <summary>
        /// Sets no foreground, so the control's own default applies.
        /// </summary>
        public static RotatedLabel CreateRotatedLabel(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight) {
            RotatedLabel lbl = new RotatedLabel();

            lbl.Text = label;
            lbl.FontFamily = fontFamily;
            lbl.FontSize = fontSize;
            lbl.FontStyle = fontStyle;
            lbl.FontWeight = fontWeight;

            return lbl;
        }

        /// <summary>
        /// The overload above, turned by angle degrees.
        /// </summary>
        public static RotatedLabel CreateRotatedLabel(string label, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight, double angle) {
            RotatedLabel lbl = CreateRotatedLabel(label, fontFamily, fontSize, fontStyle, fontWeight);
            lbl.Angle = angle;

            return lbl;
        }

        /// <summary>
        /// Maps each scatter type to the marker shape of the same name. Any value not listed falls
        /// back to Circle.
        /// </summary>
        public static MarkerShape ConvertToShapeElementType(ScatterType type) {
            switch (type) {
            case ScatterType.Circle:
                    return MarkerShape.Circle;

            case ScatterType.Cross:
                    return MarkerShape.Cross;

            case ScatterType.Diamond:
                    return MarkerShape.Diamond;

            case ScatterType.InvertedTriangle:
                    return MarkerShape.InvertedTriangle;

            case ScatterType.Plus:
                    return MarkerShape.Plus;

            case ScatterType.Square:
                    return MarkerShape.Square;

            case ScatterType.Star:
                    return MarkerShape.Star;

            case ScatterType.Triangle:
                    return MarkerShape.Triangle;
            }

            return MarkerShape.Circle;
        }

        /// <summary>
        /// The value is an OLE Automation date: days since 30 December 1899, with the fraction as
        /// time of day.
        /// </summary>
        public static string FormatDateTime(double representation, string format) {
            DateTime dt = DateTime.FromOADate(representation);
            return dt.ToString(format);
        }

        /// <summary>
        /// Turns boxed values into OLE Automation doubles. The type must match exactly: a double
        /// passes through unchanged, a long is read as DateTime ticks, and a DateTime is converted.
        /// Any other type, such as int, returns 0. Data must be non-null for GetType.
        /// </summary>
        public static double ParseDateTimeValue(object data) {
            double returnVal = 0;

            if (data.GetType() == typeof(double)) {
                returnVal = (double)data;
            } else if (data.GetType() == typeof(long)) {
                DateTime dt = new DateTime((long)data);
                returnVal = dt.ToOADate();
            } else if (data.GetType() == typeof(System.DateTime)) {
                returnVal = ((System.DateTime)data).ToOADate();
            }

            return returnVal;
        }

        /// <summary>
        /// Polar to screen conversion with separate X and Y radii. Y is subtracted, so angles run
        /// counter-clockwise on screen, unlike ComputeCartesianCoordinate. For center (100,100), a
        /// = 90 and r = 50, the result is about (100,50).
        /// </summary>
        public static void PolarToCartesian(System.Windows.Point coordCenter, double a, double r1, double r2, ref System.Windows.Point point) {
            // A radius too small to matter collapses the result onto the center.
            if (Math.Abs(r1) < float.Epsilon || Math.Abs(r2) < float.Epsilon) {
                point = coordCenter;

                return;
            }

            point.X = (coordCenter.X + (Math.Cos(a * Math.PI / 180)) * r1);
            point.Y = (coordCenter.Y - (Math.Sin(a * Math.PI / 180)) * r2);
        }

        public static bool IntersectsWith(Rect rect1, Rect rect2) {
            System.Windows.Rect rct1 = new System.Windows.Rect(rect1.X, rect1.Y, rect1.Width, rect1.Height);
            System.Windows.Rect rct2 = new System.Windows.Rect(rect2.X, rect2.Y, rect2.Width, rect2.Height);

            // Intersect replaces rct1 with the overlapping area, or with Empty when there is none.
            // That is why a copy is used.
            rct1.Intersect(rct2);

            if (rct1.IsEmpty) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a new collection holding the same values, so changes to one do not affect the
        /// other.
        /// </summary>
        public static DoubleCollection CopyDoubleCollection(DoubleCollection original) {
            DoubleCollection retVal = new DoubleCollection();

            foreach (double el in original) {
                retVal.Add(el);
            }

            return retVal;
        }

        /// <summary>
        /// Comparison delegate that orders points by ascending X: -1 when p1 lies left of p2, 1
        /// when it lies right, and 0 when X is equal.
        /// </summary>
        public static int ComparePointsByX(System.Windows.Point p1, System.Windows.Point p2) {

            if (p2.X - p1.X == 0) {
                return 0;
            } else if (p2.X - p1.X > 0) {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// RotateTransform turns clockwise for positive angles, so the angle is negated for
        /// counter-clockwise sweeps. The center and angle are written into the shared transform
        /// before it maps the point.
        /// </summary>
        internal static Point RotatePointAroundCenter(Point point, Point center, double angle, SweepDirection direction) {
            rotateTf.CenterX = center.X;
            rotateTf.CenterY = center.Y;

            if (direction == SweepDirection.Clockwise) {
                rotateTf.Angle = angle;
            } else {
                rotateTf.Angle = -angle;
            }

            return rotateTf.Transform(point);
        }
    }
}
