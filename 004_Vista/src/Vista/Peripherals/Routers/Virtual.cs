/*
 * A router with no hardware behind it. Device and output queries and transport setup report
 * success at once, while routing and stacking are handled by RouterBase.
 */
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	public class Virtual : RouterBase, IStackingRouter
	{
		public Virtual()
		{
		}

		public override bool QueryDevice()
		{
			return true;
		}

		protected override bool initializeTransport()
		{
			return true;
		}

		public override void SetOutput(int Output, int Input)
		{
			base.SetOutput(Output, Input);
			// Raised after the base call, so listeners hear of the change only once base has
			// handled it.
			fireOutputChanged(Output, Input);
		}

		public override bool QueryOutput(int Output)
		{
			return true;
		}

		public override int GetOutput(int Output)
		{
			return base.GetOutput(Output);
		}

		public override void StartStacking()
		{
			base.StartStacking();
		}

		public override void SendStack()
		{
			base.SendStack();
		}
	}

	/// <summary>
	/// Adds the two level settings as plain stored values; nothing in this class reads them.
	/// </summary>
	public class Internal_Crosspoint : Virtual, ILevelControlledRouter
	{
		public int ControlLevel { get; set; }
		public int LevelCount { get; set; }
		
		public Internal_Crosspoint()
			: base()
		{
		}
	}
}
