namespace WpfControls.Dialogs
{
    /// <summary>
    /// Lets the user pick a colour with the system colour dialog.
    /// </summary>
    public static class ColorDialog
    {
        /// <summary>The chosen colour, or null when the dialog is cancelled.</summary>
        public static System.Drawing.Color? BrowseColor(System.Drawing.Color initialColor)
        {
            using (System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog())
            {
                dlg.AllowFullOpen = true;
                dlg.FullOpen = true;
                dlg.Color = initialColor;

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return dlg.Color;

                return null;
            }
        }
    }
}
