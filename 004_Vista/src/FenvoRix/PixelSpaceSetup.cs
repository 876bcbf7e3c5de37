using System.Drawing;

namespace FenvoRix
{
    using System;

    /// <summary>
    /// Represents an object passed to the SetupPixelSpace function
    /// that contains the configuration data used in establishing
    /// a pixel space.
    /// </summary>
    [Serializable()]
    public class PixelSpaceSetup
    {
        // static instance of the format factory allowing us to lazy access the list of output formats
        // we support.
        private static OutputConfigFactorySortedList formatList = new OutputConfigFactorySortedList();

        /// <summary>
        /// A printable name noting the use of the setup object.
        /// </summary>
        public string Name;

        /// <summary>
        /// The number of horizontal outputs that should be used in 
        /// establishing the desired pixel space.
        /// </summary>
        public int HorizontalOutputCount;

        /// <summary>
        /// The number of vertical outputs that should be used in 
        /// establishing the desired pixel space.
        /// </summary>
        public int VerticalOutputCount;

        /// <summary>
        /// The number of pixels to overlap set during blending 
        /// estimation.
        /// </summary>
        public int HorizontalBlendSize;

        /// <summary>
        /// The number of pixels to overlap set during blending 
        /// estimation.
        /// </summary>
        public int VerticalBlendSize;

        /// <summary>
        /// The OutputConfiguration object to be set.
        /// </summary>
        public OutputConfigBase OutputFormat = formatList[FactoryOutputFormat.SXGA_59];

        /// <summary>
        /// The number of layers required by the pixel space
        /// for the purposes of conforming to Vista CS naming
        /// conventions.
        /// </summary>
        public int RequiredLayers;

        /// <summary>
        /// Set by PixelSpaceManagement as a way to store the
        /// partition ID for the purposes of restoring to
        /// whatever partition was being used by the window.
        /// </summary>
        public int VIPartitionID = -1;

        /// <summary>
        /// The default connector type of input connector to use for this PixelSpace.
        /// We store this information so we can know what connector this pixel space wants
        /// if it is used after vista state has been modified.
        /// </summary>
        public InputConnector DefaultConnectorType = InputConnector.DVI;

        /// <summary>
        /// the amount to rotate the pixel space, defaults to no rotation
        /// </summary>
        public RotationMode Rotation;

        #region Construction
        /// <summary>
        /// Default constructor for the class.  Clients should configure the setup
        /// object to desired state through publically available members.
        /// </summary>
        public PixelSpaceSetup()
        {
        }

        /// <summary>
        /// Constructor that accepts all the elements of a typical output configuration
        /// and initializes the setup object with the desired values.
        /// </summary>
        /// <param name="name">The descriptive name of the requested pixel space.</param>
        /// <param name="format">The requested output format to support the pixel space.</param>
        /// <param name="horizontalOutputCount">The number of outputs to arrange in the horizontal
        /// direction.</param>
        /// <param name="horizontalBlendSize">The number of pixels to overlap the outputs in the 
        /// horizontal direction.</param>
        /// <param name="verticalOutputCount">The number of outputs to arrange in the vertical
        /// direction.</param>
        /// <param name="verticalBlendSize">The number of pixels to overlap the outputs in the 
        /// vertical direction.</param>
        public PixelSpaceSetup(string name, FactoryOutputFormat format, int horizontalOutputCount,
            int horizontalBlendSize, int verticalOutputCount, int verticalBlendSize, int requiredLayers) :
            this(name, formatList[format], horizontalOutputCount, horizontalBlendSize, verticalOutputCount, verticalBlendSize)
        {
            // Set after the chained constructor runs, because that constructor does not take a
            // layer count.
            RequiredLayers = requiredLayers;
        }

        public PixelSpaceSetup(string name, OutputConfigBase format, int horizontalOutputCount,
            int horizontalBlendSize, int verticalOutputCount, int verticalBlendSize, int requiredLayers) :
            this(name, format, horizontalOutputCount, horizontalBlendSize, verticalOutputCount, verticalBlendSize)
        {
            RequiredLayers = requiredLayers;
        }

        /// <summary>
        /// Constructor that accepts all the elements of a typical output configuration
        /// and initializes the setup object with the desired values.
        /// </summary>
        /// <param name="name">The descriptive name of the requested pixel space.</param>
        /// <param name="format">The requested output format to support the pixel space.</param>
        /// <param name="horizontalOutputCount">The number of outputs to arrange in the horizontal
        /// direction.</param>
        /// <param name="horizontalBlendSize">The number of pixels to overlap the outputs in the 
        /// horizontal direction.</param>
        /// <param name="verticalOutputCount">The number of outputs to arrange in the vertical
        /// direction.</param>
        /// <param name="verticalBlendSize">The number of pixels to overlap the outputs in the 
        /// vertical direction.</param>
        public PixelSpaceSetup(string name, FactoryOutputFormat format, int horizontalOutputCount,
            int horizontalBlendSize, int verticalOutputCount, int verticalBlendSize) :
            this(name, formatList[format], horizontalOutputCount, horizontalBlendSize, verticalOutputCount, verticalBlendSize)
        {
        }

