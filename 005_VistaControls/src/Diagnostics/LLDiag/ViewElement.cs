using System;
using Vista.HAL;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// A data element shown in a view: the module type, the register map and data element IDs
    /// within that type's maps, and the frame (or slot) and port it is read from.
    /// </summary>
    [Serializable]
    public class ViewElement
    {
        public ModuleType Type;
        public int RegMapID;
        public int DataID;
        public int FrameID;
        public int Port;

        public ViewElement()
        {
        }

        public ViewElement(ModuleType type, int regMapID, int dataID, int frameID, int port)
        {
            Type = type;
            RegMapID = regMapID;
            DataID = dataID;
            FrameID = frameID;
            Port = port;
        }

        public ViewElement(ViewElement copyFrom)
            : this(copyFrom.Type, copyFrom.RegMapID, copyFrom.DataID, copyFrom.FrameID, copyFrom.Port)
        {
        }
    }
}
