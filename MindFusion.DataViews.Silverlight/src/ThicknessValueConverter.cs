/*
 * Binding converter that turns a double into a uniform Thickness, so 2.0 becomes 2 on all four
 * sides. Any other value passes through unchanged, and ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace MindFusion.DataViews.Silverlight
{
	public class ThicknessValueConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(
			object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is double)
				return new Thickness((double)value);
			return value;
		}

		public object ConvertBack(
			object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
