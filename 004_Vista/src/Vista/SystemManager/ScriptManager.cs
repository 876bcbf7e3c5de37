using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.Runtime.Serialization;
using Vista.SystemManager.Cricket.LE;

namespace Vista.SystemManager
{
    [Serializable]
    public class ScriptManager
    {
        private ScriptFile scratch;

        [NonSerialized]
        private SystemMgr sys;

        private bool previewOnlyScriptingEnabled;

        ///<summary>Creates a new ScriptManager attached to the specified system manager class.</summary>
        ///<param name="sys">The system manager that is in charge of this script manager.</param>
        public ScriptManager( SystemMgr sys )
        {
            this.sys = sys;
            fileName = sys.ScriptFolder + "Scripts.xml";
        }

        public string FileName
        {
            get => fileName;
            set => fileName = value;
        }

        private string fileName = string.Empty;
    
        ///<summary>This method gets called after the system manager has been re-serialized</summary>
        public void Startup()
        {
            if( sys != null )
                sys.TimeChanged += new EventHandler( systemTimeChanged );
        }

        ///<summary>This method gets called when the system manager shuts down</summary>
        public void Shutdown()
        {
            if( sys != null )
                sys.TimeChanged -= new EventHandler( systemTimeChanged );
        }

        private ScriptFile Scratch
        {
            get => scratch;
            set => scratch = value;
        }

        [NonSerialized]
        private int lastScriptID = -1;
        public int LastScriptID
        {
            get => lastScriptID;
            set => lastScriptID = value;
        }

        [NonSerialized]
        private string lastScriptName = string.Empty;
        public string LastScriptName
        {
            get => lastScriptName;
            set => lastScriptName = value;
        }
    
        [NonSerialized]
        private int lastScriptCue = -1;
        public int LastScriptCue {
            get => lastScriptCue;
            set => lastScriptCue = value;
        }

        [NonSerialized]
        private string nextCueLabel = string.Empty;
        public string NextCueLabel
        {
            get => nextCueLabel;
            set => nextCueLabel = value;
        }
    
        [NonSerialized]
        private int lastScriptCueCount = -1;
        public int LastScriptCueCount {
            get => lastScriptCueCount;
            set => lastScriptCueCount = value;    
        }

        [RegularXmlArray( typeof( ScriptFile ), KeyType = typeof( int ) )]
        public ScriptSortedList Scripts
        {
            get => scripts;
            set => scripts = value;
        }

        [RegularXmlArray( true, KeyType = typeof( int ) )]
        public CommandKeySortedList CommandKeys
        {
            get => commandKeys;
            set => commandKeys = value;
        }

        [RegularXmlArray( typeof( string ), KeyType = typeof( int ) )]
        public SortedList CommandKeyPages
        {
            get => commandKeyPages;
            set => commandKeyPages = value;
        }

        [RegularXmlSerializable( false )]
        public bool PreviewOnlyScriptingEnabled
        {
            get => previewOnlyScriptingEnabled;
            set => previewOnlyScriptingEnabled = value;
        }

        #region List of Running Scripts
        private readonly Dictionary<int, ScriptFile> runningList = new();
    
        public List<ScriptFile> GetRunningScripts()
        {
            List<ScriptFile> cpy;
            lock( runningList )
            {
                cpy = [.. runningList.Values];
            }
            return cpy;
        }

        public void AddRunningScript( ScriptFile script )
        {
            lock( runningList )
            {
                if( runningList.ContainsKey( script.ID ) )
                    return;

                runningList.Add( script.ID, script );
            }
        }

        public void RemoveRunningScript( ScriptFile script )
        {
            lock( runningList )
            {
                if( runningList.ContainsKey( script.ID ) )
                    runningList.Remove( script.ID );
            }
        }

        public bool IsScriptRunning( int id )
        {
            bool res;
            lock( runningList )
            {
                res = runningList.ContainsKey( id );
            }
            return res;
        }

        public bool IsScriptRunning( ScriptFile script )
        {
            bool res;
            lock( runningList )
            {
                res = runningList.ContainsKey( script.ID );
            }
            return res;
        }

        public void StopAllRunning()
        {
            lock( runningList )
            {
                runningList.Clear();
            }
        }

        public void ClockUpdate( int clockSourceID, TimeCode time )
        {
            lock( runningList )
            {
                foreach( ScriptFile script in runningList.Values )
                {
                    script.ClockUpdate( sys, clockSourceID, time );
                }

            }
        }
        #endregion

