using System;
using System.Reflection;
using Vista.Diagnostics;

namespace FenvoRix
{
  /// <summary>
  /// Helper methods for creating Spyder specific EDID data.
  /// </summary>
  public static class SpyderEdidData
  {
    // Monitor Name (typically used as 3rd block in EDID data)
    public const int SpyderDescriptorBlockID = 3;

    /// <summary>
    /// Gets the EDID factory default for a Spyder system.
    /// </summary>
    public static EdidData FactoryDefault
    {
      // Each access builds a new EdidData from the embedded resource; if loading fails, the object
      // comes back without the default data.
      get
      {
        EdidData data = new EdidData();
        loadDefault( data );
        return data;
      }
    }

    /// <summary>
    /// Determines if the given EDID data has a Spyder Monitor Descriptor Block.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool IsSpyderMonitorDescriptor( EdidData data )
    {
      // False when either block is absent or not a monitor descriptor; otherwise the block must
      // equal the factory default.
      EdidData.EdidMonitorDescriptor defBlock = FactoryDefault.GetDescriptionBlock( SpyderDescriptorBlockID ) as EdidData.EdidMonitorDescriptor;
      EdidData.EdidMonitorDescriptor descBlock = data.GetDescriptionBlock( SpyderDescriptorBlockID ) as EdidData.EdidMonitorDescriptor;
      if( defBlock == null || descBlock == null )
      {
        return false;
      }
      return defBlock.Equals( descBlock );
    }

    /// <summary>
    /// Sets the Spyder Monitor Description Block and updates the EDID checksum.
    /// </summary>
    /// <param name="data"></param>
    /// <returns>True on success</returns>
    public static bool SetSpyderDescriptionBlock( EdidData data )
    {
      // Copies block 3 from the factory default, then refreshes the checksum because the block
      // bytes changed; the result is checked by reading the block back.
      data.SetDescriptionBlock(FactoryDefault, SpyderDescriptorBlockID);
      data.UpdateChecksum();
      return IsSpyderMonitorDescriptor( data );
    }

    private static bool loadDefault( EdidData data )
    {
      try
      {
        Assembly exe = Assembly.GetExecutingAssembly();
        byte[] resourceEdidData = Vista.Properties.Resources.DefaultEdid_Spyder_Digital;
        // Returns false for a missing resource or any load exception; FactoryDefault ignores this
        // result.
        if( resourceEdidData != null )
        {
          data.FromByteArray( resourceEdidData );
          return true;
        }
      }
      catch( Exception ex )
      {
        TraceQueue.Trace( "Exception loading defaults: " + ex.Message, TracingLevel.Error );
      }
      return false;
    }
  }
}
