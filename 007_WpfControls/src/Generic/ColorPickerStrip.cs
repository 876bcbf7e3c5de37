/*
 * Control that keeps a Color and its separate red, green and blue bytes in step, all bindable
 * two-way by default. Setting any of R, G or B rebuilds SelectedColor, and setting SelectedColor
 * copies its components back into R, G and B. Each change that actually alters a value also raises
 * PropertyChanged with that property's name. The control's look comes from the default style keyed
 * to this type.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace WpfControls.Generic
{
    /// <summary>
    /// A strip having a gradient from black to the specified color.
    /// </summary>
    public class ColorPickerStrip : Control, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SelectedColorProperty;
        public static readonly DependencyProperty RProperty;
        public static readonly DependencyProperty GProperty;
        public static readonly DependencyProperty BProperty;

        static ColorPickerStrip()
        {
            SelectedColorProperty = DependencyProperty.Register("SelectedColor",
            typeof(Color),
            typeof(ColorPickerStrip),
            new FrameworkPropertyMetadata(onSelectedColorChanged) { BindsTwoWayByDefault = true });

            RProperty = DependencyProperty.Register("R",
            typeof(byte),
            typeof(ColorPickerStrip),
            new FrameworkPropertyMetadata(onColorChanged) { BindsTwoWayByDefault = true });

            GProperty = DependencyProperty.Register("G",
            typeof(byte),
            typeof(ColorPickerStrip),
            new FrameworkPropertyMetadata(onColorChanged) { BindsTwoWayByDefault = true });

            BProperty = DependencyProperty.Register("B",
            typeof(byte),
            typeof(ColorPickerStrip),
            new FrameworkPropertyMetadata(onColorChanged) { BindsTwoWayByDefault = true });

            // Points the control at a theme style keyed to ColorPickerStrip instead of the base
            // Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerStrip), new FrameworkPropertyMetadata(typeof(ColorPickerStrip)));
        }

        static void onColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerStrip CPS = (ColorPickerStrip)sender;
            // FromRgb gives full alpha, so SelectedColor ends up opaque whenever a component
            // changes.
            Color c = Color.FromRgb(CPS.R, CPS.G, CPS.B);
            // This comparison ends the round trip: setting SelectedColor calls back into
            // onSelectedColorChanged, which finds R, G and B already equal and sets nothing.
            if (c != CPS.SelectedColor)
            {
                CPS.SelectedColor = c;
                CPS.OnPropertyChanged(SelectedColorProperty.Name);
            }
        }

        /// <summary>
        /// Components are copied one at a time, and each copy re-enters onColorChanged while the
        /// others are still old, so SelectedColor passes through mixed values. Example: going from
        /// black to (10,20,30), it becomes (10,0,0), then (10,20,0), then (10,20,30).
        /// </summary>
        static void onSelectedColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Color c = (Color)e.NewValue;
            ColorPickerStrip CPS = (ColorPickerStrip)sender;
            if (CPS.R != c.R)
            {
                CPS.R = c.R;
                CPS.OnPropertyChanged(RProperty.Name);
            }
            if (CPS.G != c.G)
            {
                CPS.G = c.G;
                CPS.OnPropertyChanged(GProperty.Name);
            }
            if (CPS.B != c.B)
            {
                CPS.B = c.B;
                CPS.OnPropertyChanged(BProperty.Name);
            }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Each component is a full byte from 0 to 255, so copying from a Color needs no clamping.
        /// </summary>
        public byte R
        {
            get { return (byte)GetValue(RProperty); }
            set { SetValue(RProperty, value); }
        }
        public byte G
        {
            get { return (byte)GetValue(GProperty); }
            set { SetValue(GProperty, value); }
        }

        public byte B
        {
            get { return (byte)GetValue(BProperty); }
            set { SetValue(BProperty, value);}
        }
        
        /// <summary>
        /// To fulfil the INotifyPropertyChanged interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies about property changes.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Without subscribers the handler is null and nothing is raised.
            if (PropertyChanged != null)
            {
                // Raise PropertyChanged event
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
