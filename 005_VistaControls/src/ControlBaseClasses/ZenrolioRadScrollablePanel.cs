using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	/// <summary>
	/// This is a work arround until Telerik release the next version (Q3 2012) which will allow assigning
	/// the WantsArrowKeys property from the designer.
	///
	/// The major issue here is when you populate the RadScrollablePanel in the constructor of a RadForm, you need to
	/// use one of two workarounds to avoid it scrolling automatically to the control with focus: 
	///	radScrollablePanel1.ShouldScrollToActiveControl = false;
	///		OR
	///	radScrollablePanel1.PanelContainer.ShouldScrollToActiveControl = false;
	///		ONLY Works with the CreateScrollablePanelContainer override.
	/// </summary>
	public class ZenrolioRadScrollablePanel : RadScrollablePanel
	{
		public ZenrolioRadScrollablePanel() { }

		/// <summary>
		/// The base control calls this while it is being built, so the styling below runs before
		/// the container exists.
		/// </summary>
		protected override RadScrollablePanelContainer CreateScrollablePanelContainer()
		{
			((FillPrimitive)GetChildAt(0).GetChildAt(0)).ShouldPaint = false;
			((BorderPrimitive)GetChildAt(0).GetChildAt(1)).ShouldPaint = false;
			// Dark background that matches MyScrollContainer below.
			BackColor = Color.FromArgb(31, 31, 31);
			ThemeName = new CustomDarkTheme().ThemeName;
			// Returning MyScrollContainer turns off automatic scrolling to the focused control.
			return new MyScrollContainer(this);
		}

        public override string ThemeName => new CustomDarkTheme().ThemeName;
    }

	/// <summary>
	/// Scroll container with the same dark background as its panel.
	/// </summary>
	public class MyScrollContainer : RadScrollablePanelContainer
	{
		public MyScrollContainer(RadScrollablePanel parentPanel) : base(parentPanel)
		{
			BackColor = Color.FromArgb(31, 31, 31);
			base.BackColor = Color.FromArgb(31, 31, 31);
		}

		/// <summary>
		/// Returning the current position means that focusing a child never scrolls the panel.
		/// </summary>
		protected override Point ScrollToControl(Control activeControl)
		{
			return AutoScrollPosition;
		}
	}
}
