/*
 * Wraps a DrawingFrame held in BaseObject and exposes its three rectangles, model, frame ID and
 * RenewMasterFrameID as read-write properties for data binding. Each getter reads straight from
 * the wrapped object. Each setter writes through to it and then calls OnPropertyChanged with the
 * property's name, but only when the new value differs. CopyFrom pulls every field from another
 * DrawingFrame through those same setters.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using FenvoRix;
using FenvoRix.Bindable;

namespace Vista.SystemManager.Net.Bindable
{
    public class BindableDrawingFrame : BindingWrapper<DrawingFrame>
    {
        /// <summary>
        /// DataMember puts the property in DataContract serialization, and Category groups it under
        /// "General" in a property grid; the other properties carry the same pair.
        /// </summary>
        [DataMember]
        [Category("General")]
        public Rectangle FrameAOR
        {
            get { return BaseObject.FrameAOR; }
            set
            {
                // Assigning an equal value skips both the write and the notification; Rectangle
                // equality compares X, Y, Width and Height by value.
                if (BaseObject.FrameAOR != value)
                {
                    BaseObject.FrameAOR = value;
                    // The string must match the property name exactly, so renaming a property
                    // means updating its literal too.
                    OnPropertyChanged("FrameAOR");
                }
            }
        }

        [Category("General"), DataMember]
        public Rectangle ProgramAOR
        {
            get { return BaseObject.ProgramAOR; }
            set
            {
                if (BaseObject.ProgramAOR != value)
                {
                    BaseObject.ProgramAOR = value;
                    OnPropertyChanged("ProgramAOR");
                }
            }
        }

        [Category("General"), DataMember]
        public Rectangle PreviewAOR
        {
            get { return BaseObject.PreviewAOR; }
            set
            {
                if (BaseObject.PreviewAOR != value)
                {
                    BaseObject.PreviewAOR = value;
                    OnPropertyChanged("PreviewAOR");
                }
            }
        }

        [Category("General"), DataMember]
        public SpyderModels Model
        {
            get { return BaseObject.Model; }
            set
            {
                if (BaseObject.Model != value)
                {
                    BaseObject.Model = value;
                    OnPropertyChanged("Model");
                }
            }
        }


        [DataMember]
        [Category("General")]
        public int FrameID
        {
            get { return BaseObject.FrameID; }
            set
            {
                if (BaseObject.FrameID != value)
                {
                    BaseObject.FrameID = value;
                    OnPropertyChanged("FrameID");
                }
            }
        }

        [Category("General"), DataMember]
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

        /// <summary>
        /// Assigning through the setters instead of BaseObject means only fields that actually
        /// differ raise notifications; for example, if only FrameID differs, just "FrameID" is
        /// reported, and Model, set last, notifies after the rest.
        /// </summary>
        public override void CopyFrom(DrawingFrame copyFrom)
        {
            FrameAOR = copyFrom.FrameAOR;
            ProgramAOR = copyFrom.ProgramAOR;
            PreviewAOR = copyFrom.PreviewAOR;
            FrameID = copyFrom.FrameID;
            RenewMasterFrameID = copyFrom.RenewMasterFrameID;
            Model = copyFrom.Model;
        }
    }
}
