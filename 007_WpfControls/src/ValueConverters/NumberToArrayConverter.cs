/*
 * Converter that turns an int count into the list 0 to count-1, which can serve as the items for a
 * repeated template. For example, 3 gives 0, 1, 2.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

using System.Globalization;

namespace WpfControls.ValueConverters
{
    public class NumberToArrayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ( !( value is int ) )
            {
                // UnsetValue makes the binding fall back to its fallback or default value.
                return DependencyProperty.UnsetValue;
            }

            int count = (int)value;
            // A negative count makes the List constructor throw ArgumentOutOfRangeException.
            List<int> list = new List<int>( count );
            for ( int i = 0; i < count; i++ )
            {
                list.Add( i );
            }
            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
