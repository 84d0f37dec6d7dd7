using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// Converts orientation value into visibility value.
    /// </summary>
    public class OrientationVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts value from orientation to visibility.
        /// </summary>
        /// <param name="value">Orientation value to convert.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Additional parameters.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>Visibility value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Orientation)
            {
                Orientation orientation = (Orientation)value;
                if ((string)parameter == "0")
                {
                    return orientation == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
                }
                return orientation == Orientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (value is TabRotation)
            {
                TabRotation tabRotation = (TabRotation)value;
                // For a TabRotation the parameter picks which rotation is visible: "0" Upward, "1"
                // Clockwise, "2" Counterclockwise; any other parameter yields null rather than a
                // Visibility.
                if ((string)parameter == "0")
                {
                    return tabRotation == TabRotation.Upward ? Visibility.Visible : Visibility.Collapsed;
                }
                else if ((string)parameter == "1")
                {
                    return tabRotation == TabRotation.Clockwise ? Visibility.Visible : Visibility.Collapsed;
                }
                else if ((string)parameter == "2")
                {
                    return tabRotation == TabRotation.Counterclockwise ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Converts value back. Not supported by this converter.
        /// </summary>
        /// <param name="value">Value to convert back.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Additional parameters.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>Does not return.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only, so bindings that use it must not be TwoWay.
            throw new NotImplementedException();
        }
    }
}
