using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vista.Extensions;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Net;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// A UserControl that implements the property panel UI for a <see cref="FunctionKeyObject"/>.
    /// </summary>
    public partial class FunctionKeyPanel : PropertyPanelBase
    {
        #region Control Event Handlers

        private void edit_Begin(object sender, EventArgs e)
        {           
            Editing = true;          
        }

        private void edit_Complete(object sender, EventArgs e)
        {
            OnEditComplete(sender);
        }

        private void edit_Complete(object sender, PositionChangedEventArgs e)
        {
            OnEditComplete(sender);
        }

        private void OnEditComplete(object sender)
        {
            Editing = false;
            setFromControls();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseAndAddImage(file =>
            {
                if (file.IsNotNullOrEmpty())
                {
                    txtStillImage.Text = Path.GetFileName(file);
                    // The edit is committed only when a file was chosen; the text box holds the
                    // file name without its folder.
                    edit_Complete(sender, e);
                }
            });
        }

        private void btnDeviceSelectAll_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckDevices?.CheckAllItems();
        }

        private void btnDeviceSelectNone_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckDevices?.UncheckAllItems();
        }

        private void btnLayerSelectAll_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckAbsolute?.CheckAllItems();
        }

        private void btnLayerSelectNone_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lstCheckAbsolute?.UncheckAllItems();
        }

        private void edit_keydown(object sender, KeyEventArgs e)
        {
            var c = sender as ZenrolioRadTextBox;
            if (c == null) return;

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (e.KeyCode == Keys.Return)
                {
                    edit_Complete(sender, EventArgs.Empty);
                }
                else
                {
                    // Escape discards the typed text by reloading the controls from the object,
                    // with no commit.
                    pushToControls();
                }
                // After Return or Escape the text box keeps focus with its text selected, so
                // typing goes on in the same field.
                c.SelectAll();
                c.Focus();
            }
        }

        private void check_changed(object sender, EventArgs e)
        {
            var c = sender as ZenrolioRadRadioButton;
            // Only the radio button that becomes checked commits, so the matching uncheck does not
            // save a second time.
            if (c != null && c.Checked) edit_Complete(sender, e);
        }
       
        #endregion 
        #region Methods

        public void OnLostFocus()
        {
            // An edit that is still open is committed when the panel loses focus, so a pending
            // change is kept.
            if (Editing) edit_Complete(this, EventArgs.Empty);
        } 
        #endregion

        #region Router Function Key

        protected void pushSalvoPanel(RouterSalvoKey key)
        {
            var clearControls = true;
            try
            {
                // BeginUpdate here is always paired with EndUpdate in the finally block, so every
                // early return and every exception still ends the update and the list keeps
                // redrawing.
                lvConnections.BeginUpdate();
                drawingData = smc.GetDrawingData(smc.CurrentAccessType);
                if (drawingData == null) return;

                var salvo = key.Salvo;
                if (salvo == null)
                {
                    cbSalvoRouter.CurrentRouterID = -1;
                    return;
                }

                var router = drawingData.Routers?.FirstOrDefault(r => r.Id == salvo.RouterID);
                if (router == null) return;

                // Only past this point are rows rebuilt; any earlier return leaves clearControls
                // true, so the finally block empties the list rather than leaving the previous
                // key's rows.
                clearControls = false;
                cbSalvoRouter.CurrentRouterID = salvo.RouterID;

                var index = 0;

                // Only outputs present in router.Patch get a row. Rows are numbered one-based for
                // display, so output 0 shows as "Output 1".
                for (var output = 0; output < router.Outputs; output++)
                {
                    if (router.Patch.ContainsKey(output))
                    {
                        ListViewDataItem item;
                        if(index < lvConnections.Items.Count)
                        {
                            item = lvConnections.Items[index];
                        }
                        else
                        {
                            item = new ListViewDataItem();
                            item[1] = string.Empty;
                            lvConnections.Items.Add(item);
                        }

                        index++;
                        item[0] = $"Output {output + 1}";
                        // The zero-based output number is kept in Tag because the caption is
                        // display text only; setRouterSalvoFromControls reads Tag back when it
                        // rebuilds the salvo.
                        item.Tag = output;

                        var input = salvo.GetInput(output);
                        // A negative input from the salvo means no input is set and shows as an
                        // empty cell; otherwise it is shown one-based, so input 4 displays as "5".
                        item[1] = input < 0 ? string.Empty : $"{input + 1}";
                    }
                }

                // Removing items is slow, so reuse the existing items above and only trim the surplus
                if (index > 0)
                {
                    while (index < lvConnections.Items.Count) lvConnections.Items.RemoveAt(lvConnections.Items.Count - 1);
                }
                else clearControls = true;
            }
            catch (Exception x)
            {
                TraceQueue.Warn(this, $"Exception initializing list view: {x.Message}");
            }                   
            finally
            {
                // clearControls is true when no drawing data, salvo or router was found, when the
                // router had no patched outputs, or when an exception was thrown before the router
                // was found.
                if (clearControls) 
                {
                    lvConnections.Items.Clear();
                }
                lvConnections.EndUpdate();
            }
        }

        protected void setRouterSalvoFromControls(RouterSalvoKey key)
        {
            if (smc == null || key == null) return;

            var salvo = key.Salvo;
            salvo.Name = txtName.Text;
            salvo.RouterID = cbSalvoRouter.CurrentRouterID;
            // The salvo is rebuilt from the visible rows, so any mapping without a row is dropped.
            salvo.Salvos.Clear();
            foreach (var item in lvConnections.Items)
            {
                // Empty cells, text that is not a number, and 0 are all skipped, so 0 means no
                // input. A cell showing "5" is stored as input 4.
                if (int.TryParse(item[1]?.ToString(), out var dest) && dest > 0) salvo.AddSalvo((int)item.Tag, dest - 1);
            }
        }

        #region Controls

        private void lvConnections_ItemMouseUp(object sender, ListViewItemMouseEventArgs e)
        {
            if (lvConnections.IsEditing)
            {
                // An open cell editor is ended first so its value is in the item before a pending
                // edit is committed.
                lvConnections.EndEdit();
            }
            if (Editing) edit_Complete(sender, EventArgs.Empty);

            if (lvConnections.SelectedItems.Count == 1)
            {
                // Column 1 is the input column; starting the edit there lets a single click edit
                // the input number directly.
                lvConnections.CurrentColumn = lvConnections.Columns[1];
                lvConnections.BeginEdit();
                edit_Begin(this, EventArgs.Empty);
            } 
        }

        private void lvConnections_ItemEditing(object sender, ListViewItemEditingEventArgs e)
        {
            // Column 0 holds the generated output caption, so edits to it are cancelled.
            e.Cancel = e.ListViewElement.CurrentColumn == lvConnections.Columns[0];
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var key = (Keys)((int)msg.WParam & 0xFFFF);
     
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void lvConnections_Resize(object sender, EventArgs e)
        {
            // Column 1 is fixed at 80 pixels, and column 0 gets the remaining width less a 20
            // pixel margin. The width is only set when that result is positive.
            lvConnections.Columns[1].Width = 80;
            var w = lvConnections.ClientRectangle.Width - 80 - 20;
            if (w > 0) lvConnections.Columns[0].Width = w;
        }

        private void lvConnections_Leave(object sender, EventArgs e)
        {
            edit_Complete(sender, e);
        }

        private void LvConnections_EditorRequired(object sender, ListViewItemEditorRequiredEventArgs e)
        {
            if (e.ListViewElement.CurrentColumn == e.ListViewElement.Columns[1]) e.Editor = new ListViewSpinEditor();
        }

        private void LvConnections_EditorInitialized(object sender, ListViewItemEditorInitializedEventArgs e)
        {
            if (e.Editor is ListViewSpinEditor spin)
            {
                // The spin editor allows 0, which setRouterSalvoFromControls treats as no input.
                spin.MinValue = 0;
                spin.MaxValue = GlobalSettings.User.MaxSalvos; 
            }
        }

        private void lnkClearSalvos_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clearing every input cell and then committing leaves the salvo with no mappings
            // while the output rows stay listed.
            foreach (var item in lvConnections.Items) item[1] = string.Empty;
            setFromControls();
        }

        private void cbSalvoRouter_PropertyInfoClicked(object sender, InfoBase info)
        {
            OnPropertyInfoClicked(info);
        }

        private void lstCheckAbsolute_CheckedChanged(object sender, ListViewItemEventArgs e)
        {
            edit_Complete(sender, e);
        }

        private void lstCheckDevices_CheckedChanged(object sender, ListViewItemEventArgs e)
        {
            edit_Complete(sender, e);
        }

        private class DeviceCheckboxItem
        {
            public int DeviceID { get; set; }
            public string DeviceName { get; set; }

            public override string ToString()
            {
                return string.IsNullOrEmpty(DeviceName) ?
                    $"Device {DeviceID + 1}" :
                    $"Device {DeviceID + 1}: {DeviceName}";
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        private class AbsoluteLayerCheckboxItem
        {
            public int LayerID { get; set; }

            public override string ToString()
            {
                return "Layer " + (LayerID + 1);
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        #endregion

        #endregion
    }
}
