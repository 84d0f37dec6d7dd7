/*
 * Two one-way binding converters turn a ChartSeries into the Brush for its first fill or its first
 * stroke. Both handle one case specially: a LineSeries with no fills that draws scatter markers.
 * Such a series takes its brush from the line's own GetFillBrush or GetStrokeBrush. Anything that
 * is not a ChartSeries, null included, converts to null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// Converts ChartSeries object to Brush.
    /// </summary>
	public class ChartSeriesToBrushConverter : IValueConverter
	{
		#region IValueConverter Members

        /// <summary>
        /// Converts ChartSeries object to Brush.
        /// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ChartSeries series = value as ChartSeries;
			if (series != null)
			{
				LineSeries line = series as LineSeries;
				// With an empty Fills list, index 0 is served by GetFillBrush, not by the series'
				// fill list.
				if (line != null && line.Fills.Count == 0 && line.ScatterType != ScatterType.None)
				{
					return line.GetFillBrush(0);
				}

				return series.GetFill(0);
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting a brush back to a series is not supported, so only one-way bindings work.
			throw new NotSupportedException();
		}

		#endregion
	}

    /// <summary>
    /// Converts ChartSeries object to Stroke.
    /// </summary>
    public class ChartSeriesToStrokeConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts ChartSeries object to Stroke.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ChartSeries series = value as ChartSeries;
            if (series != null)
            {
                LineSeries line = series as LineSeries;
                if (line != null && line.Fills.Count == 0 && line.ScatterType != ScatterType.None)
                {
                    return line.GetStrokeBrush(0);
                }

                return series.GetStroke(0);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
