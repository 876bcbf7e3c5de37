using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// The mix effects and the background contents the system manager keeps. A pixel space's
    /// background mix effect is made when its first background content is added. Neither list is
    /// saved with the configuration.
    /// </summary>
    public partial class SystemMgr
    {
        protected SortedCollection<MixEffect> mixEffects = new SortedCollection<MixEffect>();
        protected SortedCollection<BackgroundContent> backgroundContents = new SortedCollection<BackgroundContent>();

        public virtual SortedCollection<MixEffect> MixEffects
        {
            get { return mixEffects; }
        }

        public virtual SortedCollection<BackgroundContent> BackgroundContents
        {
            get { return backgroundContents; }
        }

        /// <summary>The background content with that ID, or null.</summary>
        public virtual BackgroundContent GetBackgroundContent(int id)
        {
            lock (backgroundContents.SyncRoot)
            {
                return backgroundContents[id];
            }
        }

        /// <summary>
        /// Adds the content under a new ID (one past the highest in use) with a register at
        /// registerID, or at a free register when registerID is negative. Returns the new ID, or
        /// null when the content's pixel space does not exist.
        /// </summary>
        public virtual int? AddBackgroundContent(BackgroundContent content, int registerID)
        {
            if (content == null || GetPixelSpace(content.PixelSpaceID) == null)
                return null;

            lock (backgroundContents.SyncRoot)
            {
                content.ID = backgroundContents.Count == 0 ? 0 : (int)backgroundContents.GetKey(backgroundContents.Count - 1) + 1;
                backgroundContents.Add(content);
            }

            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    SortedList registers = regDataMap.GetRegisterList(RegTypes.BackgroundContent);
                    int regID = registerID >= 0 ? registerID : regDataMap.GetFreeID(registers);
                    if (registers.ContainsKey(regID))
                        regDataMap.InsertRegister(RegTypes.BackgroundContent, regID);
                    regDataMap.AddRegister(RegTypes.BackgroundContent, regID, new Register(RegTypes.BackgroundContent, content.ID, content.Name));
                }
            }

            lock (mixEffects.SyncRoot)
            {
                if (getBackgroundMixEffect(content.PixelSpaceID) == null)
                {
                    PixelSpace ps = GetPixelSpace(content.PixelSpaceID);
                    MixEffect me = new MixEffect()
                    {
                        ID = mixEffects.Count == 0 ? 0 : (int)mixEffects.GetKey(mixEffects.Count - 1) + 1,
                        Name = ps.Name + " Background",
                        Type = MixEffectType.Background,
                        BackgroundPixelSpaceId = content.PixelSpaceID
                    };
                    mixEffects.Add(me);
                }
            }

            PerformDataObjectChanged(DataTypes.BackgroundContentAdded);
            return content.ID;
        }

        /// <summary>
        /// Puts the content in place of the stored one with the same ID; a content whose ID is not
        /// stored is not added.
        /// </summary>
        public virtual void SetBackgroundContent(BackgroundContent content)
        {
            if (content == null)
                return;

            lock (backgroundContents.SyncRoot)
            {
                if (!backgroundContents.ContainsID(content.ID))
                    return;
                backgroundContents[content.ID] = content;
            }

            PerformDataObjectChanged(DataTypes.BackgroundContentReplaced);
        }

        /// <summary>Removes the content with that ID; its registers are removed by the caller.</summary>
        public virtual void RemoveBackgroundContent(int id)
        {
            lock (backgroundContents.SyncRoot)
            {
                backgroundContents.Remove(id);
            }
        }

        private MixEffect getBackgroundMixEffect(int pixelSpaceID)
        {
            return mixEffects.FirstOrDefault(me => me.Type == MixEffectType.Background && me.BackgroundPixelSpaceId == pixelSpaceID);
        }

        /// <summary>
        /// Puts the content (a source, still, mix effect or background content) on the mix
        /// effect's top (program) or bottom (preview) bus: the bus records its name and thumbnail,
        /// and whether it can be frozen (live sources can). On a background mix effect a
        /// background still is loaded as that bus's background image of its pixel space.
        /// </summary>
        public virtual void ApplyContentToMixEffect(int mixEffectID, MixEffectBus bus, IVideoContent content)
        {
            MixEffect me;
            lock (mixEffects.SyncRoot)
            {
                me = mixEffects[mixEffectID];
                if (me == null)
                    return;

                string name = content == null ? string.Empty : content.Name;
                string thumbnail = content == null ? string.Empty : content.Thumbnail;
                bool supportsFreeze = content is Source || content is BackgroundSource;
                if (bus == MixEffectBus.Top)
                {
                    me.TopContentName = name;
                    me.TopContentThumbnail = thumbnail;
                    me.TopSupportsFreeze = supportsFreeze;
                }
                else
                {
                    me.BottomContentName = name;
                    me.BottomContentThumbnail = thumbnail;
                    me.BottomSupportsFreeze = supportsFreeze;
                }
            }

            BackgroundStill still = content as BackgroundStill;
            if (me.Type == MixEffectType.Background && still != null)
                LoadBackgroundImage(bus == MixEffectBus.Top ? MixerBus.Program : MixerBus.Preview, me.BackgroundPixelSpaceId, still.FileName);
        }

        /// <summary>The mix effect with that ID, or null.</summary>
        public virtual MixEffect GetMixEffect(int mixEffectID)
        {
            lock (mixEffects.SyncRoot)
            {
                return mixEffects[mixEffectID];
            }
        }

        public virtual void SetMixEffectName(int mixEffectID, string name)
        {
            lock (mixEffects.SyncRoot)
            {
                MixEffect me = mixEffects[mixEffectID];
                if (me != null)
                    me.Name = name ?? string.Empty;
            }
        }

        public virtual void SetMixEffectType(int mixEffectID, MixEffectType type)
        {
            lock (mixEffects.SyncRoot)
            {
                MixEffect me = mixEffects[mixEffectID];
                if (me != null)
                    me.Type = type;
            }
        }

        /// <summary>
        /// Cuts each mix effect: its top and bottom buses swap their contents (name, thumbnail and
        /// whether it can be frozen), so the preview goes to program and the program to preview.
        /// </summary>
        public virtual void CutMixEffect(params int[] mixEffectIDs)
        {
            if (mixEffectIDs == null)
                return;

            lock (mixEffects.SyncRoot)
            {
                foreach (int id in mixEffectIDs)
                {
                    MixEffect me = mixEffects[id];
                    if (me == null)
                        continue;

                    string name = me.TopContentName;
                    me.TopContentName = me.BottomContentName;
                    me.BottomContentName = name;

                    string thumbnail = me.TopContentThumbnail;
                    me.TopContentThumbnail = me.BottomContentThumbnail;
                    me.BottomContentThumbnail = thumbnail;

                    bool supportsFreeze = me.TopSupportsFreeze;
                    me.TopSupportsFreeze = me.BottomSupportsFreeze;
                    me.BottomSupportsFreeze = supportsFreeze;
                }
            }
        }

        /// <summary>
        /// Transitions each mix effect over duration frames (30 a second): when it is over, the
        /// buses have swapped as in CutMixEffect. A duration of 0 or less cuts at once.
        /// </summary>
        public virtual void TransitionMixEffect(int duration, params int[] mixEffectIDs)
        {
            if (duration <= 0)
                CutMixEffect(mixEffectIDs);
            else
                Task.Delay(duration * 1000 / 30).ContinueWith(t => CutMixEffect(mixEffectIDs));
        }

        /// <summary>Freezes the bus of each mix effect that is not frozen, unfreezes it where it is.</summary>
        public virtual void ToggleMixEffectFreeze(MixEffectBus bus, params int[] mixEffectIDs)
        {
            if (mixEffectIDs == null)
                return;

            lock (mixEffects.SyncRoot)
            {
                foreach (int id in mixEffectIDs)
                {
                    MixEffect me = mixEffects[id];
                    if (me == null)
                        continue;

                    if (bus == MixEffectBus.Top)
                        me.TopIsFrozen = !me.TopIsFrozen;
                    else
                        me.BottomIsFrozen = !me.BottomIsFrozen;
                }
            }
        }

        /// <summary>
        /// Selects the mix effect onto the layer of the bus; a layer holds one mix effect, so one
        /// selected there before is taken off.
        /// </summary>
        public virtual void SelectMixEffect(int mixEffectID, int layerID, MixerBus bus)
        {
            lock (mixEffects.SyncRoot)
            {
                MixEffect me = mixEffects[mixEffectID];
                if (me == null || GetLayer(bus, layerID) == null)
                    return;

                foreach (MixEffect other in mixEffects)
                {
                    if (other.LayerID == layerID && other.LayerBus == bus)
                        other.LayerID = -1;
                }
                me.LayerID = layerID;
                me.LayerBus = bus;
            }
        }

        /// <summary>Freezes or unfreezes the top or bottom bus of the mix effect.</summary>
        public virtual void SetMixEffectFreeze(MixEffectBus bus, bool freeze, int mixEffectID)
        {
            lock (mixEffects.SyncRoot)
            {
                MixEffect me = mixEffects[mixEffectID];
                if (me == null)
                    return;

                if (bus == MixEffectBus.Top)
                    me.TopIsFrozen = freeze;
                else
                    me.BottomIsFrozen = freeze;
            }
        }

        /// <summary>
        /// A source may be added to a pixel space on a layer when the source and the layer of the
        /// bus exist and the layer is not locked.
        /// </summary>
        public virtual bool IsAddingSourceToPixelSpaceAllowed(MixerBus bus, int layerID, string sourceName)
        {
            return GetSource(sourceName) != null && GetLayer(bus, layerID) != null && !IsLayerLocked(layerID);
        }
    }
}
