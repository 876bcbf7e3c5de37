using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace WpfControls.ValueConverters
{
	/// <summary>
	/// Compares a list of values using a Max comparison. The method 
	/// will attempt to parse Int32 values from input and compare them
	/// after parsing.
	/// 
	/// 1) Must be a valid integer that can be parsed or
	/// 2) Be a System.Collections.IList derivative in which case Count is used.
	/// 3) Be another IEnumerable derivative where Enumeration is used to compute the count
	/// 
	/// If no valid input is found then 0 will be returned, otherwise the 
	/// maximum value will be returned.
	/// 
	/// </summary>
	public class MaxNumberOrCountConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			List<int> parsedInputs = new List<int>();
			foreach (object o in values)
			{
				// Null inputs are skipped. An input that is neither a parsable number nor an
				// enumerable adds nothing.
				if (o == null)
					continue;

				int parsedInt;
				// Parsing comes first, so the string "12" counts as 12, not as its length.
				if (int.TryParse(o.ToString(), out parsedInt))
				{
					parsedInputs.Add(parsedInt);
				}
				else
				{
					// A string that does not parse is IEnumerable, so it counts its characters.
					// For example, "abc" gives 3.
					if (o is System.Collections.IList)
						parsedInputs.Add( ((System.Collections.IList)o).Count);
					else if(o is System.Collections.IEnumerable)
					{
						int count = 0;
						foreach (object item in (System.Collections.IEnumerable)o)
							count++;
						parsedInputs.Add(count);
					}
				}
			}

			// For example, {"7", a 3-item list, null} gives 7. All-null or empty input gives 0.
			if (parsedInputs.Count == 0)
				return 0;

			return parsedInputs.Max();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
