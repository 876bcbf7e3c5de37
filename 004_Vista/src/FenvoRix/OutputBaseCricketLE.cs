namespace FenvoRix
{
	/// <summary>
	/// Defines the minimum requirements for an output on a Cricket-LE panel.
	/// </summary>
	/// <remarks>
	/// The relationship between sonics active/control treatment levels and Cricket-type panel output
	/// levels is a little more complicated than calling Gamma functions. The panel controller firmware
	/// requires several constants whether or not gamma is mathmatically utilized. The configuration
	/// and usage of these two scalar output levels are therefore documented in two configuration objects:
	/// 
	///  1. A per-output configuration object. (OutputConfigCricketLE) 
	///     Configuration on this object are typically refreshed when the control devices are refreshed
	///     (ex: color palette entry changes), or on a sonics treatment as a default for matrix elements.
	///  2. A per-element configuration object. (OutputConfigMatrixElement)
	///     See the help documentation for OutputConfigMatrixElement for the properties used.
	/// </remarks>
    public class OutputBaseCricketLE : OutputBase
    {
        public OutputBaseCricketLE(int id, int slotID, int portID)
            : base(id, slotID, portID)
        {
            // The base config field is replaced with the Cricket-LE type, so the cast in Config
            // succeeds unless it is later reassigned to another type.
            this.config = new OutputConfigCricketLE();
            this.config.ID = id;
        }

		/// <summary>
		/// Gets the configuration object.
		/// </summary>
        public OutputConfigCricketLE Config
        {
            get { return this.config as OutputConfigCricketLE; }
        }
    }
}
