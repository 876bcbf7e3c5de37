using System.Linq;
using System.Windows.Forms;
using Vista.Controls;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The main menu's "add new router" command: the client's NewRouterForm offers the system's
	/// router types, and the router it gives is stored through the client (AddRouters), as the
	/// main window's command handler does; the handler then opens the router panel by the form's
	/// router ID, since a server does not hand back an ID it gives.
	/// </summary>
	[Collection("ServerPorts")]
	public class AddRouterCommandTests
	{
		[Fact]
		public void A_router_entered_in_the_new_router_form_is_added_to_the_system()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				// No server is chosen here, so the router goes to this machine's system.
				smc.DisconnectFromServer();
				Assert.Equal(AccessType.Local, smc.CurrentAccessType);
				int before = smc.GetRouters(AccessType.Local).Count;
				int id;

				using (var form = new NewRouterForm(smc))
				{
					var types = form.Controls.OfType<ComboBox>().Single();
					Assert.NotEmpty(types.Items);
					types.SelectedItem = types.Items.Cast<object>().Single(t => t.ToString() == "Virtual");
					form.Controls.OfType<TextBox>().Single().Text = "Test Router";
					form.Controls.OfType<NumericUpDown>().First().Value = 4;

					RouterData routerData = form.GetRouterData();
					id = routerData.ID;
					Assert.True(smc.AddRouters(smc.CurrentAccessType, new System.Collections.Generic.List<RouterData> { routerData }));
				}

				var routers = smc.GetRouters(AccessType.Local);
				Assert.Equal(before + 1, routers.Count);
				RouterData added = routers.Single(r => r.ID == id);
				Assert.Equal("Test Router", added.Name);
				Assert.Equal(4, added.Inputs);
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
