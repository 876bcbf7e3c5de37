/*
 * Status images for error, success, working and warning, plus None.
 */
namespace Vista.Controls.Generic
{
	public enum StatusImage
	{
		Error = 0,
		Success = 1,
		Working = 2,
		Warning = 3,
		None = 4
	}
}
