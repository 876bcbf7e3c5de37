/*
 * Adds to the output base an operator-monitor mode, held in one field and read or written through
 * the OpMonMode property.
 */
namespace FenvoRix
{
    public class OperatorMonitorBase : OutputBase
    {
        private OpMonMode opMonMode;

        public OpMonMode OpMonMode
        {
            get { return this.opMonMode; }
            set { this.opMonMode = value; }
        }

        public OperatorMonitorBase(int id)
            : base(id)
        {
        }
    }
}
