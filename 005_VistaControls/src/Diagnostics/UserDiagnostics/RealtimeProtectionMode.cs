/*
 * Three real-time protection modes: disabled, enabled with exceptions, and enabled.
 */
namespace Vista.Controls.Diagnostics.UserDiagnostics
{
	public enum RealtimeProtectionMode
	{
		Disabled = 0,
		EnabledWithExceptions = 1,
		Enabled = 2
	}
}
