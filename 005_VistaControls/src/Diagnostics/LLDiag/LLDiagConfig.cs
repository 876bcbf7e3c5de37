/*
 * Holds the settings of the low-level diagnostics tool: list column widths and display toggles,
 * loopback options, and one table of register maps for each module type. The settings are saved as
 * XML through the SettingsFile base, in a file next to the executable. The lookup methods chain
 * together: a module type selects a table, an integer ID selects a RegMap in it, and a data ID
 * selects a DataElement inside that map. The reverse lookups search by value and return the
 * matching key, or -1 when nothing matches.
 */
using System; using System.IO;using System.Data;using System.Xml;using System.Text;using System.Xml.Serialization;using System.Collections;using System.Collections.Generic;
using System.Diagnostics;using System.CodeDom;using System.Windows.Forms;using System.ComponentModel;
using FenvoRix; using Vista.HAL;using Vista.Runtime.Serialization;
using XNUM = System.Xml.Serialization.XmlIgnoreAttribute;using XSCA = System.Xml.Serialization.XmlArrayItemAttribute;
namespace Vista.Controls.Diagnostics.LLDiag {
    /// <summary>
    /// Encapsulates low level diagnostics environment configuration./// </summary>
    [Serializable]
    public class LLDiagConfig : SettingsFile {
        #region UI Settings
        public bool AutoSaveAfterEditingElements = true;
        public bool AutoSaveAfterEditingViews = true;
        public bool AutoSaveAfterEditingScripts = true;
        public int DataElementHeight = 500;
        public int ScriptTreeWidth = 250;
        public int ViewTypeWidth = 63;
        public int ViewRegMapWidth = 70;
        public int ViewFrameWidth = 41;
        public int ViewPortWidth = 34;
        public int ViewNameWidth = 107;
        public int ViewValue = 58;
        public int ScriptTypeWidth = 43;
        public int ScriptRegMapWidth = 55;
        public int ScriptFrameWidth = 45;
        public int ScriptPortWidth = 34;
        public int ScriptNameWidth = 108;
        public int ScriptValueWidth = 60;
        public int DEOffsetWidth = 60;
        public int DENameWidth = 105;
        public int DEBitsWidth = 40;
        public int AlertTypeWidth = 60;
        public int AlertFromWidth = 60;
        public int AlertMessageWidth = 100;
        public bool ViewFollowsFrame = true;
        public bool ViewFollowsPort = true;
        public bool DisplayValuesInHex = true;
        public int USBTimeout = 32;
        #endregion
        #region Loopback Settings
        public bool SaveNeeded;
        /// <summary>
        /// The field names and types are crossed: the field LoopbackType has type LoopbackMode, and
        /// the field LoopbackMode has type LoopbackType.
        /// </summary>
        public LoopbackMode LoopbackType;public LoopbackType LoopbackMode;public bool LoopbackContinuous;
        /// <summary>
        /// The attribute gives the item type the XML serializer uses for this list. The list starts
        /// empty.
        /// </summary>
        public int LoopbackDataIOPort = 100;[RegularXmlArray(typeof(SlotPortCombination))] public List<SlotPortCombination> LoopbackSlotsAndPorts = new List<SlotPortCombination>();
        #endregion

        #region Data Persistence
        /// <summary>
        /// Each table maps an int ID to a RegMap, kept in ascending key order. GetNextID depends on
        /// that order. The attribute declares both the value type and the key type for
        /// serialization.
        /// </summary>
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList ControlRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList InputRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList OutputRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList OutputDX4RegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList ControllerRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketInputRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketOutputRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketCPRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketFRCRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketVICRegMaps = new SortedList();
        [RegularXmlArray(typeof(RegMap), KeyType = typeof(int))] public SortedList CricketXPRegMaps = new SortedList();
        #endregion

