/*
 * Multi-value converter that ORs its bool inputs, optionally inverts the result, and returns it
 * either as a bool or as a Visibility.
 */
namespace WpfControls.ValueConverters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Returns true if any of the values are true.
    /// </summary>
    public class AnyAreTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter may be a bool or text such as "True"; anything unparsable leaves
            // invert false.
            bool invert = false;
            if (parameter is bool)
                invert = (bool)parameter;
            else if (parameter != null)
                bool.TryParse(parameter.ToString(), out invert);

            bool resultValue = false;
            if (values != null)
            {
                foreach (object singleValue in values)
                {
                    // Only boxed bools count, so a string "true" or a null is ignored. Example:
                    // {false, "true", null} gives false, or true when inverted.
                    if ((singleValue is bool) && ((bool)singleValue))
                    {
                        resultValue = true;
                        break;
                    }
                }
            }

            if (invert)
                resultValue = !resultValue;
            // For Visibility targets false becomes Collapsed, so the element takes no layout
            // space.
            if (targetType == typeof(System.Windows.Visibility))
                return (resultValue ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            return resultValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
