/*
 * Three button-sizing modes. Stretch is zero, so it is the default.
 */
namespace WpfControls.Layout
{
    public enum ButtonSizing
    {
        Stretch = 0,
        FixedCount = 1,
        FixedSize = 2
    }
}
