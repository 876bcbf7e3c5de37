/*
 * Extends IPRouter with a telnet username and password, plus a read-only flag that says whether
 * they are required.
 */
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    public interface ITelnetRouter : IPRouter
    {
        bool UsernamePasswordRequired { get; }
        string Username { get; set; }
        string Password { get;  set; }
    }
}
