/*
 * Eleven test pattern modes, VColorBars at 0 through ColorGradient8Bit at 10.
 */
namespace FenvoRix
{
   public enum TestPatternMode
   {
      VColorBars,
      HGrayScale,
      HColorBars,
      ColorField,
      VGrayScale,
      SplitGrayScale,
      VPixelOnOff,
      HPixelOnOff,
      Gamma,
      ColorRamp8Bit,
      ColorGradient8Bit,
   }
}
