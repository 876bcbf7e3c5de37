// Stand-in for the ActiproSoftware WPF Wizard (ActiproSoftware.Windows.Controls.Wizard), written from
// what 005_VistaControls EdidWizardWindow/EdidWizardControl use: an AeroWizardWindow, an AeroWizard
// of WizardPages selected with SetSelectedPage, page Selected and Finish events, CommandButtons.
// Built on the nearest WPF classes (Window, TabControl, HeaderedContentControl, Button); compile-only (WPF does not
// run under Mono).
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>Window that hosts a wizard.</summary>
    public class AeroWizardWindow : Window
    {
    }

    /// <summary>Arguments of a change of the selected wizard page.</summary>
    public class WizardSelectedPageChangeEventArgs : RoutedEventArgs
    {
        public WizardSelectedPageChangeEventArgs(RoutedEvent routedEvent, WizardPage oldSelectedPage, WizardPage newSelectedPage)
            : base(routedEvent)
        {
            OldSelectedPage = oldSelectedPage;
            NewSelectedPage = newSelectedPage;
        }

        public WizardPage OldSelectedPage { get; private set; }
        public WizardPage NewSelectedPage { get; private set; }
    }

    public delegate void WizardSelectedPageChangeEventHandler(object sender, WizardSelectedPageChangeEventArgs e);

    /// <summary>One page of a wizard.</summary>
    public class WizardPage : HeaderedContentControl
    {
        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent(
            "Selected", RoutingStrategy.Direct, typeof(WizardSelectedPageChangeEventHandler), typeof(WizardPage));

        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent(
            "Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WizardPage));

        /// <summary>Raised when this page becomes the wizard's selected page.</summary>
        public event WizardSelectedPageChangeEventHandler Selected
        {
            add { AddHandler(SelectedEvent, value); }
            remove { RemoveHandler(SelectedEvent, value); }
        }

        /// <summary>Raised when the wizard is finished on this page.</summary>
        public event RoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }
    }

    /// <summary>A wizard: shows one page at a time.</summary>
    public class Wizard : TabControl
    {
        public Wizard()
        {
            SelectionChanged += (sender, e) =>
            {
                if (e.OriginalSource != this)
                    return;
                var oldPage = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as WizardPage : null;
                var newPage = SelectedItem as WizardPage;
                if (newPage != null)
                    newPage.RaiseEvent(new WizardSelectedPageChangeEventArgs(WizardPage.SelectedEvent, oldPage, newPage));
            };
        }

        /// <summary>The page shown.</summary>
        public WizardPage SelectedPage { get { return SelectedItem as WizardPage; } }

        /// <summary>Shows <paramref name="page"/>.</summary>
        public void SetSelectedPage(WizardPage page)
        {
            SelectedItem = page;
        }
    }

    /// <summary>Wizard in the Aero style.</summary>
    public class AeroWizard : Wizard
    {
    }

    /// <summary>Large button that picks a wizard choice.</summary>
    public class CommandButton : Button
    {
    }
}
