/*
 * String helpers written as extension methods: null-or-empty tests, root stripping for relative
 * paths, fixed-width padding, a case-aware array search, and an image check that
 * IsSupportedImageFile runs against the shared ImageExtensions list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Vista.Extensions
{
	public static class StringExtensions
	{
		public static bool IsNotNullOrEmpty(this string text)
		{
			return !string.IsNullOrEmpty(text);
		}

		/// <summary>
		/// The path without its root, as the file transfer server takes it: "c:\Spyder\Images\a.png"
		/// gives "Spyder\Images\a.png".
		/// </summary>
		public static string ConvertToRelativePath(this string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;
			string root = Path.GetPathRoot(path);
			string relative = string.IsNullOrEmpty(root) ? path : path.Substring(root.Length);
			// A UNC path such as "\\server\share\x" has root "\\server\share", which leaves "\x";
			// trimming the separators then gives "x".
			return relative.TrimStart('\\', '/');
		}

		public static bool IsNotNull(this object value)
		{
			return value != null;
		}

		public static List<string> ImageExtensions = new List<string> 
		{".jpg", ".jpeg", ".gif", ".bmp", ".png", ".tif", ".tiff"}; 

		public static int IndexOf(this string[] values, string value, bool ignoreCase)
		{
            if (values != null)
            {
                for (int i = 0, len = values.Length; i < len; i++)
                {
                    // string.Compare treats two nulls as equal, so a null value matches the first
                    // null element.
                    if (string.Compare(values[i], value, ignoreCase) == 0)
                        return i;
                }
            }

			return -1;
		}

		public static string ClipOrPad(this string text, int length)
		{
			if(string.IsNullOrEmpty(text))
				return string.Empty.PadRight(length);

			if(text.Length < length)
				return text.PadRight(length);

			// Longer text is cut to the width, so "abcdef" with length 4 gives "abcd"; a negative
			// length makes PadRight or Substring throw.
			return text.Substring(0, length);
		}

		public static bool IsSupportedImageFile(this string fileName) 
		{
			// Names with no dot are rejected here, and the catch below turns any exception from
			// GetExtension into false.
			if (string.IsNullOrEmpty(fileName) || fileName.IndexOf('.') < 0)
				return false;

			try 
			{
				string extension = Path.GetExtension(fileName).ToLower(); 
                // Lowering the extension lets "a.PNG" match ".png" in the list.
                return ImageExtensions.Contains(extension); 
			} 
			catch 
			{ 
				return false; 
			}
		}
	}
}
