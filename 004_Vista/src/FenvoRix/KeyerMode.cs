using System.ComponentModel;

namespace FenvoRix
{
   /// <summary>
   /// Each member's Description string can be read at runtime through reflection, but the XML
   /// summary cannot. Editing one leaves the other unchanged. Off is 0 and the default.
   /// </summary>
   public enum KeyerMode
   {
      /// <summary>
      /// Disabled all keyer modes
      /// </summary>
      [Description("Disabled all keyer modes")]
      Off,

      /// <summary>
      /// Creates a luminance key, based on the level of black in the source content
      /// </summary>
      [Description("Creates a luminance key, based on the level of black in the source content")]
      Luma, 

      /// <summary>
      /// Creates a color key, removing portions of the source content based on a user defined color
      /// </summary>
      [Description("Creates a color key, removing portions of the source content based on a user defined color")]
      Color, 
      
      /// <summary>
      /// Provides the cut channel for a linear key
      /// </summary>
      [Description("Provides the cut channel for a linear key")]
      Cut, 
      
      /// <summary>
      /// provides the fill channel for a linear key
      /// </summary>
      [Description("provides the fill channel for a linear key")]
      Fill
   }
}
