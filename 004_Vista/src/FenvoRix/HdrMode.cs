using System.ComponentModel;

namespace FenvoRix
{
   /// <summary>
   /// High dynamic range transfer of an input signal; Off is standard dynamic range.
   /// </summary>
   public enum HdrMode
   {
      [Description("Off")]
      Off,
      [Description("HDR10 (PQ)")]
      Pq,
      [Description("HLG")]
      Hlg
   }
}
