/*
 * Every getter reads through to BaseObject, and every setter writes to it and then calls
 * OnPropertyChanged, but only when the new value differs from the current one. Setting the same
 * value again therefore raises nothing. The two freeze flags have no setter and raise no
 * notification. TopContentOpacity is the only value held in the wrapper itself rather than in
 * BaseObject.
 */
using FenvoRix;
using FenvoRix.Bindable;

namespace Vista.SystemManager.Net.Bindable
{
    /// <summary>
    /// Wraps a DrawingMixEffect so each property change raises a notification for binding.
    /// TopContentOpacity is the wrapper's own: how opaque the top content is drawn over the
    /// bottom one (1 shows only the top).
    /// </summary>
    public class BindableMixEffect : BindingWrapper<DrawingMixEffect>
    {
        /// <summary>
        /// Because it starts at 1.0, a new wrapper shows only the top content until this is set.
        /// The value is never written to BaseObject, so a second wrapper around the same effect
        /// starts again at 1.0.
        /// </summary>
        private double topContentOpacity = 1.0;

        public int ID
        {
            get { return BaseObject.ID; }
            set
            {
                // This comparison is the only thing that keeps a repeated assignment of the same
                // ID from raising another notification.
                if (BaseObject.ID != value)
                {
                    BaseObject.ID = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Name
        {
            get { return BaseObject.Name; }
            set
            {
                // String != compares values by ordinal, so null and the empty string count as
                // different: setting null to "" raises a notification.
                if (BaseObject.Name != value)
                {
                    BaseObject.Name = value;
                    OnPropertyChanged();
                }
            }
        }

        public MixEffectType Type
        {
            get { return BaseObject.Type; }
            set
            {
                if (BaseObject.Type != value)
                {
                    BaseObject.Type = value;
                    OnPropertyChanged();
                }
            }
        }

        public int BackgroundPixelSpaceID
        {
            // The wrapper's property name and the base member's name differ in case (ID against
            // Id), but the value passes through unchanged.
            get { return BaseObject.BackgroundPixelSpaceId; }
            set
            {
                if (BaseObject.BackgroundPixelSpaceId != value)
                {
                    BaseObject.BackgroundPixelSpaceId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string TopContentName
        {
            get { return BaseObject.TopContentName; }
            set
            {
                if (BaseObject.TopContentName != value)
                {
                    BaseObject.TopContentName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string BottomContentName
        {
            get { return BaseObject.BottomContentName; }
            set
            {
                if (BaseObject.BottomContentName != value)
                {
                    BaseObject.BottomContentName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string TopContentThumbnail
        {
            get { return BaseObject.TopContentThumbnail; }
            set
            {
                if (BaseObject.TopContentThumbnail != value)
                {
                    BaseObject.TopContentThumbnail = value;
                    OnPropertyChanged();
                }
            }
        }

        public string BottomContentThumbnail
        {
            get { return BaseObject.BottomContentThumbnail; }
            set
            {
                if (BaseObject.BottomContentThumbnail != value)
                {
                    BaseObject.BottomContentThumbnail = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// With no setter, nothing here raises a notification. A change in BaseObject reaches a
        /// binding only if something else makes it read again.
        /// </summary>
        public bool TopSupportsFreeze
        {
            get { return BaseObject.TopSupportsFreeze; }
        }

        public bool BottomSupportsFreeze
        {
            get { return BaseObject.BottomSupportsFreeze; }
        }

        public double TopContentOpacity
        {
            get { return topContentOpacity; }
            set
            {
                // The check is exact and there is no range check. A value of 0.5000001 after 0.5
                // raises a notification, and values outside 0..1 are stored as given. Because NaN
                // != NaN is true, assigning NaN raises every time.
                if (topContentOpacity != value)
                {
                    topContentOpacity = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
