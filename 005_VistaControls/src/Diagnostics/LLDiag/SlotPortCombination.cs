#region Using Directives


#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Represents a Slot / Port combination ID
    /// </summary>
    public class SlotPortCombination
    {
        /// <summary>
        /// Plain fields with no validation, both defaulting to zero.
        /// </summary>
        public int SlotID;
        public int PortID;
    }
}
