// Stand-in for the ActiproSoftware WPF Docking controls (ActiproSoftware.Windows.Controls.Docking),
// written from what 007_WpfControls LLDiagForm uses: a DockSite with split tool window containers
// and a workspace holding a tabbed MDI container of ToolWindows. Built on the nearest WPF classes
// (panels, TabControl, TabItem); compile-only (WPF does not run under Mono).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>Root of a docking layout: its children dock around, the workspace fills the rest.</summary>
    public class DockSite : DockPanel
    {
        public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register(
            "Workspace", typeof(Workspace), typeof(DockSite),
            new FrameworkPropertyMetadata(null, onWorkspaceChanged));

        /// <summary>The central area that hosts documents.</summary>
        public Workspace Workspace
        {
            get { return (Workspace)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }

        private static void onWorkspaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var site = (DockSite)d;
            if (e.OldValue != null)
                site.Children.Remove((UIElement)e.OldValue);
            // The workspace goes last, so that it fills what the docked children leave.
            if (e.NewValue != null)
                site.Children.Add((UIElement)e.NewValue);
        }

        /// <summary>The DockSite that holds <paramref name="element"/>, or null.</summary>
        internal static DockSite Find(DependencyObject element)
        {
            while (element != null && !(element is DockSite))
                element = LogicalTreeHelper.GetParent(element) ?? VisualTreeHelper.GetParent(element);
            return (DockSite)element;
        }
    }

    /// <summary>Lays its containers side by side in equal columns.</summary>
    public class SplitContainer : UniformGrid
    {
        public SplitContainer()
        {
            Rows = 1;
        }
    }

    /// <summary>Holds tool windows as tabs.</summary>
    public class ToolWindowContainer : TabControl
    {
    }

    /// <summary>A dockable window with a title; shown as a tab of its container.</summary>
    public class ToolWindow : TabItem
    {
        public ToolWindow()
        {
        }

        /// <summary>Creates a tool window for <paramref name="dockSite"/> with the given name, title, image and content.</summary>
        public ToolWindow(DockSite dockSite, string name, string title, ImageSource imageSource, object content)
        {
            if (name != null)
                Name = name;
            Title = title;
            ImageSource = imageSource;
            Content = content;
        }

        /// <summary>Window title, shown on its tab.</summary>
        public string Title
        {
            get { return Header as string; }
            set { Header = value; }
        }

        /// <summary>Image of the window's tab.</summary>
        public ImageSource ImageSource { get; set; }
    }

    /// <summary>The document area of a DockSite.</summary>
    public class Workspace : ContentControl
    {
    }

    /// <summary>Hosts the tabbed documents of a workspace.</summary>
    public class TabbedMdiHost : ContentControl
    {
    }

    /// <summary>A tab control of document windows.</summary>
    public class TabbedMdiContainer : TabControl
    {
        /// <summary>The DockSite this container belongs to.</summary>
        public DockSite DockSite { get { return DockSite.Find(this); } }

        /// <summary>The window of the selected tab.</summary>
        public ToolWindow SelectedWindow { get { return SelectedItem as ToolWindow; } }
    }
}
