namespace FenvoRix
{
   /// <summary>
   /// Format of an EDID file.
   /// </summary>
   public enum EdidFileFormat
   {
      /// <summary>
      /// The EDID file is a straight binary dump of the 256-byte EDID.
      /// </summary>
      Binary,

      /// <summary>
      /// The EDID file is in a text-file format containing mnemonics for setting key EDID values,
      /// used by a tool called "Phoenix Editor".
      /// </summary>
      PhoenixEditor
   }
}
