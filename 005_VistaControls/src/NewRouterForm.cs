using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Net;

namespace Vista.Controls
{
    /// <summary>
    /// Asks for the name, driver type and size of a router to add. The types offered are the
    /// system manager's router types; the router's other settings are edited afterwards in its
    /// property panel.
    /// </summary>
    public class NewRouterForm : Form
    {
        private TextBox txtName;
        private ComboBox cbRouterType;
        private NumericUpDown udInputs;
        private NumericUpDown udOutputs;
        private Button btnOk;
        private SystemMgrClient smc;

        private class RouterTypeItem
        {
            public string Type;
            public override string ToString() { return Type.Replace('_', ' '); }
        }

        public NewRouterForm(SystemMgrClient smc)
        {
            this.smc = smc;
            Text = "New Router";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 165);

            txtName = new TextBox { Text = "New Router", Location = new Point(100, 12), Width = 208 };
            cbRouterType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 42), Width = 208 };
            udInputs = new NumericUpDown { Minimum = 1, Maximum = 2048, Value = 1, Location = new Point(100, 72), Width = 80 };
            udOutputs = new NumericUpDown { Minimum = 1, Maximum = 2048, Value = 1, Location = new Point(100, 102), Width = 80 };
            btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 132), Enabled = false };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 132) };

            foreach (string type in smc.GetRouterTypes(smc.CurrentAccessType))
                cbRouterType.Items.Add(new RouterTypeItem { Type = type });
            cbRouterType.SelectedIndexChanged += (s, e) => updateOk();
            txtName.TextChanged += (s, e) => updateOk();

            Controls.AddRange(new Control[] {
                new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true }, txtName,
                new Label { Text = "Type:", Location = new Point(12, 45), AutoSize = true }, cbRouterType,
                new Label { Text = "Inputs:", Location = new Point(12, 75), AutoSize = true }, udInputs,
                new Label { Text = "Outputs:", Location = new Point(12, 105), AutoSize = true }, udOutputs,
                btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void updateOk()
        {
            btnOk.Enabled = cbRouterType.SelectedItem != null && txtName.Text.Trim().Length > 0;
        }

        /// <summary>
        /// The router as entered, with the lowest ID that no router of the system holds, so that
        /// the caller knows the ID the router is added under (a server does not return it).
        /// </summary>
        public RouterData GetRouterData()
        {
            RouterData data = new RouterData();
            var ids = smc.GetRouters(smc.CurrentAccessType).Select(r => r.ID).ToList();
            data.ID = Enumerable.Range(0, ids.Count + 1).First(id => !ids.Contains(id));
            data.Name = txtName.Text.Trim();
            data.RouterType = ((RouterTypeItem)cbRouterType.SelectedItem).Type;
            data.Inputs = (int)udInputs.Value;
            data.Outputs = (int)udOutputs.Value;
            return data;
        }
    }
}
