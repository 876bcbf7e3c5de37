using System;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Data structure to capture an output patch
    /// </summary>
    [Serializable]
    public class RouterPatch
    {
        /// <summary>
        /// Property representing the router output number
        /// </summary>
        public int RouterOutput { get; set; }

        /// <summary>
        /// Property representing the ID of the router that is downstream from this router
        /// </summary>
        public int DownstreamRouterID { get; set; }

        /// <summary>
        /// Property representing the router input number on the downstream router
        /// </summary>
        public int DownstreamRouterInput { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RouterPatch()
        {
            // Default patches to the system manager
            this.DownstreamRouterID = -1;
        }

        /// <summary>
        /// Alternate constructor - copies from an existing instance
        /// </summary>
        /// <param name="copyFrom">The instance from which to copy.</param>
        public RouterPatch(RouterPatch copyFrom)
        {
            // The copy constructor skips the default constructor body; every field,
            // DownstreamRouterID included, comes from copyFrom, and a null argument throws.
            this.CopyFrom(copyFrom);
        }

        /// <summary>
        /// Overloaded Equals function.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>bool</returns>
        public override bool Equals(object obj)
        {
            // Patches are equal when all three fields match, and a null or a different type is
            // never equal.
            RouterPatch compareTo = obj as RouterPatch;
            if (compareTo == null)
            {
                return false;
            }

            if (compareTo.DownstreamRouterID != this.DownstreamRouterID)
            {
                return false;
            }

            if (compareTo.DownstreamRouterInput != this.DownstreamRouterInput)
            {
                return false;
            }

            if (compareTo.RouterOutput != this.RouterOutput)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies RouterPatch information from the specified copyFrom object into this existing object.
        /// </summary>
        /// <param name="copyFrom">RouterPatch</param>
        public void CopyFrom(RouterPatch copyFrom)
        {
            this.DownstreamRouterID    = copyFrom.DownstreamRouterID;
            this.DownstreamRouterInput = copyFrom.DownstreamRouterInput;
            this.RouterOutput          = copyFrom.RouterOutput;
        }

        /// <summary>
        /// Generates a readable ToString representation of this object.
        /// </summary>
        /// <returns>A readable ToString representation of this object</returns>
        public override string ToString()
        {
            return String.Format("Output {0} patched to input {1} on router {2}",
                                 this.RouterOutput,
                                 this.DownstreamRouterInput,
                                 this.DownstreamRouterID);
        }

        /// <summary>
        /// Calculate hashcode.
        /// </summary>
        /// <returns>int</returns>
        public override int GetHashCode()
        {
            // This keeps the reference-based hash, so two patches that are equal can still hash
            // differently. Hashed collections may therefore treat them as distinct.
            return base.GetHashCode();
        }
    }
}
