/*
 * Formats an Int16 with at least two digits for display, so 5 becomes "05" and 12 stays "12", and
 * parses text back to an Int16.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
  namespace SmartSpaceUI.Utils
{
    [ValueConversion(typeof(Int16), typeof(String))] 
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param,CultureInfo Culture)
        {

            // Negative values yield UnsetValue, so the binding falls back instead of showing text.
            if ((Int16)value < 0)
                return DependencyProperty.UnsetValue; 

            string result = String.Format("{0}", (Int16)value);

            if ((Int16)value < 10) 
                result = "0" + result; 
            return result;

        }
        public object ConvertBack(object value, Type targettype, object param,CultureInfo Culture) 

        {
            string strValue = (string)value; 
            if (String.IsNullOrEmpty(strValue))
                return DependencyProperty.UnsetValue; 

            // Input that overflows Int16 returns Int16.MaxValue, and any other parse failure
            // returns UnsetValue.
            try 
            { 
                return Int16.Parse(strValue); 

            } 

            catch (OverflowException) { return Int16.MaxValue; }
            catch { return DependencyProperty.UnsetValue; } 

        }

    } 
} 
