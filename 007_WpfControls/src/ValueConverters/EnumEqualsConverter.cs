/*
 * Tests a bound value against the converter parameter by comparing their string forms
 * case-insensitively, and returns the result as a bool or a Visibility.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace WpfControls.ValueConverters
{
    public class EnumEqualsConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bval = false;
            // A null value or parameter gives false. For example, value Red with parameter "red"
            // gives true.
            if (value != null && parameter != null)
                bval = String.Compare(value.ToString(), parameter.ToString(), true) == 0;
            if (targetType == typeof(Boolean))
                return bval;
            // A match gives Visible and a mismatch gives Collapsed. Any other target type falls
            // back to the bool.
            if (targetType == typeof(Visibility))
                return bval ? Visibility.Visible : Visibility.Collapsed;
            return bval;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
