/*
 * Names the two update channels, release and beta, as numbered values.
 */
namespace Vista.Controls
{
	public enum ApplicationUpdateChannel
	{
		Release = 0,
		Beta = 1
	}
}