        ///<summary>Adds a script to the database.  If the ID is not in the db, it is added.  If it is in the db already, it is replaced.</summary>
        ///<param name="id">The ID to replace or -1 to set the scratch script.</param>
        ///<param name="script">The ScriptFile to insert at this ID.</param>
        public int SetScript( int id, ScriptFile script )
        {
            // Every running script is stopped before a script is replaced, including scripts that
            // are unrelated to the one being replaced.
            StopAllRunning();   //don't overwrite something while its running!
            if( id == -1 )
                scratch = script;
            else
                scripts.Add( id, script );

            // The notification uses the script's own ID, not the id argument. When setting the
            // scratch script with -1, those two can differ.
            sys.PerformScriptModified( script.ID, true );

            // The returned value is the stored script's revision, which callers can compare later.
            return script.Revision;
        }
    
        ///<summary>Increments a script's revision number which is kept as a strictly increasing    sequence.</summary>
        ///<param name="scriptID">The ID of the script to increment.</param>
        public void IncrementVersion( int scriptID )
        {
            ScriptFile script = scripts[ scriptID ];
            // If no script exists at that ID, the scratch script is the one whose revision is
            // bumped, whatever ID was passed in.
            if( script == null )
                script = scratch;
            if( script != null )
                script.Revision++;
        }

        ///<summary>Gets the ScriptFile at the specified ID or null if there is no object at that ID in the db.</summary>
        ///<param name="id">The ID to query or -1 to return the scratch script.</param>
        ///<returns>The found ScriptFile or null.</returns>
        public ScriptFile GetScript( int id )
        {
            // ID -1 always means the scratch script. If it is missing, it is created on demand
            // with a three-cue Preview/Program/empty layout, so callers never get null for -1.
            if( id == -1 )
            {
                if( scratch == null )
                {
                    scratch = new ScriptFile();

                    scratch.AddCueData( 0, new CueData( 0, string.Empty, "Preview" ) );
                    scratch.AddCueData( 1, new CueData( 1, string.Empty, "Program" ) );
                    scratch.AddCueData( 2, new CueData( 2, string.Empty, string.Empty ) );
                }
                return scratch;
            }
            return scripts[ id ];
        }

        ///<summary>The scripts, keyed by script ID.</summary>
        private ScriptSortedList scripts = new();

        ///<summary>The command keys, keyed by command key ID.</summary>
        private CommandKeySortedList commandKeys = new();

        ///<summary>Saves the current script database into an XML file.</summary>
        public bool Save()
        {
            try
            {
                // The whole manager is written through its serializable members. Fields marked
                // NonSerialized, such as the running state and last-cue display values, are not
                // saved.
                RegularXmlSerializer.Serialize(fileName, typeof(ScriptManager), this, true);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception saving ScriptManager: " + ex.Message);
                return false;
            }
        }

        public void Load()
        {
            try
            {
                // Everything is cleared before reading, so a failed or partial load leaves an
                // empty or partly filled database rather than the old one. Errors are only traced.
                ClearAll();
                RegularXmlSerializer.Deserialize(fileName, typeof(ScriptManager), this, false);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception loading ScriptManager: " + ex.Message);
            }
        }

        public void EditSource(string origName, Source editedSource)
        {
            foreach (ScriptFile script in scripts)
            {
                script.EditSource(origName, editedSource);
            }
        }

    
        #region Script running
        public void RunScript( int scriptID, int cue )
        {
            RunScript(scriptID, cue, true);
        }

