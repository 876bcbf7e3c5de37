/*
 * Derived forms register keyed panels, and the form shows one of them at a time in a fill-docked
 * host beside a picture, with Back, Next and Close buttons below. OnLoad runs initializeMainMenu,
 * then initializePanels, then shows the panel of getDefaultPanelKey. Next pushes the shown panel's
 * key onto a stack and shows the key that panel returns; Back pops that stack. Buttons and picture
 * are refreshed each time a panel is shown and when the shown panel raises its change events.
 * Closing unhooks every added panel and shuts it down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vista.SystemManager.Net;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// A wizard window: a picture on the left, the current panel on the right and Back, Next and
    /// Cancel/Finish below. Derived forms add their panels under keys in initializePanels and name
    /// the first one in getDefaultPanelKey. Next asks the shown panel for the key of the next one;
    /// a panel that cancels stays shown, and an empty key ends the wizard. Back returns along the
    /// panels shown so far. The picture is the panel's own, or defaultLeftPanelImage.
    /// </summary>
    public class WizardFormBase : Form
    {
        /// <summary>
        /// Passed to each panel's Startup in addPanel, and open to derived forms.
        /// </summary>
        protected readonly SystemMgrClient smc;
        /// <summary>
        /// Read only in updateImage, so a change takes effect the next time a panel is shown or
        /// raises PanelImageChanged.
        /// </summary>
        protected Image defaultLeftPanelImage;

        /// <summary>
        /// Keys are the strings panels return from GetNextPanel; showPanel ignores a key that is
        /// not here.
        /// </summary>
        private readonly Dictionary<string, WizardPanelBase> panels = new Dictionary<string, WizardPanelBase>();
        /// <summary>
        /// Keys of the panels left by Next, newest on top. For example, A then Next to B then Next
        /// to C leaves [B, A]; Back shows B and leaves [A].
        /// </summary>
        private readonly Stack<string> history = new Stack<string>();
        /// <summary>
        /// Null until showPanel first finds a key, and goNext does nothing while it is null.
        /// </summary>
        private WizardPanelBase current;

        private readonly MenuStrip mainMenu = new MenuStrip();
        private readonly PictureBox leftPicture = new PictureBox();
        private readonly Panel panelHost = new Panel();
        private readonly Panel buttonBar = new Panel();
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnClose = new Button();

        public WizardFormBase(SystemMgrClient smc)
        {
            this.smc = smc;

            ClientSize = new Size(640, 440);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            leftPicture.Dock = DockStyle.Left;
            leftPicture.Width = 160;
            leftPicture.SizeMode = PictureBoxSizeMode.Zoom;
            panelHost.Dock = DockStyle.Fill;

            buttonBar.Dock = DockStyle.Bottom;
            buttonBar.Height = 44;
            btnBack.Text = "< &Back";
            btnNext.Text = "&Next >";
            // Only the starting text; updateButtons replaces it with the shown panel's
            // CloseButtonName.
            btnClose.Text = ButtonName.Cancel.ToString();
            foreach (Button b in new[] { btnBack, btnNext, btnClose })
            {
                b.Size = new Size(80, 26);
                b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttonBar.Controls.Add(b);
            }
            // Placed from the right edge of the 640-wide client: Close at x 548 (12 px margin),
            // Next at 456 (12 px gap), Back at 372 (4 px gap). The bottom-right anchor keeps them
            // there if the size changes.
            btnClose.Location = new Point(ClientSize.Width - 92, 9);
            btnNext.Location = new Point(ClientSize.Width - 184, 9);
            btnBack.Location = new Point(ClientSize.Width - 268, 9);
            btnBack.Click += (s, e) => goBack();
            btnNext.Click += (s, e) => goNext();
            btnClose.Click += (s, e) => Close();

            // Docking works from the last added control back, so the menu takes the top, the
            // button bar the bottom, the picture the left, and panelHost fills what is left.
            Controls.Add(panelHost);
            Controls.Add(leftPicture);
            Controls.Add(buttonBar);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;
        }

        protected override void OnLoad(EventArgs e)
        {
            initializeMainMenu(mainMenu);
            // An empty menu strip is hidden so it takes no space.
            mainMenu.Visible = mainMenu.Items.Count > 0;
            initializePanels();
            // With the base getDefaultPanelKey returning null, no panel is shown and Next does
            // nothing.
            showPanel(getDefaultPanelKey());
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (WizardPanelBase panel in panels.Values)
            {
                panel.ButtonStateChanged -= panel_ButtonStateChanged;
                panel.PanelImageChanged -= panel_PanelImageChanged;
                panel.Shutdown();
            }
            base.OnFormClosed(e);
        }

        /// <summary>Adds the derived form's own menus; none by default.</summary>
        protected virtual void initializeMainMenu(MenuStrip menu)
        {
        }

        /// <summary>Adds the panels with addPanel.</summary>
        protected virtual void initializePanels()
        {
        }

        /// <summary>The key of the panel the wizard opens on.</summary>
        protected virtual string getDefaultPanelKey()
        {
            return null;
        }

        /// <summary>
        /// The key is stored on the panel so goNext can push it. Startup runs after the panel is
        /// hooked and hosted.
        /// </summary>
        protected void addPanel(string key, WizardPanelBase panel)
        {
            panel.PanelKey = key;
            panel.Dock = DockStyle.Fill;
            panel.Visible = false;
            panel.ButtonStateChanged += panel_ButtonStateChanged;
            panel.PanelImageChanged += panel_PanelImageChanged;
            panels[key] = panel;
            panelHost.Controls.Add(panel);
            panel.Startup(smc);
        }

        private void goNext()
        {
            if (current == null)
                return;
            bool cancel = false;
            string nextKey = null;
            // The panel may set cancel to stay shown, or leave nextKey null or empty to finish.
            current.GetNextPanel(ref cancel, ref nextKey);
            if (cancel)
                return;
            if (string.IsNullOrEmpty(nextKey))
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // Pushed before showing, so Back returns to this panel.
            history.Push(current.PanelKey);
            showPanel(nextKey);
        }

        private void goBack()
        {
            if (history.Count > 0)
                showPanel(history.Pop());
        }

        private void showPanel(string key)
        {
            // A null or unknown key leaves the current panel shown.
            if (key == null || !panels.TryGetValue(key, out WizardPanelBase next))
                return;
            if (current != null)
                current.Visible = false;
            current = next;
            // LoadPanel runs on every showing, including a return through Back.
            current.LoadPanel();
            current.Visible = true;
            current.BringToFront();
            updateButtons();
            updateImage();
        }

        private void updateButtons()
        {
            WizardButtonState state = new WizardButtonState();
            current.GetButtonState(state);
            // The panel's flag alone is not enough: with an empty history there is nothing to go
            // back to, so the first panel never has Back.
            btnBack.Enabled = state.BackEnabled && history.Count > 0;
            btnNext.Enabled = state.NextEnabled;
            btnClose.Text = state.CloseButtonName.ToString();
        }

        private void updateImage()
        {
            // The panel's PanelImage wins, then GetPanelImage, then the form's default.
            leftPicture.Image = current.PanelImage ?? current.GetPanelImage() ?? defaultLeftPanelImage;
        }

        private void panel_ButtonStateChanged(object sender, EventArgs e)
        {
            // Hidden panels may raise this too; only the shown panel drives the buttons.
            if (sender == current)
                updateButtons();
        }

        private void panel_PanelImageChanged(object sender, EventArgs e)
        {
            if (sender == current)
                updateImage();
        }
    }
}
