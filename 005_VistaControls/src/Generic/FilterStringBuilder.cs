/*
 * Builds a pipe-separated file dialog filter string. Only KnownFilterType.ImageFiles adds entries,
 * so any other type returns an empty string.
 */
using System;
using System.Text;

namespace Vista.Controls.Generic
{
	public static class FilterStringBuilder
	{
        public static string GetFilterString( KnownFilterType type )
		{
			StringBuilder filterStrSB = new StringBuilder();
			if( type == KnownFilterType.ImageFiles )
			{
                string[] extensions = new string[]{ ".png", ".gif", ".jpg", ".jpeg", ".tiff", ".tif", ".tga", ".dds", ".dib", ".bmp" };
				filterStrSB.Append( "All Image Files|" );
				for( int i=0; i<extensions.Length; i++ )
					filterStrSB.Append( "*" + extensions[i] + ";" );
				filterStrSB.Append("|All Files (*.*)|*.*");

				for( int i=0; i<extensions.Length; i++ )
				{
					// Each extension gets its own entry after the combined ones. For example
					// ".jpeg" becomes "|JPEG Files (*.jpeg)|*.jpeg".
					filterStrSB.AppendFormat( "|{0} Files (*{1})|*{1}", extensions[i].ToUpper().Replace(".",""), extensions[i] );
				}
			}
			return filterStrSB.ToString();
		}
	}
}
