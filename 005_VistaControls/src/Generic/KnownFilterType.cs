/*
 * Known file filters; image files is the only one.
 */
namespace Vista.Controls.Generic
{
	public enum KnownFilterType
	{
		ImageFiles = 0
	}
}
