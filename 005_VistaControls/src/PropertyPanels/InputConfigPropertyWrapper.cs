/*
 * Exposes the settings of one InputConfig instance as public properties so a property grid can
 * list and edit them. The constructor stores the instance. Each property then reads or writes the
 * matching member of that stored instance, with no checks, conversions or caching in between. Most
 * property names match the member they forward to, but VStart and HStart forward to VHoldOff and
 * HHoldOff, and AutoSyncMode forwards to AutoSync. Two properties carry a Category attribute, so
 * the grid groups them apart from the rest.
 */
using FenvoRix;
using System.ComponentModel;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// This class wraps the InputConfig class so it can be put into the property grid easily. 
    /// </summary>
    public class InputConfigPropertyWrapper
    {
        /// <summary>
        /// This field is the wrapper's only state, and every property below goes through it. The
        /// grid therefore shows whatever values this instance holds at the moment each row is read.
        /// </summary>
        private InputConfig ic;

        /// <summary>
        /// Keeps the given instance for the wrapper's whole lifetime, and nothing replaces it
        /// later. A null argument is stored as is, and the failure appears as a
        /// NullReferenceException on the first property read or write, not here.
        /// </summary>
        public InputConfigPropertyWrapper( InputConfig ic )
        {
            this.ic = ic;
        }


        /// <summary>
        /// Setters pass values through unchanged. Any range checks on values such as the ID, timing
        /// totals or picture settings belong to InputConfig, not to this wrapper.
        /// </summary>
        public int ID
        {
            get { return this.ic.ID; }
            set { this.ic.ID = value; }
        }

        public string Name
        {
            get { return this.ic.Name; }
            set { this.ic.Name = value; }
        }

        public ColorSpace ColorSpace
        {
            get { return this.ic.ColorSpace; }
            set { this.ic.ColorSpace = value; }
        }

        public float VerticalFreq
        {
            get { return this.ic.VerticalFreq; }
            set { this.ic.VerticalFreq = value; }
        }

        public int VTotal
        {
            get { return this.ic.VTotal; }
            set { this.ic.VTotal = value; }
        }

        public int VActive
        {
            get { return this.ic.VActive; }
            set { this.ic.VActive = value; }
        }

        public int HTotal
        {
            get { return this.ic.HTotal; }
            set { this.ic.HTotal = value; }
        }

        public float AspectRatio
        {
            get { return this.ic.AspectRatio; }
            set { this.ic.AspectRatio = value; }
        }

        public int HActive
        {
            get { return this.ic.HActive; }
            set { this.ic.HActive = value; }
        }

        public bool Interlaced
        {
            get { return this.ic.Interlaced; }
            set { this.ic.Interlaced = value; }
        }

        /// <summary>
        /// NoiseRed and DetailEnhance are ushort, so the grid's type conversion rejects negative
        /// entries or entries above 65535 before the setter runs.
        /// </summary>
        public ushort NoiseRed
        {
            get { return this.ic.NoiseRed; }
            set { this.ic.NoiseRed = value; }
        }

        public ushort DetailEnhance
        {
            get { return this.ic.DetailEnhance; }
            set { this.ic.DetailEnhance = value; }
        }


        public bool IsVMotionDetect
        {
            get { return this.ic.IsVMotionDetect; }
            set { this.ic.IsVMotionDetect = value; }
        }

        public bool IsEdgeDetect
        {
            get { return this.ic.IsEdgeDetect; }
            set { this.ic.IsEdgeDetect = value; }
        }

        public int SOGPickOff
        {
            get { return this.ic.SOGPickOff; }
            set { this.ic.SOGPickOff = value; }
        }

        /// <summary>
        /// Reads and writes ic.VHoldOff, the same member as the VHoldOff property further down, so
        /// the grid shows two rows for one value. For example, setting VStart to 40 makes VHoldOff
        /// read 40 as well.
        /// </summary>
        public int VStart
        {
            get { return this.ic.VHoldOff; }
            set { this.ic.VHoldOff = value; }
        }

        /// <summary>
        /// Forwards to ic.HHoldOff, the same member as the HHoldOff property below, so writing 12
        /// here also makes HHoldOff read 12.
        /// </summary>
        public int HStart
        {
            get { return this.ic.HHoldOff; }
            set { this.ic.HHoldOff = value; }
        }

        public int ClockPhase
        {
            get { return this.ic.ClockPhase; }
            set { this.ic.ClockPhase = value; }
        }

        /// <summary>
        /// Category puts this property and PllClockPhase under the X20 Specific Parameters heading.
        /// Properties without the attribute fall into the grid's default Misc group.
        /// </summary>
        [Category( "X20 Specific Parameters" )]
        public bool UseManualPllClockPhase
        {
            get { return this.ic.UseManualPllClockPhase; } set { this.ic.UseManualPllClockPhase = value; }
        }
        [Category( "X20 Specific Parameters" )]
        public int PllClockPhase
        {
            get { return this.ic.PllClockPhase; }
            set { this.ic.PllClockPhase = value; }
        }

        public int DCResPulseWidth
        {
            get { return this.ic.DCResPulseWidth; }
            set { this.ic.DCResPulseWidth = value; }
        }

        public int DCResPulseDelay
        {
            get { return this.ic.DCResPulseDelay; }
            set { this.ic.DCResPulseDelay = value; }
        }

        public int HBackPorch
        {
            get { return this.ic.HBackPorch; }
            set { this.ic.HBackPorch = value; }
        }

        public DCRestoreMode DCResMode
        {
            get { return this.ic.DCResMode; }
            set { this.ic.DCResMode = value; }
        }

        public InputSyncType SyncType
        {
            get { return this.ic.SyncType; }
            set { this.ic.SyncType = value; }
        }

        public InputConnector Connector
        {
            get { return this.ic.Connector; }
            set { this.ic.Connector = value; }
        }

        public DCPulsePos DCPulsePos
        {
            get { return this.ic.DCPulsePos; }
            set { this.ic.DCPulsePos = value; }
        }

        public float ContrastMaster
        {
            get { return this.ic.ContrastMaster; }
            set { this.ic.ContrastMaster = value; }
        }

        public float BrightnessMaster
        {
            get { return this.ic.BrightnessMaster; }
            set { this.ic.BrightnessMaster = value; }
        }

        public float Hue
        {
            get { return this.ic.Hue; }
            set { this.ic.Hue = value; }
        }

        public float Sat
        {
            get { return this.ic.Sat; }
            set { this.ic.Sat = value; }
        }

        /// <summary>
        /// Aliased with HStart above, since both forward to ic.HHoldOff. A change made through
        /// either row shows in the other when it is next read.
        /// </summary>
        public int HHoldOff
        {
            get { return this.ic.HHoldOff; }
            set { this.ic.HHoldOff = value; }
        }

        /// <summary>
        /// Aliased with VStart, since both forward to ic.VHoldOff.
        /// </summary>
        public int VHoldOff
        {
            get { return this.ic.VHoldOff; }
            set { this.ic.VHoldOff = value; }
        }

        public float VDelay
        {
            get { return this.ic.VDelay; }
            set { this.ic.VDelay = value; }
        }

        public float HDelay
        {
            get { return this.ic.HDelay; }
            set { this.ic.HDelay = value; }
        }

        public KeyerMode KeyerMode
        {
            get { return this.ic.KeyerMode; }
            set { this.ic.KeyerMode = value; }
        }

        public System.Drawing.Color KeyColor
        {
            get { return this.ic.KeyColor; }
            set { this.ic.KeyColor = value; }
        }

        /// <summary>
        /// The three key window values are bytes, so the grid rejects entries outside 0 to 255
        /// before they reach InputConfig.
        /// </summary>
        public byte KeyRedWindow
        {
            get { return this.ic.KeyRedWindow; }
            set { this.ic.KeyRedWindow = value; }
        }

        public byte KeyGreenWindow
        {
            get { return this.ic.KeyGreenWindow; }
            set { this.ic.KeyGreenWindow = value; }
        }

        public byte KeyBlueWindow
        {
            get { return this.ic.KeyBlueWindow; }
            set { this.ic.KeyBlueWindow = value; }
        }

        public ushort KeyGain
        {
            get { return this.ic.KeyGain; }
            set { this.ic.KeyGain = value; }
        }

        public ushort KeyClip
        {
            get { return this.ic.KeyClip; }
            set { this.ic.KeyClip = value; }
        }

        public float Gamma
        {
            get { return this.ic.Gamma; }
            set { this.ic.Gamma = value; }
        }

        public bool UseAlternateInputSyncronizationMethod
        {
            get { return this.ic.UseAlternateInputSyncronizationMethod; }
            set { this.ic.UseAlternateInputSyncronizationMethod = value; }
        }

        public InputStereoMode StereoMode
        {
            get { return this.ic.StereoMode; }
            set { this.ic.StereoMode = value; }
        }

        public bool GenerateStereoSyncWhenMissing
        {
            get { return this.ic.GenerateStereoSyncWhenMissing; }
            set { this.ic.GenerateStereoSyncWhenMissing = value; }
        }
        public bool StereoInvertEyes
        {
            get { return this.ic.StereoInvertEyes; }
            set { this.ic.StereoInvertEyes = value; }
        }

        /// <summary>
        /// The property name differs from the member it forwards to, ic.AutoSync. Renaming either
        /// side must keep this mapping in step.
        /// </summary>
        public AutoSyncMode AutoSyncMode
        {
            get { return this.ic.AutoSync; }
            set { this.ic.AutoSync = value; }
        }
    }
}
