/*
 * Exposes the fields of a wrapped PixelSpace as bindable properties, reading from and writing
 * straight to BaseObject rather than holding copies. Each setter changes BaseObject and raises
 * OnPropertyChanged only when the new value differs, so listeners hear only about real changes.
 * CopyFrom moves a whole PixelSpace across by calling these same setters, which gives one
 * notification per field that actually changed. DataMember marks each property for data-contract
 * serialization, and Category groups them under General, Titling or Advanced in a property grid.
 * Every accessor dereferences BaseObject, so it must hold an object before any property is used.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;


namespace FenvoRix.Bindable
{
    public abstract class BindablePixelSpaceBase<T> : BindingWrapper<T>
        where T : PixelSpace, new()
    {
        /// <summary>
        /// Shared category name for the six layer-title properties so they appear together in one
        /// group; changing it here regroups them all.
        /// </summary>
        private const string titlingCategory = "Titling";

        /// <summary>
        /// Assigns through the public setters rather than BaseObject, so a field that is equal in
        /// both objects stays silent and each differing one raises its own notification; for
        /// example, copying an object that differs only in Scale raises just "Scale". Only the
        /// fourteen properties listed here are copied, and other state of the wrapped object is
        /// left as is.
        /// </summary>
        public override void CopyFrom(T copyFrom)
        {
            ID = copyFrom.ID;
            LastBackgroundStill = copyFrom.LastBackgroundStill;
            Name = copyFrom.Name;
            NextBackgroundStill = copyFrom.NextBackgroundStill;
            // Rect is virtual, so a derived class that overrides it has its own setter run here as
            // well.
            Rect = copyFrom.Rect;
            RenewMasterFrameID = copyFrom.RenewMasterFrameID;
            Scale = copyFrom.Scale;
            StereoMode = copyFrom.StereoMode;
            LayerTitleEnabled = copyFrom.LayerTitleEnabled;
            LayerTitleForeground = copyFrom.LayerTitleForeground;
            LayerTitleBackground = copyFrom.LayerTitleBackground;
            LayerTitleLocation = copyFrom.LayerTitleLocation;
            LayerTitlePosition = copyFrom.LayerTitlePosition;
            LayerTitleSize = copyFrom.LayerTitleSize;
        }

        /// <summary>
        /// The stereo mode to display this PixelSpace element in.
        /// </summary>
        [DataMember]
        [Category("General")]
        public PixelSpaceStereoMode StereoMode
        {
            get { return BaseObject.StereoMode; }
            set
            {
                // The guard keeps repeated assignments quiet: setting StereoMode to its current
                // value writes nothing and raises nothing. Every setter below follows the same
                // compare, write, notify order.
                if (BaseObject.StereoMode != value)
                {
                    BaseObject.StereoMode = value;
                    // The string must match the property name exactly, or bound controls listening
                    // for StereoMode will not refresh.
                    OnPropertyChanged("StereoMode");
                }
            }
        }

        /// <summary>
        /// Unique identifier.
        /// </summary>
        [DataMember]
        [Category("General")]
        public int ID
        {
            get { return BaseObject.ID; }
            set
            {
                if (BaseObject.ID != value)
                {
                    BaseObject.ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// The display name of this element.
        /// </summary>
        [DataMember]
        [Category("General")]
        public string Name
        {
            get { return BaseObject.Name; }
            set
            {
                // String != compares text, not references, so assigning an equal string held in a
                // different instance raises nothing, while null against any text counts as a
                // change.
                if (BaseObject.Name != value)
                {
                    BaseObject.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public string LastBackgroundStill
        {
            get { return BaseObject.LastBackgroundStill; }
            set
            {
                if (BaseObject.LastBackgroundStill != value)
                {
                    BaseObject.LastBackgroundStill = value;
                    OnPropertyChanged("LastBackgroundStill");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public string NextBackgroundStill
        {
            get { return BaseObject.NextBackgroundStill; }
            set
            {
                if (BaseObject.NextBackgroundStill != value)
                {
                    BaseObject.NextBackgroundStill = value;
                    OnPropertyChanged("NextBackgroundStill");
                }
            }
        }

        /// <summary>
        /// The geometric location and size of this element.
        /// </summary>
        [DataMember]
        [Category("General")]
        public virtual Rectangle Rect
        {
            get { return BaseObject.Rect; }
            set
            {
                // Rectangle compares X, Y, Width and Height; a change to any one of them raises a
                // single Rect notification.
                if (BaseObject.Rect != value)
                {
                    BaseObject.Rect = value;
                    OnPropertyChanged("Rect");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public bool LayerTitleEnabled
        {
            get { return BaseObject.LayerTitleEnabled; }
            set
            {
                if (BaseObject.LayerTitleEnabled != value)
                {
                    BaseObject.LayerTitleEnabled = value;
                    OnPropertyChanged("LayerTitleEnabled");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public TitleLocation LayerTitleLocation
        {
            get { return BaseObject.LayerTitleLocation; }
            set
            {
                if (BaseObject.LayerTitleLocation != value)
                {
                    BaseObject.LayerTitleLocation = value;
                    OnPropertyChanged("LayerTitleLocation");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public TitlePosition LayerTitlePosition
        {
            get { return BaseObject.LayerTitlePosition; }
            set
            {
                if (BaseObject.LayerTitlePosition != value)
                {
                    BaseObject.LayerTitlePosition = value;
                    OnPropertyChanged("LayerTitlePosition");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public TitleSize LayerTitleSize
        {
            get { return BaseObject.LayerTitleSize; }
            set
            {
                if (BaseObject.LayerTitleSize != value)
                {
                    BaseObject.LayerTitleSize = value;
                    OnPropertyChanged("LayerTitleSize");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public Color LayerTitleForeground
        {
            get { return BaseObject.LayerTitleForeground; }
            set
            {
                // Color equality also weighs whether a colour is named, so Color.Red and
                // Color.FromArgb with the same ARGB value count as different and raise a
                // notification.
                if (BaseObject.LayerTitleForeground != value)
                {
                    BaseObject.LayerTitleForeground = value;
                    OnPropertyChanged("LayerTitleForeground");
                }
            }
        }

        [DataMember]
        [Category(titlingCategory)]
        public Color LayerTitleBackground
        {
            get { return BaseObject.LayerTitleBackground; }
            set
            {
                if (BaseObject.LayerTitleBackground != value)
                {
                    BaseObject.LayerTitleBackground = value;
                    OnPropertyChanged("LayerTitleBackground");
                }
            }
        }

        [DataMember]
        [Category("Advanced")]
        public int RenewMasterFrameID
        {
            get { return BaseObject.RenewMasterFrameID; }
            set
            {
                if (BaseObject.RenewMasterFrameID != value)
                {
                    BaseObject.RenewMasterFrameID = value;
                    OnPropertyChanged("RenewMasterFrameID");
                }
            }
        }

        [DataMember]
        [Category("Advanced")]
        public float Scale
        {
            get { return BaseObject.Scale; }
            set
            {
                // Float != is an exact compare: 1.0f against 1.0000001f counts as a change, and
                // since NaN never equals itself, assigning NaN raises a notification every time.
                if (BaseObject.Scale != value)
                {
                    BaseObject.Scale = value;
                    OnPropertyChanged("Scale");
                }
            }
        }
    }
}
