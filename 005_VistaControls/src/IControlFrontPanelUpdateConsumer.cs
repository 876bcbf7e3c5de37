/*
 * An IControl that receives front-panel updates as a FrontPanelPresentation.
 */
using Vista.SystemManager.FrontPanel;

namespace Vista.Controls
{
	public interface IControlFrontPanelUpdateConsumer : IControl
	{
		void OnFrontPanelUpdate(FrontPanelPresentation display);
	}
}
