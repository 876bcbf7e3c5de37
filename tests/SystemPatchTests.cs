/*
 * Starts a SystemMgrClient and drops its server link so the local system manager answers, then
 * checks that clicking an output in the property view selects that output's row in the patch grid.
 */
using System.Linq;
using Vista.Controls;
using Vista.Controls.Grids;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>The system patch grid of the client, on the local system manager.</summary>
	[Collection("ServerPorts")]
	public class SystemPatchTests
	{
		class Patch : SystemPatch
		{
			/// <summary>
			/// Gives the test the IDs of the grid's selected outputs.
			/// </summary>
			public int[] SelectedOutputIDs() => GetSelectedValues<SpyderOutputInfo>().Select(i => i.ID).ToArray();
		}

		[Fact]
		public void An_output_clicked_in_the_property_view_is_selected_on_its_own_row()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				var outputs = smc.GetDrawingData(smc.CurrentAccessType).Outputs;
				using (var patch = new Patch())
				{
					patch.Startup(smc);
					patch.UserPropertyInfoClicked(new SpyderOutputInfo(0, outputs[0]));
					Assert.Equal(new[] { 0 }, patch.SelectedOutputIDs());
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
