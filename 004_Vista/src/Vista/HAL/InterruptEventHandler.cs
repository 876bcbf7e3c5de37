/*
 * Declares the handler signature for events that carry InterruptEventArgs.
 */
namespace Vista.HAL
{
    public delegate void InterruptEventHandler(object sender, InterruptEventArgs e);

}
