/*
 * Protection status: disabled, local only, remote only, enabled, or unknown.
 */
namespace Vista.Controls
{
	public enum RealTimeProtectionStatus
	{
		Disabled = 0,
		LocalOnly = 1,
		RemoteOnly = 2,
		Enabled = 3,
		Unknown = 4
	}
}
