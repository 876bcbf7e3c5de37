using System.ComponentModel;

namespace FenvoRix
{
   /// <summary>
   /// Chroma subsampling of an input signal.
   /// </summary>
   public enum Chroma
   {
      [Description("4:4:4")]
      Chroma444,
      [Description("4:2:2")]
      Chroma422,
      [Description("4:2:0")]
      Chroma420
   }
}
