/*
 * Lists the transport commands for a machine and its playback states.
 */
using FenvoRix;

namespace Vista.Peripherals
{
    public enum MachineCommand { Play, Stop, CueTo, Still, Rewind, FastForward, Eject, Shuttle };

    public enum MachineState { Stopped, Paused, Playing, Cueing, Unknown };

}
