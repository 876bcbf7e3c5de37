using FenvoRix;
namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// Enumerates the states of a media player's current clip.
    /// </summary>
    /// <summary>Enabled: decks are enabled for the item, none cued or playing it.</summary>
    public enum PlayItemStatus { Cued, Playing, Stopped, PreRoll, RollOut, Unknown, Enabled }
    /// <summary>
    /// Interface representing a machine object.
    /// </summary>
    public interface IMachine
    {
        /// <summary>
        /// Execute PLAY
        /// </summary>
        bool Play();
        /// <summary>
        /// Execute STOP
        /// </summary>
        bool Stop();
        /// <summary>
        /// Execute CueTo time specified
        /// </summary>
        /// <param name="CuePoint"></param>
        bool CueTo(TimeCode CuePoint);
        /// <summary>
        /// Cue and PAUSE as Still frame
        /// </summary>
        bool Still();
        /// <summary>
        /// Start rewinding
        /// </summary>
        bool Rewind();
        /// <summary>
        /// Start ffw
        /// </summary>
        bool FastForward();
        /// <summary>
        /// This interface enforces no range and no meaning for the sign of Multiplier.
        /// </summary>
        bool Shuttle(int Multiplier);

        /// <summary>
        /// These motion calls line up with the Play to Shuttle members of MachineCommand.
        /// </summary>
        bool Eject();
        /// <summary>
        /// Return the status of the machine
        /// </summary>
        MachineStatus GetStatus();
        /// <summary>
        /// if the machine is in the cued state, return the cued time.
        /// if the machine is in motion, then return the current time
        /// </summary>
        /// <returns></returns>
        TimeCode GetTime();
    }

    /// <summary>
    /// Not derived from IMachine, so a class that needs both must implement both.
    /// </summary>
    public interface IVirtualMachine
    {
        void Pulse();
    }

    /// <summary>
    /// Clip lookup and loading is separate from IMachine transport control, and a machine may
    /// implement either one alone.
    /// </summary>
    public interface IClipControl
    {
        /// <summary>
        /// check that the clip exists in the system
        /// </summary>
        /// <param name="ClipName"></param>
        /// <returns></returns>
        bool ClipExists(string ClipName);
        /// <summary>
        /// check that the clip is last called for playing
        /// </summary>
        /// <param name="ClipName"></param>
        /// <returns></returns>
        bool ClipIsLoaded(string ClipName);
        /// <summary>
        /// fetch the name of the currently loaded clip
        /// </summary>
        /// <returns></returns>
        string GetLoadedClip();
        /// <summary>
        /// self-explanative
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        string[] GetDirectories(string Path);
        /// <summary>
        /// self-explanative
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        string[] GetClips(string Path);
        /// <summary>
        /// load said clip
        /// </summary>
        /// <param name="ClipName"></param>
        /// <returns></returns>
        bool LoadClip(string ClipName);
    }
    
    /// <summary>
    /// Loop playback is a separate interface, so callers must test a machine for it before they use
    /// loops.
    /// </summary>
    public interface ILoopable
    {
        bool PlayLoop();
        /// <summary>
        /// This interface does not require In to come before Out.
        /// </summary>
        bool CueLoop(TimeCode In, TimeCode Out);
        bool StopLoop();
    }
}
