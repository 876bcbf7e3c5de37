/*
 * Displays a front panel presentation and passes its button presses and releases to the system
 * manager client. Startup stores the client and Shutdown clears it, and while it is null, presses
 * and releases are ignored. A release made while Ctrl is held is not sent at once; it is queued
 * and sent when Ctrl is released, which holds buttons down on the device. Incoming front panel
 * updates are copied into the existing Display object.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WpfControls.Console;
using Vista.SystemManager.Net;
using Vista.SystemManager.FrontPanel;

namespace Vista.Controls.Controller
{
    /// <summary>
    /// Interaction logic for X20FrontPanelDisplay.xaml
    /// </summary>
    public partial class X20FrontPanelDisplay : UserControl, IControlFrontPanelUpdateConsumer, IControl
    {
		
        public FrontPanelPresentation Display { get; private set; }
		SystemMgrClient smc;
        /// <summary>
        /// Buttons whose release was held back by Ctrl. The same button can be added more than
        /// once, and each entry sends its own release.
        /// </summary>
        List<ButtonEntry> pressAndHoldButtons = new List<ButtonEntry>();

		public X20FrontPanelDisplay()
		{
			this.Display = new FrontPanelPresentation(true);
			InitializeComponent();
		}

		private void button_Pressed(object sender, SegmentPressEventArgs e)
		{
			if (this.smc != null)
			{
                if (e.Pressed)
                {
                    this.smc.FrontPanelButtonAction(smc.CurrentAccessType, e.Port, e.ButtonID, true);
                }
                else
                {
                    // With Ctrl down, the device sees only the press, so the button stays held
                    // until UserControl_KeyUp flushes this entry.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        pressAndHoldButtons.Add(new ButtonEntry() { PortID = e.Port, ButtonID = e.ButtonID, });
                    }
                    else
                    {
                        this.smc.FrontPanelButtonAction(smc.CurrentAccessType, e.Port, e.ButtonID, false);
                    }
                }
			}

		}

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                // Either Ctrl key releases every queued button in the order it was queued, then
                // the queue is emptied.
                foreach (ButtonEntry button in pressAndHoldButtons)
                {
                    smc.FrontPanelButtonAction(smc.CurrentAccessType, button.PortID, button.ButtonID, false);                
                }

                pressAndHoldButtons.Clear();
            }
        }

        #region IControl Members

        public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
		{
            this.smc = smc;
        }

        public void Shutdown()
		{
            this.smc = null;
        }
        #endregion

        #region IControlFrontPanelUpdateConsumer Members

        public void OnFrontPanelUpdate(FrontPanelPresentation display)
		{
			// Display is refreshed from the serialized bytes rather than replaced, so Display
			// keeps referring to the same object.
			byte[] bytes = display.Serialize();
			Display.Deserialize(bytes);
		}

		#endregion
	}

	public class ButtonEntry
	{
		public int PortID { get; set; }
		public int ButtonID { get; set; }
	}
}
