/*
 * Returns every value of an enum as an array, taking the enum type from a Type parameter or else
 * from the bound value's runtime type.
 */
using System;
using System.Windows.Data;

namespace WpfControls.ValueConverters
{
    public class EnumToArrayConverter : IValueConverter
    {
        public object Convert(object value,Type targetType,object parameter, System.Globalization.CultureInfo culture)
        {
          
            Type enumType = null;
            if (parameter != null && parameter is Type)
                enumType = (Type)parameter;
            else if (value != null)
                enumType = value.GetType();

            if (enumType == null)
                return null;
            // Non-enum types give null. Example: a parameter of typeof(DayOfWeek) yields its seven
            // values.
            if (!enumType.IsEnum)
                return null;

            return Enum.GetValues(enumType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
