/*
 * Reads, adds and changes mix effects and background contents by passing each call's arguments
 * unchanged to the local and/or remote system manager. Every method traces the call first. For
 * changes the remote call comes first, wrapped so that an exception is only traced and the local
 * call for Both still runs. Remote while disconnected changes nothing at all. Reads ask the remote
 * manager only for Remote, and a remote exception falls through to the local answer, so Both and
 * Local always read locally.
 */
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Mix effects and background contents: reads come from the remote system manager in Remote
    /// mode while connected, otherwise from the local one; changes go to each side the access
    /// type names (the remote side only while connected).
    /// </summary>
    public partial class SystemMgrClient
    {
        public SortedCollection<BackgroundContent> GetBackgroundContents(AccessType t)
        {
            trace("SMC Call to 'GetBackgroundContents'.", TracingLevel.Information, this);
            // IsConnected is tested before the remote property is touched; if reading it throws,
            // the catch below lets control fall through to the local collection.
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.BackgroundContents;
                }
                catch
                {
                    // The exception is not rethrown, so a caller cannot tell a remote failure from
                    // a normal answer; it only gets the local contents.
                    trace("SMC Exception 'GetBackgroundContents' List from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.BackgroundContents;
        }

        /// <summary>
        /// Looks up one background content by id on the chosen side; what an unknown id yields is
        /// left to that manager's GetBackgroundContent.
        /// </summary>
        public BackgroundContent GetBackgroundContent(AccessType t, int id)
        {
            trace("SMC Call to 'GetBackgroundContent'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetBackgroundContent(id);
                }
                catch
                {
                    trace("SMC Exception 'GetBackgroundContent' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetBackgroundContent(id);
        }

        /// <summary>
        /// Returns the ID the content got, or null when it was not added; with Both, the remote
        /// side's answer is returned when there is one.
        /// </summary>
        public int? AddBackgroundContent(AccessType t, BackgroundContent content, int registerID)
        {
            trace("SMC Call to 'AddBackgroundContent'.", TracingLevel.Information, this);
            // Both IDs start as null, so a side that is skipped, disconnected or throws
            // contributes no ID.
            int? remoteID = null;
            int? localID = null;
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                // Remote or Both while disconnected skips the remote side without a trace, leaving
                // remoteID null.
                if (IsConnected)
                {
                    try
                    {
                        // The same content object and registerID go to both sides.
                        remoteID = remoteSystemMgr.AddBackgroundContent(content, registerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'AddBackgroundContent' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localID = localSystemMgr.AddBackgroundContent(content, registerID);
            // Example: Both while connected, remote returns 7 and local returns 3, so 7 is
            // returned. If the remote call throws, 3 is returned. Remote while disconnected
            // returns null.
            return remoteID ?? localID;
        }

        /// <summary>
        /// The same content instance and MixEffectBus go to both managers. If the remote call
        /// fails, the local mix effect still changes, so with Both the two sides can end up
        /// different.
        /// </summary>
        public void ApplyContentToMixEffect(AccessType t, int mixEffectID, MixEffectBus bus, IVideoContent content)
        {
            trace("SMC Call to 'ApplyContentToMixEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ApplyContentToMixEffect(mixEffectID, bus, content);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ApplyContentToMixEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.ApplyContentToMixEffect(mixEffectID, bus, content);
        }

        /// <summary>
        /// The bus here is a MixerBus (the layer's bus), not the MixEffectBus used by the freeze
        /// and content calls. The arguments keep the order mix effect, layer, bus.
        /// </summary>
        public void SelectMixEffect(AccessType t, int mixEffectID, int layerID, MixerBus bus)
        {
            trace("SMC Call to 'SelectMixEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SelectMixEffect(mixEffectID, layerID, bus);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SelectMixEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SelectMixEffect(mixEffectID, layerID, bus);
        }

        /// <summary>
        /// The managers take the arguments as bus, freeze, ID, unlike the other setters, which lead
        /// with the ID. The order must be kept when changing this call.
        /// </summary>
        public void SetMixEffectFreeze(AccessType t, MixEffectBus bus, bool freeze, int mixEffectID)
        {
            trace("SMC Call to 'SetMixEffectFreeze'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetMixEffectFreeze(bus, freeze, mixEffectID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SetMixEffectFreeze' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SetMixEffectFreeze(bus, freeze, mixEffectID);
        }

        /// <summary>
        /// With Remote while disconnected, the local manager answers without any trace of the
        /// fallback. Only a remote exception is logged.
        /// </summary>
        public MixEffect GetMixEffect(AccessType t, int mixEffectID)
        {
            trace("SMC Call to 'GetMixEffect'.", TracingLevel.Information, this);
            // Both is not routed to the remote side for reads, so it returns the local mix effect
            // even while connected.
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetMixEffect(mixEffectID);
                }
                catch
                {
                    trace("SMC Exception 'GetMixEffect' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetMixEffect(mixEffectID);
        }

        /// <summary>
        /// No ID is passed; the content itself is handed to each chosen side as the same object.
        /// </summary>
        public void SetBackgroundContent(AccessType t, BackgroundContent content)
        {
            trace("SMC Call to 'SetBackgroundContent'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetBackgroundContent(content);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SetBackgroundContent' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SetBackgroundContent(content);
        }

        /// <summary>
        /// The name is forwarded as given, including null or empty; this method does no checks of
        /// its own.
        /// </summary>
        public void SetMixEffectName(AccessType t, int mixEffectID, string name)
        {
            trace("SMC Call to 'SetMixEffectName'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetMixEffectName(mixEffectID, name);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SetMixEffectName' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SetMixEffectName(mixEffectID, name);
        }

        /// <summary>
        /// The type change follows the same remote-then-local order, so for Both a remote failure
        /// leaves only the local mix effect retyped.
        /// </summary>
        public void SetMixEffectType(AccessType t, int mixEffectID, MixEffectType type)
        {
            trace("SMC Call to 'SetMixEffectType'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetMixEffectType(mixEffectID, type);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SetMixEffectType' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SetMixEffectType(mixEffectID, type);
        }

        /// <summary>
        /// params lets callers pass one or several IDs. The whole array goes to each side in a
        /// single call, so a remote exception loses the remote cut for every ID, while the local
        /// cut for Both still covers them all.
        /// </summary>
        public void CutMixEffect(AccessType t, params int[] mixEffectIDs)
        {
            trace("SMC Call to 'CutMixEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.CutMixEffect(mixEffectIDs);
                    }
                    catch
                    {
                        trace("SMC Exception in 'CutMixEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.CutMixEffect(mixEffectIDs);
        }

        /// <summary>
        /// duration is forwarded untouched; its unit and valid range are up to the managers.
        /// </summary>
        public void TransitionMixEffect(AccessType t, int duration, params int[] mixEffectIDs)
        {
            trace("SMC Call to 'TransitionMixEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        // The duration comes first and the IDs follow, the same order the
                        // managers' TransitionMixEffect uses.
                        remoteSystemMgr.TransitionMixEffect(duration, mixEffectIDs);
                    }
                    catch
                    {
                        trace("SMC Exception in 'TransitionMixEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.TransitionMixEffect(duration, mixEffectIDs);
        }

        /// <summary>
        /// No freeze value is sent, only the bus and IDs. What each side ends up with is decided by
        /// that side's manager from its own state.
        /// </summary>
        public void ToggleMixEffectFreeze(AccessType t, MixEffectBus bus, params int[] mixEffectIDs)
        {
            trace("SMC Call to 'ToggleMixEffectFreeze'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ToggleMixEffectFreeze(bus, mixEffectIDs);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ToggleMixEffectFreeze' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.ToggleMixEffectFreeze(bus, mixEffectIDs);
        }

        /// <summary>
        /// One side answers. With Both, with Local, while disconnected, or after a remote
        /// exception, the local manager decides.
        /// </summary>
        public bool IsAddingSourceToPixelSpaceAllowed(AccessType t, MixerBus bus, int layerID, string sourceName)
        {
            trace("SMC Call to 'IsAddingSourceToPixelSpaceAllowed'.", TracingLevel.Information, this);
            // Only an explicit Remote request with a live connection gets the remote system's
            // answer.
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.IsAddingSourceToPixelSpaceAllowed(bus, layerID, sourceName);
                }
                catch
                {
                    // After this trace the local manager's answer is returned, so a remote failure
                    // yields a local yes or no rather than an error.
                    trace("SMC Exception 'IsAddingSourceToPixelSpaceAllowed' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.IsAddingSourceToPixelSpaceAllowed(bus, layerID, sourceName);
        }
    }
}
