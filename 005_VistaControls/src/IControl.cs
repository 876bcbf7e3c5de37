using Vista.Net;

namespace Vista.Controls
{
	/// <summary>
	/// Base plug-in contract: Startup receives the system manager client and Shutdown releases it.
	/// </summary>
	public interface IControl
	{
		void Startup(SystemManagerClient smc);
		void Shutdown();
	}
}
