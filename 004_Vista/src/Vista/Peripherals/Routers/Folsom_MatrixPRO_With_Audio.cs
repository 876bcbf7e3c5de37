/*
 * Sends one-based numbers with the input repeated: output 0, input 4 gives "RTEMP 1 5 5".
 */
namespace Vista.Peripherals.Routers
{
    public class Folsom_MatrixPRO_With_Audio : Folsom_MatrixPRO
    {
        protected override string getSetOutputCommand(int output, int input)
        {
            return string.Format("RTEMP {0} {1} {1}\r", (output + 1), (input + 1));
        }
    }
}
