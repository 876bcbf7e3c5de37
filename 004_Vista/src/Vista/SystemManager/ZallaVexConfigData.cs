/*
 * A serializable snapshot of a system configuration. It holds machines, routers, pixel spaces,
 * play items, input and output configs, effects, sources, presets, treatments, function keys, the
 * register map, frame configs, layer lists and a few scalar settings. The parameterless
 * constructor creates empty collections and defaults. The SystemMgr constructor takes the
 * manager's own collection objects by reference wherever they are non-null. Clear empties the
 * collections and restores the scalar defaults.
 */
#region Using - Libraries
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime;
#endregion //Using - Libraries

#region Using - Project Specific
using FenvoRix;
using Vista.Diagnostics;
#endregion //Using - Project Specific

namespace Vista.SystemManager
{
    [Serializable]
    public class ZallaVexConfigData
    {
        /// <summary>
        /// Sets the defaults: no default treatment (-1), ConfigOutput -1, overlay on and live
        /// updates on.
        /// </summary>
        public ZallaVexConfigData()
        {
            this.Machines = new SortedList<int, Peripherals.MachineControl.MachineData>();
            this.Routers = new SortedList<int, Peripherals.Routers.RouterData>();
            this.Script = new ScriptFile();
            this.StereoPixelSpaces = new SortedList<int, int>();
            this.PixelSpaces = new PixelSpaceSortedList();
            this.PlayItems = new PlayItemSortedList();
            this.InputConfigs = new InputConfigSortedList();
            this.OutputConfigs = new OutputConfigSortedList();
            this.Effects = new EffectSortedList();
            this.Sources = new SourceSortedList();
            // The preview list is built around the PixelSpaces instance created just above, so the
            // two start linked.
            this.PreviewPixelSpaces = new PreviewPixelSpaceSortedList(this.PixelSpaces);
            this.Presets = new SortedList();
            this.BasicPresets = new BasicPresetSortedList();
            this.Treatments = new TreatmentSortedList();
            this.FunctionKeys = new FunctionKeySortedList();
            this.FunctionKeyPages = new SortedList();
            this.RegDataMap = new RegisterDataMap();
            this.FrameConfigs = new SortedList<int, FrameConfig>();
            this.AlwaysRelativeLayers = new List<int>();
            this.AutoSyncOnChangeLayers = new List<int>();

            LastScriptFileName = String.Empty;
            LastConfigsLoadedOnCricketInputs = new SortedList<int, int>();
            DefaultTreatmentID = -1;
            ConfigOutput = -1;     // Default to output mon. 
            OpMonOverlay = true;   // Default to overlay on.
            LiveUpdatesEnabled = true;
        }

        /// <summary>
        /// A null manager returns at once. Every collection field is then left null and the scalars
        /// keep their field initializers: LiveUpdatesEnabled true, LastScriptFileName empty, the
        /// rest zero or false. Unlike the parameterless constructor, nothing is pre-created here. A
        /// manager property that is null leaves its field null, and Script, StereoPixelSpaces,
        /// Presets and AutoSyncOnChangeLayers are never set.
        /// </summary>
        public ZallaVexConfigData(SystemMgr mgr)
        {
            if (mgr == null)
            {
                return;
            }

            try
            {
                if (mgr.MachineHAL != null)
                {
                    // Each assignment keeps a reference to the manager's collection rather than
                    // building a new one, so later changes made through either side are seen by
                    // both.
                    this.Machines = mgr.MachineHAL.Machines;
                }

                if (mgr.RouterHAL != null)
                {
                    this.Routers = mgr.RouterHAL.Routers;
                }

                if (mgr.PixelSpaces != null)
                {
                    this.PixelSpaces = mgr.PixelSpaces;
                }

                if (mgr.PlayItems != null)
                {
                    this.PlayItems = mgr.PlayItems;
                }

                if (mgr.InputConfigs != null)
                {
                    this.InputConfigs = mgr.InputConfigs;
                }

                if (mgr.OutputConfigs != null)
                {
                    this.OutputConfigs = mgr.OutputConfigs;
                }

                if (mgr.Effects != null)
                {
                    this.Effects = mgr.Effects;
                }

                if (mgr.Sources != null)
                {
                    this.Sources = mgr.Sources;
                }

                if (mgr.PreviewPixelSpaces != null)
                {
                    this.PreviewPixelSpaces = mgr.PreviewPixelSpaces;
                }

                if (mgr.BasicPresets != null)
                {
                    this.BasicPresets = mgr.BasicPresets;
                }

                if (mgr.Treatments != null)
                {
                    this.Treatments = mgr.Treatments;
                }

                // Falls back to -1 when the manager has no treatments, matching the parameterless
                // default.
                if (mgr.Treatments != null)
                {
                    DefaultTreatmentID = mgr.Treatments.DefaultTreatmentID;
                }
                else
                {
                    DefaultTreatmentID = -1;
                }

                if (mgr.FunctionKeys != null)
                {
                    this.FunctionKeys = mgr.FunctionKeys;
                }

                if (mgr.FunctionKeyPages != null)
                {
                    this.FunctionKeyPages = mgr.FunctionKeyPages;
                }

                if (mgr.RegDataMap != null)
                {
                    this.RegDataMap = mgr.RegDataMap;
                }

                if (mgr.FrameConfigs != null)
                {
                    this.FrameConfigs = mgr.FrameConfigs;
                }

                if (mgr.AlwaysRelativeLayers != null)
                {
                    this.AlwaysRelativeLayers = mgr.AlwaysRelativeLayers;
                }

                if (mgr.LastInputConfigurationLoadedToCricketInputs != null)
                {
                    LastConfigsLoadedOnCricketInputs = mgr.LastInputConfigurationLoadedToCricketInputs;
                }
                // These three scalars are read from the manager unconditionally.
                ConfigOutput = mgr.ConfigOutput;
                OpMonOverlay = mgr.OpMonOverlay;
                LiveUpdatesEnabled = mgr.LiveUpdatesEnabled;
            }
            catch (System.Exception e)
            {
                // An exception stops filling partway. Fields already assigned keep their values
                // and the rest stay null or at their initializers.
                Vista.Diagnostics.TraceQueue.Trace("Exception setting data: " + e.Message);
            }
        }

