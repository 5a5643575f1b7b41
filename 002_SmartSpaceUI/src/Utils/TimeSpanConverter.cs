/*
 * Turns a TimeSpan into short text showing its two largest units, with localized unit labels from
 * resources. The conversion works one way only, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace SmartSpaceUI.Utils
{
    public class TimeSpanConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType,
                               Object parameter, CultureInfo culture)
        {
             TimeSpan span = (TimeSpan)value;

             string lbl_day = Properties.Resources.TITLE_TIME_DAYS;
             string lbl_hour = Properties.Resources.TITLE_TIME_HOURS;
             string lbl_min = Properties.Resources.TITLE_TIME_MINUTES;
             string lbl_sec = Properties.Resources.TITLE_TIME_SECONDS;

             // Picks the largest nonzero unit. For 1 day 3 hours 20 minutes it shows days and
             // hours, for 0:02:05 it shows minutes and seconds, and below one minute it shows
             // seconds only. The labels sit inside quoted literal parts of the custom format
             // string.
             if (span.Days > 0)
                 return span.ToString("d' " + lbl_day + ", 'h' " + lbl_hour + "'");

            else if (span.Hours > 0)
                 return span.ToString("h' " + lbl_hour + ", 'm' " + lbl_min + "'");
             
             else if (span.Minutes > 0)
                 return span.ToString("m' " + lbl_min + ", 's' " + lbl_sec + "'");

             return span.ToString("s' " + lbl_sec + "'");
        }

        public Object ConvertBack(Object value, Type targetType,
                                   Object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
