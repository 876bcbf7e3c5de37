/*
 * Declares the callback for a router crosspoint change, which names the router, the output and the
 * input.
 */
namespace Vista.Peripherals.Routers
{
    public delegate void CrosspointChangedHandler(object sender, int routerID, int output, int input);
}
