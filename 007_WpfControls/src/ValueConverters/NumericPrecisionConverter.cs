using System;
using System.Windows.Data;

namespace WpfControls.ValueConverters
{
	/// <summary>
	/// Converts a numeric value to its string representation given the number of precision digits.
	/// 
	/// Value:
	/// Any numeric input value (double, float, decimal...)
	/// 
	/// Precision:
	/// A numeric value that is the number of digits of precision desired. If 
	/// zero or less is provided as a precision then the input value is truncated
	/// to an Int32 value (for display only, the input value is not modified).
	/// </summary>
	public class NumericPrecisionConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || values.Length == 0)
				return System.Windows.DependencyProperty.UnsetValue;

			double value;
			// A first value that is not numeric leaves the target unset instead of showing text.
			if (values[0] == null || !double.TryParse(values[0].ToString(), out value))
				return System.Windows.DependencyProperty.UnsetValue;

			int precision = 0;
			// A missing or unparsable precision counts as 0.
			if (values.Length > 1 && (values[1] == null || !int.TryParse(values[1].ToString(), out precision)))
				precision = 0;

			// For example, 3.7 gives "3" at precision 0, since the cast truncates toward zero
			// (-3.7 gives "-3"). It gives "3.70" at precision 2.
			if (precision <= 0)
				return ((int)value).ToString();
			return value.ToString("f" + precision);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only the value source gets a result. Unparsable text returns null.
			double d;
			if (double.TryParse(value.ToString(), out d))
				return new object[] { d };
			return null;
		}

		#endregion
	}
}
