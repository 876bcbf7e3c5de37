/*
 * Output module whose settings live in an OutputConfig. Both constructors create a fresh one, and
 * Config casts the base class's config field back to that type, giving null if another type is
 * stored there.
 */
namespace FenvoRix
{
    using Vista.Controller.Modules;

    public class OutputBaseSpider: OutputBase
    {
        public OutputConfig Config
        {
            get
            {
                return this.config as OutputConfig;
            }
        }

        public OutputBaseSpider(int id)
            : base(id)
        {
            this.config = new OutputConfig();
        }

        public OutputBaseSpider(int id, int frameID, int portID)
            : base(id, frameID, portID)
        {
            this.config = new OutputConfig();
        }
    }
}
