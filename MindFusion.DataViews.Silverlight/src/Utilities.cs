using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	internal static class Utilities
	{
		/// <summary>
		/// The nearest ancestor of type T in the visual tree, the element itself included; null
		/// when there is none.
		/// </summary>
		internal static T FindVisualAncestor<T>(DependencyObject element) where T : DependencyObject
		{
			while (element != null && !(element is T))
				element = VisualTreeHelper.GetParent(element);
			return element as T;
		}

		/// <summary>
		/// The width in pixels, or fallback for a width that is not absolute.
		/// </summary>
		internal static double GetValueOrDefault(GridLength width, double fallback)
		{
			return width.IsAbsolute ? width.Value : fallback;
		}

		/// <summary>
		/// The width in pixels; a star or auto width takes all that is available.
		/// </summary>
		internal static double ParseTo(this GridLength width, double available)
		{
			return width.IsAbsolute ? width.Value : available;
		}

		/// <summary>
		/// The square of the check glyph at the left of a check box, centred vertically.
		/// </summary>
		internal static Rect CheckBoxBounds(Size renderSize)
		{
			double side = Math.Min(renderSize.Width, renderSize.Height);
			return new Rect(0, (renderSize.Height - side) / 2, side, side);
		}

		/// <summary>
		/// Checks in debug builds that the owner has the property whose change is raised.
		/// </summary>
		[Conditional("DEBUG")]
		internal static void VerifyProperty(object owner, string propertyName)
		{
			Debug.Assert(owner.GetType().GetProperty(propertyName) != null, "No property " + propertyName);
		}

		/// <summary>
		/// The end of the cell of unitCount units that date falls in; the cell starts where the
		/// unit containing date starts, so a day cell ends at the next midnight.
		/// </summary>
		internal static DateTime DiscretizeEndDate(this DateTime date, TimeUnit unit, int unitCount)
		{
			switch (unit)
			{
				case TimeUnit.Minute:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0).AddMinutes(unitCount);
				case TimeUnit.Hour:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0).AddHours(unitCount);
				case TimeUnit.Day:
					return date.Date.AddDays(unitCount);
				case TimeUnit.Week:
					return date.Date.AddDays(7 * unitCount - (int)date.DayOfWeek);
				case TimeUnit.Month:
					return new DateTime(date.Year, date.Month, 1).AddMonths(unitCount);
				default:
					return new DateTime(date.Year, 1, 1).AddYears(unitCount);
			}
		}
	}
}
