/*
 * Adds Cricket LE front-panel button functions as more ButtonFunction instances, usable wherever a
 * ButtonFunction is expected and compared by reference.
 */
namespace Vista.SystemManager.FrontPanel.Cricket.LE
{
    public class ButtonFunctionLE : ButtonFunction
    {
        public ButtonFunctionLE()
        {
        }

        public static readonly ButtonFunctionLE CommandKeyPVW = new ButtonFunctionLE();
        public static readonly ButtonFunctionLE CommandKeyPGM = new ButtonFunctionLE();
        public static readonly ButtonFunctionLE BankSelect = new ButtonFunctionLE();
        public static readonly ButtonFunctionLE PageSelect = new ButtonFunctionLE();
        public static readonly ButtonFunctionLE FunctionKey = new ButtonFunctionLE();
    }
}
