/*
 * Bit flags for MoveFileEx; callers OR the values together into its flags argument.
 */
namespace NetFramework2Updater
	{
	[System.Flags]
	public enum DeleteFlags
		{
		CopyAllowed = 0x2,
		CreateHardLink = 0x10,
		FailIfNotTrackable = 0x20,
		MoveOnReboot = 0x4,
		ReplaceExisting = 0x1,
		WriteThrough = 0x8,
		}
	}
