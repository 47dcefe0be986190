/*
 * Two WPF binding converters. One maps stored setting text to a bool and back. The other gives
 * Visible only when an element's natural width exceeds its laid-out width.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace NetSimControlLibrary
{
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (!string.IsNullOrEmpty(value.ToString()))
                {
                    // Case-insensitive match: "true", "Checked" and "ENABLE" give true; any other
                    // text gives false.
                    if (value.ToString().ToUpper() == "TRUE" ||
                        value.ToString().ToUpper() == "CHECKED" ||
                        value.ToString().ToUpper() == "ENABLE")
                    {
                        return true;
                    }
                    else return false;
                }
                else return false;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                           System.Globalization.CultureInfo culture)
        {
            // Writes "True" or "False", which Convert reads back as the same bool.
            if ((bool)value == false)
                return "False";
            else return "True";
        }
    }

    public class TrimmedTextBlockVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            FrameworkElement text = (FrameworkElement)value;
            // Measuring with unlimited space sets DesiredSize to the width the content needs
            // without being cut.
            text.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            // For example, text needing 150 units shown in 100 gives Visible.
            if (text.ActualWidth < text.DesiredSize.Width)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