        #region Config File
        /// <summary>
        /// Resolves to LLDiag\LLDiagConfig.xml under the directory that holds the running
        /// executable.
        /// </summary>
        [RegularXmlSerializable(false)]
        public override string DefaultFileName { get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LLDiag\\LLDiagConfig.xml"); } }
        #endregion

        #region Resource Accessors
        /// <summary>
        /// Control8x maps to ControlRegMaps and Control24x maps to ControllerRegMaps. Any other
        /// type not listed here throws NotSupportedException instead of returning null, and every
        /// GetRegMap overload passes that exception on.
        /// </summary>
        public SortedList GetRegMaps(ModuleType type) {
            if (type == ModuleType.Control8x) return ControlRegMaps;
            else if (type == ModuleType.Input) return InputRegMaps;
            else if (type == ModuleType.Output) return OutputRegMaps;
            else if (type == ModuleType.OutputDX4) return OutputDX4RegMaps;
            else if (type == ModuleType.CricketInput) return CricketInputRegMaps;
            else if (type == ModuleType.CricketOutput) return CricketOutputRegMaps;
            else if (type == ModuleType.CricketCP) return CricketCPRegMaps;
            else if (type == ModuleType.CricketFRC) return CricketFRCRegMaps;
            else if (type == ModuleType.CricketVIC) return CricketVICRegMaps;
            else if (type == ModuleType.CricketXP) return CricketXPRegMaps;
            else if (type == ModuleType.Control24x) return ControllerRegMaps;
            else throw new NotSupportedException("Specified module type " + type + " is not supported");
        }
        /// <summary>
        /// Returns null when the table has no entry for id. The Count test skips the key search
        /// when the table is empty.
        /// </summary>
        public RegMap GetRegMap(ModuleType type, int id) {
            SortedList sl = GetRegMaps(type);
            if (sl.Count > 0 && sl.ContainsKey(id)) return (RegMap)sl[id];
            return null;
        }
        public RegMap GetRegMap(ViewElement ve) { return GetRegMap(ve.Type, ve.RegMapID); }
        public RegMap GetRegMap(ScriptElement se) { return GetRegMap(se.Type, se.RegMapID); }
        /// <summary>
        /// Handles only Control8x, Input, Output, OutputDX4, Control24x, CricketInput and
        /// CricketOutput. For any other type it returns -1 without throwing, even if rm is stored
        /// in that type's table. The search compares values one by one and then turns the match's
        /// index into its key.
        /// </summary>
        public int GetRegMapID(ModuleType type, RegMap rm) {
            if (type == ModuleType.Control8x && ControlRegMaps.ContainsValue(rm)) return (int)ControlRegMaps.GetKey(ControlRegMaps.IndexOfValue(rm));
            else if (type == ModuleType.Input && InputRegMaps.ContainsValue(rm)) return (int)InputRegMaps.GetKey(InputRegMaps.IndexOfValue(rm));
            else if (type == ModuleType.Output && OutputRegMaps.ContainsValue(rm)) return (int)OutputRegMaps.GetKey(OutputRegMaps.IndexOfValue(rm));
            else if (type == ModuleType.OutputDX4 && OutputDX4RegMaps.ContainsValue(rm)) return (int)OutputDX4RegMaps.GetKey(OutputDX4RegMaps.IndexOfValue(rm));
            else if (type == ModuleType.Control24x && ControllerRegMaps.ContainsValue(rm)) return (int)ControllerRegMaps.GetKey(ControllerRegMaps.IndexOfValue(rm));
            else if (type == ModuleType.CricketInput && CricketInputRegMaps.ContainsValue(rm)) return (int)CricketInputRegMaps.GetKey(CricketInputRegMaps.IndexOfValue(rm));
            else if (type == ModuleType.CricketOutput && CricketOutputRegMaps.ContainsValue(rm)) return (int)CricketOutputRegMaps.GetKey(CricketOutputRegMaps.IndexOfValue(rm));
            return -1;
        }
        /// <summary>
        /// A null map gives null, so a failed GetRegMap result can be passed in directly.
        /// </summary>
        public DataElement GetDataElement(RegMap rm, int id) {
            if (rm == null) return null;
            if (rm.DataElements.ContainsKey(id)) return (DataElement)rm.DataElements[id];
            return null;
        }
        /// <summary>
        /// The catch turns any exception into null, including NotSupportedException for an
        /// unsupported module type. The ScriptElement overload on the next line has no catch and
        /// lets that exception through.
        /// </summary>
        public DataElement GetDataElement(ViewElement ve) { try { return GetDataElement(GetRegMap(ve.Type, ve.RegMapID), ve.DataID); } catch { return null; } }
        public DataElement GetDataElement(ScriptElement se) { RegMap rm = GetRegMap(se.Type, se.RegMapID); return GetDataElement(rm, se.DataID); }
        /// <summary>
        /// rm must not be null, because its DataElements are read with no check.
        /// </summary>
        public int GetDataElementID(RegMap rm, DataElement de) {
            if (rm.DataElements.ContainsValue(de)) return (int)rm.DataElements.GetKey(rm.DataElements.IndexOfValue(de));
            return -1;
        }
        /// <summary>
        /// The keys are sorted, so the last key is the largest and the new ID is one more than it.
        /// For example, keys {0, 3, 7} give 8, and an empty table gives 0. Gaps between keys are
        /// not reused, and every key must be an int for the cast to succeed.
        /// </summary>
        public int GetNextID(SortedList sl) { if (sl.Count == 0) return 0; return (int)sl.GetKey(sl.Count - 1) + 1; }
        /// <summary>
        /// Only these four tables are emptied. The controller table and the Cricket tables keep
        /// their entries.
        /// </summary>
        public void ClearAllRegMaps() { ControlRegMaps.Clear(); InputRegMaps.Clear(); OutputRegMaps.Clear(); OutputDX4RegMaps.Clear(); }
        #endregion
    }
}
