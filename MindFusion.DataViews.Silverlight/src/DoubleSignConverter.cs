/*
 * Binding converter that negates a double value, used to reverse an ordering; any non-double input
 * is treated as 0 and comes back as -0.0.
 */
using System;
using System.Windows.Data;

namespace MindFusion.DataViews.Silverlight
{
	public class DoubleSignConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double val = 0;
			
			if (value is double)
				val = (double)value;

			return -val; // for reversing ordering
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
