/*
 * Enumerates the layout choices as values stored as integers.
 */
namespace Advanced.Layouts
{
    public enum LayoutType : int
    {
        /// <summary>
        /// Zero, so an unset LayoutType field reads as Custom.
        /// </summary>
        Custom = 0,
        Default = 1,
        Vista = 2
    };
}
