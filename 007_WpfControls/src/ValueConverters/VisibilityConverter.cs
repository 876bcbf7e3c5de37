/*
 * Turns a bound value into a truth value and returns it as a Visibility or a bool. Numbers count
 * as true when above zero, other text is parsed as a bool, and null is false. The parameter is a
 * '|'-separated list: "Hide" makes false map to Hidden instead of Collapsed, and any other token
 * sets invert.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace WpfControls.ValueConverters
{
    public class VisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool invert = false;
            Visibility falseVisibility = Visibility.Collapsed;
            if (parameter != null)
            {
                // For example, "Hide|true" gives Hidden for false and inverts the result. Each
                // non-Hide token overwrites invert, so the last one wins, and an unparseable token
                // resets it to false.
                string[] atrSplit = parameter.ToString().Split('|');
                for (int i = 0; i < atrSplit.Length; i++)
                {
                    if (String.Compare("Hide", atrSplit[i], true) == 0)
                        falseVisibility = Visibility.Hidden;
                    else
                        Boolean.TryParse(atrSplit[i], out invert);
                }
            }
            bool bval;
            float fval;
            if (value == null)
                bval = false;
            else if (float.TryParse(value.ToString(), out fval))
                bval = (fval > 0f);
            else
                Boolean.TryParse(value.ToString(), out bval);
            if (invert)
                bval = !bval;
            if (targetType == typeof(Visibility))
                return bval ? Visibility.Visible : falseVisibility;
            if (targetType == typeof(Boolean))
                return bval;
            // Target types other than Visibility and Boolean throw.
            throw new NotSupportedException("specified type is not supported");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
