/*
 * Button functions are a fixed set of shared instances compared by reference, like an extensible
 * enum; the protected constructor lets only subclasses add further values.
 */
using System.Windows.Controls;

namespace Vista.SystemManager.FrontPanel
{
    public class ButtonFunction
    {
        protected ButtonFunction()
        {
        }

        public static readonly ButtonFunction None = new ButtonFunction();
        public static readonly ButtonFunction Source = new ButtonFunction();
        public static readonly ButtonFunction Learn = new ButtonFunction();
        public static readonly ButtonFunction Clear = new ButtonFunction();
        public static readonly ButtonFunction Keyboard = new ButtonFunction();
        public static readonly ButtonFunction PropertyPanelValueAdjust = new ButtonFunction();
    }
}
