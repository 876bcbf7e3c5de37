/*
 * Mixer transition type: Mix, the default 0, or Morph.
 */
namespace FenvoRix
{
   public enum MixerTransType
   {
      Mix,
      Morph
   }
}
