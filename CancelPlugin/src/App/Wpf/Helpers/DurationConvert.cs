/*
 * A binding converter that turns a remaining TimeSpan into a short upper-cased label relative to
 * the current local date.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class DurationConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan val)
            {
                var now = DateTime.Now;
                var tomorrow = now.Add(TimeSpan.FromDays(1));
                var dayAfterTomorrow = now.Add(TimeSpan.FromDays(2));
                var dateTime = now.Add(val);
                // Days are compared by calendar date, not in 24-hour steps: at 23:30 a one-hour
                // span falls on the next date and gives "ЗАВТРА". A same-day result prints the
                // span's own hours and minutes, so 1:05:00 gives "01:05".
                if (dateTime.Date == now.Date)
                    return $"{val.Hours:00}:{val.Minutes:00}".ToUpper();
                if (dateTime.Date == tomorrow.Date)
                    return "завтра".ToUpper();
                if (dateTime.Date == dayAfterTomorrow.Date)
                    return "послезавтра".ToUpper();
                if (dateTime.Date > dayAfterTomorrow.Date)
                    return dateTime.Date.ToString("dd MMMM").ToUpper();
            }
            // Input that is not a TimeSpan, or a span that lands on an earlier date, gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
