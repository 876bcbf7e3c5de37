/*
 * Builds a fixed dialog whose drop-down lists "System video inputs" under the key -1, followed by
 * every other router the client reports, keyed by ID and shown by name. The caller reads
 * SelectedRouter after the OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Net;

namespace Vista.Controls.Grids3.RouterPatch
{
    /// <summary>
    /// Asks which router a router's outputs are patched to one to one: the system's video inputs
    /// (ID -1) or another router of the system. SelectedRouter is the chosen ID after OK.
    /// </summary>
    public class RouterSelectionForm : Form
    {
        /// <summary>
        /// The items are KeyValuePairs, so DisplayMember "Value" shows the name and ValueMember
        /// "Key" makes SelectedValue the ID.
        /// </summary>
        private readonly ComboBox cbRouters = new ComboBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public RouterSelectionForm(SystemMgrClient smc, int routerID)
        {
            Text = "Select Downstream Router";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 80);

            cbRouters.DropDownStyle = ComboBoxStyle.DropDownList;
            cbRouters.SetBounds(12, 12, 276, 21);
            cbRouters.DisplayMember = "Value";
            cbRouters.ValueMember = "Key";
            // This entry is always first, so the list is never empty even when there is no client
            // or no router.
            var items = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-1, "System video inputs") };
            List<RouterData> routers = smc == null ? null : smc.GetRouters(smc.CurrentAccessType);
            if (routers != null)
            {
                foreach (RouterData router in routers)
                {
                    // The router being patched is left out so it cannot be chosen as its own
                    // downstream router; null entries are skipped.
                    if (router != null && router.ID != routerID)
                        items.Add(new KeyValuePair<int, string>(router.ID, router.Name));
                }
            }
            cbRouters.DataSource = items;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(132, 45, 75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(213, 45, 75, 23);
            Controls.AddRange(new Control[] { cbRouters, btnOK, btnCancel });
            // Enter confirms and Esc cancels through the buttons' DialogResult values.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>ID of the chosen downstream router; -1 for the system's video inputs.</summary>
        public int SelectedRouter
        {
            // Without an int value, for example when nothing is selected, the result is -1, the
            // same as choosing the system video inputs.
            get { return cbRouters.SelectedValue is int id ? id : -1; }
        }
    }
}
