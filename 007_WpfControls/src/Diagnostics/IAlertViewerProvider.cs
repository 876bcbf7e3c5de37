/*
 * Defines an alert source: a named provider with a settable tracing level, a visibility flag,
 * change and new-alert events, and Startup and Shutdown.
 */
using System;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics
{
    public interface IAlertViewerProvider
    {
        bool Visible { get; }
        string Name { get; }
        TracingLevel Level { get; set; }
        event EventHandler LevelChanged;
        event TracingEventHandler AlertAdded;
        event EventHandler VisibleChanged;
        void Startup();
        void Shutdown();
    }
}
