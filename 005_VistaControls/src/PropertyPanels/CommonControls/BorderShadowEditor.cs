/*
 * Builds a vertical list of labelled integer sliders and two buttons, with each slider bound to
 * one KeyFrame property through a getter and setter pair. Every slider also registers a refresher
 * that copies its property into the slider and its readout. Update replaces KeyFrame with a copy
 * of the given key frame and runs all refreshers under the updating flag, so loading values raises
 * no change events. A user's slider move writes the property back and raises KeyFrameChanged,
 * while the file buttons only raise their request events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// WPF editor of a layer's border and shadow, as the layer panel hosts it: one slider per
    /// border and shadow value of the key frame, and buttons asking the host for a border texture
    /// or shape file. Each edit changes KeyFrame (a copy of the layer's key frame) and raises
    /// KeyFrameChanged with updateElement true.
    /// </summary>
    public class BorderShadowEditor : UserControl
    {
        private readonly StackPanel panel = new StackPanel { Margin = new Thickness(4) };
        /// <summary>
        /// Holds one refresher per slider, in creation order; fifteen sliders are added, and a
        /// twenty-first addSlider call would overflow the array.
        /// </summary>
        private readonly Action[] refreshers = new Action[20];
        private int refresherCount;
        /// <summary>
        /// True while Update refreshes the sliders, so their ValueChanged handlers neither write
        /// back nor raise KeyFrameChanged.
        /// </summary>
        private bool updating;

        public event EventHandler<bool> KeyFrameChanged;
        public event EventHandler BorderTextureFileSelectRequested;
        public event EventHandler BorderShapeFileSelectRequested;

        public BorderShadowEditor()
        {
            // A default key frame gives the sliders something to read before the first Update.
            KeyFrame = new KeyFrame();

            addHeader("Border");
            // The getters and setters read the KeyFrame property on each call rather than
            // capturing one object, so after Update they act on the new copy.
            addSlider("Thickness", 0, 255, () => KeyFrame.BorderThickness, v => KeyFrame.BorderThickness = v);
            addSlider("Inside Softness", 0, 255, () => KeyFrame.BorderInsideSoftness, v => KeyFrame.BorderInsideSoftness = v);
            addSlider("Outside Softness", 0, 255, () => KeyFrame.BorderOutsideSoftness, v => KeyFrame.BorderOutsideSoftness = v);
            // The byte casts cannot wrap, since the slider range is 0 to 255.
            addSlider("Red", 0, 255, () => KeyFrame.BorderRed, v => KeyFrame.BorderRed = (byte)v);
            addSlider("Green", 0, 255, () => KeyFrame.BorderGreen, v => KeyFrame.BorderGreen = (byte)v);
            addSlider("Blue", 0, 255, () => KeyFrame.BorderBlue, v => KeyFrame.BorderBlue = (byte)v);
            addButton("Texture File...", (s, e) => BorderTextureFileSelectRequested?.Invoke(this, EventArgs.Empty));
            addButton("Shape File...", (s, e) => BorderShapeFileSelectRequested?.Invoke(this, EventArgs.Empty));

            addHeader("Shadow");
            addSlider("H Offset", -1000, 1000, () => KeyFrame.ShadowHOffset, v => KeyFrame.ShadowHOffset = v);
            addSlider("V Offset", -1000, 1000, () => KeyFrame.ShadowVOffset, v => KeyFrame.ShadowVOffset = v);
            addSlider("H Size", 0, 1000, () => KeyFrame.ShadowHSize, v => KeyFrame.ShadowHSize = v);
            addSlider("V Size", 0, 1000, () => KeyFrame.ShadowVSize, v => KeyFrame.ShadowVSize = v);
            addSlider("Softness", 0, 255, () => KeyFrame.ShadowSoftness, v => KeyFrame.ShadowSoftness = v);
            addSlider("Transparency", 0, 255, () => KeyFrame.ShadowTransparency, v => KeyFrame.ShadowTransparency = v);
            addSlider("Red", 0, 255, () => KeyFrame.ShadowRed, v => KeyFrame.ShadowRed = (byte)v);
            addSlider("Green", 0, 255, () => KeyFrame.ShadowGreen, v => KeyFrame.ShadowGreen = (byte)v);
            addSlider("Blue", 0, 255, () => KeyFrame.ShadowBlue, v => KeyFrame.ShadowBlue = (byte)v);

            Content = panel;
        }

        /// <summary>
        /// The key frame being edited: a copy of the one last given to Update.
        /// </summary>
        public KeyFrame KeyFrame { get; private set; }

        /// <summary>
        /// Shows the border and shadow of the layer's key frame.
        /// </summary>
        public void Update(DrawingKeyFrame kf)
        {
            // A null key frame leaves the previous KeyFrame and slider values in place.
            if (kf == null || kf.KeyFrame == null) return;
            // Slider edits change this copy, not kf.KeyFrame itself.
            KeyFrame = new KeyFrame(kf.KeyFrame);
            try
            {
                updating = true;
                for (int i = 0; i < refresherCount; i++)
                    refreshers[i]();
            }
            finally
            {
                updating = false;
            }
        }

        private void addHeader(string text)
        {
            panel.Children.Add(new TextBlock { Text = text, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 6, 0, 2) });
        }

        private void addButton(string text, RoutedEventHandler click)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 2, 0, 2) };
            button.Click += click;
            panel.Children.Add(button);
        }

        private void addSlider(string text, int min, int max, Func<int> get, Action<int> set)
        {
            var row = new DockPanel { Margin = new Thickness(0, 1, 0, 1) };
            var label = new TextBlock { Text = text, Width = 90 };
            var value = new TextBlock { Width = 36, TextAlignment = TextAlignment.Right };
            var slider = new Slider { Minimum = min, Maximum = max, IsSnapToTickEnabled = true, TickFrequency = 1 };
            DockPanel.SetDock(label, Dock.Left);
            DockPanel.SetDock(value, Dock.Right);
            row.Children.Add(label);
            row.Children.Add(value);
            row.Children.Add(slider);
            panel.Children.Add(row);

            refreshers[refresherCount++] = () =>
            {
                // The slider is clamped to its range, but the readout shows the stored value: a
                // ShadowHOffset of 1500 puts the slider at 1000 and the text at 1500.
                slider.Value = Math.Max(min, Math.Min(max, get()));
                value.Text = get().ToString();
            };
            // Runs once before the ValueChanged handler is attached, so setting the initial value
            // raises no event.
            refreshers[refresherCount - 1]();

            slider.ValueChanged += (s, e) =>
            {
                if (updating) return;
                set((int)slider.Value);
                // Reads back through the getter, so the readout shows what the setter stored.
                value.Text = get().ToString();
                KeyFrameChanged?.Invoke(this, true);
            };
        }
    }
}