        ///<summary>Loads the specified cue of the specified script in to the ProEcho hardware.
        ///This will start the clock if there are triggers associated with the specified cue.
        ///</summary>
        ///<param name="scriptID">The ID of the script file to run.</param>
        ///<param name="cue">The cue of the script file to run.</param>
        public void RunScript( int scriptID, int cue, bool enableTriggers )
        {
            if( cue < 0 )
                return;

            // Scripts run one at a time here: starting a script that is not already running stops
            // every other running script. Passing enableTriggers false always stops them all,
            // including this one, so the cue loads without keeping any script in the running list.
            if( ( !IsScriptRunning( scriptID ) && runningList.Count > 0 ) || !enableTriggers )
                StopAllRunning();

            // The same notification fires twice, with false before the cue is loaded and true
            // after it, so listeners can bracket the run. Every path that reaches the end sends
            // both, even when the script is not found.
            sys.PerformScriptRun( scriptID, cue, false );

            ScriptFile sFile = null;
            if( scriptID == -1 )
                sFile = scratch;
            else
                sFile = scripts[ scriptID ];

            if( sFile != null )
            {
                //First let's check for a direct jump type - if we have one, we can short circuit
                //our logic by recursing here instead
                CueData cd = sFile.GetCueData( cue );
                if( cd != null && cd.JumpType == JumpType.Direct )
                {
                    CueData jump = sFile.GetCueData( cd.JumpTo );
                    if( jump != null && jump.JumpType == JumpType.TriggerStart )
                    {
                        // This is the special case: We have a direct jump to a cue that Triggers On Start.
                        // This is, functionally, the same as a call statement.
                        sFile.ResolveWaitXTimeIfNeeded( sys, cue - 1 );
                        // A direct jump to a cue whose jump type is TriggerStart is followed at
                        // once by recursing into the target cue. The cue that was asked for is
                        // never run itself, and the last-script fields describe the target. Each
                        // such hop adds one recursion level and one more pair of PerformScriptRun
                        // notifications.
                        RunScript( scriptID, cd.JumpTo, enableTriggers );
                        return;
                    }
                }

                lastScriptID = scriptID;
                lastScriptCue = cue;
                lastScriptName = sFile.Name;
                lastScriptCueCount = sFile.CueDatas.Count;
                // The next-cue label is read from cue + 1, not from the cue's JumpTo target, so it
                // shows the following cue in order even when this cue jumps elsewhere.
                CueData nextCue = sFile.GetCueData( cue + 1 );
                if( nextCue != null && nextCue.Name != null && nextCue.Name != string.Empty )
                    nextCueLabel = nextCue.Name;
                else
                    nextCueLabel = string.Empty;

                sFile.Run( sys, cue, enableTriggers );
            }
            else
            {
                lastScriptID = -1;
                lastScriptCue = -1;
                lastScriptName = string.Empty;
                nextCueLabel = string.Empty;
                lastScriptCueCount = -1;
            }

            sys.PerformScriptRun( scriptID, cue, true );
        }

        #endregion

        ///<summary>Resets the script object completely.</summary>
        public void ClearAll()
        {
            StopAllRunning();
            scripts.Clear();
            commandKeys.Clear();
            commandKeyPages.Clear();

            sys.PerformDataObjectChanged( DataTypes.CommandKeys );
        }
        
        #region Utility Functions for keys and storage

        ///<summary>The command key page names, keyed by page ID.</summary>
        private SortedList commandKeyPages = new();    //int1 ID, string2 Name

        ///<summary>Find an ID for a new script with is guaranteed to be higher than
        ///any currently used script ID.
        ///</summary>
        ///<returns>A new script ID.</returns>
        public int GetNextScriptID()
        {
            // An empty table starts numbering at 0.
            if( scripts.Count == 0)
                return 0;

            //Since scripts are held in an ordered list, we can simply use the
            // last element's ID (which will be the highest ID used) plus one
            return (int)scripts.GetKey( scripts.Count - 1 ) + 1;
        }

        ///<summary>Find an ID for a new script key which is guaranteed to be higher than any
        ///currently used keyframe ID.
        ///</summary>
        ///<returns>A new keyframe ID.</returns>
        public int GetNextCommandKeyID()
        {
            //use last element ID + 1
            if (commandKeys.Count == 0)
                return 0;

            //Since keys are held in an ordered list, we can simply use the
            // last element's ID (which will be the highest ID used) plus one
            return (int)commandKeys.GetKey( commandKeys.Count - 1 ) + 1;
        }

        ///<summary>Adds a keyframe to the command key database.  If the key is not in the db already, it is inserted.  If the key is already in the db, it is replaced.</summary>
        ///<param name="id">The ID to set.</param>
        ///<param name="key">The key to add.</param>
        public void SetCommandKey( int id, CommandKey key )
        {
            commandKeys.Add( id, key );
            sys.PerformDataObjectChanged( DataTypes.CommandKeys );
        }

        ///<summary>Removes a keyframe from the key db.</summary>
        ///<param name="id">The ID to remove.</param>
        public void RemoveCommandKey( int id )
        {
            CommandKey key = commandKeys[ id ];
            // Only script keys are removed. A key ID of any other CommandKey type is left
            // untouched and no notification is sent.
            if( key != null && key is CommandKeyScript )
            {
                commandKeys.Remove( id );

                //try to delete the script too if no other keys use it
                int scriptId = ( key as CommandKeyScript ).ScriptID;
                bool canRemoveScript = true;
                // The key has already been removed, so this scan only finds other keys that still
                // point at the same script.
                foreach( CommandKey k in commandKeys )
                {
                    CommandKeyScript cks = k as CommandKeyScript;
                    if( cks != null && cks.ScriptID == scriptId )
                        canRemoveScript = false;
                }

                // The script is deleted only when no remaining key refers to it. A scratch ID of
                // -1 is never in the scripts table, so it is never removed here.
                if( canRemoveScript && scripts.ContainsKey( scriptId ) )
                {
                    scripts.Remove( scriptId );
                    sys.PerformScriptModified( scriptId, true );
                    sys.PerformDataObjectChanged( DataTypes.CommandKeys );
                }
                else
                    sys.PerformDataObjectChanged( DataTypes.CommandKeys );
            }
        }