        public SortedList<int, FrameConfig> FrameConfigs;
        public SortedList<int, Vista.Peripherals.MachineControl.MachineData> Machines;
        public SortedList<int, Vista.Peripherals.Routers.RouterData> Routers;
        public ScriptFile Script;
        public SortedList<int, int> StereoPixelSpaces;
        public PixelSpaceSortedList PixelSpaces;
        public PlayItemSortedList PlayItems;
        public InputConfigSortedList InputConfigs;
        public OutputConfigSortedList OutputConfigs;
        public EffectSortedList Effects;
        public SourceSortedList Sources;
        public PreviewPixelSpaceSortedList PreviewPixelSpaces;
        public SortedList Presets;
        public BasicPresetSortedList BasicPresets;
        public TreatmentSortedList Treatments;
        public FunctionKeySortedList FunctionKeys;
        public SortedList FunctionKeyPages;
        public RegisterDataMap RegDataMap;
        public List<int> AlwaysRelativeLayers;
        public List<int> AutoSyncOnChangeLayers;
        public SortedList<int, int> LastConfigsLoadedOnCricketInputs;

        /// <summary>
        /// Only LastScriptFileName and LiveUpdatesEnabled have initializers. DefaultTreatmentID,
        /// ConfigOutput and OpMonOverlay get their defaults only in the constructors and Clear.
        /// </summary>
        public string LastScriptFileName = String.Empty;
        public int DefaultTreatmentID;
        public int ConfigOutput;            // the currently selected output config
        public bool OpMonOverlay;           // flag indicating if we should overlay or scale the Op Mon input
        public bool LiveUpdatesEnabled = true;

        /// <summary>
        /// The collections cleared without a null check throw if they are null, as after the
        /// SystemMgr constructor when a manager collection was missing. The catch then traces the
        /// error and skips the remaining clears and scalar resets. When built from a SystemMgr
        /// these are the manager's own collections, so clearing empties them there too.
        /// </summary>
        public void Clear()
        {
            try
            {
                this.Machines.Clear();
                this.Routers.Clear();
                if (this.Script != null) this.Script.Clear();
                if (this.StereoPixelSpaces != null) this.StereoPixelSpaces.Clear();
                this.PixelSpaces.Clear();
                this.PlayItems.Clear();
                this.InputConfigs.Clear();
                this.OutputConfigs.Clear();
                this.Effects.Clear();
                this.Sources.Clear();
                this.PreviewPixelSpaces.Clear();
                if (this.Presets != null) this.Presets.Clear();
                this.BasicPresets.Clear();
                this.Treatments.Clear();
                this.FunctionKeys.Clear();
                this.FunctionKeyPages.Clear();
                // The register map is emptied through ClearAll rather than Clear.
                this.RegDataMap.ClearAll();
                this.FrameConfigs.Clear();
                // AutoSyncOnChangeLayers and LastConfigsLoadedOnCricketInputs are not cleared here
                // and keep their contents.
                this.AlwaysRelativeLayers.Clear();

                LastScriptFileName = String.Empty;
                DefaultTreatmentID = -1;
                ConfigOutput = -1;     // Default to output mon. 
                OpMonOverlay = true;   // Default to overlay on.
                LiveUpdatesEnabled = true;
            }
            catch (System.Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception in ZallaVexConfigData ClearAll: " + e.Message);
            }
        }
    }
}
