using FenvoRix;

namespace Vista.SystemManager.FrontPanel.Cricket
{
    /// <summary>
    /// Fixed colour codes for front-panel buttons, where each instance wraps the raw value it
    /// passes to FrontPanelColors.
    /// </summary>
    public class CricketColors : FrontPanelColors
    {
        /// <summary>
        /// The constructor is public, so codes beyond the named ones can be built directly.
        /// </summary>
        public CricketColors(int value)
            : base(value)
        {
        }
        #region Color Values

        /// <summary>
        /// destination learn button
        /// </summary>
        public static readonly CricketColors Learn = new CricketColors(0x0a);

        /// <summary>
        /// destination clear button
        /// </summary>
        public static readonly CricketColors Clear = new CricketColors(0x02);

        /// <summary>
        /// source button
        /// </summary>
        public static readonly CricketColors Source = new CricketColors(0x01);

        /// <summary>
        /// output button
        /// </summary>
        public static readonly CricketColors Output = new CricketColors(0x07);

        /// <summary>
        /// soft buttons
        /// </summary>
        public static readonly CricketColors SoftButton = new CricketColors(0x0c);

        /// <summary>
        /// mode buttons in the output menu
        /// </summary>
        public static readonly CricketColors ModeButton = new CricketColors(0x0b);

        public static readonly CricketColors Crosshair = new CricketColors(0x0f);
        
        public static readonly CricketColors SaveCancel = new CricketColors(0x0e);
        #endregion
    }
}