        ///<summary>Gets a keyframe from the key db.</summary>
        ///<param name="id">The ID to query.</param>
        ///<returns>The found key or null.</returns>
        public CommandKey GetCommandKey( int id )
        {
            CommandKey cmdKey = commandKeys[ id ];
            if( cmdKey != null )
            {
                // The key's Absolute flag is refreshed from its script on every read, so it always
                // reports the script's current state rather than the stored one.
                if( cmdKey is CommandKeyScript cks )
                {
                    ScriptFile script = GetScript( cks.ScriptID );
                    if( script != null )
                        ( ( CommandKeyScript )cmdKey ).Absolute = script.Absolute;
                }
            }
            return cmdKey;
        }

        ///<summary>Returns all command keys.</summary>
        ///<returns>The command key collection.</returns>
        public CommandKeySortedList GetCommandKeys()
        {
            foreach( CommandKey ck in commandKeys.Values )
            {
                if( ck is CommandKeyScript cmdKey )
                {
                    //Update the relative/absolute state of the command key
                    //from the state of the artifact it points to.
                    ScriptFile script = GetScript( cmdKey.ScriptID );
                    if( script != null )
                        cmdKey.Absolute = script.Absolute;
                }
            }
            return commandKeys;
        }

        ///<summary>Returns the command key pages collection.</summary>
        ///<returns>The command key page collection.</returns>
        public SortedList GetCommandKeyPages()
        {
            return commandKeyPages;
        }

        ///<summary>Adds a command key page to the collection.  
        ///If the key is not in the db already, it is inserted. 
        ///If the key is already in the db, it is replaced.
        ///</summary>
        ///<param name="id">The ID to set.</param>
        ///<param name="name">The name of the command key page.</param>
        public void SetCommandKeyPage( int id, string name )
        {
            if( commandKeyPages.ContainsKey( id ))
                commandKeyPages[ id ] = name;
            else
                commandKeyPages.Add(id, name );

            sys.PerformDataObjectChanged( DataTypes.CommandKeys );
        }

        ///<summary>Removes a CommandKeyPage from the list.</summary>
        ///<param name="id">The key page to remove.</param>
        public void RemoveCommandKeyPage( int id )
        {
            if( commandKeyPages.ContainsKey( id ))
            {
                commandKeyPages.Remove( id );
                sys.PerformDataObjectChanged( DataTypes.CommandKeys );
            }
        }
        #endregion

        #region Utility Functions For Scripts and Keys

        ///<summary>Set a command key's data to be the current screen state.</summary>
        ///<param name="id">The key to use as the storage id.</param>
        ///<param name="relative">If this key should be in the relative or absolute state.</param>
        public void ScreensToCmdKey( int id, bool relative )
        {
            // false means learn all layers as fullscreen, true means learn mixers as such
            ScreensToCmdKey(id, relative, true);
        }

        ///<summary>Set a command key's data to be the current screen state.</summary>
        ///<param name="id">The key to use as the storage id.</param>
        ///<param name="relative">If this key should be in the relative or absolute state.</param>
        ///<param name="learnAsMixers">Should all layers be learned as fullscreen, or should mixers be learned
        ///as mixed layers.</param>
        // SWITCH function to make layers into fullscreen (0) or mixers (1 - default)
        public void ScreensToCmdKey( int id, bool relative, bool learnAsMixers )
        {
            if( sys == null )
                return;

            ScriptFile scriptData = new ScriptFile();
            scriptData.ID = id;
            scriptData.Absolute = !relative;

            ScriptFromScreens(scriptData, 1, true, true, learnAsMixers);
            
            // Capturing into a command key always replaces any script already stored at that ID.
            // Its cues are rebuilt from the screens starting at cue 1.
            if( scripts.ContainsKey( id ) )
                scripts.Remove( id );

            scripts.Add( id, scriptData );

            //Now tie all the layers to this new script
            foreach( LayerBase layer in sys.HAL.Layers )
            {
                layer.LastScript = id;
                layer.LastCueOffset = -1;
            }

            sys.PerformScriptModified( id, false );
        }
    
