using System.Collections.Generic;
using FenvoRix;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// One step of the simulator's undo history: the key frames of the layers shown on a bus.
    /// </summary>
    public class SimulatorUndoState
    {
        public SimulatorUndoState(MixerBus bus)
        {
            Bus = bus;
        }

        public MixerBus Bus { get; }

        public SortedList<int, KeyFrame> KeyFrames { get; } = new SortedList<int, KeyFrame>();
    }
}
