/*
 * Defines Cricket LE front-panel key colors as named instances of the base color type, each
 * holding a raw value given directly or taken from an inherited color.
 */
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.FrontPanel.Cricket.LE
{
    public class CricketLEColors : FrontPanelColors
    {
        public CricketLEColors(int value)
            : base(value)
        {
        }
        /// <summary>
        /// Copies only the Value of another color, so a null argument throws when Value is read.
        /// </summary>
        public CricketLEColors(FrontPanelColors color)
            : base(color.Value)
        {
        }

        public static readonly CricketLEColors FuncKey = new CricketLEColors(12);
        public static readonly CricketLEColors BankSelect = new CricketLEColors(Blue1);
        public static readonly CricketLEColors PageSelect = new CricketLEColors(Green3);
        public static readonly CricketLEColors CmdKey = new CricketLEColors(3);
        public static readonly CricketLEColors CmdKeyPGM = new CricketLEColors(2);
        public static readonly CricketLEColors CmdKeyPVW = new CricketLEColors(4);
    }
}
