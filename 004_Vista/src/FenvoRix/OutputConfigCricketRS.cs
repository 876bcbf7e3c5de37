/*
 * Holds the settings for one Cricket RS system output and provides a lookup table of video formats
 * for matching Cricket inputs. The output config adds rotation, genlock offsets, physical-output
 * switches, frame lock and mixer layers to the base config. It copies, compares and clones those
 * fields together with the base fields, and reports an output rectangle whose sides are swapped
 * for quarter-turn rotations. The format list uses one shared static instance for several jobs:
 * mapping SDI format codes and measured component signals to input configs, listing the formats
 * each input port and connector supports, and testing pixel clocks against a 165 MHz limit.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Vista.Diagnostics;

namespace FenvoRix
{
  #region OutputConfigCricketRS

  /// <summary>
  /// Generic class for configuring a system output.
  /// </summary>
  [Serializable]
  public class OutputConfigCricketRS : OutputConfigBase
  {
    public OutputMode Mode;

    /// <summary>
    /// The Genlock horizontal offest.
    /// </summary>
    public int GenlockHOffset;
    /// <summary>
    /// The Genlock vertical offest.
    /// </summary>
    public int GenlockVOffset;
    public RotationMode Rotation;

    // Video Physical Output Type
    public bool IsSDIEnabled = true;

    public bool IsDVIEnabled = true;

    public bool IsAnalogEnabled = true;

    public bool AllowFrameLock = true;

    public URSLayerPair MixerLayers = URSLayerPair.Default;

    /// <summary>
    /// Leaves every field at its default: SDI, DVI and analog outputs enabled, frame lock allowed,
    /// and mixer layers set to URSLayerPair.Default.
    /// </summary>
    public OutputConfigCricketRS()
    {
    }

    /// <summary>
    /// Copy from OutputConfigBase
    /// </summary>
    public OutputConfigCricketRS( OutputConfigBase copyFrom )
    {
      // The whole copy is done by CopyFrom, so this constructor gives the same result as calling
      // CopyFrom on a fresh default instance.
      CopyFrom( copyFrom );
    }

    public override void CopyFrom( OutputConfigBase copyFrom )
    {
      // Base fields are copied first. The Cricket-specific fields are copied only when the source
      // is itself an OutputConfigCricketRS; for any other OutputConfigBase they keep their current
      // values, which are the defaults when called from the copy constructor.
      base.CopyFrom( copyFrom );
      OutputConfigCricketRS source = copyFrom as OutputConfigCricketRS;
      if( source != null )
      {
        ID = source.ID;
        Mode = source.Mode;

        Rotation = source.Rotation;

        IsAnalogEnabled = source.IsAnalogEnabled;
        IsDVIEnabled = source.IsDVIEnabled;
        IsSDIEnabled = source.IsSDIEnabled;
        AllowFrameLock = source.AllowFrameLock;

        GenlockHOffset = source.GenlockHOffset;
        GenlockVOffset = source.GenlockVOffset;
        MixerLayers = source.MixerLayers;
      }
    }

    /// <summary>
    /// Returns false for null or for any object that is not an OutputConfigCricketRS. It checks
    /// every Cricket-specific field and then defers to base.Equals for the shared fields.
    /// </summary>
    public override bool Equals( object obj )
    {
      OutputConfigCricketRS source = obj as OutputConfigCricketRS;
      if( source == null )
        return false;
      if( source.Mode != Mode ) 
        return false;
      if( source.Rotation != Rotation )
        return false;
      if (source.IsAnalogEnabled != IsAnalogEnabled)
        return false;
      if (source.IsDVIEnabled != IsDVIEnabled)
        return false;
      if (source.IsSDIEnabled != IsSDIEnabled)
        return false;
      if (source.AllowFrameLock != AllowFrameLock)
        return false;
      if (source.GenlockHOffset != GenlockHOffset)
        return false;
      if (source.GenlockVOffset != GenlockVOffset)
        return false;
      if (source.MixerLayers != MixerLayers)
        return false;
      return base.Equals( obj );        
    }

    /// <summary>
    /// Hashes only the base fields, so configs that differ only in their Cricket-specific fields
    /// get the same hash code.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #region IVistaCloneable Interface



    public override object Clone()
    {
      // Copies all fields through the copy constructor, and then assigns ID once more in the
      // initializer.
      return new OutputConfigCricketRS( this ) { ID = this.ID };
    }

    #endregion

    #region IOutputConfigurationHelper Interface



    public Rectangle GetOutputRect()
    {
      // A quarter turn swaps width and height. For example, HActive 1920 and VActive 1080 with
      // Rotate90 give a 1080 x 1920 rectangle; 0 and 180 degrees keep 1920 x 1080.
      if( this.Rotation == RotationMode.Rotate90 || this.Rotation == RotationMode.Rotate270 )
        return new Rectangle( 0, 0, this.VActive, this.HActive );
      else
        return new Rectangle( 0, 0, this.HActive, this.VActive );
    }

    #endregion
  }
  #endregion

  #region Cricket Video Format Sorted List

  /// <summary>
  /// Class containing a list of predefined VideoFormat objects with methods for matching
  /// InputConfigs to VideoFormats using FormatCodes.
  /// </summary>
  public class CricketVideoFormatSortedList : VideoFormatSortedList
  {
    #region Private members

    /// <summary>
    /// A single shared instance that all lookups go through, both static and instance methods,
    /// indexed by VideoFormatType.
    /// </summary>
    static CricketVideoFormatSortedList staticList = new CricketVideoFormatSortedList();

    #endregion

    #region Public static methods

    /// <summary>
    /// The odd input returns the keys of its connector's format-to-code table, in enum order.
    /// AnalogDVI returns the progressive formats under 165 MHz whatever the connector. Any other
    /// port gives null.
    /// </summary>
    public static IList<VideoFormatType> GetSupportedInputFormats( CricketInputPort inputType, InputConnector connector )
    {
      if( inputType == CricketInputPort.OddInput )
      {
        return getSupportedFormatsForOddInput( connector ).Keys;
      }
      else if( inputType == CricketInputPort.AnalogDVI )
      {
        return getSupportedFormatsForEvenInput( connector );
      }

      return null;
    }


    /// <summary>
    /// Returns the closest matching input configuration for the specified SDI format code
    /// and refresh rate code.
    /// </summary>
    /// <param name="formatCode">The DecodedFormatCode.</param>
    /// <param name="frequencyCode">The FreqenceyCode.</param>
    /// <returns>A valid input configuration or null.</returns>
    public InputConfig GetBestMatchSDI( int formatCode, int frequencyCode )
    {
      // Maps the decoded SDI format code to one fixed format. The frequencyCode is read only for
      // codes 3, 6 and 11, where it chooses between the fractional and the integer rate. Codes
      // outside 0 to 11 leave format null.
      VideoFormat format = null;

      // DecodedFormatCode 0, CCIR-601 625
      if( formatCode == 0 )
      {
        format = staticList[VideoFormatType.VF_PAL601_50];
      }
      // DecodedFormatCode 1, NTSC-601 525
      else if( formatCode == 1 )
      {
        format = staticList[VideoFormatType.VF_NTSC601_30];
      }
      // DecodedFormatCode 2, 720p
      else if( formatCode == 2 )
      {
        format = staticList[VideoFormatType.VF_720p_50];
      }
      // DecodedFormatCode 3, 720p
      else if( formatCode == 3 )
      {
        // Code 3 with frequencyCode 1 gives 720p 59; any other frequencyCode gives 720p 60. Code
        // 11 uses frequencyCode 3 for the same choice.
        if( frequencyCode == 1 )
          format = staticList[VideoFormatType.VF_720p_59];
        else
          format = staticList[VideoFormatType.VF_720p_60];
      }
      // DecodedFormatCode 4, 1080i
      else if( formatCode == 4 )
      {
        format = staticList[VideoFormatType.VF_1080i_24];
      }
      // DecodedFormatCode 5, 1080i
      else if( formatCode == 5 )
      {
        format = staticList[VideoFormatType.VF_1080i_25];
      }
      // DecodedFormatCode 6, 1080i
      else if( formatCode == 6 )
      {
        if( frequencyCode == 1 )
          format = staticList[VideoFormatType.VF_1080i_29];
        else
          format = staticList[VideoFormatType.VF_1080i_30];
      }
      // DecodedFormatCode 7, 1080p
      else if( formatCode == 7 )
      {
        format = staticList[VideoFormatType.VF_1080p_24];
      }
      // DecodedFormatCode 8, 1080p
      else if( formatCode == 8 )
      {
        format = staticList[VideoFormatType.VF_1080p_25];
      }
      // DecodedFormatCode 9, 1080p
      else if( formatCode == 9 )
      {
        format = staticList[VideoFormatType.VF_1080p_30];
      }
      // DecodedFormatCode 10, 1080p
      else if( formatCode == 10 )
      {
        format = staticList[VideoFormatType.VF_1080p_50];
      }
      // DecodedFormatCode 11, 1080p
      else if( formatCode == 11 )
      {
        if( frequencyCode == 3 )
          format = staticList[VideoFormatType.VF_1080p_59];
        else
          format = staticList[VideoFormatType.VF_1080p_60];
      }

      // An unknown code returns null instead of a default format.
      if( format != null )
      {
        return InputConfigFromFormat( format );
      }

      return null;
    }

    /// <summary>
    /// Returns the closest matching input configuration for the specified component signal
    /// using troll-and-test method between the analog component subset of our supported formats.
    /// </summary>
    /// <param name="vFreq">The vertical refresh rate.</param>
    /// <param name="vTotal">The vertical total.</param>
    /// <param name="interlaced">True if the signal is interlaced.</param>
    /// <returns>A valid input configuration or null.</returns>
    public InputConfig GetBestMatchComponent( float vFreq, int vTotal, bool interlaced )
    {
      // Only the vertical rate, vertical total and interlace flag are measured. HActive is left at
      // InputConfig's initial value, so the last narrowing pass in getClosestVideoFormat compares
      // against that value. Candidates are limited to the HD15 component formats.
      InputConfig signalTraits = new InputConfig() { VerticalFreq = vFreq, VTotal = vTotal, Interlaced = interlaced };
      VideoFormatType format = getClosestVideoFormat( signalTraits, getSupportedFormatsForOddInput( InputConnector.HD15 ).Keys ); 
      return InputConfigFromFormat( staticList[format] );
    }

    public bool IsAbove165Mhz( InputConfig config )
    {
      // The pixel clock is HTotal x VTotal x refresh, rounded up to whole MHz. For example, 2200 x
      // 1125 x 60 = 148.5 MHz rounds to 149, so the result is false; 165.2 MHz rounds to 166, so
      // it is true; exactly 165 MHz gives false.
      float clockFreq = config.HTotal * (float)config.VTotal * (float)config.VerticalFreq;
      int result = (int)Math.Ceiling( clockFreq / 1000000.0f );
      if( result > 165 )
        return true;
      else
        return false;
    }
    #endregion

    #region Protected static methods

    /// <summary>
    /// Give InputConfig attributes , Return the closest match of video format. 
    /// </summary>
    /// <param name="config"></param>
    /// <param name="validTypes"></param>
    /// <returns></returns>
    protected static VideoFormatType getClosestVideoFormat( InputConfig config, IList<VideoFormatType> validTypes )
    {
      // With a null candidate list or null config, the fixed SXGA 60 format is returned and no
      // matching is attempted.
      if( validTypes == null || config == null)
        return VideoFormatType.VF_SXGA_60;

      // Create a temporary list
      List<VideoFormat> list = new List<VideoFormat>();
      // Only candidates whose interlace flag matches the signal stay in the list, and they keep
      // the order of validTypes.
      foreach( VideoFormatType type in validTypes )
      {
        VideoFormat format = staticList[type];
        if( format.Interlaced == config.Interlaced )
        {
          list.Add( staticList[type] );
        }
      }

      int diff;
      float vTotal = 0.0f;
      float vBackup = float.MaxValue;
      // First find video formats with closest VTotal to the current input.
      foreach( VideoFormat format in list )
      {
        // Because the test uses strict less-than, the first candidate at the smallest distance
        // fixes vTotal. For example, a signal with VTotal 700 against candidates of 625 and 750
        // (distances 75 and 50) picks 750.
        diff = Math.Abs( format.VTotal - config.VTotal );
        if( diff < vBackup )
        {
          vTotal = format.VTotal;
          vBackup = diff;
        }
      }
      {
        // The loop has no increment step: RemoveAt shifts the next item into slot i, so i advances
        // only when an item is kept. Every candidate with the chosen VTotal survives, which allows
        // ties to go on to the next pass.
        for( int i = 0; i < list.Count; )
        {
          if( list[i].VTotal != vTotal )
          {
            list.RemoveAt( i );
          }
          else
          {
            i++;
          }
        }

        // Next find video formats with closest VerticalFreq to the current input.
        float vFreq = 0.0f;
        vBackup = float.MaxValue;
        float actual = 0;
        foreach( VideoFormat format in list )
        {
          // Among the survivors, the closest vertical rate is chosen in the same way and the list
          // is filtered again.
          actual = Math.Abs( format.VerticalFreq - config.VerticalFreq );
          if( actual < vBackup )
          {
            vFreq = format.VerticalFreq;
            vBackup = actual;
          }
        }
        {
          for( int i = 0; i < list.Count; )
          {
            if( list[i].VerticalFreq != vFreq )
            {
              list.RemoveAt( i );
            }
            else
            {
              i++;
            }
          }
        }

        // Next find video formats with closest HActive to the current input.
        float hActive = 0.0f;
        vBackup = float.MaxValue;
        foreach( VideoFormat format in list )
        {
          // The last narrowing pass uses HActive; any ties that remain are settled by list order
          // below.
          float a = Math.Abs( format.HActive - config.HActive );
          if( a < vBackup )
          {
            hActive = format.HActive;
            vBackup = a;
          }
        }
        {
          for( int i = 0; i < list.Count; )
          {
            if( list[i].HActive != hActive )
            {
              list.RemoveAt( i );
            }
            else
            {
              i++;
            }
          }
        }

        //Find correct enum.
        int index = staticList.IndexOfValue( list[0] );
        // The first survivor wins, and its enum key is found by looking the object up in the
        // shared list.
        return (VideoFormatType)staticList.GetKey( index );
      }
    }

    /// <summary>
    /// Returns the Cricket hardware code for the closest HD15 component format. For example, if the
    /// closest match is VF_1080i_25, the result is 7.
    /// </summary>
    public static int GetCricketComponentCode( InputConfig config )
    {
      SortedList<VideoFormatType, int> list = getSupportedFormatsForOddInput( InputConnector.HD15 );
      VideoFormatType type = getClosestVideoFormat( config, list.Keys );
      return list[type];
    }

    /// <summary>
    /// Each connector has its own numbering: a format's value is the code used for that connector,
    /// such as NTSC 601 being 0 on HD15 but 1 on SDI. Connectors not listed get an empty list.
    /// </summary>
    protected static SortedList<VideoFormatType, int> getSupportedFormatsForOddInput( InputConnector connector )
    {
      SortedList<VideoFormatType, int> list = new SortedList<VideoFormatType, int>();

      if( connector == InputConnector.HD15 )
      {
        list.Add( VideoFormatType.VF_NTSC601_30, 0 );
        list.Add( VideoFormatType.VF_PAL601_50, 1 );
        list.Add( VideoFormatType.VF_525p, 2 );
        list.Add( VideoFormatType.VF_625p_60, 3 );
        list.Add( VideoFormatType.VF_720p_59, 4 );
        list.Add( VideoFormatType.VF_720p_50, 5 );
        list.Add( VideoFormatType.VF_1080i_29, 6 );
        list.Add( VideoFormatType.VF_1080i_25, 7 );
        list.Add( VideoFormatType.VF_1080p_30, 8 );
        list.Add( VideoFormatType.VF_1080p_25, 9 );
        list.Add( VideoFormatType.VF_1080p_24, 10 );
        list.Add( VideoFormatType.VF_1080p_59, 11 );
        list.Add( VideoFormatType.VF_1080p_50, 12 );
      }
      else if( connector == InputConnector.SDI )
      {
        list.Add( VideoFormatType.VF_PAL601_50, 0 );
        list.Add( VideoFormatType.VF_NTSC601_30, 1 );

        list.Add( VideoFormatType.VF_720p_50, 2 );
        list.Add( VideoFormatType.VF_720p_59, 3 );

        list.Add( VideoFormatType.VF_1080p_23, 4 );
        list.Add( VideoFormatType.VF_1080i_25, 5 );
        list.Add( VideoFormatType.VF_1080i_29, 6 );

        list.Add( VideoFormatType.VF_1080p_24, 7 );
        list.Add( VideoFormatType.VF_1080p_25, 8 );

        list.Add( VideoFormatType.VF_1080p_30, 9 );
        list.Add( VideoFormatType.VF_1080p_50, 10 );
        list.Add( VideoFormatType.VF_1080p_59, 11 );
      }
      else if( connector == InputConnector.Composite )
      {
        list.Add( VideoFormatType.VF_NTSC601_30, 0 );
      }
      return list;
    }

    /// <summary>
    /// provides a list of the 165 MHz restrictions for the inputs.
    /// </summary>
    /// <returns></returns>
    protected static IList<VideoFormatType> getSupportedFormatsForEvenInput( InputConnector connector )
    {
      // Walks every format in the shared list and keeps the progressive ones whose pixel clock is
      // strictly below 165,000,000 Hz. For example, 2200 x 1125 x 60 = 148.5 MHz is kept.
      IList<VideoFormatType> list = new List<VideoFormatType>();

      foreach( VideoFormatType type in staticList.Keys )
      {
        VideoFormat format;

        format = staticList[type];
        if( format != null )
        {
          if( !format.Interlaced )
          {
            float clockFreq = format.HTotal * (float)format.VTotal * format.VerticalFreq;
            if( clockFreq < 165000000.0f )
              list.Add( type );
          }
        }
      }
      return list;
    }
    #endregion
  }
  #endregion
}
