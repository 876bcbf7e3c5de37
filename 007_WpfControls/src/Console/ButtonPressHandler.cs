/*
 * Declares the delegate signature for handlers that receive a SegmentPressEventArgs with the
 * sender.
 */
using System;
using System.Windows;

namespace WpfControls.Console
{
    public delegate void ButtonPressHandler( object sender, SegmentPressEventArgs e );
}
