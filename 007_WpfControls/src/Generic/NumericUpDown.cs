/*
 * Implements a numeric spinner control whose decimal Value is kept between Minimum and Maximum.
 * The property-changed callbacks clamp by writing back to Value, Minimum or Maximum, so each write
 * re-enters a callback until the values agree. Two static commands, shared by every instance, step
 * Value up or down by Interval, with the control passed as the command parameter. Typed text
 * reaches Value through the templated TextBox named PART_TextEntry: it is committed on Enter or on
 * losing focus, and reverted on Escape or when it cannot be parsed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using WpfControls.Commands;

namespace WpfControls.Generic
{
    /// <summary>
    /// The template is expected to supply this TextBox; without it no key or focus handling is
    /// attached and only the commands change Value.
    /// </summary>
    [TemplatePart(Name = "PART_TextEntry", Type = typeof(TextBox))]
    public class NumericUpDown : Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Binds two-way by default, so a plain binding on Value writes clamped and stepped results
        /// back to its source. The default is decimal zero.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NumericUpDown),
                                                                                               new FrameworkPropertyMetadata(onValueChanged) { BindsTwoWayByDefault = true });
        /// <summary>
        /// Clamps by assigning the limit to Value, which raises this callback again with an
        /// in-range value that passes both checks. Example: with Minimum 0 and Maximum 100, setting
        /// 150 stores 150, then this callback sets 100.
        /// </summary>
        private static void onValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown ctrl = (NumericUpDown)sender;

            decimal newValue = (decimal)e.NewValue;
            if (newValue < ctrl.Minimum)
            {
                ctrl.Value = ctrl.Minimum;
            }
            else if (newValue > ctrl.Maximum)
            {
                ctrl.Value = ctrl.Maximum;
            }
        }

        /// <summary>
        /// Step size used by both commands.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(decimal), typeof(NumericUpDown), new FrameworkPropertyMetadata() { DefaultValue = 1m });

        public static readonly DependencyProperty DisplayPrecisionProperty = DependencyProperty.Register("DisplayPrecision", typeof(int), typeof(NumericUpDown), new FrameworkPropertyMetadata() { DefaultValue = 0 });

        /// <summary>
        /// No default is given, so Minimum starts at decimal zero.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal), typeof(NumericUpDown), new FrameworkPropertyMetadata(onMinimumChanged));
        /// <summary>
        /// Keeps Minimum no greater than Maximum and pulls Value up to a raised Minimum. Example:
        /// with Value 5, setting Minimum to 10 makes Value 10.
        /// </summary>
        private static void onMinimumChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown ctrl = (NumericUpDown)sender;
            decimal newValue = (decimal)e.NewValue;

            if (newValue > ctrl.Maximum)
            {
                ctrl.Minimum = ctrl.Maximum;
            }

            if (newValue > ctrl.Value)
            {
                ctrl.Value = newValue;
            }
        }

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal), typeof(NumericUpDown), new FrameworkPropertyMetadata() { DefaultValue = 100m, PropertyChangedCallback = onMaximumChanged });
        /// <summary>
        /// Mirrors onMinimumChanged: Maximum is held at or above Minimum, and Value is pulled down
        /// to it. Example: Value 80 with Maximum set to 50 becomes 50.
        /// </summary>
        private static void onMaximumChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown ctrl = (NumericUpDown)sender;
            decimal newValue = (decimal)e.NewValue;

            if (newValue < ctrl.Minimum)
            {
                ctrl.Maximum = ctrl.Minimum;
            }

            if (newValue < ctrl.Value)
            {
                ctrl.Value = newValue;
            }
        }

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(object), typeof(NumericUpDown));

        /// <summary>
        /// NaN is the default for both widths; WPF treats NaN as automatic size when it is bound to
        /// a Width.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.Register("LabelWidth", typeof(double), typeof(NumericUpDown), new FrameworkPropertyMetadata() { DefaultValue = double.NaN });
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(NumericUpDown), new FrameworkPropertyMetadata() { DefaultValue = double.NaN });

        /// <summary>
        /// Created on first access and shared by every NumericUpDown, so the target control must
        /// arrive as the command parameter; any other parameter is ignored.
        /// </summary>
        private static RelayCommand incrementCommand;
        public static RelayCommand IncrementCommand
        {
            get
            {
                if(incrementCommand == null)
                {
                    incrementCommand = new RelayCommand(string.Empty, obj =>
                        {
                            NumericUpDown ctrl = obj as NumericUpDown;
                            if (ctrl != null)
                            {
                                // Overshooting is handled by onValueChanged: Value 99.5 with
                                // Interval 1 and Maximum 100 becomes 100.5, then is clamped to
                                // 100.
                                ctrl.Value += ctrl.Interval;
                            }
                        });
                }
                return incrementCommand;
            }
        }
        /// <summary>
        /// Same as IncrementCommand but subtracts Interval, with the result clamped at Minimum.
        /// </summary>
        private static RelayCommand decrementCommand;
        public static RelayCommand DecrementCommand
        {
            get
            {
                if (decrementCommand == null)
                {
                    decrementCommand = new RelayCommand(string.Empty, obj =>
                    {
                        NumericUpDown ctrl = obj as NumericUpDown;
                        if (ctrl != null)
                        {
                            ctrl.Value -= ctrl.Interval;
                        }
                    });
                }
                return decrementCommand;
            }
        }

        public double LabelWidth
        {
            get { return (double)this.GetValue(LabelWidthProperty); }
            set { this.SetValue(LabelWidthProperty, value); }
        }

        public double TextBoxWidth
        {
            get { return (double)this.GetValue(TextBoxWidthProperty); }
            set { this.SetValue(TextBoxWidthProperty, value); }
        }

        public object Label
        {
            get { return this.GetValue(LabelProperty); }
            set { this.SetValue(LabelProperty, value); }
        }

        public decimal Value
        {
            get { return (decimal)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public int DisplayPrecision
        {
            get { return (int)this.GetValue(DisplayPrecisionProperty); }
            set { this.SetValue(DisplayPrecisionProperty, value); }
        }

        public decimal Interval
        {
            get { return (decimal)this.GetValue(IntervalProperty); }
            set { this.SetValue(IntervalProperty, value); }
        }

        public decimal Minimum
        {
            get { return (decimal)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        public decimal Maximum
        {
            get { return (decimal)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        static NumericUpDown()
        {
            // Points the default style lookup at this type so the theme style for NumericUpDown is
            // applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(typeof(NumericUpDown)));
        }

        protected TextBox PART_TextEntry;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers are attached only when the template provides a TextBox with this name,
            // which is why the handlers below can use the field without a null check.
            PART_TextEntry = GetTemplateChild("PART_TextEntry") as TextBox;
            if(PART_TextEntry != null)
            {
                PART_TextEntry.KeyDown += new KeyEventHandler(PART_TextEntry_KeyDown);
                PART_TextEntry.GotFocus += new RoutedEventHandler(PART_TextEntry_GotFocus);
                PART_TextEntry.LostFocus += new RoutedEventHandler(PART_TextEntry_LostFocus);
            }
        }

        void PART_TextEntry_KeyDown(object sender, KeyEventArgs e)
        {
            // on enter, attempt to update value, but leave everything else as is
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                updateValueFromTextBoxIfValid();
                // Selecting everything after committing lets the next keystrokes replace the text.
                PART_TextEntry.SelectAll();
            }
            // on escape, revert the text to the current value
            else if (e.Key == Key.Escape)
            {
                // Refreshing the target re-reads Value through the Text binding and discards the
                // typed text; this requires the template to bind Text.
                BindingOperations.GetBindingExpressionBase(PART_TextEntry, TextBox.TextProperty).UpdateTarget();
            }
        }

        void PART_TextEntry_LostFocus(object sender, RoutedEventArgs e)
        {
            updateValueFromTextBoxIfValid();
        }

        /// <summary>
        /// Decimal.TryParse uses the current culture. A parsed value goes through the usual
        /// clamping, so typing 500 with Maximum 100 stores 100; unparsable text is replaced by the
        /// current Value via the binding.
        /// </summary>
        void updateValueFromTextBoxIfValid()
        {
            decimal val;
            if (Decimal.TryParse(PART_TextEntry.Text, out val))
            {
                this.Value = val;
            }
            else
            {
                // invalid, revert
                BindingOperations.GetBindingExpressionBase(PART_TextEntry, TextBox.TextProperty).UpdateTarget();
            }
        }

        void PART_TextEntry_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting on focus lets the user overwrite the whole number at once.
            PART_TextEntry.SelectAll();
        }
    }
}
