using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        #region Effects

        public Effect GetEffect(AccessType t, int effectID)
        {
            trace("SMC Call to 'GetEffect'.", TracingLevel.Information, this);
            // Only Remote mode goes to the remote manager here. Both reads from local, unlike the
            // treatment reads.
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetEffect(effectID);
                }
                catch
                {
                    trace("SMC Exception 'GetEffect' to Remote System Mgr -- using local data", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetEffect(effectID);
        }

        public int GetNextEffectID(AccessType t)
        {
            trace("SMC Call to 'GetNextEffectID'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    // If the remote collection throws, the next ID comes from the local effects,
                    // and it may collide on the remote side.
                    return getNextKey(remoteSystemMgr.Effects);
                }
                catch
                {
                    trace("SMC Exception 'GetNextEffectID' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return getNextKey(localSystemMgr.Effects);
        }

        public bool AddEffect(AccessType t, Effect effect)
        {
            trace("SMC Call to 'AddEffect'.", TracingLevel.Information, this);
            if (effect == null) return false;
            int id = effect.ID;
            // An ID of -1 means none has been assigned yet. The next ID comes from the same side
            // the call targets, and it is written back into the caller's effect.
            if (id == -1)
            {
                id = GetNextEffectID(t);
                effect.ID = id;
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        // ask remote system mgr to add a new effect
                        remoteSystemMgr.AddEffect(id, effect);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            // The effect is also added locally when the client is disconnected, even in Remote
            // mode, so it is not lost. A remote failure while connected is only logged, and true
            // is still returned.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                // locally add a new effect as well
                localSystemMgr.AddEffect(id, effect);
            }
            return true;
        }

        public bool RemoveEffect(AccessType t, int effectID)
        {
            trace("SMC Call to 'RemoveEffect'.", TracingLevel.Information, this);
            // In Both mode the local copy is removed first, and the result then depends only on
            // whether the remote call succeeds. A disconnected client or a remote failure returns
            // false even though the local removal already happened.
            if (t == AccessType.Local || t == AccessType.Both)
            {
                // remove it localy
                localSystemMgr.RemoveEffect(effectID);
                // only return true if the only access type
                if (t == AccessType.Local) return true;
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to REMOTE 'RemoveEffect'.", TracingLevel.Information, this);
                        remoteSystemMgr.RemoveEffect(effectID);
                        return true;
                    }
                    catch
                    {
                        trace("SMC Exception 'RemoveEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return false;
        }

        #endregion

        #region Treatments

        public virtual TreatmentSortedList GetTreatmentList(AccessType t)
        {
            trace("SMC Access Call to 'GetTreatmentList'.", TracingLevel.Information, this);
            // Reads of treatments use the remote manager for both Remote and Both. A failure, or
            // no connection, falls back to local.
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    return remoteSystemMgr.Treatments;
                }
                catch
                {
                    trace("SMC Exception 'GetTreatmentList' from Remote System Mgr", TracingLevel.Error, this);
                }

            return localSystemMgr.Treatments;
        }

        public virtual Treatment GetTreatment(AccessType t, int treatmentID)
        {
            trace("SMC Access Call to 'GetTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    return remoteSystemMgr.GetTreatment(treatmentID);
                }
                catch
                {
                    trace("SMC Exception 'GetTreatment' from Remote System Mgr", TracingLevel.Error, this);
                }

            return localSystemMgr.GetTreatment(treatmentID);
        }

        public virtual void LearnTreatment(AccessType t, MixerBus bus, int LayerID, string Name)
        {
            trace("SMC Access Call to 'LearnTreatment' on Layer ID " + LayerID + ".", TracingLevel.Information, this);
            // Both null and empty names are rejected before any manager is touched.
            if (Name == null || Name.Length == 0)
            {
                trace("Unable to 'LearnTreatment' without a name", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    Treatment tmp = remoteSystemMgr.GetTreatmentFromLayer(bus, LayerID);
                    // This throws if GetTreatmentFromLayer returns null. The exception is caught
                    // and logged as a warning.
                    tmp.Name = Name;    // set the treatment name before storing it in the remote list
                    // -1 is passed as the ID, so the manager chooses the key for the learned
                    // treatment.
                    remoteSystemMgr.AddTreatment(-1, tmp);
                }
                catch (System.Exception e)
                {
                    trace("Exception in Remote LearnTreatment: " + e.Message, TracingLevel.Warning, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                // The local path has no try, so an exception from the local manager reaches the
                // caller.
                Treatment tmp = localSystemMgr.GetTreatmentFromLayer(bus, LayerID);
                tmp.Name = Name;    // set the treatment name before storing it in the local list
                localSystemMgr.AddTreatment(-1, tmp);
            }
        }

        public virtual void ClearTreatmnet(AccessType t, MixerBus bus, List<int> layerIDs)
        {
            trace("SMC Access Call to 'ClearTreatment'.", TracingLevel.Information, this);
            // Both null and empty lists are rejected, and nothing is cleared on either side.
            if (layerIDs == null || layerIDs.Count == 0)
            {
                trace("LayerID array supplied in 'ClearTreatment' call was null or empty.  Aborting.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.ClearTreatment(bus, layerIDs, true);
                }
                catch
                {
                    trace("SMC Exception 'ClearTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.ClearTreatment(bus, layerIDs, true);
            }
        }


        public virtual void AddTreatment(AccessType t, int treatmentID, Treatment treatment)
        {
            trace("SMC Access Call to 'AddTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.AddTreatment(treatmentID, treatment);
                }
                catch
                {
                    trace("SMC Exception 'Add Treatment' to Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.AddTreatment(treatmentID, treatment);
        }

        public void ApplyTreatment(AccessType t, MixerBus bus, int treatmentID, params int[] layerIDs)
        {
            trace("SMC Access Call to 'ApplyTreatment'.", TracingLevel.Information, this);
            if (layerIDs == null || layerIDs.Length == 0)
            {
                trace("LayerID list supplied in 'ApplyTreatment' call was null or empty.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    List<int> l;
                    // Each side gets its own List copy of the params array, so neither manager can
                    // change the list the other one sees.
                    remoteSystemMgr.ApplyTreatment(bus, (l = new List<int>(layerIDs)), treatmentID, true);
                }
                catch
                {
                    trace("SMC Exception 'ApplyTreatment' to Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                List<int> l;
                localSystemMgr.ApplyTreatment(bus, (l = new List<int>(layerIDs)), treatmentID, true);
            }
        }

        public virtual void RemoveTreatment(AccessType t, int treatmentID)
        {
            trace("SMC Call to 'RemoveTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.RemoveTreatment(treatmentID);
                }
                catch
                {
                    trace("SMC Exception in 'RemoveTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.RemoveTreatment(treatmentID);
        }

        public virtual void SetTreatmentDefault(AccessType t, int treatmentID)
        {
            trace("SMC Call to 'SetTreatmentDefault'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.SetTreatmentDefault(treatmentID);
                }
                catch
                {
                    // This message names RemoveTreatment, but it is logged when setting the
                    // default fails.
                    trace("SMC Exception in 'RemoveTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.SetTreatmentDefault(treatmentID);
        }

        #endregion

        #region Sources

        public virtual SourceSortedList GetSources(AccessType t)
        {
            trace("SMC Call to 'GetSources'.", TracingLevel.Information, this);
            // Only Remote mode reads remote sources, and Both reads local. The same applies to
            // GetSource and GetPreviewPixelSpaces.
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.Sources;
                }
                catch
                {
                    trace("SMC Exception 'GetSources' List from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.Sources;
        }

        public void SelectSources(AccessType t, string name, MixerBus bus, int layerID)
        {
            SelectSources(t, name, bus, layerID, false, false);
        }

        public void SelectSources(AccessType t, string name, MixerBus bus, int layerID, bool updateElement, bool clearConfigMode)
        {
            trace("SMC Call to 'SelectSources'.", TracingLevel.Information, this);
            // This is an if/else. When the remote branch is taken, including in Both mode while
            // connected, the local selection is skipped, even if the remote call fails. Both only
            // falls back to local when disconnected.
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.SelectSource(name, bus, layerID, updateElement, clearConfigMode);
                }
                catch
                {
                    trace("SMC Exception 'SelectSources' from Remote System Manager", TracingLevel.Error, this);
                }
            }
            else if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.SelectSource(name, bus, layerID, updateElement, clearConfigMode);
            }
        }

        public virtual Source GetSource(AccessType t, string name)
        {
            trace("SMC Call to 'GetSource'.", TracingLevel.Information, this);
            // A null name returns null before either manager is asked.
            if (name == null) return null;
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetSource(name);
                }
                catch
                {
                    trace("SMC Exception 'GetSource' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetSource(name);
        }

        public virtual void AddSource(AccessType t, Source source)
        {
            trace("SMC Call to 'AddSource'." + t.ToString(), TracingLevel.Information, this);
            if (source == null)
            {
                trace("SMC 'AddSource' is null", TracingLevel.Error, this);
                return;
            }
            // The source is added locally first. This also happens in Remote mode when
            // disconnected, so the source is kept somewhere. A remote failure is only logged.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.AddSource(source);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.AddSource(source);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }

        public virtual void RemoveSource(AccessType t, string sName)
        {
            trace("SMC Call to 'RemoveSource'.", TracingLevel.Information, this);
            // Unlike AddSource and EditSource, removal is not done locally when Remote mode is
            // disconnected.
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.RemoveSource(sName);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.RemoveSource(sName);
                    }
                    catch
                    {
                        trace("SMC Exception 'RemoveSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }

        public virtual void EditSource(AccessType t, string origName, Source editedSource)
        {
            trace("SMC Call to 'EditSource'." + t.ToString(), TracingLevel.Information, this);
            if (editedSource == null)
            {
                trace("SMC 'EditSource' is null", TracingLevel.Error, this);
                return;
            }
            // As with AddSource, disconnected Remote edits fall back to the local manager.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.EditSource(origName, editedSource);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.EditSource(origName, editedSource);
                    }
                    catch
                    {
                        trace("SMC Exception 'EditSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }


        #endregion

        #region Layers

        public int GetLayerCount(AccessType t)
        {
            trace("SMC Call to 'GetLayerCount'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetLayerCount();
                }
                catch
                {
                    trace("SMC Exception 'GetLayerCount' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetLayerCount();
        }

        public void BumpWindows(AccessType t, List<int> LayerIDs, LayerResizeOptions resizeOptions)
        {
            trace("SMC Call to 'BumpWindows' (size).", TracingLevel.Information, this);
            if (LayerIDs == null || LayerIDs.Count <= 0)
            {
                trace("SMC Call to 'BumpWindows' provided empty layer count.  Call cancelled.", TracingLevel.Warning, this);
                return;
            }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.BumpWindows(LayerIDs, resizeOptions);
            // Only Remote sends the resize to the remote manager, and it does so without an
            // IsConnected check. Both updates the local side only.
            if (t == AccessType.Remote)
            {
                try
                {
                    remoteSystemMgr.BumpWindows(LayerIDs, resizeOptions);
                }
                catch
                {
                    trace("SMC Exception 'BumpWindows' (size) to Remote SystemMgr", TracingLevel.Error, this);
                }
            }
        }

        public void BumpWindows(AccessType t, List<int> layerIDs, LayerRepositionOptions options)
        {
            if (layerIDs == null || layerIDs.Count <= 0)
            {
                trace("SMC Call to 'BumpWindows' provided empty layer count.  Call cancelled.", TracingLevel.Warning, this);
                return;
            }
            // The options fields are read before any access check, so a null options throws here.
            string tmp = string.Format("SMC Call to BumpWindows: {0} X={1}, Y={2}.", options.OffsetType, options.HOffset, options.VOffset);

            trace(tmp, TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.BumpWindows(layerIDs, options);
            // Only Remote sends the reposition to the remote manager, and it does so without an
            // IsConnected check. Both updates the local side only.
            if (t == AccessType.Remote)
            {
                try
                {
                    remoteSystemMgr.BumpWindows(layerIDs, options);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'BumpWindows' to Remote SystemMgr: " + e.Message, TracingLevel.Error, this);
                }
            }
        }

        public void ApplyLayerAlignment(AccessType t, LayerAlignmentOptions options)
        {
            trace("SMC Call to 'ApplyLayerAlignment'.", TracingLevel.Information, this);
            if (options == null)
            {
                trace("SMC Call to 'ApplyLayerAlignment' was passed a 'null' for options.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.ApplyLayerAlignment(options);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'ApplyLayerAlignment' to Remote SystemMgr" + e.Message, TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.ApplyLayerAlignment(options);
            }
        }

        public LayerBase GetLayer(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'GetLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetLayer(bus, layerID);
                }
                catch
                {
                    trace("SMC Exception 'GetLayer' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetLayer(bus, layerID);
        }

        public void ClearThumbNailsFromLayers(AccessType t)
        {
            trace("SMC Call to 'ClearThumbNailsFromLayers'.", TracingLevel.Information, this);
            // When disconnected, thumbnails are cleared locally even in Remote mode.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.ClearThumbNailsFromLayers();
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearThumbNailsFromLayers();
                    }
                    catch
                    {
                        trace("SMC Exception 'ClearThumbNailsFromLayers' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        #endregion

        public KeyFrame GetKeyframeFromLayer(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'GetKeyframeFromLayer'.", TracingLevel.Information, this);
            // Reads for Both prefer remote, and fall back to local on failure or no connection.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetKeyFrameFromLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetKeyFrameFromLayer' from Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetKeyFrameFromLayer(bus, layerID);
        }

        public DrawingData GetDrawingData(AccessType t)
        {
            trace("SMC Call to 'GetDrawingData'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        DrawingData d = remoteSystemMgr.GetDrawingData();
                        // The remote result is copied into localDrawingData only when the current
                        // mode is Remote or Both, so the cache always follows the active access
                        // mode. The copy is made through the DrawingData constructor rather than
                        // by keeping the remote reference.
                        if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                            localDrawingData = new DrawingData(d);
                        return d;
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetDrawingData' to Remote System Mgr", TracingLevel.Error, this);
                        // Unlike most reads in this class, a remote failure returns null here
                        // instead of falling back to local data. A disconnected client asking for
                        // Remote or Both also gets null.
                        return null;
                    }
                }
                else
                    return null;
            }
            else
            {
                DrawingData d = localSystemMgr.GetDrawingData();
                // Local data only refreshes the cache in Local mode. A Local read made while the
                // mode is Remote leaves the remote-derived cache alone.
                if (CurrentAccessType == AccessType.Local)
                    localDrawingData = new DrawingData(d);
                return d;
            }
        }

        public void LoadStillOnLayer(AccessType t, MixerBus bus, int layerID, string fileName)
        {
            trace("SMC Call to 'LoadStillOnLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        // EnsureStillAtServer may change fileName through ref. The local load
                        // below runs after this block, so in Both mode it uses that possibly
                        // changed name.
                        if (this.EnsureStillAtServer(ref fileName))
                        {
                            remoteSystemMgr.LoadStillOnLayer(bus, layerID, fileName);
                        }
                    }
                    catch
                    {
                        trace("SMC Exception in 'LoadStillOnLayer' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.LoadStillOnLayer(bus, layerID, fileName);
            }
        }

        public void ClearStill(AccessType t, List<int> layers)
        {
            trace("SMC call to 'ClearStill'.", TracingLevel.Information, this);
            if (layers == null || layers.Count == 0)
            {
                trace("SMC call to 'ClearStill' contained null or empty layer count.  Call aborted", TracingLevel.Warning, this);
                return;
            }
            // This remote call has no IsConnected check. A disconnected client relies on the catch
            // below to log the failure before clearing locally.
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                try
                {
                    remoteSystemMgr.ClearStill(layers);
                }
                catch
                {
                    trace("SMC Exception in 'ClearStill' on Remote System Mgr.", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.ClearStill(layers);
            }
        }

        #region Getting Source Information for Layers

        public virtual Source GetSourceOnLayer(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'GetSourceOnLayer'", TracingLevel.Information, this);
            // Both prefers the remote source, and falls back to local on failure or no connection.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetSourceOnLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetSourceOnLayer' from Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetSourceOnLayer(bus, layerID);
        }
        #endregion

        public void ClearAllLayers(AccessType t, MixerBus bus, int Duration)
        {
            trace("SMC Call to 'ClearAllLayers'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearAllLayers(bus, Duration);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ClearAllLayers' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.ClearAllLayers(bus, Duration);
        }

        /// <summary>
        /// layerIDs is not checked here and is passed to both managers as given.
        /// </summary>
        public void LayerFreezeToggle(AccessType t, MixerBus bus, List<int> layerIDs)
        {
            trace("SMC Call to 'LayerFreezeToggle'", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerFreezeToggle(bus, layerIDs);
                    }
                    catch (Exception e)
                    {
                        trace("Exception in 'LayerFreezeToggle': " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerFreezeToggle(bus, layerIDs);
        }

        public void LayerFreeze(AccessType t, MixerBus bus, int layerID, bool freeze)
        {
            trace("SMC Call to 'LayerFreeze'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerFreeze(bus, layerID, freeze);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerFreeze' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerFreeze(bus, layerID, freeze);
        }

        public virtual void LayerAlwaysRelative(AccessType t, int layerID, bool alwaysRelative)
        {
            trace("SMC Call to 'LayerAlwaysRelative'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerAlwaysRelative(layerID, alwaysRelative);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerAlwaysRelative' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.LayerAlwaysRelative(layerID, alwaysRelative);
            }
        }

        public void LayerSendBack(AccessType t, int LayerID)
        {
            trace("SMC Call to 'LayerSendBack'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.LayerSendBack(LayerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerSendBack' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerSendBack(LayerID);
        }

        public void LayerResetAllPriority(AccessType t)
        {
            trace("SMC Call to 'LayerResetAllPriority'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                try
                {
                    // This reads the remote count without checking IsConnected. LayerResetPriority
                    // then drops the remote part on its own if the client is disconnected.
                    int n = remoteSystemMgr.GetLayerCount();
                    List<int> allLayers = new List<int>();

                    for (int i = 0; i < n; i++)
                    {
                        allLayers.Add(i);
                    }
                    // Layer IDs are taken to be 0 to count-1. A remote count of 4 resets layers 0,
                    // 1, 2 and 3. An exception while reading the count skips the remote reset, but
                    // the local reset below still runs.
                    LayerResetPriority(AccessType.Remote, allLayers);
                }
                catch
                {
                    trace("SMC Exception in 'LayerResetAllPriority' to remote system mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                // The local reset uses the local layer count, so the two sides may reset different
                // ranges of IDs.
                int n = localSystemMgr.GetLayerCount();
                List<int> allLayers = new List<int>();

                for ( int i = 0; i < n ; i++ )
                {
                    allLayers.Add(i);
                }
                LayerResetPriority(AccessType.Local, allLayers);
            }
        }
 
        /// <summary>
        /// A null or empty list does nothing. In Both mode the remote side is reset before the
        /// local side.
        /// </summary>
        public void LayerResetPriority(AccessType t, List<int> layerIDs)
        {
            trace("SMC Call to 'LayerResetPriority'.", TracingLevel.Information, this);

            if (layerIDs == null || layerIDs.Count == 0)
            {
                trace("SMC Call to 'LayerResetPriority' was passed an empty list of layers.  Exiting", TracingLevel.Warning, this);
                return;
            }
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        foreach (int layerID in layerIDs)
                        {
                            // Layers are looked up by ID alone here, with no bus, and a null
                            // result skips that ID without an error.
                            LayerBase layer = remoteSystemMgr.GetLayer(layerID);

                            if (layer != null)
                            {
                                // Priority is read from the same layer object on every pass, so
                                // this loop only ends if LayerSendBack lowers that object's
                                // Priority. A layer starting at priority 3 takes three send-back
                                // calls to reach 0.
                                while (layer.Priority > 0)
                                {
                                    remoteSystemMgr.LayerSendBack(layerID);
                                }
                            }
                        }
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerResetPriority' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                foreach (int layerID in layerIDs)
                {
                    LayerBase layer = localSystemMgr.GetLayer(layerID);

                    if (layer != null)
                    {
                        while (layer.Priority > 0)
                        {
                            localSystemMgr.LayerSendBack(layerID);
                        }
                    }
                }
            }
        }

        public void CaptureLayerToImage(AccessType t, int layerID, string fileName)
        {
            trace("SMC Call to 'CaptureLayerToImage'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.CaptureLayerToImage(layerID, fileName);
                    }
                    catch
                    {
                        trace("SMC Exception in 'CaptureLayerToImage' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.CaptureLayerToImage(layerID, fileName);
        }

        public void CaptureLayerToThumbnail(AccessType t, int layerID, string fileName)
        {
            trace("SMC Call to 'CaptureLayerToThumbnail'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.CaptureLayerToThumbnail(layerID, fileName);
                    }
                    catch
                    {
                        trace("SMC Exception in 'CaptureLayerToThumbnail' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.CaptureLayerToThumbnail(layerID, fileName);
        }

        #region Getting Preview Pixel Spaces

        public PreviewPixelSpaceSortedList GetPreviewPixelSpaces(AccessType t)
        {
            trace("SMC Calling 'GetPreviewPixelSpaces'", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.PreviewPixelSpaces;
                }
                catch
                {
                    trace("SMC Exception 'PreviewPixelSpaceSortedList' from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.PreviewPixelSpaces;
        }
        #endregion
    }

}
