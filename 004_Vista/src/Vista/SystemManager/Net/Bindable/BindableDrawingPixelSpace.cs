/*
 * Wraps a DrawingPixelSpace so it can be data-bound. Each drawing property reads and writes
 * straight through to BaseObject and raises a change notification only when the value actually
 * differs. CopyFrom pushes the three drawing-specific values through those setters and then hands
 * the rest to base.CopyFrom. Bus lives on the wrapper itself, not on the wrapped object.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using FenvoRix;
using FenvoRix.Bindable;

namespace Vista.SystemManager.Net.Bindable
{
    public class BindableDrawingPixelSpace : BindablePixelSpaceBase<DrawingPixelSpace>
    {
        /// <summary>
        /// Default contstructor.
        /// </summary>
        public BindableDrawingPixelSpace() : base()
        {
        }

        public override void CopyFrom(DrawingPixelSpace copyFrom)
        {
            // Assigning through the properties, not BaseObject, means each changed value raises
            // its own notification.
            this.NextBackgroundStillIsOnLayer1 = copyFrom.NextBackgroundStillIsOnLayer1;
            this.Layer0Transparency = copyFrom.Layer0Transparency;
            this.Layer1Transparency = copyFrom.Layer1Transparency;
            base.CopyFrom(copyFrom);
        }
        /// <summary>
        /// Constructor that wraps the SourceObject passed in.
        /// </summary>
        /// <param name="sourceObject">The object being wrapped.</param>
        public BindableDrawingPixelSpace(DrawingPixelSpace sourceObject)
        {
            // BaseObject is assigned rather than filled by CopyFrom, so edits made through this
            // wrapper land on sourceObject itself.
            BaseObject = sourceObject;
        }

        /// <summary>
        /// Returns the wrapped object itself, typed as its PixelSpace base, not a copy.
        /// </summary>
        public static explicit operator PixelSpace(BindableDrawingPixelSpace ps)
        {
            return ps.BaseObject;
        }

        [Category("General")]
        [DataMember()]
        public byte Layer0Transparency
        {
            get { return BaseObject.Layer0Transparency; }
            set 
            { 
                // Setting the same value is a no-op. For example, writing 128 when the value is
                // already 128 raises no "Layer0Transparency" notification.
                if (BaseObject.Layer0Transparency != value)
                {
                    BaseObject.Layer0Transparency = value;
                    OnPropertyChanged("Layer0Transparency");
                }
            }
        }

        [DataMember()]
        [Category("General")]
        public byte Layer1Transparency
        {
            get { return BaseObject.Layer1Transparency; }
            set 
            {
                if (BaseObject.Layer1Transparency != value)
                { 
                    BaseObject.Layer1Transparency = value;
                    OnPropertyChanged("Layer1Transparency");
                }
            }
        }

        [Category("Advanced")]
        [DataMember()]
        public bool NextBackgroundStillIsOnLayer1
        {
            get { return BaseObject.NextBackgroundStillIsOnLayer1; }
            set 
            { 
                if (BaseObject.NextBackgroundStillIsOnLayer1 != value)
                { 
                    BaseObject.NextBackgroundStillIsOnLayer1 = value;
                    OnPropertyChanged("NextBackgroundStillIsOnLayer1");
                }
            }
        }
            /// <summary>
            /// Starts as Program. It isn't a DataMember and CopyFrom never touches it, so it keeps
            /// its value across copies.
            /// </summary>
            private MixerBus bus = MixerBus.Program;

        /// <summary>
        /// The bus this pixel space is shown on; set by whoever lays the pixel spaces out for a
        /// bus (BindableDrawingData).
        /// </summary>
        [Category("General")]
        public MixerBus Bus
        {
            get { return bus; }
            set
            {
                if (bus != value)
                {
                    bus = value;
                    OnPropertyChanged("Bus");
                }
            }
        }
    }
}
