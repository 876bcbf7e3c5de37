using System.ComponentModel;

namespace FenvoRix
{
   /// <summary>
   /// Bits per colour component of an input signal.
   /// </summary>
   public enum BitDepth
   {
      [Description("8 bit")]
      Bit8,
      [Description("10 bit")]
      Bit10,
      [Description("12 bit")]
      Bit12
   }
}
