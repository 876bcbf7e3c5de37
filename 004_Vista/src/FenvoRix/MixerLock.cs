/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using FenvoRix;
using Vista.Peripherals;

namespace FenvoRix
{
    public class MixerLock
    {
        public MixerLock()
        {
        }
    }
}
