using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Management;
using Vista.Licensing;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;

namespace Vista.Licensing
{
    /// <summary>
    /// Contains legacy license hardware information.
    /// </summary>
    [Serializable]
    public class LicenseHardwareInformation
    {
        /// <summary>
        /// Gets the mac address of the primary network card. This is the NIC that has the default route.
        /// </summary>
        public string MACAddress
        {
            get 
            {
                // The primary MAC is the first entry; an empty list yields an empty string rather
                // than null.
                if (this.macAddresses == null || this.macAddresses.Count == 0)
                    return string.Empty;
                return this.macAddresses[0];
            }
        }
        /// <summary>
        /// Gets or sets the hard drive serial of the primary serializing hard drive.
        /// </summary>
        public string HardDriveSerial
        {
            get { return this.hardDiskSerial; }
            set { this.hardDiskSerial = value; }
        }
		/// <summary>
		/// Gets or sets the MAC addresses of all enabled NICS.
		/// </summary>
		public List<string> MACAddresses
		{
			get { return this.macAddresses; }
			set 
            {
                // A null assignment becomes an empty list, so the other members can rely on
                // macAddresses being non-null.
                if (value == null)
                    this.macAddresses = new List<string>();
                else
				    this.macAddresses = value; 
            }
		}
		/// <summary>
		/// Gets or sets the processor serial.
		/// </summary>
        public string ProcessorSerial
        {
            get { return this.processorSerial; }
            set { this.processorSerial = value; }
        }
        /// <summary>
        /// Gets or sets the IP address of the primary NIC with the default route.
        /// </summary>
        public string IPAddress
        {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }
		public LicenseHardwareInformation(){}
        public LicenseHardwareInformation(LicenseHardwareInformation copyFrom)
        {
            this.CopyFrom(copyFrom);
        }

        /// <summary>
        /// Serializes hardware information to a single string.
        /// </summary>
        public string Serialize()
        {
            // The format is space separated: first MAC, disk serial, processor serial, IP, the
            // number of extra MACs, then the extra MACs. For example, two MACs give "m0 d p ip 1
            // m1".
            StringBuilder builder = new StringBuilder();
            string macAddress = (this.macAddresses == null || this.macAddresses.Count == 0) ? 
                string.Empty : this.macAddresses[0];
            builder.AppendFormat("{0} {1} {2} {3} {4}", macAddress, this.hardDiskSerial, this.processorSerial, 
                this.ipAddress, this.macAddresses.Count - 1);
            for (int mac = 1; mac < this.macAddresses.Count; ++mac)
                builder.AppendFormat(" {0}", macAddresses[mac]);
            return builder.ToString();
        }
		/// <summary>
		/// Deserializes hardware information from a single string.
		/// </summary>
        public bool Deserialize(string data)
        {
            try
            {
                // Validate
                if (data == null)
                    return false;

                // Split up the data
                string[] split = data.Split(new char[] { ' ' });
                // Four fields are the minimum; a missing extra-MAC count is accepted. A value that
                // contains a space shifts every later field.
                if (split.Length < 4)
                    return false;

                // Set properties
                this.macAddresses.Clear();
                this.macAddresses.Add(split[0]);
                this.hardDiskSerial = split[1];
                this.processorSerial = split[2];
                this.ipAddress = split[3];

                // MAC addresses
                int index = 4;
                if (index < split.Length)
                {
                    // A count that is not a number throws and is caught, returning false, but
                    // after the fields above have already been overwritten.
                    int count = int.Parse(split[index++]);
                    for (int mac = 0; mac < count; ++mac)
                    {
                        if (index >= split.Length)
                            break; // Don't fail because "count" is incorrect or user is missing NICs

                        this.macAddresses.Add(split[index++]);
                    } // for
                }

                return true;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception deserializing hardware information: " + e.Message,
                    TracingLevel.Error, this);
                return false;
            } // try
        }

        /// <summary>
        /// Copies the values from another hardware information object.
        /// </summary>
        public void CopyFrom(LicenseHardwareInformation source)
        {
            this.hardDiskSerial = source.hardDiskSerial;
            this.ipAddress = source.ipAddress;
            this.processorSerial = source.processorSerial;
            this.macAddresses = new List<string>(source.macAddresses);
        }

        /// <summary>
        /// Compares values.
        /// </summary>
        public override bool Equals(object obj)
        {
            LicenseHardwareInformation info = obj as LicenseHardwareInformation;
            if (info == null)
                return false;

            if (info.ipAddress != this.ipAddress)
                return false;
            if (info.processorSerial != this.processorSerial)
                return false;
            if (info.hardDiskSerial != this.hardDiskSerial)
                return false;
            // IP and serials are compared case-sensitively and MACs case-insensitively, in order,
            // so the same MACs listed in a different order compare unequal.
            if (info.macAddresses.Count != this.macAddresses.Count)
                return false;

            for (int mac = 0; mac < this.macAddresses.Count; ++mac)
            {
                string ourAddress = this.macAddresses[mac];
                string theirAddress = info.macAddresses[mac];
                if (string.Compare(ourAddress, theirAddress, true) != 0)
                    return false;
            } // mac

            return true;
        }
        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing by reference is not consistent with the value-based Equals, so equal objects
            // may land in different hash buckets.
            return base.GetHashCode();
        }

        #region Member Variables

		private List<string> macAddresses  = new List<string>();
        private string hardDiskSerial;
        private string processorSerial;
        private string ipAddress;

        #endregion
    }
}
