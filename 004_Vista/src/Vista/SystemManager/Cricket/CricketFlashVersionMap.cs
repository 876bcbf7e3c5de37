/*
 * Builds and filters a record of which flash blocks in firmware binaries belong to which Cricket
 * module types, together with the versions those modules reported. Generate queries the attached
 * modules over USB, loads each binary's flash map, sorts every block into a module type by its
 * name, and groups the blocks under one version record per type for that binary. The string
 * constructor instead loads a saved map and moves each binary path into the settings file's own
 * folder. RemoveModulesNotOfType and RemoveBlocksNotOfType then prune the result in place, and the
 * first of these also drops binaries left with no modules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FenvoRix;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.Runtime.Serialization;

namespace Vista.SystemManager.Cricket
{
    public class CricketFlashVersionMap : SettingsFile
    {
        public override string DefaultFileName
        {
            get { return @"Versions.xml"; }
        }

        public List<CricketFlashModuleListing> UpdateFiles { get; set; }

        /// <summary>
        /// Used by Generate to start an empty map without loading any file.
        /// </summary>
        private CricketFlashVersionMap()
        {
            UpdateFiles = new List<CricketFlashModuleListing>();
        }
        public CricketFlashVersionMap(string fileName) : this()
        {
            // Binary paths read from the file keep only their file name and are joined to the
            // settings file's directory. A map at upd/Versions.xml that lists old/a.pof yields
            // upd/a.pof.
            Load(fileName);

            string path = Path.GetDirectoryName(fileName);
            string name;

            foreach (var binaryFile in UpdateFiles)
            {
                name = Path.GetFileName(binaryFile.BinaryFileName);
                binaryFile.BinaryFileName = Path.Combine(path, name);
            }
        }

        public void RemoveModulesNotOfType(List<ModuleType> moduleTypesToPreserve)
        {
            int idx;
            SortedList<ModuleType, CricketFlashVersionListing> modules;
            ModuleType type;

            foreach (var moduleFile in UpdateFiles)
            {
                modules = moduleFile.Modules;
                idx = 0;
                // The index advances only when a type is kept. Removing by key shifts the next
                // entry into the same index, so no entry is skipped. An empty preserve list
                // removes every module.
                while (idx < modules.Count)
                {
                    type = modules.Keys[idx];
                    if (moduleTypesToPreserve.Contains(type))
                        ++idx;
                    else
                        modules.Remove(type);
                }
            }

            // A second pass drops whole binaries whose module lists became empty, using the same
            // remove-or-advance pattern.
            idx = 0;
            while (idx < UpdateFiles.Count)
            {
                if (UpdateFiles[idx].Modules.Count == 0)
                    UpdateFiles.RemoveAt(idx);
                else
                    ++idx;
            }
        }

        public static CricketFlashVersionMap Generate(CricketUSB usb, params string[] binaryFiles)
        {
            // Null or empty input gives null, whereas input that matches nothing gives a map with
            // no update files.
            if (usb == null || binaryFiles == null || binaryFiles.Length == 0)
                return null;

            var versions = querySystem(usb);

            var versionData = new CricketFlashVersionMap();
            foreach (var binaryFile in binaryFiles)
            {
                var map = CricketFlashMap.LoadFromPOFFile(binaryFile);
                // Binaries whose map cannot be loaded or has no listings are skipped.
                if (map == null || map.Listings.Count == 0)
                    continue;

                var binaryRevision = new CricketFlashModuleListing();
                binaryRevision.BinaryFileName = binaryFile;

                foreach (var listing in map.Listings)
                {
                    CricketFlashMapListingType flashType;
                    ModuleType? moduleType = parseModuleType(map, listing.Name, out flashType);

                    // A block is kept only if its name maps to a type and a module of that type
                    // answered the USB query. Other blocks are dropped.
                    if (moduleType != null)
                    {
                        var type = moduleType.Value;
                        if (versions.ContainsKey(type))
                        {
                            var version = versions[type];
                            CricketFlashVersionListing revision;
                            // The first block of a type creates that type's version record from
                            // the ident packet. Later blocks of the same type in this binary are
                            // only appended to it.
                            if (binaryRevision.Modules.ContainsKey(type))
                                revision = binaryRevision.Modules[type];
                            else
                            {
                                // CP and XP records also carry power chip and CPLD versions read
                                // for the module's slot. A failed read is traced as an error, and
                                // the record is still built from whatever the out values hold.
                                if (version.ModType == ModuleType.CricketCP
                                    || version.ModType == ModuleType.CricketXP)
                                {
                                    int cpldRev, cpldBuild;
                                    if (!usb.QueryPowerChip(version.SlotID, out cpldRev, out cpldBuild))
                                        TraceQueue.Trace("Failed to read power chip version information", TracingLevel.Error);

                                    int powerChipRev, powerChipBuild;
                                    if (!usb.QueryCPLD(version.SlotID, out powerChipRev, out powerChipBuild))
                                        TraceQueue.Trace("Failed to read CPLD version information", TracingLevel.Error);

                                    revision = new CricketCPXPFlashVersionListing()
                                    {
                                        FabricBuild = version.FabricBuild,
                                        FabricRevision = version.FabricRevision,
                                        FirmwareBuild = version.FirmwareBuild,
                                        FirmwareVersion = version.FirmwareVersion,
                                        ModuleType = type,

                                        PowerChipRevision = cpldRev,
                                        PowerChipBuild = cpldBuild,
                                        CPLDRevision = powerChipRev,
                                        CPLDBuild = powerChipBuild,
                                    };
                                }
                                else
                                {
                                    revision = new CricketFlashVersionListing()
                                    {
                                        FabricBuild = version.FabricBuild,
                                        FabricRevision = version.FabricRevision,
                                        FirmwareBuild = version.FirmwareBuild,
                                        FirmwareVersion = version.FirmwareVersion,
                                        ModuleType = type,
                                    };
                                }

                                binaryRevision.Modules.Add(type, revision);

                            }
                            revision.FlashBlocks.Add(listing);
                        }
                    }
                }

                // Binaries with no matched module are left out of the map.
                if (binaryRevision.Modules.Count > 0)
                    versionData.UpdateFiles.Add(binaryRevision);
            }
            return versionData;
        }

        private static SortedList<ModuleType, CricketIdentPacket> querySystem(CricketUSB usb)
        {
            // The result of this first query is discarded. The list actually used comes from a
            // second query made after a 100 ms pause.
            usb.QueryModules();
            System.Threading.Thread.Sleep(100);

            var versions = new SortedList<ModuleType, CricketIdentPacket>();
            foreach (var version in usb.QueryModules())
            {
                // Null packets are skipped, and when a module type is reported more than once only
                // the first packet is kept.
                if (version != null && !versions.ContainsKey(version.ModType))
                    versions.Add(version.ModType, version);
            }

            return versions;
        }

        private static ModuleType? parseModuleType(CricketFlashMap parentMap, string blockName, out CricketFlashMapListingType flashType)
        {
            // Matching is case-insensitive and by substring, so the order of the tests decides the
            // type. For example, 'vic_cp' gives CricketVIC because vic is tested before cp, and
            // any name containing 'option' is decided before all other tests.
            flashType = CricketFlashMapListing.ParseType(blockName);
            string name = blockName.ToLower();

            if (name.Contains("option"))
            {
                // An option block counts as XP if any block in the same map has 'xp' in its name,
                // and as CP otherwise.
                var ocfg = (parentMap.Listings.FirstOrDefault(listing => listing.Name.ToLower().Contains("xp")) != null);

                if (ocfg)
                    return ModuleType.CricketXP;
                else
                    return ModuleType.CricketCP;
            }
            else if (name.Contains("icfg"))
                return ModuleType.CricketXP;
            else if (name.Contains("ocfg"))
                return ModuleType.CricketCP;
            else if (name.Contains("xp"))
                return ModuleType.CricketXP;
            else if (name.Contains("vic"))
                return ModuleType.CricketVIC;
            else if (name.Contains("cp"))
                return ModuleType.CricketCP;
            else if (name.Contains("lcd"))
                return ModuleType.CricketCP;
            else if (name.Contains("frc"))
                return ModuleType.CricketFRC;
            else if (name.Contains("ip"))
                return ModuleType.CricketInput;
            else if (name.Contains("input"))
                return ModuleType.CricketInput;
            else if (name.Contains("op"))
                return ModuleType.CricketOutput;
            else if (name.Contains("output"))
                return ModuleType.CricketOutput;

            // Names containing none of the tested substrings give null, and Generate skips those
            // blocks.
            return null;
        }
    }

    public class CricketFlashModuleListing
    {
        /// <summary>
        /// Holds one version record per module type within a single binary, keyed by that type and
        /// serialized with it.
        /// </summary>
        [RegularXmlArray(typeof(CricketFlashVersionListing), KeyType=typeof(ModuleType), StoreType=true)]
        public SortedList<ModuleType, CricketFlashVersionListing> Modules { get; set; }
        public string BinaryFileName { get; set; }

        public CricketFlashModuleListing()
        {
            Modules = new SortedList<ModuleType, CricketFlashVersionListing>();
        }
    }

    public class CricketFlashVersionListing
    {
        public ModuleType ModuleType { get; set; }

        public int FabricRevision{ get; set; }
        public int FabricBuild { get; set; }

        public int FirmwareVersion { get; set; }
        public int FirmwareBuild { get; set; }

        /// <summary>
        /// Generate appends blocks here in the flash map's listing order.
        /// </summary>
        private List<CricketFlashMapListing> flashBlocks = new List<CricketFlashMapListing>();
        public List<CricketFlashMapListing> FlashBlocks
        {
            get { return flashBlocks; }
            set { flashBlocks = value; }
        }

        public void RemoveBlocksNotOfType(params CricketFlashMapListingType[] targetTypes)
        {
            // Null or empty target types clear every block rather than keeping them all.
            if (targetTypes == null || targetTypes.Length == 0)
            {
                FlashBlocks.Clear();
                return;
            }

            int i = 0;
            while (i < flashBlocks.Count)
            {
                var blockType = flashBlocks[i].Type;
                if (targetTypes.Contains(blockType))
                    ++i;
                else
                    flashBlocks.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Version record used for CricketCP and CricketXP modules, adding the power chip and CPLD
    /// versions that Generate reads from the module's slot.
    /// </summary>
    public class CricketCPXPFlashVersionListing : CricketFlashVersionListing
    {
        public int CPLDRevision { get; set; }
        public int CPLDBuild { get; set; }
            

        public int PowerChipRevision { get; set; }
        public int PowerChipBuild { get; set; }
    }
}
