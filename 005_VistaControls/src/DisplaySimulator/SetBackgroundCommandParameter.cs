namespace Vista.Controls.DisplaySimulator
{
    /// <summary>Defines the parameter to use with the SetBackgroundCommand.</summary>
    public class SetBackgroundCommandParameter
    {
        /// <summary>Gets or sets the ID of the pixel space to apply the image to.</summary>
        public int PixelSpaceID { get; set; }

        /// <summary>Gets or sets the file to apply.</summary>
        public string FileName { get; set; }
    } // end class
} // end namespace
