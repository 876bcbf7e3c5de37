/*
 * Starts a real SystemMgr and adds a pixel space and background content to it. It then checks that
 * the pixel space's background mix effect carries that content. The content must also survive a
 * DrawingData packet round trip. Both manager tests call Shutdown in finally, so a failed assert
 * still stops the manager. Two further tests build the mix effects panel view model with no client
 * and expect its commands to refuse to run. The last checks how a register list object splits a
 * register ID into page and base, and resets them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenvoRix;
using Vista.Controls;
using Vista.Controls.Grids3.MixEffects;
using Vista.Controls.Grids3.RegisterLists;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The mix effect model the drag and drop and the background content grid rest on, through
	/// SystemMgr on the Virtual hardware.
	/// </summary>
	public class MixEffectModelTests
	{
		[Fact]
		public void A_background_still_added_to_a_pixel_space_gets_its_background_mix_effect_whose_content_the_drawing_data_carries()
		{
			var sys = new SystemMgr();
			// Both manager tests bring it up with Post, then AppInit, in that order.
			sys.Post();
			sys.AppInit();
			try
			{
				var ps = new PixelSpace(-1, "Main", new Rectangle(0, 0, 1920, 1080));
				sys.AddPixelSpace(ps);

				var still = new BackgroundStill { Name = "Sky", FileName = "sky.png", PixelSpaceID = ps.ID };
				// A null id would mean the still was not added, and every later step depends on
				// that id.
				int? id = sys.AddBackgroundContent(still, -1);

				Assert.NotNull(id);
				Assert.Same(still, sys.GetBackgroundContent(id.Value));
				Assert.Contains(sys.GetRegisterList(RegTypes.BackgroundContent).Values.Cast<Register>(), r => r.LookupID == id.Value && r.Name == "Sky");
				// After the adds there must be exactly one Background mix effect tied to this
				// pixel space.
				MixEffect me = Assert.Single(sys.MixEffects, m => m.Type == MixEffectType.Background && m.BackgroundPixelSpaceId == ps.ID);

				sys.ApplyContentToMixEffect(me.ID, MixEffectBus.Top, still);

				var data = new DrawingData(sys);
				Assert.Equal("Sky", data.GetBackgroundMixEffectForPixelSpace(ps.ID)?.TopContentName);

				// and through the packets the server broadcasts
				var packets = new List<byte[]>();
				// ToPacketArray fills packets and reports how many it made in count. Those packets
				// are fed in order to an empty DrawingData, which must rebuild the same top
				// content name.
				Assert.True(data.ToPacketArray(1, true, null, packets, out int count, out int lastSize));
				var received = new DrawingData();
				for (int i = 0; i < count; i++)
					received.FromByteArray(packets[i], 0, string.Empty);
				Assert.Equal("Sky", received.GetBackgroundMixEffectForPixelSpace(ps.ID)?.TopContentName);
			}
			finally
			{
				sys.Shutdown();
			}
		}

		/// <summary>The cut the mix effects panel sends: the buses swap contents, as the drawing data carries.</summary>
		[Fact]
		public void A_cut_swaps_the_top_and_bottom_contents_and_whether_each_can_be_frozen()
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				var ps = new PixelSpace(-1, "Main", new Rectangle(0, 0, 1920, 1080));
				sys.AddPixelSpace(ps);
				var live = new BackgroundSource { Name = "Cam", Thumbnail = "cam.png", PixelSpaceID = ps.ID };
				sys.AddBackgroundContent(live, -1);
				MixEffect me = sys.MixEffects.Single(m => m.BackgroundPixelSpaceId == ps.ID);

				sys.ApplyContentToMixEffect(me.ID, MixEffectBus.Top, new Still("sky.png"));
				sys.ApplyContentToMixEffect(me.ID, MixEffectBus.Bottom, live);
				// The cut must swap the buses: the live source goes to Top and the still to
				// Bottom. Each content's freeze flag moves with it.
				sys.TransitionMixEffect(0, me.ID);

				var packets = new List<byte[]>();
				Assert.True(new DrawingData(sys).ToPacketArray(1, true, null, packets, out int count, out int lastSize));
				var received = new DrawingData();
				for (int i = 0; i < count; i++)
					received.FromByteArray(packets[i], 0, string.Empty);
				DrawingMixEffect drawn = received.GetBackgroundMixEffectForPixelSpace(ps.ID);
				Assert.Equal(("Cam", "cam.png", true), (drawn.TopContentName, drawn.TopContentThumbnail, drawn.TopSupportsFreeze));
				// The BackgroundSource reports freeze support and the Still does not. The Still's
				// name and thumbnail both come out as its file name.
				Assert.Equal(("sky.png", "sky.png", false), (drawn.BottomContentName, drawn.BottomContentThumbnail, drawn.BottomSupportsFreeze));
			}
			finally
			{
				sys.Shutdown();
			}
		}

		/// <summary>Before Startup the panel has no client, so its server commands stay disabled.</summary>
		[Fact]
		public void Rename_is_disabled_without_a_client()
		{
			var vm = new MixEffectsPanelViewModel();
			// MixEffects[0] is read before any Startup, so the view model must already hold at
			// least one entry after construction.
			Assert.False(vm.RenameCommand.CanExecute(vm.MixEffects[0]));
		}

		[Fact]
		public void Toggling_aux_mode_and_dropping_a_layer_are_disabled_without_a_client()
		{
			var vm = new MixEffectsPanelViewModel();
			Assert.False(vm.ToggleAuxMode.CanExecute(vm.MixEffects[0]));
			Assert.False(vm.SourceSelectionCommand.CanExecute(new MixEffectContentSelectionParams(0, new MixEffectInfo("1", 1, MixEffectType.Primary), MixEffectBus.Top)));
		}

		[Fact]
		public void A_register_list_object_whose_register_is_cleared_goes_back_to_page_and_base_zero()
		{
			var item = new RegisterListObject<Source> { Register = new Register(RegTypes.Source, 4, "Cam") { RegisterID = 2003 } };
			// RegisterID 2003 must split into page 2 and base 3.
			Assert.Equal((2, 3), (item.PageIndex, item.BaseRegisterID));

			// Clearing the register must reset both derived values rather than keep those of the
			// old register.
			item.Register = null;

			Assert.Equal((0, 0), (item.PageIndex, item.BaseRegisterID));
		}
	}
}