        /// <summary>
        /// Rotation, VIPartitionID, DefaultConnectorType and RequiredLayers keep their field
        /// defaults here.
        /// </summary>
        public PixelSpaceSetup(string name, OutputConfigBase format, int horizontalOutputCount,
            int horizontalBlendSize, int verticalOutputCount, int verticalBlendSize)
        {
            Name = name;
            OutputFormat = format;
            HorizontalOutputCount = horizontalOutputCount;
            HorizontalBlendSize = horizontalBlendSize;
            VerticalOutputCount = verticalOutputCount;
            VerticalBlendSize = verticalBlendSize;
        }

        /// <summary>
        /// Copy constructor that allows a fully-populated object to be used as the basis
        /// for a new PixelSpaceSetup object.
        /// </summary>
        /// <param name="copyFrom"></param>
        public PixelSpaceSetup(PixelSpaceSetup copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// Copies the values from another setup object into the current object.</summary>
        /// <param name="copyFrom"></param>
        public virtual void CopyFrom(PixelSpaceSetup copyFrom)
        {
            // A null source leaves this object unchanged rather than throwing.
            if (copyFrom == null)
                return;

            VIPartitionID = copyFrom.VIPartitionID;
            HorizontalBlendSize = copyFrom.HorizontalBlendSize;
            VerticalBlendSize = copyFrom.VerticalBlendSize;
            HorizontalOutputCount = copyFrom.HorizontalOutputCount;
            VerticalOutputCount = copyFrom.VerticalOutputCount;
            // The output format is shared by reference, so Clone is deep for value fields only.
            OutputFormat = copyFrom.OutputFormat;
            Name = copyFrom.Name;
            RequiredLayers = copyFrom.RequiredLayers;
            DefaultConnectorType = copyFrom.DefaultConnectorType;
            Rotation = copyFrom.Rotation;
        }
        #endregion

        /// <summary>
        /// Gets a rectangle from the PixelSpaceSetup by tally up the active portions
        /// of the individual outputs and deducting the amount used in blending.
        /// </summary>
        /// <returns>Returns a Rectangle representing the pixel space to be created.</returns>
        public Rectangle GetRectangle()
        {
            int activeHoriz, activeVert;

            // A 90 or 270 degree rotation swaps active width and height, while 180 keeps them.
            if (Rotation == RotationMode.Off || Rotation == RotationMode.Rotate180)
            {
                activeHoriz = OutputFormat.HActive;
                activeVert = OutputFormat.VActive;
            }
            else
            {
                activeHoriz = OutputFormat.VActive;
                activeVert = OutputFormat.HActive;
            }

            // Each internal seam loses one blend width. For example, three 1280-pixel outputs with
            // a 100-pixel blend give 3*1280 - 2*100 = 3640.
            int horizPixels = activeHoriz * HorizontalOutputCount -
                ((HorizontalOutputCount - 1) * HorizontalBlendSize);
            // With a count of zero this becomes a negative height equal to the blend size, for
            // example 0*1024 - (-1)*50 = 50.
            int vertPixels = activeVert * VerticalOutputCount -
                ((VerticalOutputCount - 1) * VerticalBlendSize);

            return new Rectangle(0, 0, horizPixels, vertPixels);
        }

        /// <summary>
        /// Gets teh number of outputs required to support the pixel space configured by this
        /// setup object.
        /// </summary>
        public int RequiredOutputs
        {
            get
            {
                // Rotation does not change the output count; a 3 by 2 wall always needs 6 outputs.
                return HorizontalOutputCount * VerticalOutputCount;
            }
        }

        /// <summary>
        /// Creates a deep copy of this PixelSpaceSetup
        /// </summary>
        /// <returns></returns>
        public PixelSpaceSetup Clone()
        {
            return new PixelSpaceSetup(this);
        }

        /// <summary>
        /// Compares every field that CopyFrom copies, so a clone compares equal to its source.
        /// </summary>
        public override bool Equals(object obj)
        {
            PixelSpaceSetup that = obj as PixelSpaceSetup;
            if (that == null)
                return false;

            if (that.Name != this.Name)
                return false;
            if (that.DefaultConnectorType != this.DefaultConnectorType)
                return false;
            if (that.HorizontalBlendSize != this.HorizontalBlendSize)
                return false;
            if (that.HorizontalOutputCount != this.HorizontalOutputCount)
                return false;
            // Output formats are compared by reference unless OutputConfigBase overloads the
            // operator, so two equal formats from different instances differ here.
            if (that.OutputFormat != this.OutputFormat)
                return false;
            if (that.RequiredLayers != this.RequiredLayers)
                return false;
            if (that.VerticalBlendSize != this.VerticalBlendSize)
                return false;
            if (that.VerticalOutputCount != this.VerticalOutputCount)
                return false;
            if (that.VIPartitionID != this.VIPartitionID)
                return false;
            if (that.Rotation != this.Rotation)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // The hash is per instance, so two equal setups can hash differently and will not
            // match as keys in hashed collections.
            return base.GetHashCode();
        }

        /// <summary>
        /// Both SSO modes map to plain stereo, SSO2 Active maps to its own mode, and every other
        /// mode maps to Off.
        /// </summary>
        public static PixelSpaceStereoMode Convert(PixelSpaceSetupMode mode)
        {
            if (mode == PixelSpaceSetupMode.SSO_Active || mode == PixelSpaceSetupMode.SSO_Passive)
                return PixelSpaceStereoMode.Stereo;

            if (mode == PixelSpaceSetupMode.SSO2_Active)
                return PixelSpaceStereoMode.MirageHD;

            return PixelSpaceStereoMode.Off;
        }
    }
}
