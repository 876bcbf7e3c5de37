/*
 * Multi-binding converter that reports whether all bound values are equal. It returns a bool, or
 * Visible or Collapsed when the target is Visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WpfControls.ValueConverters
{
	public class AreEqualMultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// compare each subsequent template values (always returns NO if only 1 value available or none are passed in)
			bool equal = false;
			// Fewer than two values leaves the result false. Otherwise each neighbouring pair is
			// compared: two nulls count as equal, and one null counts as unequal. For 1, 1, 2 the
			// second pair fails, so the result is false.
			if ( null != values && values.Length >= 2 )
			{
				equal = true;
				for ( int i = 0; i < values.Length - 1; i++ )
				{
					object value1 = values[i];
					object value2 = values[i + 1];

					if ( null != value1 && null != value2 )
					{
						// Equals on boxed values also compares their types, so int 1 and long 1
						// are unequal.
						if ( !value1.Equals( value2 ) )
							equal = false;
					}
					else if ( value1 != value2 )
						equal = false;
				}
			}

			// reverse result if inverter specified
			bool inverter;
			// A parameter that parses as "True" inverts the result. Any other parameter is
			// ignored.
			if ( parameter != null && bool.TryParse( parameter.ToString(), out inverter ) )
				if (inverter)
					equal = !equal;

			// return
			if ( targetType == typeof( bool ) )
				return equal;
			if ( targetType == typeof( Visibility ) )
				return equal ? Visibility.Visible : Visibility.Collapsed;
			return equal;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
