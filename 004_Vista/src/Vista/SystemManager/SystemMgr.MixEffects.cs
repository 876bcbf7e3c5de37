using System.Collections;
using System.Linq;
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
        /// Puts the content on the mix effect's top (program) or bottom (preview) bus. On a
        /// background mix effect a still is loaded as that bus's background image of its pixel
        /// space.
        /// </summary>
        public virtual void ApplyContentToMixEffect(int mixEffectID, MixEffectBus bus, BackgroundContent content)
        {
            MixEffect me;
            lock (mixEffects.SyncRoot)
            {
                me = mixEffects[mixEffectID];
                if (me == null)
                    return;

                string name = content == null ? string.Empty : content.Name;
                if (bus == MixEffectBus.Top)
                    me.TopContentName = name;
                else
                    me.BottomContentName = name;
            }

            BackgroundStill still = content as BackgroundStill;
            if (me.Type == MixEffectType.Background && still != null)
                LoadBackgroundImage(bus == MixEffectBus.Top ? MixerBus.Program : MixerBus.Preview, me.BackgroundPixelSpaceId, still.FileName);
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
