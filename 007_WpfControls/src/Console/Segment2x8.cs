using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Vista.Controller;
using Vista.SystemManager.FrontPanel;
using Vista.SystemManager.FrontPanel.Bindable;

namespace WpfControls.Console
{
    /// <summary>
    /// An on-screen 2x8 console segment: two rows of eight keys (button IDs 0-7 on top, 8-15
    /// below) showing the label, palette colour and dimming of the buttons of its Segment. A
    /// press and a release of a key raise ButtonPressed with the segment's Port and the key's
    /// button ID.
    /// </summary>
    public class Segment2x8 : SegmentBase
    {
        public const int ButtonCount = 16;

        public static readonly DependencyProperty SegmentProperty = DependencyProperty.Register("Segment",
            typeof(BindableSegment), typeof(Segment2x8), new PropertyMetadata(null, onSegmentChanged));

        private readonly UniformGrid grid = new UniformGrid() { Rows = 2, Columns = 8 };
        private readonly Dictionary<BindableColorButton, Button> keys = new Dictionary<BindableColorButton, Button>();

        public Segment2x8()
        {
            Content = grid;

            BindableSegment segment = new BindableSegment() { SegmentType = SegmentType.Segment2x8 };
            for (int i = 0; i < ButtonCount; i++)
                segment.Buttons.Add(new BindableColorButton() { ButtonIndex = i });
            Segment = segment;
        }

        /// <summary>The segment whose buttons the keys show; a new segment starts with 16 buttons.</summary>
        public BindableSegment Segment
        {
            get { return (BindableSegment)GetValue(SegmentProperty); }
            set { SetValue(SegmentProperty, value); }
        }

        /// <summary>The port reported with every press.</summary>
        public int Port { get; set; }

        private static void onSegmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Segment2x8 control = (Segment2x8)d;
            BindableSegment oldSegment = e.OldValue as BindableSegment;
            if (oldSegment != null)
            {
                oldSegment.ButtonUpdated -= control.segment_ButtonUpdated;
                oldSegment.PropertyChanged -= control.segment_PropertyChanged;
            }
            BindableSegment newSegment = e.NewValue as BindableSegment;
            if (newSegment != null)
            {
                newSegment.ButtonUpdated += control.segment_ButtonUpdated;
                newSegment.PropertyChanged += control.segment_PropertyChanged;
            }
            control.buildKeys();
        }

        private void segment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Buttons")
                buildKeys();
        }

        private void segment_ButtonUpdated(object sender, PropertyChangedEventArgs e)
        {
            BindableColorButton button = sender as BindableColorButton;
            Button key;
            if (button != null && keys.TryGetValue(button, out key))
                showButton(button, key);
        }

        private void buildKeys()
        {
            grid.Children.Clear();
            keys.Clear();
            BindableSegment segment = Segment;
            if (segment == null)
                return;

            foreach (BindableColorButton button in segment.Buttons)
            {
                Button key = new Button() { Tag = button, MinWidth = 48, MinHeight = 32, Margin = new Thickness(1) };
                key.PreviewMouseLeftButtonDown += key_MouseDown;
                key.PreviewMouseLeftButtonUp += key_MouseUp;
                keys[button] = key;
                showButton(button, key);
                grid.Children.Add(key);
            }
        }

        private static void showButton(BindableColorButton button, Button key)
        {
            key.Content = button.Text;
            int index = button.ColorIndex;
            if (index >= 0 && index < CricketColorPalette.SoftwareColors.Count)
            {
                System.Drawing.Color color = CricketColorPalette.SoftwareColors[index];
                key.Background = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }
            key.Opacity = button.Dim ? 0.5 : 1.0;
        }

        private void key_MouseDown(object sender, MouseButtonEventArgs e)
        {
            raisePress(sender, true);
        }

        private void key_MouseUp(object sender, MouseButtonEventArgs e)
        {
            raisePress(sender, false);
        }

        private void raisePress(object sender, bool pressed)
        {
            BindableColorButton button = (sender as FrameworkElement)?.Tag as BindableColorButton;
            if (button != null)
                RaiseEvent(new SegmentPressEventArgs(ButtonPressedEvent, Port, button.ButtonIndex, pressed));
        }
    }
}
