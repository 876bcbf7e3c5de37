/*
 * Lifecycle contract: Startup receives a SystemMgrClient, Shutdown takes no arguments.
 */
using Vista.Net;
using Vista.SystemManager.Net;

namespace Vista.Controls
{
	public interface IControl
	{
		void Startup(SystemMgrClient smc);
		void Shutdown();
	}
}
