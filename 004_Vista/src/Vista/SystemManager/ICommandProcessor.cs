/*
 * Contract for turning command bytes into a returned byte array and reporting a
 * StringCommandError. ProcessChars also reports how many bytes of the buffer it consumed.
 */
namespace Vista.SystemManager
{
    public interface ICommandProcessor
    {
        byte[] ProcessCommand(byte[] cmd, SystemMgr sys, out StringCommandError result);
        byte[] ProcessChars(byte[] buffer, int startIndex, int length, SystemMgr sys, out StringCommandError result, out int bytesProcessed);
        void Shutdown();
    }
}