        ///<summary>Disconnects all layers from the scripts the layers were created from.</summary>
        public void DisconnectLayersFromScripts()
        {
            if (sys != null && sys.HAL != null && sys.HAL.Layers != null)
            { 
                // Layers that lose their script link would leave running scripts driving stale
                // state, so all scripts are stopped first.
                StopAllRunning(); //stop all scripts after a capture
                foreach( LayerBase layer in sys.HAL.Layers )
                {
                    layer.LastScript = -1;
                    layer.LastCueOffset = -1;
                    layer.LastElement = null;

                    // Preview layers carry their own script link and are cleared too.
                    if( layer.PreviewLayer != null )
                    {
                        layer.PreviewLayer.LastScript = -1;
                        layer.PreviewLayer.LastCueOffset = -1;
                        layer.PreviewLayer.LastElement = null;
                    }
                }
            }
        }

        ///<summary>Set the scratch script to be the same as what is currently on the screen.</summary>
        public void ScreensToScratchPad( bool learnAsMixers )
        {
            if( sys == null )
                return;

            //Replace scratch with an empty one
            ScriptFile scriptData = new ScriptFile();
            scriptData.ID = -1;
            // The new scratch script keeps the previous scratch's absolute setting. It defaults to
            // absolute when there was no scratch before.
            scriptData.Absolute = scratch == null || scratch.Absolute;

            ScriptFromScreens(scriptData, 1, true, true, learnAsMixers );

            scratch = scriptData;

            // Capturing into the scratch pad unlinks all layers from scripts and stops all running
            // scripts.
            DisconnectLayersFromScripts();
            sys.PerformScriptModified( -1, false );
        }

        public void ClearScratchPad()
        {
            //Replace scratch with an empty one
            ScriptFile scriptData = new ScriptFile();
            scriptData.ID = -1;
            scriptData.Absolute = true;

            scriptData.AddCueData( 0, new CueData( 0, string.Empty, "Preview" ) );
            scriptData.AddCueData( 1, new CueData( 1, string.Empty, "Program" ) );
            scriptData.AddCueData( 2, new CueData( 2, string.Empty, string.Empty ) );

            scratch = scriptData;

            DisconnectLayersFromScripts();
            sys.PerformScriptModified( -1, true );
        }

        public void Load( ScriptManagerData data )
        {
            // Loading from a data object clears first. A null argument therefore leaves an empty
            // database, and the only notification sent is the one from ClearAll.
            ClearAll();
            if( data == null )
                return;

            // These collections are taken over from the data object directly, not copied into the
            // existing ones.
            commandKeys = data.CommandKeys;
            scripts = data.Scripts;
            commandKeyPages = data.CommandKeyPages;
            sys.PerformScriptModified( -1, true );
            sys.PerformDataObjectChanged( DataTypes.CommandKeys );
        }
        #endregion

