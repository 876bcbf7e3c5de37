/*
 * Delegate for layer events, passing the sender and a LayerEventArgs.
 */
namespace FenvoRix
{
  public delegate void LayerEventHandler(object sender, LayerEventArgs e);
}
