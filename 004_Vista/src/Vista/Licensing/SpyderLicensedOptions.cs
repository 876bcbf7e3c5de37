/*
 * Holds the Spyder license flags (HDCP, stereoscopic, Version3) and a maintenance expiration date
 * on top of the base licensed options. It can pack these into a 16-bit value: a fixed low byte
 * with one flag bit each in bits 8 to 11. CombineWith reads such a value back and can only clear
 * options, never set them. The disable and enable overrides set every flag to one state, and
 * AllDisabled uses the disable override to build a fresh instance.
 */
using System;

using Vista.Diagnostics;

namespace Vista.Licensing
{
    [Serializable]
    public class SpyderLicensedOptions : LicensedOptions
    {
        private const byte ushortLowByte = 0xD5;

        /// <summary>
        /// Builds a new instance on each get, so callers may change it freely.
        /// </summary>
        public static SpyderLicensedOptions AllDisabled
        {
            get
            {
                SpyderLicensedOptions opts = new SpyderLicensedOptions();

                opts.disableAllLicenseOptions();

                return opts;
            }
        }

        #region security parameters

        protected DateTime maintenanceExpiration = DateTime.MinValue;

        #endregion

        #region ctor
        public SpyderLicensedOptions()
            : base()
        {

        }

        public SpyderLicensedOptions(LicensedOptions copyFrom)
            : this()
        {
            CopyFrom(copyFrom);
        }
        #endregion

        #region properties

        public Boolean StereoScopic { get; set; }

        public Boolean HDCP { get; set; }

        public Boolean Version3 { get; set; }

        /// <summary>
        /// Indicates the Date of Maintenance Expiration
        /// </summary>
        public DateTime MaintenanceExpiration {
            get { return maintenanceExpiration; }
            set { maintenanceExpiration = value; }
        }

        #endregion

        #region functions

        protected override void disableAllLicenseOptions()
        {
            HDCP = false;
            StereoScopic = false;
            MaintenanceExpiration = DateTime.MinValue;
            Version3 = false;
        }

        /// <summary>
        /// Maintenance is set to run one year from now, and the base ExpirationDate ten years from
        /// now.
        /// </summary>
        protected override void enableAllLicenseOptions()
        {
            HDCP = true;
            StereoScopic = true;
            ExpirationDate = DateTime.Now.AddYears(10);
            MaintenanceExpiration = DateTime.Now.AddYears(1);
            Version3 = true;
        }

        /// <summary>
        /// Base fields are always copied. The Spyder fields are copied only when the source is a
        /// SpyderLicensedOptions.
        /// </summary>
        public override void CopyFrom(LicensedOptions source)
        {
            base.CopyFrom(source);

            SpyderLicensedOptions copyFrom = source as SpyderLicensedOptions;

            if (copyFrom == null)
                return;

            HDCP = copyFrom.HDCP;
            maintenanceExpiration = copyFrom.MaintenanceExpiration;
            StereoScopic = copyFrom.StereoScopic;
            Version3 = copyFrom.Version3;
        }

        /// <summary>
        /// Compares the four Spyder fields first, then defers to the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            SpyderLicensedOptions comparing = obj as SpyderLicensedOptions;

            if (comparing == null)
                return false;

            if (comparing.maintenanceExpiration != maintenanceExpiration)
                return false;

            if (comparing.StereoScopic != StereoScopic)
                return false;

            if (comparing.Version3 != Version3)
                return false;

            if (comparing.HDCP != HDCP)
                return false;

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Return a ushort bitfield which reflects current license options
        /// </summary>
        /// <returns></returns>
        public ushort ToUshort()
        {
            // Example: StereoScopic and HDCP set, with maintenance expired, gives 0x00D5 | 0x0200
            // | 0x0800 = 0x0AD5.
            ushort s = ushortLowByte;   // signature for Spyder License

            // The bit records only whether maintenance is still current, not the date itself.
            if (this.MaintenanceExpiration > DateTime.Now)
                s |= 0x0100;

            if (this.StereoScopic)
                s |= 0x0200;

            if (this.Version3)
                s |= 0x0400;

            if (this.HDCP)
                s |= 0x0800;

            return s;
        }

        /// <summary>
        /// Update current license options based on the bitfield defined with the ToUshort() method.  This implementation will not re-enable
        /// any bits that have already been disabled.
        /// </summary>
        /// <param name="licenseOptions"></param>
        public void CombineWith(ushort licenseOptions)
        {
            // A value without the expected low byte is traced and changes nothing. Example: with
            // all options on, 0x02D5 clears maintenance, Version3 and HDCP, and keeps
            // StereoScopic.
            if ((licenseOptions & 0xFF) != ushortLowByte)
            {
                TraceQueue.Trace("Supplied license ushort is not valid.", TracingLevel.Warning, this);
                return;
            }

            if ((licenseOptions & 0x100) == 0)
                maintenanceExpiration = DateTime.MinValue;

            if ((licenseOptions & 0x200) == 0)
                StereoScopic = false;

            if ((licenseOptions & 0x400) == 0)
                Version3 = false;

            if ((licenseOptions & 0x800) == 0)
                HDCP = false;
        }

        #endregion

    }
}
