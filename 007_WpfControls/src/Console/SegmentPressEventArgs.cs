/*
 * Routed event arguments telling which button on which port changed and whether it is now pressed.
 * The constructor fills all three, and they stay settable afterwards.
 */
using System;
using System.Windows;

namespace WpfControls.Console
{
    public class SegmentPressEventArgs : RoutedEventArgs
    {
        public int Port { get; set; }
        public int ButtonID { get; set; }
        public bool Pressed { get; set; }

        public SegmentPressEventArgs(RoutedEvent routedEvent, int port, int buttonID, bool pressed)
            : base(routedEvent)
        {
            this.Port = port;
            this.ButtonID = buttonID;
            this.Pressed = pressed;
        }
    }
}
