/*
 * A binding converter that collapses an element when the bound value is null and shows it
 * otherwise; ConvertBack returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
