// Stand-in for the ActiproSoftware WPF Ribbon (ActiproSoftware.Windows.Controls.Ribbon*), written
// from what 007_WpfControls LLDiagForm uses: a RibbonWindow with ApplicationName, and a Ribbon of
// Tabs holding Groups of controls. Built on the nearest WPF classes; compile-only (WPF does not run
// under Mono).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>A window that hosts a ribbon; its title is the application name.</summary>
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register(
            "ApplicationName", typeof(string), typeof(RibbonWindow),
            new FrameworkPropertyMetadata(null, (d, e) => ((Window)d).Title = (string)e.NewValue));

        /// <summary>Name of the application, shown in the title bar.</summary>
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>Base of the ribbon containers: a labelled items control.</summary>
    public class RibbonItemsControl : HeaderedItemsControl
    {
        /// <summary>Text shown for the tab or group; kept in the header.</summary>
        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>The ribbon bar: a tab control whose tabs are <see cref="Tab"/> items.</summary>
    public class Ribbon : TabControl
    {
        /// <summary>The ribbon's tabs.</summary>
        public ItemCollection Tabs { get { return Items; } }
    }

    /// <summary>One ribbon tab; its <see cref="Group"/>s are laid out side by side.</summary>
    [ContentProperty("Items")]
    public class Tab : TabItem
    {
        private readonly ItemsControl groups = new ItemsControl();

        public Tab()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            groups.ItemsPanel = new ItemsPanelTemplate(panel);
            Content = groups;
        }

        /// <summary>The tab's groups.</summary>
        public ItemCollection Items { get { return groups.Items; } }

        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    /// <summary>A labelled group of controls on a tab.</summary>
    public class Group : RibbonItemsControl
    {
    }

    /// <summary>Ribbon combo box.</summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }
}