        ///<summary>Take the layer configurations on screen and add them as cues to the
        ///specified script file.</summary>
        ///<param name="script">The script file to add the cues to.</param>
        ///<param name="learnStartCue">The starting cue to learn to.</param>
        ///<param name="learnPreview">Whether to learn preview layers.</param>
        ///<param name="learnProgram">Whether to learn program layers.</param>
        public void ScriptFromScreens( ScriptFile script, int learnStartCue, bool learnPreview, 
            bool learnProgram, bool learnAsMixers )
        {
            if( script == null )
                return;

            // The script must hold at least learnStartCue + 2 cues, because learned elements start
            // at learnStartCue and span two cues. With learnStartCue 1 that means cues 0, 1 and 2.
            // Cues 0 and 1 get the "Preview" and "Program" names, the same way the default scratch
            // script is built.
            while( script.CueDatas.Count < learnStartCue + 2 )
            {
                int newIdx = script.CueDatas.Count;
                if (newIdx == 0)
                    script.AddCueData(newIdx, new CueData(newIdx, string.Empty, "Preview"));
                else if (newIdx == 1)
                    script.AddCueData(newIdx, new CueData(newIdx, string.Empty, "Program"));
                else
                    script.AddCueData( newIdx, new CueData( newIdx, string.Empty, string.Empty ) );
            }

            int c, count = sys.GetLayerCount();

            //scan all the layers and see which ones are active, and what sources are on them
            SortedList layersToFind = new(count);

            //create a list of what layers we need to find
            for (c=2; c<count; c++)
            {
                // The bus is chosen by learnProgram alone. When learnProgram is false, only
                // preview layers are read.
                LayerBase layer = sys.GetLayer(learnProgram ? MixerBus.Program : MixerBus.Preview, c);
                if (layer != null && layer.IsVisible && layer.PixelSpace != null)
                {
                    InputConfig ic = layer.InputConfig;
                    if (ic != null && (ic.StereoMode == InputStereoMode.ActiveRight || ic.StereoMode == InputStereoMode.PassiveRight || (layer is LayerCricketBase && ic.IsDualLinkResolution() && !LayerCricketBase.IsValidDualLinkPrimaryLayer(layer.LayerID)))) {
                        // Right-eye stereo layers and dual-link secondaries are skipped here.
                        // Their content is learned through the primary layer's element, so
                        // learning them separately would add a duplicate element.
                        continue; // this is a duallink secondary, layer learned separately when primary getting visited in the for loop
                    }

                    if( sys.PreviewPixelSpaces.ContainsValue( layer.PixelSpace.ID ) )
                    {
                        //Preview
                        if (learnPreview)
                            layersToFind.Add(layer.LayerID, layer);
                    }
                    else
                    {
                        //Program
                        if (learnProgram)
                            layersToFind.Add(layer.LayerID, layer);
                    }
                }
            }

            //remove all child mixers, as mixers
            {
                int reps = 0;
                // This loop removes every layer that is listed as a slave of another collected
                // layer. After any removal the index restarts at zero, because the list has
                // shifted and an already checked layer may now have lost its place. The loop ends
                // when a full pass removes nothing.
                while( reps < layersToFind.Count )
                {
                    bool found = false;

                    LayerBase layerToFind = ( LayerBase )layersToFind.GetByIndex( reps );
                    if( layerToFind.Slaves != null 
                        && layerToFind.Slaves.Count > 0 )
                    {
                        foreach( SlaveLayerConfig slave in layerToFind.Slaves.Values )
                            if( layersToFind.ContainsKey( slave.LayerID ) )
                            {
                                layersToFind.Remove( slave.LayerID );
                                found = true;
                            }
                    }
                    if( found )
                        reps = 0;
                    else
                        reps++;
                }
            }

            //Loop through and learn available mixers first
            if (learnAsMixers)
            {
                // Traverse all the devices to see if they are mixers.
                SortedList devices = sys.GetDevices();
                if (devices != null)
                {
                    for (int cIdx = 0; cIdx < devices.Count; cIdx++)
                    {
                        ControlDevice device = devices.GetByIndex(cIdx) as ControlDevice;
                        if (device != null && device.Type == DeviceTypes.MIXR)
                        {
                            int topLayer = device.TopLayer, botLayer = device.BotLayer;
             
                            //If the device in question has at least one attached layer.
                            if (!layersToFind.ContainsKey(topLayer) || !layersToFind.ContainsKey(botLayer))
                            {
                                // If the script doesn't already have elements at the location that this device exists
                                if (script.GetElementIntersecting(learnStartCue, topLayer) == null &&
                                    script.GetElementIntersecting(learnStartCue, botLayer) == null)
                                {
                                    LayerBase layer = null;

                                    // Get whichever layer currently exists
                                    if (layersToFind.ContainsKey(topLayer))
                                    {
                                        layer = (LayerBase)layersToFind[topLayer];
                                    }
                                    else if (layersToFind.ContainsKey(botLayer))
                                    {
                                        layer = (LayerBase)layersToFind[botLayer];
                                    }

                                    if (layer != null &&
                                        (layer.LoadedStill == null || layer.LoadedStill.Length <= 0) &&
                                        (layer.InputConfig == null || layer.InputConfig.StereoMode == 0))
                                    {
                                        //If we got here, we have a mixer
                                        //First find a source that we can make it
                                        Source source =
                                            sys.GetSourceOnLayer(layer.ActiveBus, layer.LayerID);
                                        if (source != null && source.RouterID != -1)
                                        {
                                            PixelSpace pixelSpace = null;
                                            // Elements always store a program pixel space. A layer
                                            // on a preview pixel space is mapped to its program
                                            // counterpart, so a script learned from preview plays
                                            // on program.
                                            if (sys.PreviewPixelSpaces.ContainsValue(layer.PixelSpace.ID))
                                            {
                                                //Preview
                                                pixelSpace = sys.PreviewPixelSpaces.GetProgramPixelSpace(layer.PixelSpace.ID);
                                            }
                                            else
                                            {
                                                //Program
                                                pixelSpace = layer.PixelSpace;
                                            }

                                            if( pixelSpace != null )
                                            {
                                                //Found a source, add a new mixer element
                                                ElementMixer eMixer = new ElementMixer();
                                                
                                                eMixer.AddKeyFrame(0, layer.KeyFrame);
                                                eMixer.AddSource(0, layer.CurSource);
                                                eMixer.NumCues = 2;
                                                eMixer.NumLayers = 2;
                                                eMixer.StartCue = ( ushort )learnStartCue;
                                                eMixer.Name = source.Name;
                                                // A mixer element covers two layers, from the lower
                                                // of the device's two layer numbers up.
                                                eMixer.StartLayer = ( ushort )( botLayer > topLayer ? topLayer : botLayer );
                                                eMixer.ThumbNail = layer.LastThumbnail;
                                                eMixer.ThruBlack = device.ThruBlack;
                                                eMixer.Morph = device.MorphEnabled;
                                                eMixer.PixelSpaceID = pixelSpace.ID;
                                                if( layer.Slaves != null && layer.Slaves.Count > 0 )
                                                    foreach( SlaveLayerConfig slave in layer.Slaves.Values )
                                                        eMixer.Slaves.Add( slave.LayerID, new SlaveLayerConfig( slave ) );

                                                if (script.BusinessLogicCanDrop(eMixer.StartCue, eMixer.StartLayer, eMixer, count))
                                                {
                                                    script.AddElement(eMixer);
                                                    //Remove these layers from the layersToFind lists
                                                    layersToFind.Remove(layer.LayerID);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            //Loop through all the layers we should be able to find and
            //add their elements to the script
            foreach( LayerBase layer in layersToFind.Values )
            {
                PixelSpace pixelSpace = null;
                if( sys.PreviewPixelSpaces.ContainsValue( layer.PixelSpace.ID ) )
                {
                    //Preview
                    pixelSpace= sys.PreviewPixelSpaces.GetProgramPixelSpace( layer.PixelSpace.ID );
                }
                else if( learnProgram )
                {
                    //Program
                    pixelSpace = layer.PixelSpace;
                }

                if( pixelSpace != null )
                { 
                    ElementBase eBase = null;
                    // A non-empty LoadedStill takes priority over the live source, so a layer
                    // showing a still is learned as a still element.
                    if( layer.LoadedStill != null && layer.LoadedStill.Length > 0 )
                    {
                        eBase = new ElementStill();
                        ( ( ElementStill )eBase ).FileName = layer.LoadedStill;
                        eBase.Name = layer.LoadedStill;
                    }
                    else
                    {
                        eBase = new ElementSource();
                        eBase.AddSource( 0, layer.CurSource );
                        ( ( ElementSource )eBase ).Source = layer.CurSource;
                        eBase.Name = layer.CurSource;
                    }
                    eBase.AddKeyFrame( 0, layer.KeyFrame );
                    eBase.StartCue = ( ushort )learnStartCue;
                    eBase.NumCues = 2;
                    eBase.ThumbNail = layer.LastThumbnail;
                    eBase.StartLayer = ( ushort )layer.LayerID;
                    eBase.PixelSpaceID = pixelSpace.ID;
                    if( layer.Slaves != null && layer.Slaves.Count > 0 )
                        foreach( SlaveLayerConfig slave in layer.Slaves.Values )
                            eBase.Slaves.Add( slave.LayerID, new SlaveLayerConfig( slave ) );

                    if (script.BusinessLogicCanDrop(eBase.StartCue, eBase.StartLayer, eBase, count))
                    {
                        script.AddElement(eBase);
                    }
                }
            }

        }

        ///<summary>Called when the systems master clock signals an update.</summary>
        ///<param name="sender">The clock that caused the update.</param>
        ///<param name="e">Cast this parameter to a <see cref="Vista.SystemManager.ClockUpdateEventArgs">ClockUpdateEventArgs</see> to access event data for this method.</param>
        private void systemTimeChanged(object sender, EventArgs e)
        {
            // Count is read without the lock as a cheap early exit. The lock below still guards
            // the copy.
            if( runningList.Count == 0 )
                return;

            // The running scripts are copied out under the lock and ticked after it is released.
            // RunScript calls StopAllRunning and takes the same lock, so ticking inside the lock
            // while iterating the dictionary would modify it mid-enumeration.
            Stack<ScriptFile> ssFiles = new();

            //get a copy of the running list in case someone removes something
            lock( runningList )
            {
                foreach( ScriptFile script in runningList.Values )
                {
                    ssFiles.Push( script );
                }
            }

            while( ssFiles.Count > 0 )
            {
                ScriptFile ssFile = ssFiles.Pop();

                // Each tick lowers every running script's countdown by one frame. The next cue
                // fires only when it lands exactly on zero. A countdown that is already zero or
                // below keeps falling and never fires again.
                ssFile.FrameCountDown--;

                if( ssFile.FrameCountDown == 0 )
                    RunScript( ssFile.ID, ssFile.NextCueToRun );
            }
        }
    }

    ///<summary>
    /// A class which contains the trigger, action and jump info for a script cue.
    ///</summary>
    [Serializable]
    public class CueData
    {
        ///<summary>The unique ID for this cue.</summary>
		public int ID = -1;
        ///<summary>What type of jump this cue performs.</summary>
		public JumpType JumpType;
        ///<summary>The cue to jump to upon completion of this cue.</summary>
		public int JumpTo = 1;
        ///<summary>What type of trigger should cause this cue to execute.</summary>
		public CueTrigger TriggerType;
        ///<summary>The time ( framecount ) in which this cue will be executed.</summary>
		public TimeCode TriggerTime = new();
        ///<summary>The list of PlayItems that this cue will execute, with the key being that items channel number.</summary>
		[RegularXmlArray( typeof( PlayItemCommand ), typeof( int ) )]
        public SortedList<int, PlayItemCommand> PlayItems = new();
        ///<summary>The IDs of all the command keys which point to this cue.</summary>
		[RegularXmlArray( typeof( int ) )]
        public ArrayList FunctionKeyIDs = new( 1 );
        ///<summary>The description of this cue.</summary>
		public string Description = string.Empty;
        ///<summary>The name of this cue.</summary>
		public string Name = string.Empty;

        ///<summary>Create a default cue.</summary>
        public CueData()
        {
        }

        ///<summary>Create a cue based on the passed in cue.</summary>
        ///<param name="copyFrom">The cue to copy from.</param>
        public CueData( CueData copyFrom )
        {
            CopyFrom( copyFrom );
        }

        ///<summary>Creates a Cue data with the passed in id, description and name.</summary>
        ///<param name="id">The id of this cue.</param>
        ///<param name="Description">This cue's description.</param>
        ///<param name="Name">The name of this cue.</param>
        public CueData( int id, string Description, string Name )
        {
            this.Description = Description;
            this.Name = Name;
            this.ID = id;
        }

        public object Clone()
        {
            return new CueData( this );
        }

        public void CopyFrom( CueData cd )
        {
            if( cd == null )
                return;

            ID = cd.ID;
            Name = cd.Name;
            Description = cd.Description;
            TriggerTime = cd.TriggerTime;
            TriggerType = cd.TriggerType;
            JumpType = cd.JumpType;
            JumpTo = cd.JumpTo;
            // FunctionKeyIDs is cloned as a new list, but the PlayItems entries are shared
            // references to the same command objects.
            FunctionKeyIDs = cd.FunctionKeyIDs.Clone() as ArrayList;

            PlayItems.Clear();

            foreach( int i in cd.PlayItems.Keys ) {
                PlayItems.Add( i, cd.PlayItems[ i ] );
            }
        }

        public override bool Equals( object obj )
        {
            CueData cd = obj as CueData;
            if( cd == null )
                return false;

            // check quick stuff and return false if anything doesn't match.
            if( ID != cd.ID )
                return false;
            if( Name != cd.Name )
                return false;
            if( Description != cd.Description )
                return false;
            if( TriggerTime != cd.TriggerTime )
                return false;
            if( TriggerType != cd.TriggerType )
                return false;

            if( JumpTo != cd.JumpTo )
                return false;

            // check the function key ID entries
            if( FunctionKeyIDs.Count != cd.FunctionKeyIDs.Count )
                return false;

            // check the play item entries
            if( PlayItems.Count != cd.PlayItems.Count )
                return false;

            int i;
            for( i = 0; i < FunctionKeyIDs.Count; i++ )
            {
                if( !object.Equals( FunctionKeyIDs[ i ], cd.FunctionKeyIDs[ i ] ) )
                {
                    return false;
                }
            }

            SortedList<int, PlayItemCommand> myItems = cd.PlayItems;
            for( int j = 0; j < PlayItems.Count; j++ )
            {
                int key = PlayItems.Keys[ j ];
                int okey = myItems.Keys[ j ];

                if( key != okey )
                    return false;

                // PlayItemCommand values are compared with !=, so they count as equal according to
                // that type's equality operator.
                if( PlayItems[ key ] != myItems[ key ] )
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The hash is the default object hash, which does not follow the field-based Equals
            // above.
            return base.GetHashCode();
        }
    }

    ///<summary>Maps a command key to a script.</summary>
    [Serializable]
    public class CommandKeyScript : CommandKey, ICloneable
    {
        ///<summary>Creates a blank CommandKeyScript</summary>
        public CommandKeyScript()
        {
        }

        ///<summary>Creates a new CommandKeyScript</summary>
        ///<param name="id">The unique id of this command key</param>
        ///<param name="keyID">The function key ID of the command the key will trigger.</param>
        ///<param name="displayText">The display text of the command key.</param>
        ///<param name="scriptID">The ID of the script this key will trigger.</param>
        public CommandKeyScript( int id, int keyID, string displayText, int scriptID ) : base( id, keyID, displayText, scriptID )
        {
        }
    }
}
