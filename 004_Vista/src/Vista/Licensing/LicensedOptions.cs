/*
 * Keeps machine-bound licence options that carry an expiry date, and moves them between an issuing
 * side and a licensed machine as a signed XML file. On the issuing side, the hardware fields are
 * filled from a machine's signature. GenerateLicensePackage then saves the options as XML, signs
 * the bytes with the caller's DSA key, and zips the XML and the signature with AES under the
 * stored MAC address. The zip file is named after the target server's IP. On the licensed machine,
 * ProcessLicenseFile unpacks every package in the licence folder using this machine's first MAC
 * address, and loadLicenseFile verifies the signature with the embedded DSA public key,
 * deserializes into this instance, and checks hardware and expiry. Subclasses supply the options
 * and the enable/disable hooks; hardware values come from WMI and the network adapters.
 */
namespace Vista.Licensing {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Vista.Diagnostics;

    /// <summary>
    /// Subclasses declare the actual options and implement the two hooks. Clone finds a public
    /// parameterless constructor by reflection, so every concrete subclass needs one.
    /// </summary>
    [Serializable]
    public abstract class LicensedOptions : ICloneable {
        /// <summary>
        /// RSA public key in the XML key format of the .NET crypto classes. Within this class it is
        /// reached only through FilePublicKey.
        /// </summary>
        private static string filePublicKey =
            "<RSAKeyValue><Modulus>spLrETTMLZn2CPSYdr85Kc4t2deGeRXcUzl8+V6f9Ht2m2d5fGjRzopExIaZK1gjGMZnH/6sAc6fTkovUVT+aRQE4fTfYxPnfSNEalyv/bF2clLYCHR95Bn1jOAvGU7c8fEgMgdWZR5spTSo5S34Fe2FdT4K7diHAIYPHwt5btk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// DSA public key that loadLicenseFile verifies signatures with. It must pair with the
        /// private key of the provider given to GenerateLicensePackage, or every package fails
        /// verification.
        /// </summary>
        private static string signaturePublicKey =
            @"<DSAKeyValue><P>gzJBZbuX7s7UfiC13aXNhxRM10oaI+BsP/X7Jv2ccL+asFPvxQEBTsoy+HyIbALCut9KwDB1YmeV9oOOPgp5+gMxvezlVge8zzgIoNESochCeCzdjfiEIkK44P36rojjGqsFFPAjuk7pFHeeyxTftQbvHyd9aReW5wOh4uJG9ns=</P><Q>kEJBOt/8k6sEKiiiVfwhtWtfqbE=</Q><G>KA8Rf6mxyLE4Oc5Jzp6E+gWvlu+2tIV5BaSZiKJkuTlkHdxKEfULnA590V/eGiPGqv3zMM1JUQ0WoTHWDU/SZFLb4atelxfx+oQZFHsJg0SrgM+JbuL114Vrvd2DwfZg+9+F1zW8EhEqPdqGcr+r2rp400V1uk2KcJ3Hq0Ciaxc=</G><Y>IanSpRV5Lx4Fl7nhLaY6zjAVFkCx6AXD4XzsweNlF6P3zhgoPzAw/bnXYVwhcxjvoUDqO+wOHZqyrhZ4CGqHaVM0LfWg+IaFd2XHvlavJPeyKU4Thwd+7AyUmwfyQplQqcwSciSsWUCMc6bFJ8OZkyYkrrB1ntnzuf8mhpCBDV8=</Y><J>6NHHGCuxvo2Xi70/W055SzZ1ECJRMjjQEIUCreg5agKmWu//rZ7+qwxoHbkGy3Ix00n4n2faoq/Uqk+on2K5WkgzgxurzQbgdSaAhIXRNEUDuS6f5PspCwVyMHWvN//NKDy9MPdl6Wc0P4Ka</J><Seed>0Q2mHPCgd5UdjWU91UEOEXFMzlM=</Seed><PgenCounter>Ig==</PgenCounter></DSAKeyValue>";

