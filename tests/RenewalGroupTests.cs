using System.Linq;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The renewal groups the system layout grid lays out one after another, from the drawing data
	/// of a system whose frames share renewal groups.
	/// </summary>
	public class RenewalGroupTests
	{
		[Fact]
		public void Each_renewal_group_is_found_once_in_order_of_its_first_frame()
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				// frame -> its renewal group's master frame
				int[][] frames = { new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 3 } };
				foreach (int[] f in frames)
					sys.AddFrameConfig(f[0], new FrameConfig { FrameID = f[0], RenewMasterFrameID = f[1] });

				var map = new RenewalGroupMap(new DrawingData(sys));

				Assert.Equal(new[] { 0, 1, 3 }, Enumerable.Range(0, map.RenewalGroupCount()).Select(map.GetMasterFrameID));
			}
			finally
			{
				sys.Shutdown();
			}
		}
	}
}
