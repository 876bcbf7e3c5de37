/*
 * Extends the base string command processor for a slave system manager, which Startup stores and
 * Shutdown clears. Only RestartServerApp is handled here, by shutting the application down, and
 * other restart modes go to the base class. Any exception is traced and reported as an Execution
 * error, including the null reference when a restart arrives after Shutdown.
 */
using System;
using System.Collections.Generic;

using Vista.Diagnostics;

namespace Vista.SystemManager
{
    public class SlaveStringCommandProcessor : StringCommandProcessorBase
    {
        private SystemMgrSlave sys;

        public void Startup(SystemMgrSlave sys)
        {
            this.sys = sys;
        }

        public override void Shutdown()
        {
            this.sys = null;
        }

        protected override void setCommandHandlers(SortedList<String, StringCommand> handlers)
        {
            base.setCommandHandlers(handlers);
        }

        protected override StringCommandError processRestart(RestartMode mode)
        {
            try
            {
                if (mode == RestartMode.RestartServerApp)
                {
                    sys.PerformShutdownApplication();

                    return StringCommandError.Success;
                }
                else
                    return base.processRestart(mode);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing restart: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }


    }
}
