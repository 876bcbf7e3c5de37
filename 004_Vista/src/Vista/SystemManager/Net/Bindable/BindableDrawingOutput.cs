/*
 * Wraps a DrawingOutput so that data binding and serialization can see it. Every property reads
 * from and writes to the wrapped object (BaseObject), and a setter raises a change notification
 * only when the new value differs from the stored one. CopyFrom assigns each field through these
 * setters, so copying from another output notifies only for the fields that actually change. The
 * rectangle list is compared element by element before it is replaced, because its setter compares
 * list references and would otherwise notify even when the contents are the same.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Common = FenvoRix;

namespace Vista.SystemManager.Net.Bindable
{
    public class BindableDrawingOutput : Common.Bindable.BindingWrapper<DrawingOutput>
    {
        public BindableDrawingOutput()
            : base()
        { }

        /// <summary>
        /// Uses the given output as the backing object for every property getter and setter. No
        /// change notifications are raised here.
        /// </summary>
        public BindableDrawingOutput(DrawingOutput output)
            : base()
        {
            BaseObject = output;
        }
        
        /// <summary>
        /// The values go through the public setters rather than straight into BaseObject, so each
        /// differing field raises its own notification and fields that are already equal stay
        /// silent. copyFrom must not be null, and both rectangle lists must be non-null, because
        /// they are read without checks.
        /// </summary>
        public override void CopyFrom(DrawingOutput copyFrom)
        {
            ID = copyFrom.ID;
            FrameID = copyFrom.FrameID;
            RenewalMasterFrameID = copyFrom.RenewalMasterFrameID;
            Name = copyFrom.Name;
            HActive = copyFrom.HActive;
            VActive = copyFrom.VActive;
            HTotal = copyFrom.HTotal;
            VTotal = copyFrom.VTotal;
            OutputType = copyFrom.OutputType;
            Rotation = copyFrom.Rotation;
            VerticalRefresh = copyFrom.VerticalRefresh;
            Interlaced = copyFrom.Interlaced;
            OutputMode = copyFrom.OutputMode;
            OutputType = copyFrom.OutputType;
            HdcpStatus = copyFrom.HdcpStatus;
            // Rectangle is a value type whose == compares X, Y, Width and Height. For example,
            // [(0,0,10,10)] against [(0,0,10,10)] stays equal and nothing is replaced. The same
            // two rectangles in swapped order differ at index 0, so the list is replaced.
            bool isEqual = true;
            if (Rectangles.Count != copyFrom.Rectangles.Count)
            {
                isEqual = false;
            }
            else
            {
                for (int i = 0; i < Rectangles.Count; i++)
                {
                    if (Rectangles[i] != copyFrom.Rectangles[i])
                    {
                        isEqual = false;
                        break;
                    }
                }
            }
            // The list is copied into a new instance, so the wrapped object does not share the
            // source's list. Replacing it goes through the Rectangles setter, which also raises
            // the notification for Rectangle.
            if (!isEqual)
            {
                Rectangles = new List<System.Drawing.Rectangle>(copyFrom.Rectangles);
            }
            // These are single Rectangle values, so their setters compare them by value, and an
            // unchanged rectangle raises no notification.
            OpMonProgramSource = copyFrom.OpMonProgramSource;
            OpMonProgramDest = copyFrom.OpMonProgramDest;
            OpMonPreviewSource = copyFrom.OpMonPreviewSource;
            OpMonPreviewDest = copyFrom.OpMonPreviewDest;
            ScaledSource = copyFrom.ScaledSource;
            ScaledDest = copyFrom.ScaledDest;
        }

        #region Network Properties
        /// <summary>
        /// Category groups the property in a property grid. DataMember marks it for data-contract
        /// serialization. Every property below follows the same pattern.
        /// </summary>
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int ID { get { return BaseObject.ID; }
            // The wrapped object is written and "ID" is raised only on a real change, so assigning
            // the current value notifies no one. The other setters repeat this compare, write and
            // notify step with their own property names.
            set { if (BaseObject.ID != value) { BaseObject.ID = value; OnPropertyChanged("ID"); } } }
        [Category("Advanced")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int RenewalMasterFrameID
        {
            get { return BaseObject.RenewalMasterFrameID; }
            set { if (BaseObject.RenewalMasterFrameID != value) { BaseObject.RenewalMasterFrameID = value; OnPropertyChanged("RenewalMasterFrameID"); } }
        }
        [Category("Advanced")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int FrameID
        {
            get { return BaseObject.FrameID; }
            set { if (BaseObject.FrameID != value) { BaseObject.FrameID = value; OnPropertyChanged("FrameID"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int HActive { get { return BaseObject.HActive; }
            set { if (BaseObject.HActive != value) { BaseObject.HActive = value; OnPropertyChanged("HActive"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int VActive { get { return BaseObject.VActive; }
            set { if (BaseObject.VActive != value) { BaseObject.VActive = value; OnPropertyChanged("VActive"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int HTotal { get { return BaseObject.HTotal; }
            set { if (BaseObject.HTotal != value) { BaseObject.HTotal = value; OnPropertyChanged("HTotal"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public int VTotal { get { return BaseObject.VTotal; }
            set { if (BaseObject.VTotal != value) { BaseObject.VTotal = value; OnPropertyChanged("VTotal"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public float VerticalRefresh { get { return BaseObject.VerticalRefresh; }
            // The float is compared exactly, so even a tiny rounding difference counts as a change
            // and raises a notification.
            set { if (BaseObject.VerticalRefresh != value) { BaseObject.VerticalRefresh = value; OnPropertyChanged("VerticalRefresh"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Interlaced { get { return BaseObject.Interlaced; }
            set { if (BaseObject.Interlaced != value) { BaseObject.Interlaced = value; OnPropertyChanged("Interlaced"); } } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Name { get { return BaseObject.Name; }
            // String != compares contents, so a different instance holding the same text raises no
            // notification.
            set { if (BaseObject.Name != value) { BaseObject.Name = value; OnPropertyChanged("Name"); } } }
        [Category("Advanced")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle OpMonPreviewSource
        {
            get { return BaseObject.OpMonPreviewSource; }
            set { if (BaseObject.OpMonPreviewSource != value) { BaseObject.OpMonPreviewSource = value; OnPropertyChanged("OpMonPreviewSource"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle OpMonPreviewDest
        {
            get { return BaseObject.OpMonPreviewDest; }
            set { if (BaseObject.OpMonPreviewDest != value) { BaseObject.OpMonPreviewDest = value; OnPropertyChanged("OpMonPreviewDest"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Drawing.Rectangle OpMonProgramSource
        {
            get { return BaseObject.OpMonProgramSource; }
            set { if (BaseObject.OpMonProgramSource != value) { BaseObject.OpMonProgramSource = value; OnPropertyChanged("OpMonProgramSource"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle OpMonProgramDest
        {
            get { return BaseObject.OpMonProgramDest; }
            set { if (BaseObject.OpMonProgramDest != value) { BaseObject.OpMonProgramDest = value; OnPropertyChanged("OpMonProgramDest"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle ScaledSource
        {
            get { return BaseObject.ScaledSource; }
            set { if (BaseObject.ScaledSource != value) { BaseObject.ScaledSource = value; OnPropertyChanged("ScaledSource"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle ScaledDest
        {
            get { return BaseObject.ScaledDest; }
            set { if (BaseObject.ScaledDest != value) { BaseObject.ScaledDest = value; OnPropertyChanged("ScaledDest"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public Vista.SystemManager.OutputModuleType OutputType
        {
            get { return BaseObject.OutputType; }
            set { if (BaseObject.OutputType != value) { BaseObject.OutputType = value; OnPropertyChanged("OutputType"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public Common.OutputMode OutputMode
        {
            get { return BaseObject.OutputMode; }
            set { if (BaseObject.OutputMode != value) { BaseObject.OutputMode = value; OnPropertyChanged("OutputMode"); } }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public List<System.Drawing.Rectangle> Rectangles
        {
            get { return BaseObject.Rectangles; }
            set
            {
                // This compares references, not contents. Adding to or removing from the current
                // list in place raises nothing, and only assigning another list instance notifies.
                if (BaseObject.Rectangles != value)
                {
                    BaseObject.Rectangles = value;
                    OnPropertyChanged("Rectangles");
                    // Rectangle has no setter of its own. Its notification is raised here so that
                    // bound views reread it whenever the list is replaced.
                    OnPropertyChanged("Rectangle");
                }
            }
        }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Drawing.Rectangle Rectangle { get { return BaseObject.Rectangle; } }
        [Category("General")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public FenvoRix.RotationMode Rotation
        {
            get { return BaseObject.Rotation; }
            set { if (BaseObject.Rotation != value) { BaseObject.Rotation = value; OnPropertyChanged("Rotation"); } }
        }
        [Category("Advanced")]
        [System.Runtime.Serialization.DataMemberAttribute]
        public FenvoRix.HdcpLinkStatus HdcpStatus
        {
            get { return BaseObject.HdcpStatus; }
            set { if (BaseObject.HdcpStatus != value) { BaseObject.HdcpStatus = value; OnPropertyChanged("HdcpStatus"); } }
        }
        #endregion
    }
}
