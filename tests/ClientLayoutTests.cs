using System;
using System.ComponentModel;
using Advanced.Layouts;
using Janus.Windows.UI.Dock;
using Xunit;

namespace Tests
{
	/// <summary>The client's panel layouts, saved and loaded through its LayoutManager.</summary>
	public class ClientLayoutTests
	{
		[Fact]
		public void A_custom_layout_saved_by_the_client_loads_back_and_can_be_deleted()
		{
			// As in the main window: the panel manager lives in the form's component container.
			var panelMgr = new UIPanelManager(new Container());
			var stills = new UIPanel { Name = "uipStills" };
			panelMgr.Panels.Add(stills);
			LayoutManager.EnsureDirectories(LayoutType.Vista, panelMgr);
			string name = "Test" + Guid.NewGuid().ToString("N");

			LayoutManager.SaveLayout(name, LayoutType.Custom, panelMgr);
			Assert.Contains(name, LayoutManager.GetCustomLayouts());

			stills.Closed = true;
			LayoutManager.LoadLayout(null, name, LayoutType.Custom, panelMgr);
			Assert.False(stills.Closed);

			LayoutManager.DeleteLayout(name);
			Assert.DoesNotContain(name, LayoutManager.GetCustomLayouts());
		}
	}
}
