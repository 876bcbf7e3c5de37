/*
 * Gives this NumericUpDown subclass its own default style key, so it is styled by its own theme
 * style.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Generic
{
    public class NumericUpDownAndSlider : NumericUpDown
    {
        static NumericUpDownAndSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDownAndSlider), new FrameworkPropertyMetadata(typeof(NumericUpDownAndSlider)));
        }
    }
}
