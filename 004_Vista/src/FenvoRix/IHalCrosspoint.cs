/*
 * Contract that sets a crosspoint, routing an input index to an output index within a frame.
 */
namespace FenvoRix
{
   public interface IHalCrosspoint
   {
      void SetCrosspoint(int frameID, int outputIndex, int inputIndex);
   }
}
