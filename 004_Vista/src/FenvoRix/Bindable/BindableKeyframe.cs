/*
 * Exposes a KeyFrame's settings as bindable, serializable properties, each reading from and
 * writing into the KeyFrame held in BaseObject rather than keeping values of its own. Every setter
 * compares the new value with the stored one and calls OnPropertyChanged with the property's name
 * only when they differ, so writing the same value again stays silent. CopyFrom pulls every one of
 * these values from another KeyFrame through those same setters, so a copy raises change
 * notifications just for the fields that actually differ. The Category attributes group the
 * properties for designers and property grids that honour CategoryAttribute, and the DataMember
 * attributes let a data-contract serializer read and write them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Runtime.Serialization;
using System.ComponentModel;
using Vista.Properties;

namespace FenvoRix.Bindable
{
    /// <summary>
    /// BindableKeyframe provides a data-bindable wrapper around the KeyFrame class.  It is used primarily to describe the 
    /// actions, behaviors, and visual characteristics exhibited by a VisualElement at the given time in the case of a 
    /// dynamic VisualElement.  This is in reference to a VisualElement that has multiple keyframes, which directs the 
    /// element to interpolate between the keyframes to produce journeys.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BindableKeyframe : BindingWrapper<KeyFrame>
    {
        /// <summary>
        /// Category names shared by the Category attributes below; a property appears under the
        /// group whose constant it names, whatever #region it sits in, so changing one of these
        /// strings renames that whole group.
        /// </summary>
        protected const string pathSettingsCategory = "Path Settings";
        protected const string layoutCategory = "Layout";
        protected const string borderCategory = "Border";
        protected const string cropCategory = "Crop";
        protected const string shadowCategory = "Shadow";
        protected const string cloneCategory = "Clone";

        /// <summary>
        /// Sets nothing itself; every accessor below reads and writes through BaseObject, so it
        /// must refer to a KeyFrame before any property is used.
        /// </summary>
        public BindableKeyframe()
        {
        }

        /// <summary>
        /// Stores source as BaseObject, the KeyFrame that every property below reads and writes.
        /// </summary>
        public BindableKeyframe(KeyFrame source)
        {
            this.BaseObject = source;
        }

        /// <summary>
        /// Assigns through this wrapper's own setters rather than writing BaseObject directly, so
        /// PropertyChanged fires once for each value that differs from src and not at all for equal
        /// ones. A null src throws on the first read. Copying from the KeyFrame already wrapped
        /// leaves every value unchanged.
        /// </summary>
        public override void CopyFrom(KeyFrame src)
        {
            // The order of the groups does not matter, because each setter touches only its own
            // KeyFrame field; the two colours are the exception, each spanning three byte fields.
            this.Tension = src.Tension;
            this.Bias = src.Bias;
            this.Cont = src.Cont;
            this.EaseIn = src.EaseIn;
            this.EaseOut = src.EaseOut;
            this.Duration = src.Duration;

            this.HPos = src.HPos;
            this.VPos = src.VPos;
            this.HSize = src.HSize;
            this.AspectRatioOffset = src.AspectRatioOffset;

            // The KeyFrame keeps colours as separate red, green and blue bytes, so they are
            // rebuilt into a Color here. The colour setters then compare only R, G and B, so
            // source bytes 10, 20, 30 against stored 10, 20, 30 write nothing and raise no event.
            this.BorderColor = Color.FromRgb(src.BorderRed, src.BorderGreen, src.BorderBlue);
            this.ShadowColor = Color.FromRgb(src.ShadowRed, src.ShadowGreen, src.ShadowBlue);
            this.BorderInsideSoftness = src.BorderInsideSoftness;
            this.BorderOutsideSoftness = src.BorderOutsideSoftness;
            this.BorderLumaOSTop = src.BorderLumaOSTop;
            this.BorderLumaOSLeft = src.BorderLumaOSLeft;
            this.BorderLumaOSBot = src.BorderLumaOSBot;
            this.BorderLumaOSRight = src.BorderLumaOSRight;
            this.BorderThickness = src.BorderThickness;
            this.BorderOutsideSoftBottom = src.BorderOutsideSoftBottom;
            this.BorderOutsideSoftLeft = src.BorderOutsideSoftLeft;
            this.BorderOutsideSoftRight = src.BorderOutsideSoftRight;
            this.BorderOutsideSoftTop = src.BorderOutsideSoftTop;

            this.ShadowHOffset = src.ShadowHOffset;
            this.ShadowVOffset = src.ShadowVOffset;
            this.ShadowTransparency = src.ShadowTransparency;
            this.ShadowSoftness = src.ShadowSoftness;
            this.ShadowHSize = src.ShadowHSize;
            this.ShadowVSize = src.ShadowVSize;

            this.CloneMode = src.CloneMode;
            this.CloneOffset = src.CloneOffset;

            this.CropAnchor = src.CropAnchor;
            this.TopCrop = src.TopCrop;
            this.BottomCrop = src.BottomCrop;
            this.LeftCrop = src.LeftCrop;
            this.RightCrop = src.RightCrop;
            this.PanH = src.PanH;
            this.PanV = src.PanV;
            this.Zoom = src.Zoom;

            this.UseDefaultMotionValues = src.UseDefaultMotionValues;

            // The two file-path strings among these are compared by value in their setters, so an
            // equal path held in a different string instance raises no change.
            this.BorderFillSource = src.BorderFillSource;
            this.BorderTileMode = src.BorderTileMode;
            this.BorderTextureType = src.BorderTextureType;
            this.BorderTextureFile = src.BorderTextureFile;
            this.BorderShapeSource = src.BorderShapeSource;
            this.BorderShape = src.BorderShape;
            this.BorderShapeFile = src.BorderShapeFile;
        }

        #region Path Settings properties
        /// <summary>
        /// Like every scalar property below, the getter returns the KeyFrame field and the setter
        /// writes it only when the value differs, then raises PropertyChanged. The name string
        /// passed must stay equal to the property name, or bound views will not refresh.
        /// </summary>
        [Category(pathSettingsCategory)]
        [DataMember]
        public float Tension
        {
            get { return this.BaseObject.Tension; }
            // Float comparison with != means NaN always counts as a change and raises
            // PropertyChanged on every assignment, while 0.0 and -0.0 count as equal and the
            // second write is dropped.
            set { if (this.BaseObject.Tension != value) { this.BaseObject.Tension = value; this.OnPropertyChanged("Tension"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public float Bias
        {
            // Passed through unchecked: the wrapper imposes no range on this or any other numeric
            // property.
            get { return this.BaseObject.Bias; }
            set { if (this.BaseObject.Bias != value) { this.BaseObject.Bias = value; this.OnPropertyChanged("Bias"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public float Cont
        {
            get { return this.BaseObject.Cont; }
            set { if (this.BaseObject.Cont != value) { this.BaseObject.Cont = value; this.OnPropertyChanged("Cont"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public float EaseIn
        {
            get { return this.BaseObject.EaseIn; }
            set { if (this.BaseObject.EaseIn != value) { this.BaseObject.EaseIn = value; this.OnPropertyChanged("EaseIn"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public float EaseOut
        {
            get { return this.BaseObject.EaseOut; }
            set { if (this.BaseObject.EaseOut != value) { this.BaseObject.EaseOut = value; this.OnPropertyChanged("EaseOut"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public int Duration
        {
            // Stored as an int, unlike the float path values around it; no unit conversion happens
            // here, so it carries whatever unit KeyFrame.Duration uses.
            get { return this.BaseObject.Duration; }
            set { if (this.BaseObject.Duration != value) { this.BaseObject.Duration = value; this.OnPropertyChanged("Duration"); } }
        }

        [Category(pathSettingsCategory)]
        [DataMember]
        public bool UseDefaultMotionValues
        {
            // A plain flag; setting it alters no other property of this wrapper.
            get { return this.BaseObject.UseDefaultMotionValues; }
            set { if (this.BaseObject.UseDefaultMotionValues != value) { this.BaseObject.UseDefaultMotionValues = value; this.OnPropertyChanged("UseDefaultMotionValues"); } }
        }
        #endregion

        #region Layout properties, wrapped from the KeyFrame class
        /// <summary>
        /// This region also holds the colour, border, shadow, clone and crop properties; their
        /// Category attributes, not the region, decide where each one is shown.
        /// </summary>
        [Category(layoutCategory)]
        [DataMember]
        public float HPos
        {
            get { return this.BaseObject.HPos; }
            set { if (this.BaseObject.HPos != value) { this.BaseObject.HPos = value; this.OnPropertyChanged("HPos"); } }
        }

        [Category(layoutCategory)]
        [DataMember]
        public float VPos
        {
            get { return this.BaseObject.VPos; }
            set { if (this.BaseObject.VPos != value) { this.BaseObject.VPos = value; this.OnPropertyChanged("VPos"); } }
        }

        [Category(layoutCategory)]
        [DataMember]
        public int HSize
        {
            // HSize is an int while HPos and VPos are floats, so fractional sizes cannot be
            // expressed through it.
            get { return this.BaseObject.HSize; }
            set { if (this.BaseObject.HSize != value) { this.BaseObject.HSize = value; this.OnPropertyChanged("HSize"); } }
        }

        [Category(layoutCategory)]
        [DataMember]
        public float AspectRatioOffset
        {
            get { return this.BaseObject.AspectRatioOffset; }
            set { if (this.BaseObject.AspectRatioOffset != value) { this.BaseObject.AspectRatioOffset = value; this.OnPropertyChanged("AspectRatioOffset"); } }
        }

        /// <summary>
        /// Grouped under the border category even though it is declared inside the layout region.
        /// </summary>
        [Category(borderCategory)]
        [DataMember]
        public Color BorderColor
        {
            // Built fresh on each read from three KeyFrame bytes, and Color.FromRgb sets alpha to
            // 255. Because Color is a struct, editing the returned value does not reach the
            // KeyFrame; assign a whole Color back to change it.
            get { return Color.FromRgb(this.BaseObject.BorderRed, this.BaseObject.BorderGreen, this.BaseObject.BorderBlue); }
            set
            {
                // Reads through the getter so the comparison uses exactly the three bytes the
                // KeyFrame stores.
                var oldVal = this.BorderColor;
                // Only R, G and B are compared and stored, and alpha is dropped. Example: with
                // 200, 0, 0 stored, assigning ARGB 128, 200, 0, 0 writes nothing and raises no
                // event, and the getter still returns alpha 255. Assigning 200, 0, 1 writes all
                // three bytes.
                if (oldVal.R != value.R || oldVal.G != value.G || oldVal.B != value.B)
                {
                    // All three bytes are written before the single notification, so listeners
                    // never see a half-updated colour.
                    this.BaseObject.BorderRed = value.R;
                    this.BaseObject.BorderGreen = value.G;
                    this.BaseObject.BorderBlue = value.B;
                    OnPropertyChanged("BorderColor");
                }
            }
        }

        [Category(shadowCategory)]
        [DataMember]
        public Color ShadowColor
        {
            // Same scheme as BorderColor, applied to the three shadow bytes: alpha is always 255
            // on read and ignored on write.
            get { return Color.FromRgb(this.BaseObject.ShadowRed, this.BaseObject.ShadowGreen, this.BaseObject.ShadowBlue); }
            set
            {
                var oldVal = this.ShadowColor;
                if (oldVal.R != value.R || oldVal.G != value.G || oldVal.B != value.B)
                {
                    this.BaseObject.ShadowRed = value.R;
                    this.BaseObject.ShadowGreen = value.G;
                    this.BaseObject.ShadowBlue = value.B;
                    // One event after all three shadow bytes are written.
                    OnPropertyChanged("ShadowColor");
                }
            }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderInsideSoftness
        {
            get { return this.BaseObject.BorderInsideSoftness; }
            set { if (this.BaseObject.BorderInsideSoftness != value) { this.BaseObject.BorderInsideSoftness = value; this.OnPropertyChanged("BorderInsideSoftness"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderOutsideSoftness
        {
            get { return this.BaseObject.BorderOutsideSoftness; }
            set { if (this.BaseObject.BorderOutsideSoftness != value) { this.BaseObject.BorderOutsideSoftness = value; this.OnPropertyChanged("BorderOutsideSoftness"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderLumaOSTop
        {
            // One of four per-edge ints (Top, Left, Bot, Right). Each raises only its own name, so
            // a view showing all four must bind each one separately.
            get { return this.BaseObject.BorderLumaOSTop; }
            set { if (this.BaseObject.BorderLumaOSTop != value) { this.BaseObject.BorderLumaOSTop = value; this.OnPropertyChanged("BorderLumaOSTop"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderLumaOSLeft
        {
            get { return this.BaseObject.BorderLumaOSLeft; }
            set { if (this.BaseObject.BorderLumaOSLeft != value) { this.BaseObject.BorderLumaOSLeft = value; this.OnPropertyChanged("BorderLumaOSLeft"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderLumaOSBot
        {
            get { return this.BaseObject.BorderLumaOSBot; }
            set { if (this.BaseObject.BorderLumaOSBot != value) { this.BaseObject.BorderLumaOSBot = value; this.OnPropertyChanged("BorderLumaOSBot"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderLumaOSRight
        {
            get { return this.BaseObject.BorderLumaOSRight; }
            set { if (this.BaseObject.BorderLumaOSRight != value) { this.BaseObject.BorderLumaOSRight = value; this.OnPropertyChanged("BorderLumaOSRight"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public int BorderThickness
        {
            // Any int is accepted, including zero and negative values, because no check is made
            // here.
            get { return this.BaseObject.BorderThickness; }
            set { if (this.BaseObject.BorderThickness != value) { this.BaseObject.BorderThickness = value; this.OnPropertyChanged("BorderThickness"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public bool BorderOutsideSoftLeft
        {
            // These four per-edge flags are independent of the BorderOutsideSoftness amount;
            // setting one does not touch the others or that amount.
            get { return this.BaseObject.BorderOutsideSoftLeft; }
            set { if (this.BaseObject.BorderOutsideSoftLeft != value) { this.BaseObject.BorderOutsideSoftLeft = value; this.OnPropertyChanged("BorderOutsideSoftLeft"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public bool BorderOutsideSoftRight
        {
            get { return this.BaseObject.BorderOutsideSoftRight; }
            set { if (this.BaseObject.BorderOutsideSoftRight != value) { this.BaseObject.BorderOutsideSoftRight = value; this.OnPropertyChanged("BorderOutsideSoftRight"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public bool BorderOutsideSoftTop
        {
            get { return this.BaseObject.BorderOutsideSoftTop; }
            set { if (this.BaseObject.BorderOutsideSoftTop != value) { this.BaseObject.BorderOutsideSoftTop = value; this.OnPropertyChanged("BorderOutsideSoftTop"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public bool BorderOutsideSoftBottom
        {
            get { return this.BaseObject.BorderOutsideSoftBottom; }
            set { if (this.BaseObject.BorderOutsideSoftBottom != value) { this.BaseObject.BorderOutsideSoftBottom = value; this.OnPropertyChanged("BorderOutsideSoftBottom"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public TextureFillSource BorderFillSource
        {
            // Enum properties are compared with !=, so any value of the enum's underlying type is
            // accepted, including values with no named member.
            get { return this.BaseObject.BorderFillSource; }
            set { if (this.BaseObject.BorderFillSource != value) { this.BaseObject.BorderFillSource = value; this.OnPropertyChanged("BorderFillSource"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public TextureTileMode BorderTileMode
        {
            get { return this.BaseObject.BorderTileMode; }
            set { if (this.BaseObject.BorderTileMode != value) { this.BaseObject.BorderTileMode = value; this.OnPropertyChanged("BorderTileMode"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public TextureType BorderTextureType
        {
            get { return this.BaseObject.BorderTextureType; }
            set { if (this.BaseObject.BorderTextureType != value) { this.BaseObject.BorderTextureType = value; this.OnPropertyChanged("BorderTextureType"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public string BorderTextureFile
        {
            // Null is accepted and differs from any non-null path, so switching between null and a
            // path always raises a change.
            get { return this.BaseObject.BorderTextureFile; }
            set { if (this.BaseObject.BorderTextureFile != value) { this.BaseObject.BorderTextureFile = value; this.OnPropertyChanged("BorderTextureFile"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public ShapeSource BorderShapeSource
        {
            get { return this.BaseObject.BorderShapeSource; }
            set { if (this.BaseObject.BorderShapeSource != value) { this.BaseObject.BorderShapeSource = value; this.OnPropertyChanged("BorderShapeSource"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public ShapeType BorderShape
        {
            get { return this.BaseObject.BorderShape; }
            set { if (this.BaseObject.BorderShape != value) { this.BaseObject.BorderShape = value; this.OnPropertyChanged("BorderShape"); } }
        }

        [Category(borderCategory)]
        [DataMember]
        public string BorderShapeFile
        {
            get { return this.BaseObject.BorderShapeFile; }
            set { if (this.BaseObject.BorderShapeFile != value) { this.BaseObject.BorderShapeFile = value; this.OnPropertyChanged("BorderShapeFile"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowHOffset
        {
            // The shadow offsets, softness, sizes and transparency are all ints, and none of them
            // is clamped here.
            get { return this.BaseObject.ShadowHOffset; }
            set { if (this.BaseObject.ShadowHOffset != value) { this.BaseObject.ShadowHOffset = value; this.OnPropertyChanged("ShadowHOffset"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowVOffset
        {
            get { return this.BaseObject.ShadowVOffset; }
            set { if (this.BaseObject.ShadowVOffset != value) { this.BaseObject.ShadowVOffset = value; this.OnPropertyChanged("ShadowVOffset"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowTransparency
        {
            get { return this.BaseObject.ShadowTransparency; }
            set { if (this.BaseObject.ShadowTransparency != value) { this.BaseObject.ShadowTransparency = value; this.OnPropertyChanged("ShadowTransparency"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowSoftness
        {
            get { return this.BaseObject.ShadowSoftness; }
            set { if (this.BaseObject.ShadowSoftness != value) { this.BaseObject.ShadowSoftness = value; this.OnPropertyChanged("ShadowSoftness"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowHSize
        {
            get { return this.BaseObject.ShadowHSize; }
            set { if (this.BaseObject.ShadowHSize != value) { this.BaseObject.ShadowHSize = value; this.OnPropertyChanged("ShadowHSize"); } }
        }

        [Category(shadowCategory)]
        [DataMember]
        public int ShadowVSize
        {
            get { return this.BaseObject.ShadowVSize; }
            set { if (this.BaseObject.ShadowVSize != value) { this.BaseObject.ShadowVSize = value; this.OnPropertyChanged("ShadowVSize"); } }
        }

        /// <summary>
        /// Set independently of CloneOffset; changing the mode leaves the offset as it was.
        /// </summary>
        [Category(cloneCategory)]
        [DataMember]
        public CloneMode CloneMode
        {
            get { return this.BaseObject.CloneMode; }
            set { if (this.BaseObject.CloneMode != value) { this.BaseObject.CloneMode = value; this.OnPropertyChanged("CloneMode"); } }
        }

        [Category(cloneCategory)]
        [DataMember]
        public float CloneOffset
        {
            get { return this.BaseObject.CloneOffset; }
            set { if (this.BaseObject.CloneOffset != value) { this.BaseObject.CloneOffset = value; this.OnPropertyChanged("CloneOffset"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public float TopCrop
        {
            // The four crop edges are independent floats with no cross-check, so their sum may
            // exceed any visible extent without error; CropAnchor, PanH, PanV and Zoom are
            // likewise stored as given.
            get { return this.BaseObject.TopCrop; }
            set { if (this.BaseObject.TopCrop != value) { this.BaseObject.TopCrop = value; this.OnPropertyChanged("TopCrop"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public float LeftCrop
        {
            get { return this.BaseObject.LeftCrop; }
            set { if (this.BaseObject.LeftCrop != value) { this.BaseObject.LeftCrop = value; this.OnPropertyChanged("LeftCrop"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public float BottomCrop
        {
            get { return this.BaseObject.BottomCrop; }
            set { if (this.BaseObject.BottomCrop != value) { this.BaseObject.BottomCrop = value; this.OnPropertyChanged("BottomCrop"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public float RightCrop
        {
            get { return this.BaseObject.RightCrop; }
            set { if (this.BaseObject.RightCrop != value) { this.BaseObject.RightCrop = value; this.OnPropertyChanged("RightCrop"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public CropAnchorTypes CropAnchor
        {
            get { return this.BaseObject.CropAnchor; }
            set { if (this.BaseObject.CropAnchor != value) { this.BaseObject.CropAnchor = value; this.OnPropertyChanged("CropAnchor"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public int PanH
        {
            // PanH and PanV are ints while the crop edges and Zoom are floats, so pan moves in
            // whole steps only.
            get { return this.BaseObject.PanH; }
            set { if (this.BaseObject.PanH != value) { this.BaseObject.PanH = value; this.OnPropertyChanged("PanH"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public int PanV
        {
            get { return this.BaseObject.PanV; }
            set { if (this.BaseObject.PanV != value) { this.BaseObject.PanV = value; this.OnPropertyChanged("PanV"); } }
        }

        [Category(cropCategory)]
        [DataMember]
        public float Zoom
        {
            // Zero and negative values pass through unchecked.
            get { return this.BaseObject.Zoom; }
            set { if (this.BaseObject.Zoom != value) { this.BaseObject.Zoom = value; this.OnPropertyChanged("Zoom"); } }
        }
        #endregion
    }
}
