/*
 * Holds a serializable copy of a mix effect's state. One CopyFrom overload takes the values from a
 * live MixEffect and the other from another DrawingMixEffect; both assign the same fourteen fields
 * one for one. Equals compares all fourteen.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// The drawing data's picture of a mix effect of the system manager (see MixEffect): its
    /// type, the contents on its top (program) and bottom (preview) buses with their thumbnails,
    /// whether each can be frozen and their freeze states,
    /// the pixel space of a background mix effect and the layer it is selected onto.
    /// </summary>
    [Serializable]
    public class DrawingMixEffect
    {
        /// <summary>
        /// Stays -1 until a CopyFrom fills it.
        /// </summary>
        public int ID = -1;
        public string Name = string.Empty;
        public MixEffectType Type;
        /// <summary>
        /// -1 by default; the MixEffect's value is copied as given.
        /// </summary>
        public int BackgroundPixelSpaceId = -1;
        public string TopContentName = string.Empty;
        public string BottomContentName = string.Empty;
        public string TopContentThumbnail = string.Empty;
        public string BottomContentThumbnail = string.Empty;
        public bool TopSupportsFreeze;
        public bool BottomSupportsFreeze;
        public bool TopIsFrozen;
        public bool BottomIsFrozen;
        /// <summary>
        /// -1 by default. Together with LayerBus it is copied as given from the source.
        /// </summary>
        public int LayerID = -1;
        public MixerBus LayerBus;

        /// <summary>
        /// Needs a non-null source, since the first read dereferences it. Strings are assigned as
        /// references; being immutable, they cannot change under this copy.
        /// </summary>
        public void CopyFrom(MixEffect source)
        {
            ID = source.ID;
            Name = source.Name;
            Type = source.Type;
            BackgroundPixelSpaceId = source.BackgroundPixelSpaceId;
            TopContentName = source.TopContentName;
            BottomContentName = source.BottomContentName;
            TopContentThumbnail = source.TopContentThumbnail;
            BottomContentThumbnail = source.BottomContentThumbnail;
            TopSupportsFreeze = source.TopSupportsFreeze;
            BottomSupportsFreeze = source.BottomSupportsFreeze;
            TopIsFrozen = source.TopIsFrozen;
            BottomIsFrozen = source.BottomIsFrozen;
            LayerID = source.LayerID;
            LayerBus = source.LayerBus;
        }

        /// <summary>
        /// Makes the same assignments as the MixEffect overload. A field added to the class must go
        /// into both overloads and into Equals.
        /// </summary>
        public void CopyFrom(DrawingMixEffect source)
        {
            ID = source.ID;
            Name = source.Name;
            Type = source.Type;
            BackgroundPixelSpaceId = source.BackgroundPixelSpaceId;
            TopContentName = source.TopContentName;
            BottomContentName = source.BottomContentName;
            TopContentThumbnail = source.TopContentThumbnail;
            BottomContentThumbnail = source.BottomContentThumbnail;
            TopSupportsFreeze = source.TopSupportsFreeze;
            BottomSupportsFreeze = source.BottomSupportsFreeze;
            TopIsFrozen = source.TopIsFrozen;
            BottomIsFrozen = source.BottomIsFrozen;
            LayerID = source.LayerID;
            LayerBus = source.LayerBus;
        }

        public override bool Equals(object obj)
        {
            DrawingMixEffect other = obj as DrawingMixEffect;
            return other != null && other.ID == ID && other.Name == Name && other.Type == Type &&
                other.BackgroundPixelSpaceId == BackgroundPixelSpaceId &&
                other.TopContentName == TopContentName && other.BottomContentName == BottomContentName &&
                other.TopContentThumbnail == TopContentThumbnail && other.BottomContentThumbnail == BottomContentThumbnail &&
                other.TopSupportsFreeze == TopSupportsFreeze && other.BottomSupportsFreeze == BottomSupportsFreeze &&
                other.TopIsFrozen == TopIsFrozen && other.BottomIsFrozen == BottomIsFrozen &&
                other.LayerID == LayerID && other.LayerBus == LayerBus;
        }

        public override int GetHashCode()
        {
            // Hashes by ID alone. Equal snapshots share an ID and so hash alike, while unequal
            // snapshots with the same ID collide.
            return ID;
        }
    }
}
