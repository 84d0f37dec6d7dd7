using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Controls;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Utility functions and constants
	/// </summary>
	internal static class Utilities
	{		
		/// <summary>
		/// One shared transform reused by Rotate2DPoint; each call overwrites its centre and angle,
		/// so callers must not run concurrently.
		/// </summary>
		private static RotateTransform rotateTransform = new RotateTransform();

		/// <summary>
		/// Gets the brush at the specified position in the fills list
		/// </summary>
		/// <param name="fills">Brush list</param>
		/// <param name="index">Index position</param>
		/// <returns></returns>
		public static Brush GetFill(IList fills, int index)
		{
			// An empty list yields a fresh blue brush rather than failing on the index wrap below.
			if (fills.Count == 0)
				return new SolidColorBrush(Colors.Blue);			

			// Wraps the index so series beyond the list length reuse colours; with 3 fills, index
			// 7 becomes 1. A negative index is not wrapped.
			while (index >= fills.Count)
				index -= fills.Count;
			// Items that are not brushes come back as null rather than throwing.
			return fills[index] as Brush;
		}

		/// <summary>
		/// Gets the brush at the specified position in the stroke list
		/// </summary>
		/// <param name="strokes">Brush list</param>
		/// <param name="index">Index position</param>
		/// <returns></returns>
		public static Brush GetStroke(IList strokes, int index)
		{
			// An empty list yields an opaque dark grey stroke (50, 50, 50).
			if (strokes.Count == 0)
				return new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));

			// Same wrap as GetFill: with 4 strokes, index 9 becomes 1.
			while (index >= strokes.Count)
				index -= strokes.Count;
			return strokes[index] as Brush;
		}

        /// <summary>
        /// Flattens a circle into a number of points at each angle
        /// </summary>
        /// <param name="center">The center of the circle</param>
        /// <param name="radius">The radius of the circle</param>
        /// <returns>A PointCollection which contains the flattened circle</returns>
        public static PointCollection FlattenCircle(Point center, double radius)
        {
            // Produces 360 points, one per whole degree, starting at angle 0 and not repeating the
            // first point at the end.
            PointCollection pointCol = new PointCollection();
            for (int t = 0; t < 360; t++)
            {
                double radianAngle = t * (Math.PI / 180);
                double x = center.X + radius * Math.Cos(radianAngle);
                double y = center.Y + radius * Math.Sin(radianAngle);
                pointCol.Add(new Point(x, y));
            }
            return pointCol;
        }


		/// <summary>
		/// Gets the transparent brush at the specified position in the fills list
		/// </summary>
		/// <param name="fills">Brush list</param>
		/// <param name="index">Index position</param>
		/// <returns></returns>
		public static Brush GetTransparentFill(List<Brush> fills, int index)
		{
			// The empty-list fallback is blue at alpha 127, about half opacity.
			if (fills.Count == 0)
			{
				SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(127, Colors.Blue.R, Colors.Blue.G, Colors.Blue.B));
				return brush;
			}

			// Wraps the index the same way as GetFill.
			while (index >= fills.Count)
				index -= fills.Count;
			return fills[index];
		}

		/// <summary>
		/// Gets the brush at the specified position in the transparent strokes array.
		/// </summary>
		/// <param name="strokes"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static Brush GetTransparentStroke(List<Brush> strokes, int index)
		{
			// The fallback is the GetStroke grey with alpha lowered to 127.
			if (strokes.Count == 0)
			{
				Color c = Color.FromArgb(255, 50, 50, 50);
				SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(127, c.R, c.G, c.B));
				return brush;
			}

			while (index >= strokes.Count)
				index -= strokes.Count;
			return strokes[index];
		}

		/// <summary>
		/// Checks whether the given point is contained in the rect.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="p"></param>
		/// <returns></returns>
		public static bool PointWithinRect(Rect rect, Point p)
		{
			// Edges count as inside, because the comparisons are strict in the outward direction.
			if (p.X < rect.Left || p.X > rect.Right)
				return false;

			if (p.Y < rect.Top || p.Y > rect.Bottom)
				return false;

			return true;
		}

		/// <summary>
		/// Point is a struct, so this changes a copy and the caller's value stays as it was.
		/// </summary>
		public static Point OffsetPoint(Point point, double xOffset, double yOffset)
		{
			point.X += xOffset;
			point.Y += yOffset;

			return point;
		}

		/// <summary>
		/// Rect is a struct, so the caller's rect stays as it was and only the returned copy moves.
		/// </summary>
		public static Rect OffsetRect(Rect rect, double xOffset, double yOffset)
		{
			rect.X += xOffset;
			rect.Y += yOffset;

			return rect;
		}

		/// <summary>
		/// Calculates the maximum value that the bar chart uses as borders.
		/// For example if the maximum value of a series is 4, the bigger
		/// number will be 5.
		/// </summary>
		/// <returns></returns>
		public static double CalculateBiggerRoundNumber(double minValue)
		{
			// Stays 0 only if no branch matches, for example for NaN.
			double biggerRoundNumber = 0;

			// logic works only for Max values.
			minValue = Math.Abs(minValue);

			// Mirrors negative values first, so -37 gives the same result as 37.
			int factor;
			if (minValue <= 10)
			{
				// Up to 10 the value rounds up to a whole number: 4.2 gives 5, and 7 stays 7.
				biggerRoundNumber = Math.Round(minValue);
				if (minValue > biggerRoundNumber)
					biggerRoundNumber += 1;
			}
			else if (minValue <= 100 && minValue % 10 != 0)
			{
				// Between 10 and 100 it snaps to the next multiple of 5 or 10: 43 gives 45, and 47
				// gives 50.
				biggerRoundNumber = (int)(minValue / 10);
				if (minValue % 10 <= 5)
				{
					biggerRoundNumber *= 10;
					biggerRoundNumber += 5;
				}
				else
				{
					biggerRoundNumber += 1;
					biggerRoundNumber *= 10;
				}
			}
			else if (minValue <= 100 && minValue % 10 == 0)
			{
				// Exact multiples of 10 up to 100 are kept as they are.
				biggerRoundNumber = minValue;
			}
			else if (minValue > 100 && minValue % 100 != 0)
			{
				// Above 100 it divides by 10 until the value is at most 100, truncates, adds 1,
				// then scales back. For 1234 that is 123.4, then 12.34, which truncates to 12,
				// becomes 13, and scales to 1300. For 150 it is 15 + 1, giving 160.
				factor = 1;
				biggerRoundNumber = minValue;
				while (biggerRoundNumber > 100)
				{
					biggerRoundNumber /= 10;
					factor *= 10;
				}
				// Above 100 the result is always raised by one step of factor, even when the
				// scaled value is already whole, as in 110 giving 120.
				biggerRoundNumber = (int)biggerRoundNumber;
				biggerRoundNumber += 1;
				biggerRoundNumber *= factor;
			}
			else if (minValue > 100 && minValue % 100 == 0)
			{
				// Multiples of 100 are kept as they are.
				biggerRoundNumber = minValue;
			}

			return biggerRoundNumber;
		}

		/// <summary>
		/// Compute the cartesian coordinates of the pie at the specified angle.
		/// This is not absolute position, and these values should be treated as
		/// relative to the position of the pie segment rect.
		/// </summary>
		/// <param name="angle"></param>
		/// <param name="radiusX"></param>
		/// <param name="radiusY"></param>
		/// <returns></returns>
		public static Point ComputeCartesianCoordinate(double angle, double radiusX, double radiusY)
		{
			// Takes the angle in degrees. With screen Y pointing down, positive angles run
			// clockwise.
			double angleRad = (Math.PI / 180) * angle;

			double x = radiusX * Math.Cos(angleRad);
			double y = radiusY * Math.Sin(angleRad);

			return new Point(x, y);
		}

		/// <summary>
		/// Locates the label which will reside inside the pie segment.
		/// </summary>
		/// <param name="angle"></param>
		/// <param name="labelSize"></param>
		/// <param name="location"></param>
		/// <returns></returns>
		public static Point LocateInnerPieLabel(double angle, Size labelSize, Point location)
		{
			// Centres the label on the location and ignores the angle.
			double labelWidth = labelSize.Width / 2;
	
			location.Y -= labelSize.Height / 2;
			location.X -= labelWidth;

			return location;
		}

		/// <summary>
		/// Locates the label which will reside inside the axis range bar.
		/// </summary>
		/// <param name="horizontal"></param>
		/// <param name="barInnerCenter"></param>
		/// <param name="labelSize"></param>
		/// <returns></returns>
		public static Point LocateInnerBarLabel(bool horizontal, Point barInnerCenter, Size labelSize)
		{
			// Centres the label on the bar whatever the orientation.
			Point newLocation = barInnerCenter;

			newLocation.X -= labelSize.Width / 2;
			newLocation.Y -= labelSize.Height / 2;

			return newLocation;
		}

		/// <summary>
		/// Locates the label which will reside outside the axis range bar.
		/// </summary>
		/// <param name="horizontal"></param>
		/// <param name="positiveValue"></param>
		/// <param name="labelOffset"></param>
		/// <param name="barTopCenter"></param>
		/// <param name="labelSize"></param>
		/// <returns></returns>
		public static Point LocateTopBarLabel(bool horizontal, bool positiveValue, double labelOffset, Point barTopCenter, Size labelSize)
		{
			Point newLocation = barTopCenter;

			// The label goes beyond the bar end, offset along the growth direction. Negative bars
			// place it on the opposite side, with the label's own size subtracted so it does not
			// overlap the bar.
			if (horizontal)
			{
				if (positiveValue)
					newLocation.X += labelOffset;
				else
					newLocation.X -= labelOffset + labelSize.Width;				

				newLocation.Y -= labelSize.Height / 2;
			}
			else
			{
				if (positiveValue)
					newLocation.Y -= labelOffset + labelSize.Height;
				else
					newLocation.Y += labelOffset;

				newLocation.X -= labelSize.Width / 2;

			}

			return newLocation;
		}

		/// <summary>
		/// Selects a single element node.
		/// </summary>
		/// <param name="parent">The node whose child is selected.</param>
		/// <param name="name">The name of the node to select.</param>
		/// <returns>The requested node.</returns>
		public static XElement SelectSingleNode(XNode parent, string name)
		{
			// Throws InvalidCast-free but returns null when the child element is missing. A
			// non-element parent gives a null reference exception.
			return ((XContainer)(parent as XElement)).Element(name);
		}

		/// <summary>
		/// Located the outer pie label
		/// </summary>
		/// <param name="angle"></param>
		/// <param name="labelSize"></param>
		/// <param name="labelOffset"></param>
		/// <param name="location"></param>
		/// <returns></returns>
		public static Point LocateOuterPieLabel(double angle, Size labelSize, double labelOffset, Point location)
		{
			// The label is anchored by quadrant, using screen-down angles. 45–135 is below the
			// pie, 135–255 to the left, and 255–285 above, with everything else to the right.
			// These bands are uneven: the left band is wider than the right.
			if (angle > 45.0 && angle <= 135.0)
			{
				location.Y += labelOffset;
				location.X -= labelSize.Width / 2.0;
			}
			else if (angle > 135.0 && angle <= 255)
			{
				location.X -= labelSize.Width;
				location.X -= labelOffset;
				location.Y -= labelSize.Height / 2.0;
			}
			else if (angle > 255 && angle <= 285)
			{
				location.X -= labelSize.Width / 2.0;
				location.Y -= labelOffset;
				location.Y -= labelSize.Height;
			}
			else
			{
				location.Y -= labelSize.Height / 2.0;
				location.X += labelOffset;
			}

			return location;
		}

		/// <summary>
		/// Calculates the actual label size.
		/// </summary>
		/// <param name="label"></param>
		/// <returns></returns>
		public static Size CalculateLabelSize(TextBlock label)
		{
			// Measures with unbounded space so the text is not wrapped or clipped, and the result
			// is its natural size.
			label.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			return new Size(label.ActualWidth, label.ActualHeight);
		}

		/// <summary>
		/// Builds a throwaway TextBlock only to measure it. The brush does not affect size.
		/// </summary>
		public static Size CalculateLabelSize(string label, FontFamily fontFamily, double fontSize,
			FontStyle fontStyle, FontWeight fontWeight)
		{
			TextBlock tb = CreateLabel(label, fontFamily, fontSize, fontStyle, fontWeight);
			tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			return new Size(tb.ActualWidth, tb.ActualHeight);
		}

		public static Size CalculateRotatedLabelSize(RotatedLabel label)
		{
			return label.GetRotatedSize();
		}

		public static System.Windows.Size CalculateRotatedLabelSize(string label, FontFamily fontFamily, double fontSize,
			  FontStyle fontStyle, FontWeight fontWeight)
		{
			RotatedLabel rl = CreateRotatedLabel(label, fontFamily, fontSize, fontStyle, fontWeight);
			return rl.GetRotatedSize();
		}

		public static TextBlock CreateLabel(string label, FontFamily fontFamily, double fontSize,
			FontStyle fontStyle, FontWeight fontWeight)
		{
			return CreateLabel(label, fontFamily, fontSize, fontStyle, fontWeight, new SolidColorBrush(Colors.Black));
		}

		/// <summary>
		/// Creates a TextBlock wiht the given properties.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="fontFamily"></param>
		/// <param name="fontSize"></param>
		/// <param name="fontStyle"></param>
		/// <param name="fontWeight"></param>
		/// <param name="stroke"></param>
		/// <returns></returns>
		public static TextBlock CreateLabel(string label, FontFamily fontFamily, double fontSize,
			FontStyle fontStyle, FontWeight fontWeight, Brush stroke)
		{
			TextBlock block = new TextBlock();
			block.Text = label;
			block.FontFamily = fontFamily;
			block.FontSize = fontSize;
			block.FontStyle = fontStyle;
			block.FontWeight = fontWeight;
			block.Foreground = stroke;
			return block;
		}

		public static RotatedLabel CreateRotatedLabel(string label, FontFamily fontFamily, double fontSize,
			FontStyle fontStyle, FontWeight fontWeight, Brush stroke)
		{
			RotatedLabel block = new RotatedLabel();
			// Templates must be applied before measuring. This overload does that, but the
			// overload without a brush does not.
			block.ApplyTemplate(); // Need to do this so we can measure the c_layoutRect in the RotatedLabel.
			block.Text = label;
			block.FontFamily = fontFamily;
			block.FontSize = fontSize;
			block.FontStyle = fontStyle;
			block.FontWeight = fontWeight;
			block.Foreground = stroke;
			return block;
		}

		public static RotatedLabel CreateRotatedLabel(string label, FontFamily fontFamily, double fontSize,
			FontStyle fontStyle, FontWeight fontWeight)
		{
			RotatedLabel block = new RotatedLabel();
			block.Text = label;
			block.FontFamily = fontFamily;
			block.FontSize = fontSize;
			block.FontStyle = fontStyle;
			block.FontWeight = fontWeight;
			return block;
		}

		/// <summary>
		/// Converts the type of marker for the point symbol.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static ShapeElementType ConvertToShapeElementType(ScatterType type)
		{
			switch (type)
			{
				case ScatterType.Circle:
					return ShapeElementType.Circle;
				case ScatterType.Cross:
					return ShapeElementType.Cross;
				case ScatterType.Diamond:
					return ShapeElementType.Diamond;
				case ScatterType.InvertedTriangle:
					return ShapeElementType.InvertedTriangle;
				case ScatterType.Plus:
					return ShapeElementType.Plus;
				case ScatterType.Square:
					return ShapeElementType.Square;
				case ScatterType.Star:
					return ShapeElementType.Star;
				case ScatterType.Triangle:
					return ShapeElementType.Triangle;
			}
			return ShapeElementType.Circle;
		}

		/// <summary>
		/// Gets the dateTime representation of the given OADate.
		/// </summary>
		/// <param name="representation"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		public static string FormatDateTime(double representation, string format)
		{
			// Expects an OLE Automation date, that is days since 30 Dec 1899. Out-of-range values
			// throw.
			DateTime t = DateTime.FromOADate(representation);
			return t.ToString(format);
		}

		/// <summary>
		/// Parses a dateTime object and converts it to an OADate double.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static double ParseDateTimeValue(object data)
		{
			/* This method is not loosely coupled.
			 * The goal is to convert any of 
			 * the supported 
			 * datatypes in the charts
			 * to double value. The problem is,
			 * we don't have any base type to check
			 * against.
			 * - SizeInfo
			 * - TimeInfo only supports DateTime
			 * - NumberInfo supports all the numeric
			 * primitive types.
			 */

			double finalResult = 0;
			// Matches exact runtime types only, so int, float or decimal values fall through to 0.
			// A null argument throws.
			if (data.GetType() == typeof(double))
			{
				finalResult = (double)data;
				return finalResult;
			}
			else if (data.GetType() == typeof(long))
			{
				// A long is treated as DateTime ticks, not as an OA date.
				DateTime d = new DateTime((long)(data));
				finalResult = d.ToOADate();
				return finalResult;
			}
			else if (data.GetType() == typeof(DateTime))
			{
				finalResult = ((DateTime)(data)).ToOADate();
				return finalResult;
			}

			return finalResult;
		}		

		public static void PolarToCartesian(Point coordCenter, double a, double r1, double r2, ref Point point)
		{
			// A near-zero radius on either axis collapses the point to the centre.
			if ((Math.Abs(r1) < float.Epsilon) || (Math.Abs(r2) < float.Epsilon))
			{
				point = coordCenter;
				return;
			}

			// Pre-compute these out since its performance benefits
			double cosAngle = Math.Cos(a * Math.PI / 180);
			double sinAngle = Math.Sin(a * Math.PI / 180);

			// r1 goes with cos, r2 goes with sin
			point.X = coordCenter.X + cosAngle * r1;
			// Y is subtracted so that positive angles run counter-clockwise on screen, the
			// opposite of ComputeCartesianCoordinate.
			point.Y = coordCenter.Y - sinAngle * r2;
		}



		/// <summary>
		/// Checks whether to rectangle objects intersect
		/// </summary>
		/// <param name="rect1"></param>
		/// <param name="rect2"></param>
		/// <returns></returns>
		public static bool IntersectsWith(Rect rect1, Rect rect2)
		{
			// Rect is a struct, so Intersect alters only the local copy. Rects that merely touch
			// give a zero-size rect that is not empty, so they count as intersecting.
			rect1.Intersect(rect2);
			if (rect1.IsEmpty)
				return false;

			return true;
		}

		/// <summary>
		/// Copies a DoubleCollection to another DoubleCollection
		/// </summary>
		/// <param name="original"></param>
		/// <returns></returns>
		public static DoubleCollection CopyDoubleCollection(DoubleCollection original)
		{
			DoubleCollection col = new DoubleCollection();
			foreach (double d in original)
				col.Add(d);

			return col;
		}


		// Helper function that compares 2 points only by X coordinate
		public static int ComparePointsByX(Point p1, Point p2)
		{
			// Sorts in ascending order of X.
			if (p2.X - p1.X == 0)
				return 0;

			if (p2.X - p1.X > 0)
				return -1;

			return 1;
		}


		internal static Point Rotate2DPoint(Point rotPoint, Point center, double angle, SweepDirection direction)
		{
			rotateTransform.CenterX = center.X;
			rotateTransform.CenterY = center.Y;

			// Positive angles are clockwise in Silverlight's y-down space, so counter-clockwise
			// negates the angle.
			if (direction == SweepDirection.Clockwise)
				rotateTransform.Angle = angle;
			else
				rotateTransform.Angle = -angle;

			return rotateTransform.Transform(rotPoint);
		}
	}
}
