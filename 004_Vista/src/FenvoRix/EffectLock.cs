/*
 * Declares an empty class with no fields, members or behaviour of its own.
 */
namespace FenvoRix
{
	public class EffectLock
	{
	}
}
