/*
 * Delegate for apply-treatment events, passing the sender and an ApplyTreatmentEventArgs.
 */
namespace FenvoRix
{
  public delegate void OnApplyTreatmentEventHandler(object sender, ApplyTreatmentEventArgs e);
}
