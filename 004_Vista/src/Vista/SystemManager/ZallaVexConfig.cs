/*
 * Exposes a SystemMgr's presets, configs, routers, machines and settings as one serializable
 * object. Each property reads or writes the manager's live collections and values, and
 * RegularXmlArray tags each collection with its element and key types. The manager reference is
 * excluded from serialization, so only what the properties return is saved. Clear empties all of
 * these collections on the manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenvoRix;
using Vista.Peripherals.MachineControl;
using Vista.Peripherals.Routers;
using Vista.Runtime.Serialization;
using System.Collections;

namespace Vista.SystemManager
{
  [Serializable]
  public class ZallaVexConfig
  {
    /// <summary>
    /// Marked NonSerialized so that the manager itself is never written out; an instance only works
    /// once it is built with a manager.
    /// </summary>
    [NonSerialized]
    private SystemMgr mgr;

    public ZallaVexConfig(SystemMgr Manager)
    {
      this.mgr = Manager;
    }

    /// <summary>
    /// provides a list of the last input configs sent to the cricket inputs
    /// </summary>
    [RegularXmlArray(typeof(int), KeyType = typeof(int))]
    public SortedList<int, int>  LastInputConfigurationLoadedToCricketInputs
    {
      get
      {
        return mgr.LastInputConfigurationLoadedToCricketInputs;
      }
    }
    [RegularXmlArray(typeof(RouterData), KeyType=typeof(int))]
    public SortedList<int, RouterData> Routers
    {
      get 
      {
        // When no router HAL exists, a new empty list is returned each time, so anything added to
        // it is not stored anywhere.
        if( mgr.RouterHAL != null ) 
        {
          return mgr.RouterHAL.Routers; 
        }
        return new SortedList<int,RouterData>();

      }
    }

    [RegularXmlArray( typeof( MachineData ), KeyType = typeof( int ) )]
    public SortedList<int, MachineData> Machines
    {
      get
      {
        // The same fallback applies here: without a machine HAL, a fresh empty list is returned
        // and changes to it are lost.
        if (mgr.MachineHAL != null)
        {
          return mgr.MachineHAL.Machines;
        }
        return new SortedList<int, MachineData>();
      }
    }

    [RegularXmlArray( typeof( PixelSpace ), KeyType = typeof( int ) )]
    public PixelSpaceSortedList PixelSpaces
    {
      get { return mgr.PixelSpaces; }
    }

    [RegularXmlArray( typeof( PlayItem ), KeyType = typeof( int ) )]
    public PlayItemSortedList PlayItems
    {
      get { return mgr.PlayItems; }
    }

    [RegularXmlArray( typeof( InputConfig ), KeyType = typeof( int ) )]
    public InputConfigSortedList InputConfigs
    {
      get { return mgr.InputConfigs; }
    }

    [RegularXmlArray( true, KeyType = typeof( int ) )]
    public OutputConfigSortedList OutputConfigs
    {
      get { return mgr.OutputConfigs; }
    }

    [RegularXmlArray( typeof( Effect ), KeyType = typeof( int ) )]
    public EffectSortedList Effects
    {
      get { return mgr.Effects; }
    }

    [RegularXmlArray( typeof( Source ) )]
    public SourceSortedList Sources
    {
      get { return mgr.Sources; }
    }

    [RegularXmlArray( typeof( int ), KeyType = typeof( int ) )]
    public PreviewPixelSpaceSortedList PreviewPixelSpaces
    {
      get { return mgr.PreviewPixelSpaces; }
    }

    [RegularXmlArray( typeof( BasicPreset), typeof( int ) )]
    public BasicPresetSortedList BasicPresets
    {
      get { return mgr.BasicPresets; }
    }

    [RegularXmlArray( typeof( Treatment ), typeof( int ) )]
    public TreatmentSortedList Treatments
    {
      get { return mgr.Treatments; }
    }

    public int DefaultTreatmentID
    {
      // This value is stored on the Treatments collection, so it is read and written through that
      // list and not held here.
      get { return mgr.Treatments.DefaultTreatmentID; }
      set
      {
        mgr.Treatments.DefaultTreatmentID = value;
      }
    }

    [RegularXmlArray( typeof( string ), KeyType = typeof( int ) )]
    public SortedList FunctionKeyPages
    {
      get { return mgr.FunctionKeyPages; }

    }
    [RegularXmlArray( true, typeof( int ) )]
    public FunctionKeySortedList FunctionKeys
    {
      get { return mgr.FunctionKeys; }
    }

    public RegisterDataMap RegDataMap
    {
      get { return mgr.RegDataMap; }
      set { mgr.RegDataMap = value; }
    }

    public int ConfigOutput
    {
      get { return mgr.ConfigOutput; }
      set { mgr.ConfigOutput = value; }
    }

    public bool OpMonOverlay
    {
      get { return mgr.OpMonOverlay; }
      set { mgr.OpMonOverlay = value; }
    }

    public bool LiveUpdatesEnabled
    {
      get { return mgr.LiveUpdatesEnabled; }
      set { mgr.LiveUpdatesEnabled = value; }
    }

    [RegularXmlArray( typeof( FrameConfig ), KeyType = typeof( int ) )]
    public SortedList<int, FrameConfig> FrameConfigs
    {
      get { return mgr.FrameConfigs; }
    }

    [RegularXmlArray( typeof( int ) )]
    public List<int> AlwaysRelativeLayers
    {
      get { return mgr.AlwaysRelativeLayers; }
      set { mgr.AlwaysRelativeLayers = value; }
    }

    /// <summary>
    /// Returns early when there is no manager. Only collections are emptied; ConfigOutput,
    /// OpMonOverlay and LiveUpdatesEnabled keep their values.
    /// </summary>
    public void Clear()
    {
      if (mgr == null)
        return;

      mgr.PixelSpaces.Clear();
      mgr.PlayItems.Clear();
      mgr.InputConfigs.Clear();
      mgr.OutputConfigs.Clear();
      mgr.Effects.Clear();
      mgr.Sources.Clear();
      mgr.PreviewPixelSpaces.Clear();
      mgr.BasicPresets.Clear();
      mgr.Treatments.Clear();
      mgr.FunctionKeys.Clear();
      mgr.FunctionKeyPages.Clear();
      mgr.RegDataMap.ClearAll();
      mgr.FrameConfigs.Clear();
      mgr.AlwaysRelativeLayers.Clear();
      mgr.LastInputConfigurationLoadedToCricketInputs.Clear();

      // Routers and machines are cleared through their HALs, and only when those HALs exist.
      if( mgr.RouterHAL != null )
        mgr.RouterHAL.ClearRouters();

      if( mgr.MachineHAL != null )
        mgr.MachineHAL.ClearMachines();
    }
  }
}