        #region Member Variables

        /// <summary>
        /// The licence folder is the root of the drive that holds the system folder, taken as its
        /// first three characters, for example "C:\". Where there is no system folder (Mono on
        /// Linux gives an empty path) it is the root of the file system.
        /// </summary>
        private static string licensePath =
            Environment.GetFolderPath(Environment.SpecialFolder.System).Length >= 3 ?
            Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 3) : Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Used as the search pattern when unpacking and as the case-insensitive check in
        /// GetTargetServerAddress. GenerateLicensePackageFileName writes ".lic" literally, so both
        /// must change together.
        /// </summary>
        private static string licensePackageExtension = ".lic";

        /// <summary>
        /// Serves both as the entry name inside a package and as the file name in the licence
        /// folder. Unpacking copies the entry there, and loading reads it from there.
        /// </summary>
        private static string licenseFile = @"LicenseOptions.xml";

        /// <summary>
        /// Holds the raw DSA signature over the exact bytes of the licence XML file.
        /// </summary>
        private static string licenseSignature = @"LicenseOptions.hsh";

        /// <summary>
        /// Set at construction; Load overwrites it when the XML carries a value, and it takes part
        /// in Equals.
        /// </summary>
        private DateTime creationDate = DateTime.Now;

        /// <summary>
        /// Holds an adapter address in PhysicalAddress.ToString form, for example "001A2B3C4D5E".
        /// It is also the package password on the issuing side.
        /// </summary>
        private string macAddress;
        /// <summary>
        /// Holds the volume serial of drive C: as WMI reports it, compared ignoring case.
        /// </summary>
        private string hardDriveSerial;
        /// <summary>
        /// Holds the ProcessorID of the first processor object WMI returns, compared ignoring case.
        /// </summary>
        private string processorSerial;
        /// <summary>
        /// Defaults to DateTime.MinValue, so options whose expiry was never set count as expired.
        /// </summary>
        private DateTime expirationDate;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Clone invokes the parameterless constructor of the runtime type, so subclasses must keep
        /// a public one.
        /// </summary>
        public LicensedOptions() { }

        #endregion Constructors

        #region Protected Abstract Methods

        /// <summary>
        /// Called on every failing path of loadLicenseFile; it must switch off every option the
        /// subclass holds.
        /// </summary>
        protected abstract void disableAllLicenseOptions();

        /// <summary>
        /// Called only for virtual options. A successful file load does not call it, because the
        /// option values come from the deserialized XML.
        /// </summary>
        protected abstract void enableAllLicenseOptions();

        #endregion Protected Abstract Methods

        #region Public Methods

        /// <summary>
        ///  Process the license options file for this machine. 
        /// </summary>
        /// <returns>True indicates that the file was successfully processed, false indicates that the file could not be found or processed.  In either case all license options will be disabled unless the loadVirtualOptions flag is set to true.</returns>
        public bool ProcessLicenseFile(bool loadVirtualOptions) {
            // Virtual options skip the package folder and the signature check entirely.
            if (loadVirtualOptions) {
                enableAllLicenseOptions();
                return true;
            }

            // The result of each unpack is ignored, so a package that fails to unpack still leads
            // to loading whatever licence file is already in the folder. When several packages
            // exist, the last one unpacked wins. Directory.GetFiles throws out of this method if
            // the folder cannot be read.
            foreach (string packageFile in Directory.GetFiles(licensePath, "*" + licensePackageExtension)) {
                unpackLicenseFile(packageFile);
            }

            // The return value reflects only the load and check of the unpacked files.
            return loadLicenseFile();
        }

