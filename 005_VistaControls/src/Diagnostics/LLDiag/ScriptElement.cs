using System;
using Vista.HAL;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// One line of a diagnostic script. A poke writes Value to a data element (module type,
    /// register map and data element IDs); a wait pauses Value milliseconds; an inline line runs
    /// the script named FileName; the port and frame lines select Value as the port or frame; a
    /// breakpoint stops a running script.
    /// </summary>
    [Serializable]
    public class ScriptElement : ICloneable
    {
        public ScriptElementType ElementType;
        public ModuleType Type;
        public int RegMapID;
        public int DataID;
        public ushort Value;
        public string FileName = string.Empty;

        public ScriptElement()
        {
        }

        public ScriptElement(ModuleType type, int regMapID, int dataID, ScriptElementType elementType)
        {
            Type = type;
            RegMapID = regMapID;
            DataID = dataID;
            ElementType = elementType;
        }

        /// <summary>
        /// A poke of the first data element of the register map.
        /// </summary>
        public ScriptElement(ModuleType type, int regMapID) : this(type, regMapID, 0, ScriptElementType.Poke)
        {
        }

        /// <summary>An inline run of another script.</summary>
        public ScriptElement(string fileName)
        {
            ElementType = ScriptElementType.Inline;
            FileName = fileName;
        }

        /// <summary>A wait of the given milliseconds.</summary>
        public ScriptElement(ushort milliseconds)
        {
            ElementType = ScriptElementType.Wait;
            Value = milliseconds;
        }

        public ScriptElement(ScriptElementType elementType)
        {
            ElementType = elementType;
        }

        public ScriptElement(ScriptElement copyFrom)
        {
            ElementType = copyFrom.ElementType;
            Type = copyFrom.Type;
            RegMapID = copyFrom.RegMapID;
            DataID = copyFrom.DataID;
            Value = copyFrom.Value;
            FileName = copyFrom.FileName;
        }

        public object Clone()
        {
            return new ScriptElement(this);
        }
    }
}
