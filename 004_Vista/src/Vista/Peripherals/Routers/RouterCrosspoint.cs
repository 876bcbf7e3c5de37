/*
 * A router's input-to-output connection, with value equality over RouterID, Input and Output, so
 * it can serve as a key in hashed collections.
 */
using System;

namespace Vista.Peripherals.Routers
{
    [Serializable]
    public class RouterCrosspoint
    {
        public int Input { get; set; }
        public int Output { get; set; }
        public int RouterID { get; set; }

        public override string ToString()
        {
            // Input and Output are stored zero-based and printed one-based: Input 0 and Output 3
            // print as In: 1 to Out: 4, while RouterID prints as stored.
            return String.Format("Router {0} In: {1} to Out: {2}", RouterID, Input + 1, Output + 1);
        }

        public override bool Equals(object obj)
        {
            RouterCrosspoint rhs = obj as RouterCrosspoint;
            if (rhs == null) { return false; }
            if (rhs.RouterID != this.RouterID) { return false; }
            if (rhs.Input != this.Input) { return false; }
            if (rhs.Output  != this.Output) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // Mixes the same three fields that Equals compares, so equal crosspoints hash alike,
            // and unchecked lets the multiply wrap. The properties are settable, so changing one
            // while the object is in a hashed set leaves the entry unfindable.
            return unchecked((((RouterID * 397) ^ Input) * 397) ^ Output);
        }
    }
}
