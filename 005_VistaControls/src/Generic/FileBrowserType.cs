/*
 * Whether a browser picks a directory or a file.
 */
namespace Vista.Controls.Generic
{
	public enum FileBrowserType
	{
		Directory = 0,
		File = 1
	}
}
