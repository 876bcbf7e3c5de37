/*
 * Builds the EDID management wizard window. It registers seven panels under the names of their
 * EdidPanel values and starts on the Welcome panel. It also adds an Options menu with a toggle for
 * skipping the connection check. Each registered panel gets the shared EdidManagerState.Global
 * object, so the panels and the menu toggle read and write the same SkipConnectionCheck flag.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vista.Controls.EdidManager.Spyder.MainPanels;
using Vista.Controls.Generic;
using Vista.SystemManager.Net;
namespace Vista.Controls.EdidManager.Spyder
{
public class EdidManagerForm : WizardFormBase
{
/// <summary>
/// Created in initializeMainMenu. Its check mark only mirrors the shared flag and holds no state of
/// its own.
/// </summary>
private ToolStripMenuItem menuItemBypass; // "Skip Connection Check (Not Recommended)"
public EdidManagerForm(SystemMgrClient smc) : base(smc)
{
this.Text = "Edid Management Wizard";
Assembly assembly = Assembly.GetExecutingAssembly();
string resource = "Vista.Controls.EdidManager.Spyder.Images.EdidChip.jpg";
// GetManifestResourceStream returns null if this name does not match an embedded resource.
defaultLeftPanelImage = Image.FromStream(assembly.GetManifestResourceStream(resource));
}
protected override void initializeMainMenu(MenuStrip menu)
{
ToolStripMenuItem optionsMenu = new ToolStripMenuItem("&Options");
optionsMenu.DropDownOpening += new EventHandler(optionsMenu_DropDownOpening);
menuItemBypass = new ToolStripMenuItem("Skip Connection Check (Not Recommended)");
menuItemBypass.Click += new EventHandler(menuItemBypass_Click);
optionsMenu.DropDownItems.Add(menuItemBypass);
menu.Items.Add(optionsMenu);
}
protected override void initializePanels()
{
addPanel(EdidPanel.Welcome, new PanelHome());
addPanel(EdidPanel.Record, new PanelRecord());
addPanel(EdidPanel.Program, new PanelProgram());
addPanel(EdidPanel.Edit, new PanelEditor());
addPanel(EdidPanel.Save, new PanelSave());
addPanel(EdidPanel.Load, new PanelLoad());
addPanel(EdidPanel.Finished, new PanelFinished());
}
protected void addPanel(EdidPanel panelType, EdidManagerPanelBase panel)
{
panel.State = EdidManagerState.Global;
addPanel(panelType.ToString(), panel);
}
protected override string getDefaultPanelKey()
{
// This key matches the one addPanel builds, since both come from EdidPanel.ToString().
return EdidPanel.Welcome.ToString();
}
private void optionsMenu_DropDownOpening(object sender, EventArgs e)
{
// The check mark is refreshed on each opening, so it shows the current flag.
menuItemBypass.Checked = EdidManagerState.Global.SkipConnectionCheck;
}
private void menuItemBypass_Click(object sender, EventArgs e)
{
// Only switching the flag on asks for confirmation. Answering anything but Yes leaves the flag
// unchanged, and switching it off needs no prompt.
if(!EdidManagerState.Global.SkipConnectionCheck)
{
string warnMessage = "Skipping the connection verification check is to be used for the sole purpose ";
warnMessage += " of recovering factory default information into corrupted Spyder inputs.  Accidentally ";
warnMessage += " programming Spyder factory default information into a display device may cause permanent,";
warnMessage += " irreversible dammage to the display device.";
warnMessage += "\r\n\r\nAre you sure you want to continue?";
DialogResult result = MessageBox.Show(this, warnMessage, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
if (result != DialogResult.Yes) return;
}
EdidManagerState.Global.SkipConnectionCheck = !EdidManagerState.Global.SkipConnectionCheck;
}
}
}
