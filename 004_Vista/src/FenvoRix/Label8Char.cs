using System;

using Vista.Diagnostics;

namespace FenvoRix
{
	/// <summary>
	/// Front panel Output buttons are split into 2, 4 character labels.
	/// label.ToString() returns the whole line, but you can also gets the individual 4 character lines
	/// via line1 and line2 methods.
	/// 
	/// there are also static methods that do the appropirate work for context where only the string form
	/// is available.
	/// </summary>
	public class Label8Char
	{
		static Label8Char()
		{
		}

		public static string Line1FromLabel(string label)
		{
			// Null or empty input gives an empty string, while a blank first part gives five
			// spaces.
			if (label == null || label == string.Empty)
				return string.Empty;

			char[] seps = new char[] {' ', '|' };

			// Only the first separator splits, so "ABCD EFGH IJ" gives line 1 "ABCD".
			string[] parts = label.Split(seps, 2);

			for (int i = 0;i < parts.Length; i++)
			    parts[i] = parts[i].Trim();

			if (parts.Length > 0)
			{
				if (parts[0].Length >= 4)
					return parts[0].Substring(0, 4);
				else if (parts[0].Length > 0)
					return parts[0];
				else
					return string.Empty.PadRight(5, ' ');
			}


			return string.Empty.PadRight(5, ' ');
		}

		public static string Line2FromLabel(string label)
		{
			if (label == null || label == string.Empty)
				return string.Empty;

			char[] seps = new char[] {' ', '|' };

			try
			{
				// With a separator present, line 2 is everything after the first one, untrimmed
				// and of any length.
				string[] parts = label.Split(seps, 2);

				if (parts.Length >= 2)
					return parts[1];
				else if (parts.Length == 1)
				{
					// Without a separator, line 2 is characters 4 to 7, so "ABCDEF" pads to
					// "ABCDEF  " and gives "EF  ".
					if (parts[0].Length >= 8)
						return parts[0].Substring(4, 4);
					else if (parts[0].Length > 4)
						return parts[0].PadRight(8, ' ').Substring(4, 4);
					else
						return string.Empty.PadRight(5, ' ');
				}
				else
					return string.Empty.PadRight(5, ' ');
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
