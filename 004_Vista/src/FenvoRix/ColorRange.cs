using System.ComponentModel;

namespace FenvoRix
{
   /// <summary>
   /// Quantization range of an input signal's levels.
   /// </summary>
   public enum ColorRange
   {
      [Description("Full")]
      Full,
      [Description("Limited")]
      Limited
   }
}
