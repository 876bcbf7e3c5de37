/*
 * Optional router capabilities, each as a separate interface: a remote IP endpoint with flags for
 * whether the user may edit it, level selection, and command stacking. Also declares two modes for
 * an inactivity timer.
 */
namespace Vista.Peripherals.Routers
{
    public interface IPRouter
    {
        string RemoteIP { get; set; }
        int RemotePort { get; set; }
        bool RemoteIPUserDefinable { get; }
        bool RemotePortUserDefinable { get; }
    }

    public interface ILevelControlledRouter
    {
        int ControlLevel { get; set; }
        int LevelCount { get; set; }
    }

    public interface IStackingRouter
    {
        void StartStacking();
        void SendStack();
    }

    public enum InactivityTimerMode { RaiseOnPredefinedInterval, RaiseOnTimeElapsedSinceLastMessage }
}