        /// <summary>
        /// Extracts the licence XML and signature from one package into the licence folder, then
        /// renames the package so it is not unpacked again.
        /// </summary>
        private bool unpackLicenseFile(string fileName) {
            if (!File.Exists(fileName)) {
                TraceQueue.Trace("Unable to unpack license package, because specificied package file does not exist",
                                 TracingLevel.Warning,
                                 this);
                return false;
            }

            try {
                // The library licence keys must be set before any archive object is created.
                setXceedLicenses();
                var archive = new Xceed.FileSystem.DiskFile(fileName);

                var zipArchive = new Xceed.Zip.ZipArchive(archive);
                // The package was encrypted with the MAC address stored in the options. It opens
                // only if that address is the first one this machine enumerates; otherwise the
                // copy fails and the catch reports it.
                zipArchive.DefaultDecryptionPassword = getMacAddress();

                var destination = new Xceed.FileSystem.DiskFolder(licensePath);
                // Only the two known entries are copied, and existing files are overwritten. A
                // missing entry is skipped, which can leave an older file beside a new one, and
                // that pair then fails verification.
                foreach (string entryName in new[] { licenseFile, licenseSignature }) {
                    var entry = zipArchive.GetFile(entryName);
                    if (entry.Exists) {
                        entry.CopyTo(destination, true);
                    }
                }

                // Renames to ".old" beside the package, for example "C:\License_10_0_0_5.lic"
                // becomes "C:\License_10_0_0_5.old", so the "*.lic" search no longer finds it.
                string newName = Path.Combine(Path.GetDirectoryName(fileName),
                                              Path.GetFileNameWithoutExtension(fileName) + ".old");

                // File.Move throws when the target exists, so an older ".old" file is removed
                // first.
                if (File.Exists(newName)) {
                    File.Delete(newName);
                }

                File.Move(fileName, newName);

                return true;
            }
            catch (Exception ex) {
                // A package that fails keeps its ".lic" extension and is tried again on the next
                // call.
                TraceQueue.Trace("Exception unpacking license file: " + ex.Message,
                                 TracingLevel.Error,
                                 this);
                return false;
            }
        }

