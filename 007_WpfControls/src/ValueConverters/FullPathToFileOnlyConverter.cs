/*
 * Value converter that shows only the file-name part of the path given by the value's ToString,
 * for example a name with its extension taken from a full path; null stays null, and converting
 * back is not supported.
 */
using System;
using System.IO;
using System.Windows.Data;
using System.Windows;

namespace WpfControls.ValueConverters
{
    public class FullPathToFileOnlyConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            return Path.GetFileName(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
