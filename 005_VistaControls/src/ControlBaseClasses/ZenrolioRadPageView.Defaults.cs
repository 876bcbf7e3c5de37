namespace Vista.Controls.ControlBaseClasses
{
	public partial class ZenrolioRadPageView
	{
		/// <summary>
		/// As the other themed controls: disabled pages are painted by the theme, not greyed by
		/// the default disabled paint.
		/// </summary>
		private void SetDefaults()
		{
			RootElement.UseDefaultDisabledPaint = false;
		}
	}
}
