using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;

namespace Vista.Licensing
{
    /// <summary>
    /// Used to represent a license request of arbitrary hardware types (separate license requests are required for each hardware type)
    /// </summary>
    [Serializable]
    public class LicenseRequest
    {
        private LicenseCustomerInformation customerInformation = new LicenseCustomerInformation();
        private List<LicenseHardwareInformation> hardwareInformation = new List<LicenseHardwareInformation>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseRequest"/> class.
        /// </summary>
        public LicenseRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseRequest"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public LicenseRequest(string fileName)
        {
            // Load reports failure as false rather than throwing, so this constructor turns that
            // result into an exception; a half-filled instance is never handed back.
            bool success = Load(fileName);
            if (!success)
                throw new InvalidOperationException("Failed to deserialize specified filename");
        }

        /// <summary>
        /// The customer object is stored as given, and a null hardware array just leaves the list
        /// empty. Each element is added as is, so null entries in the array end up in the list.
        /// </summary>
        internal LicenseRequest(LicenseCustomerInformation customer, params LicenseHardwareInformation[] hardware)
        {
            customerInformation = customer;
            if (hardware != null)
            {
                foreach (LicenseHardwareInformation h in hardware)
                {
                    hardwareInformation.Add(h);
                }
            }
        }

        /// <summary>
        /// Gets or sets the hardware information.
        /// </summary>
        /// <value>The hardware information.</value>
        [RegularXmlArray(true)]
        public List<LicenseHardwareInformation> HardwareInformation
        {
            get { return hardwareInformation; }
            // Assigning replaces the list outright, so null is accepted here and later readers
            // must allow for it.
            set { hardwareInformation = value; }
        }

        /// <summary>
        /// Gets or sets the customer information.
        /// </summary>
        /// <value>The customer information.</value>
        public LicenseCustomerInformation CustomerInformation
        {
            get { return customerInformation; }
            set { customerInformation = value; }
        }

        /// <summary>
        /// Saves the current instance to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to save to.</param>
        /// <returns>A value indicating if the save was successful.</returns>
        public bool Save(string fileName)
        {
            bool success;
            try
            {
                // Any existing file is deleted first, so if serialization then fails, the old file
                // is gone and nothing replaces it.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                // Serialization uses the runtime type, so a derived class writes its own members
                // too.
                RegularXmlSerializer.Serialize(fileName, GetType(), this);
                success = true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception saving license request: " + ex.Message, TracingLevel.Error, this);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Loads the specified filename.
        /// </summary>
        /// <param name="fileName">Name of the file to load from.</param>
        /// <returns>A value indicating if the load was successful</returns>
        public bool Load(string fileName)
        {
            bool success;
            try
            {
                // A missing file is traced as a warning and returns false without reaching the
                // deserializer; any other failure is caught below and traced as an error.
                if (!File.Exists(fileName))
                {
                    TraceQueue.Trace("Specified file was not found: " + fileName, TracingLevel.Warning, this);
                    return false;
                }
                // Deserialization fills this same instance rather than returning a new one, so
                // fields the file does not contain keep their current values.
                RegularXmlSerializer.Deserialize(fileName, GetType(), this);
                success = true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception loading license request: " + ex.Message, TracingLevel.Error, this);
                success = false;
            }
            return success;
        }
    }
}
