/*
 * Reports whether a bound value is null or an empty string, as a bool or a Visibility, optionally
 * inverted by the parameter. It converts one way only.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace WpfControls.ValueConverters
{
    public class NullObjectConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool invert = false;
            // The parameter may be a bool or text that parses as one. Unparseable text leaves
            // invert false, because TryParse sets its out value to false on failure.
            if (parameter is Boolean)
                invert = (bool)parameter;
            else if (parameter != null)
                Boolean.TryParse(parameter.ToString(), out invert);
            bool bval;
            if (value is string)
                bval = String.IsNullOrEmpty((string)value);
            else
                bval = (value == null);
            if (invert)
                bval = !bval;
            if (targetType == typeof(Boolean))
                return bval;
            // An empty value gives Collapsed, so by default the element shows only when a value is
            // present. With invert true, only an empty value shows.
            if (targetType == typeof(Visibility))
                return bval ? Visibility.Collapsed : Visibility.Visible;
            throw new NotSupportedException("Supplied target type is not supported by this value converter");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
