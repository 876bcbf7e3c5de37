/*
 * Multi-binding converter that returns true when its two values are the same TracingLevel and
 * false when they differ. Any other input, such as the wrong number or type of values, yields
 * null. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics
{
    public class AlertViewerLevelConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 2 && values[0] is TracingLevel && values[1] is TracingLevel)
            {
                TracingLevel value = (TracingLevel)values[0];
                TracingLevel check = (TracingLevel)values[1];

                return value == check;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