        /// <summary>
        /// Verifies and applies the licence files in the licence folder. The finally block disables
        /// every option on any path that does not reach the success return.
        /// </summary>
        private bool loadLicenseFile() {
            string thisLicenseFile = Path.Combine(licensePath, licenseFile);
            string thisLicenseSignature = Path.Combine(licensePath, licenseSignature);

            // Stays false on every early return and in the catch; only the success path sets it to
            // true before returning.
            bool retVal = false;
            try {
                if (!File.Exists(thisLicenseFile)) {
                    TraceQueue.Trace("License file not found",
                                     TracingLevel.Warning,
                                     this);
                    return false;
                }

                if (!File.Exists(thisLicenseSignature)) {
                    TraceQueue.Trace("License signature not found",
                                     TracingLevel.Warning,
                                     this);
                    return false;
                }

                // The signature covers these exact bytes, so any edit to the XML, even whitespace,
                // fails verification.
                var fileData = File.ReadAllBytes(thisLicenseFile);
                var signatureData = File.ReadAllBytes(thisLicenseSignature);

                var signatureProvider = new System.Security.Cryptography.DSACryptoServiceProvider();
                signatureProvider.FromXmlString(signaturePublicKey);

                // Must use the same data bytes and hash as SignData in GenerateLicensePackage; the
                // signature file holds the raw signature bytes.
                if (!signatureProvider.VerifyData(fileData, signatureData)) {
                    TraceQueue.Trace("Failed to validate license file.",
                                     TracingLevel.Warning,
                                     this);
                    return false;
                }

                // Deserializes into this instance, overwriting the hardware fields, expiry and the
                // subclass option values. This happens only after the signature has passed.
                if (!Load(thisLicenseFile)) {
                    TraceQueue.Trace("Failed to load license file after validation.",
                                     TracingLevel.Error,
                                     this);
                    return false;
                }

                // The stored MAC only has to match one of the current adapters, by exact string,
                // so adapter order does not matter here. Disk and processor values must equal the
                // current WMI values ignoring case.
                if (!(getMacAddresses().Contains(macAddress))
                    || (string.Compare(hardDriveSerial, getHardDriveSerial(), true) != 0)
                    || (string.Compare(processorSerial, getProcessorID(), true) != 0)) {
                    TraceQueue.Trace(
                                     "License file hardware values do not match the current hardware environment.  License is invalid.",
                                     TracingLevel.Warning,
                                     this);

                    // Options were just loaded from the file, so they are switched off here; the
                    // finally block disables them again.
                    disableAllLicenseOptions();

                    return false;
                }

                // Expiry is compared against local current time, so the licence ends as soon as
                // Now passes the stored date.
                if (LicenseIsExpired) {
                    TraceQueue.Trace("License file has expired, all licensed options will be disabled.",
                                     TracingLevel.Warning,
                                     this);

                    disableAllLicenseOptions();

                    return false;
                }

                // Setting retVal before returning keeps the finally block from disabling the
                // freshly loaded options.
                retVal = true;
                return true;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception loading license file: " + ex.Message,
                                 TracingLevel.Error,
                                 this);
                retVal = false;
                return false;
            }
            finally {
                if (!retVal) {
                    disableAllLicenseOptions();
                }
            }
        }

        #endregion Public Methods

        #region Public Static Methods

        /// <summary>
        /// Fills the hardware fields from this machine's current values.
        /// </summary>
        public void SetFromHardwareSignature() {
            SetFromHardwareSignature(GenerateHardwareSignature());
        }

        /// <summary>
        /// Copies the three hardware values; expiry and creation date are left as they are.
        /// </summary>
        public void SetFromHardwareSignature(LicenseHardwareInformation hardwareSignature) {
            hardDriveSerial = hardwareSignature.HardDriveSerial;
            macAddress = hardwareSignature.MACAddress;
            processorSerial = hardwareSignature.ProcessorSerial;
        }

        /// <summary>
        /// The keys come from the project resources and are static settings of the zip library.
        /// Each archive path calls this before touching an archive.
        /// </summary>
        private static void setXceedLicenses() {
            Xceed.Compression.Licenser.LicenseKey = Vista.Properties.Resources.XceedCompressionLicenseKey;
            Xceed.Zip.Licenser.LicenseKey = Vista.Properties.Resources.XceedZipLicenseKey;
            Xceed.FileSystem.Licenser.LicenseKey = Vista.Properties.Resources.XceedFileSystemLicenseKey;
        }

        /// <summary>
        /// Values that WMI cannot supply come back null, and MACAddresses is null when adapter
        /// enumeration fails.
        /// </summary>
        public static LicenseHardwareInformation GenerateHardwareSignature() {
            return new LicenseHardwareInformation
                   {
                       MACAddresses = getMacAddresses(),
                       HardDriveSerial = getHardDriveSerial(),
                       IPAddress = getIPAddress(),
                       ProcessorSerial = getProcessorID()
                   };
        }

        /// <summary>
        /// Returns false on null customer data or on any exception; otherwise it returns the result
        /// of saving the request to fileName.
        /// </summary>
        public static bool GenerateLicenseRequest(string fileName,
            LicenseCustomerInformation customerInfo,
            params LicenseHardwareInformation[] hardware) {
            try {
                if (customerInfo == null) {
                    TraceQueue.Trace("Failed to generate customer license request becuase customer information is null",
                                     TracingLevel.Warning);
                    return false;
                }

                // An older request is removed first, so a failed save does not leave stale content
                // under the same name.
                if (File.Exists(fileName)) {
                    File.Delete(fileName);
                }

                var licenseRequest = new LicenseRequest(customerInfo, hardware);
                return licenseRequest.Save(fileName);
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception generating license request: " + ex.Message,
                                 TracingLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Builds a package for one machine and returns its full path in the temp folder, or null
        /// on failure. A missing hardware signature throws instead of returning null.
        /// </summary>
        public static string GenerateLicensePackage(string serverIP,
            LicensedOptions options,
            System.Security.Cryptography.DSACryptoServiceProvider signatureProvider) {
            if (!options.IsHardwareSignatureDefined) {
                throw new InvalidOperationException(
                    "Required hardware signature is not defined in license options object.");
            }

            // GetTempFileName creates each file empty, which is why the archive path is deleted
            // before the archive is created on it.
            string tempLicenseSavePath = Path.GetTempFileName();
            string tempSignatureSavePath = Path.GetTempFileName();

            string tempArchiveSavePath = Path.GetTempFileName();

            try {
                setXceedLicenses();

                // Save serializes the runtime type, so subclass option values are part of the
                // signed XML.
                if (!options.Save(tempLicenseSavePath)) {
                    TraceQueue.Trace("Failed to save license file",
                                     TracingLevel.Error);
                    return null;
                }

                var fileData = File.ReadAllBytes(tempLicenseSavePath);

                // Signs exactly the bytes that will be shipped; loadLicenseFile verifies the same
                // bytes read back from disk.
                var signature = signatureProvider.SignData(fileData,
                                                           0,
                                                           fileData.Length);
                File.WriteAllBytes(tempSignatureSavePath, signature);

                if (File.Exists(tempArchiveSavePath)) {
                    File.Delete(tempArchiveSavePath);
                }

                var archiveFile = new Xceed.FileSystem.DiskFile(tempArchiveSavePath);
                archiveFile.Create();

                Xceed.Zip.ZipArchive zipArchive = new Xceed.Zip.ZipArchive(archiveFile);
                // The password is the stored MAC address. On the target it must be the first
                // address enumerated, because unpacking uses getMacAddress as the password.
                zipArchive.DefaultCompressionLevel = Xceed.Compression.CompressionLevel.Level9;
                zipArchive.DefaultEncryptionMethod = Xceed.Zip.EncryptionMethod.WinZipAes;
                zipArchive.DefaultEncryptionPassword = options.macAddress;

                var licenseFile = new Xceed.FileSystem.DiskFile(tempLicenseSavePath);
                var tempItem = licenseFile.CopyTo(zipArchive, true);
                // Entries are renamed from their random temp names to the fixed names that
                // unpacking looks for.
                tempItem.Name = LicenseFile;

                var signatureFile = new Xceed.FileSystem.DiskFile(tempSignatureSavePath);
                tempItem = signatureFile.CopyTo(zipArchive, true);
                tempItem.Name = LicenseSignature;

                string finalFileName = GenerateLicensePackageFileName(serverIP);
                finalFileName = Path.Combine(Path.GetDirectoryName(tempArchiveSavePath), finalFileName);

                if (File.Exists(finalFileName)) {
                    File.Delete(finalFileName);
                }

                // After the move the archive temp path no longer exists, so the finally block
                // leaves the finished package alone.
                File.Move(tempArchiveSavePath, finalFileName);

                return finalFileName;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception generating license package: " + ex.Message,
                                 TracingLevel.Error);
                return null;
            }
            finally {
                // Runs on success, on failure and on exceptions alike, removing whichever temp
                // files still exist.
                if (File.Exists(tempLicenseSavePath)) {
                    File.Delete(tempLicenseSavePath);
                }

                if (File.Exists(tempSignatureSavePath)) {
                    File.Delete(tempSignatureSavePath);
                }

                if (File.Exists(tempArchiveSavePath)) {
                    File.Delete(tempArchiveSavePath);
                }
            }
        }

        /// <summary>
        /// Reverses GenerateLicensePackageFileName. It returns null for an empty name, a wrong
        /// extension, or digits that do not form an IP address.
        /// </summary>
        public static System.Net.IPAddress GetTargetServerAddress(string licensePackageFile) {
            try {
                if (string.IsNullOrEmpty(licensePackageFile)) {
                    return null;
                }

                if (string.Compare(Path.GetExtension(licensePackageFile),
                                   licensePackageExtension, true)
                    != 0) {
                    return null;
                }

                var ipParser = new System.Text.StringBuilder();
                bool newIPPart = false;
                foreach (char c in licensePackageFile) {
                    if (c == '_' && newIPPart != false) {
                        ipParser.Append('.');
                    }
                    else if (Char.IsNumber(c)) {
                        ipParser.Append(c);
                        newIPPart = true;
                    }
                }

                System.Net.IPAddress parsedIP;
                // Text that does not parse, such as the empty result from "License_<Unknown>.lic",
                // gives null.
                if (System.Net.IPAddress.TryParse(ipParser.ToString(),
                                                  out parsedIP)) {
                    return parsedIP;
                }

                return null;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception parsing license file name: " + ex.Message,
                                 TracingLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Dots become underscores so the address survives in a file name, and
        /// GetTargetServerAddress turns them back.
        /// </summary>
        public static string GenerateLicensePackageFileName(string serverIP) {
            System.Net.IPAddress targetIP;
            if (System.Net.IPAddress.TryParse(serverIP,
                                              out targetIP)) {
                return
                    string.Format("License_{0}.lic",
                                  serverIP.Replace('.', '_'));
            }

            // Has no digits, so GetTargetServerAddress cannot recover an address from it.
            return "License_<Unknown>.lic";
        }

        #endregion Public Static Methods

        #region Protected Methods

        /// <summary>
        /// Null when WMI finds no processor object or fails.
        /// </summary>
        protected static string getProcessorID() {
            return executeWMIQuery("SELECT ProcessorID FROM WIN32_Processor", "ProcessorID");
        }

        /// <summary>
        /// Always asks for drive C:, whichever drive the system runs from.
        /// </summary>
        protected static string getHardDriveSerial() {
            return executeWMIQuery("SELECT VolumeSerialNumber FROM WIN32_LogicalDisk WHERE Caption = 'C:'",
                                   "VolumeSerialNumber");
        }

        /// <summary>
        /// Used only when building a hardware signature, not in the licence check.
        /// </summary>
        protected static string getIPAddress() {
            return Vista.Net.Utilities.GetFirstLocalIPAddress();
        }

        /// <summary>
        /// Uses enumeration order. The result is empty when there are no adapters or enumeration
        /// failed, and unpacking then uses that empty string as the password.
        /// </summary>
        protected static string getMacAddress() {
            var macAddresses = getMacAddresses();

            if ((macAddresses == null) || (macAddresses.Count == 0)) {
                return string.Empty;
            }

            return macAddresses[0];
        }

        /// <summary>
        /// Lists the physical addresses of the adapters that can identify the machine. It returns
        /// null if enumeration throws, and an empty list when nothing qualifies.
        /// </summary>
        protected static List<string> getMacAddresses() {
            var networkTypes = new List<System.Net.NetworkInformation.NetworkInterfaceType>
                               {
                                   System.Net.NetworkInformation.NetworkInterfaceType.Ethernet,
                                   System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetFx,
                                   System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetT,
                                   System.Net.NetworkInformation.NetworkInterfaceType.GigabitEthernet,
                                   System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211
                               };

            try {
                var allMacAddresses = new List<string>();

                foreach (var adapter in
                    System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
                    // Skips adapters of any other type, those whose description contains the
                    // excluded adapter text, and receive-only adapters.
                    if (!networkTypes.Contains(adapter.NetworkInterfaceType)
                        || adapter.Description.Contains("Microsoft Windows Mobile Remote Adapter")
                        || adapter.IsReceiveOnly) {
                        continue;
                    }

                    var mac = adapter.GetPhysicalAddress();
                    // ToString gives uppercase hex without separators, which is the form stored in
                    // the licence and compared in loadLicenseFile.
                    if (mac != null) {
                        allMacAddresses.Add(mac.ToString());
                    }
                }

                return allMacAddresses;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception getting local addresses: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Convert.ToString turns a null property value into an empty string. As a result, null
        /// comes back only when no object was found or an exception occurred.
        /// </summary>
        protected static string executeWMIQuery(string queryText,
            string propertyToReturn) {
            string retValue = null;
            try {
                var wmiObject = executeWMIQuery(queryText, true);

                if (wmiObject != null) {
                    retValue = Convert.ToString(wmiObject[propertyToReturn]);
                }

                if (retValue == null) {
                    TraceQueue.Trace("Failed to obtain property '" + propertyToReturn + "' for license check",
                                     TracingLevel.Warning);
                }
            }
            catch {
                TraceQueue.Trace("Exception processing license request for property: " +
                                 propertyToReturn,
                                 TracingLevel.Error);
            }

            return retValue;
        }

        /// <summary>
        /// Runs the query against the default local scope and returns the first non-null result, or
        /// null.
        /// </summary>
        protected static System.Management.ManagementObject executeWMIQuery(string queryText, bool retryOnError = true) {
            try {
                System.Management.ManagementScope scope = new System.Management.ManagementScope();
                System.Management.ObjectQuery query = new System.Management.ObjectQuery(queryText);
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(scope, query);

                var results = searcher.Get();

                foreach (System.Management.ManagementObject result in results) {
                    if (result != null) {
                        return result;
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException comException) {
                // Retries up to three times, waiting ten seconds before each attempt, so a failing
                // query can block for about thirty seconds. Each retry passes retryOnError false
                // so retries do not nest. If all three fail, control falls through to return null.
                if (retryOnError) {
                    for (int loopCounter = 0; loopCounter < 3; loopCounter++) {
                        TraceQueue.Trace("COMException encountered while running WMI Query.  Will wait and retry",
                                         TracingLevel.Information);
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));

                        var retValue = executeWMIQuery(queryText, false);

                        if (retValue == null) {
                            TraceQueue.Trace("Failed to obtain requested value after retry attempt " + (loopCounter + 1),
                                             TracingLevel.Warning);
                        }
                        else {
                            TraceQueue.Trace("Successfully obtained value after WMI retry attempt " + (loopCounter + 1),
                                             TracingLevel.Information);
                            return retValue;
                        }
                    }
                }
                else {
                    // Reached only inside a retry; it reports and hands null back to the retry
                    // loop.
                    TraceQueue.Trace("COMException encountered while running WMI Query." + comException.Message,
                                     TracingLevel.Warning);
                    return null;
                }
            }
            catch (Exception ex) {
                // Errors other than COM errors are not retried.
                TraceQueue.Trace("Exception executing WMI Query: " + ex.Message,
                                 TracingLevel.Warning);
            }

            return null;
        }

        #endregion Protected Methods

        #region Public Properties

        [Vista.Runtime.Serialization.RegularXmlSerializable(false)]
        public static string FilePublicKey {
            get { return filePublicKey; }
        }

        [Vista.Runtime.Serialization.RegularXmlSerializable(false)]
        public static string SignaturePublicKey {
            get { return signaturePublicKey; }
        }

        public static string LicensePath {
            get { return licensePath; }
        }

        public static string LicensePackageExtension {
            get { return licensePackageExtension; }
        }

        public static string LicenseFile {
            get { return licenseFile; }
        }

        public static string LicenseSignature {
            get { return licenseSignature; }
        }

        /// <summary>
        /// GenerateLicensePackage requires this to be true, which means all three values must be
        /// neither null nor empty.
        /// </summary>
        public bool IsHardwareSignatureDefined {
            get {
                return (!string.IsNullOrEmpty(macAddress) &&
                        !string.IsNullOrEmpty(hardDriveSerial) &&
                        !string.IsNullOrEmpty(processorSerial));
            }
        }

        public string MACAddress {
            get { return macAddress; }
            set { macAddress = value; }
        }

        public string HardDriveSerial {
            get { return hardDriveSerial; }
            set { hardDriveSerial = value; }
        }

        public string ProcessorSerial {
            get { return processorSerial; }
            set { processorSerial = value; }
        }

        public DateTime ExpirationDate {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        /// <summary>
        /// True when no expiry was set, since the default is DateTime.MinValue.
        /// </summary>
        public bool LicenseIsExpired {
            get { return DateTime.Now > expirationDate; }
        }

        public DateTime CreationDate {
            get { return creationDate; }
            set { creationDate = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Serializes with the runtime type so subclass fields are written. An existing file is
        /// deleted first, and any exception gives false.
        /// </summary>
        public bool Save(string fileName) {
            try {
                if (File.Exists(fileName)) {
                    File.Delete(fileName);
                }

                Vista.Runtime.Serialization.RegularXmlSerializer.Serialize(fileName,
                                                                           GetType(),
                                                                           this);
                return true;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception saving license file: " + ex.Message,
                                 TracingLevel.Error,
                                 this);
                return false;
            }
        }

        /// <summary>
        /// Fills this existing instance in place rather than creating a new object; loadLicenseFile
        /// relies on that.
        /// </summary>
        public bool Load(string fileName) {
            try {
                if (!File.Exists(fileName)) {
                    TraceQueue.Trace("Specified license file does not exist",
                                     TracingLevel.Error,
                                     this);
                    return false;
                }

                Vista.Runtime.Serialization.RegularXmlSerializer.Deserialize(fileName,
                                                                             GetType(),
                                                                             this);
                return true;
            }
            catch (Exception ex) {
                TraceQueue.Trace("Exception saving license file: " + ex.Message,
                                 TracingLevel.Error,
                                 this);
                return false;
            }
        }

        /// <summary>
        /// Copies only the base fields. A subclass override that skips this base call leaves these
        /// fields unset in a Clone.
        /// </summary>
        public virtual void CopyFrom(LicensedOptions source) {
            if (source == null) {
                return;
            }

            hardDriveSerial = source.hardDriveSerial;
            macAddress = source.macAddress;
            processorSerial = source.processorSerial;
            expirationDate = source.expirationDate;
            creationDate = source.creationDate;
        }

        /// <summary>
        /// Leaves expiry and creation date untouched.
        /// </summary>
        public virtual void CopyFrom(LicenseHardwareInformation hardware) {
            hardDriveSerial = hardware.HardDriveSerial;
            macAddress = hardware.MACAddress;
            processorSerial = hardware.ProcessorSerial;
        }

        #endregion Public Methods

        #region Object Overrides

        /// <summary>
        /// Compares only the base fields, with exact string equality and DateTime equality by
        /// ticks; subclass options do not take part.
        /// </summary>
        public override bool Equals(object obj) {
            var that = obj as LicensedOptions;

            if (that == null) {
                return false;
            }

            if (that.hardDriveSerial != hardDriveSerial) {
                return false;
            }

            if (that.macAddress != macAddress) {
                return false;
            }

            if (that.processorSerial != processorSerial) {
                return false;
            }

            if (that.expirationDate != expirationDate) {
                return false;
            }

            if (that.creationDate != creationDate) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        #endregion Object Overrides

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual object Clone() {
            // If the runtime type has no public parameterless constructor, GetConstructor returns
            // null and the Invoke call throws.
            Type[] constructorTypes = new Type[] { };
            var existingConstructor = this.GetType().GetConstructor(constructorTypes);

            var copy = (LicensedOptions)existingConstructor.Invoke(null);
            copy.CopyFrom(this);

            return copy;
        }

        #endregion ICloneable Members
    }
}
