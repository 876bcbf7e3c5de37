/*
 * An IControl handed ServerDiagnosticsData when a user diagnostic refresh completes.
 */
using Vista.SystemManager.Diagnostics;

namespace Vista.Controls
{
	public interface IControlUserDiagnosticUpdateConsumer : IControl
	{
		void OnUserDiagnosticRefreshComplete(ServerDiagnosticsData data);
	}
}
