using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vista.Controller;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.HAL.Spider;
using Vista.IO;
using Vista.IO.USB;

namespace Vista.Controls.Diagnostics.LLDiag
{
    public partial class MainForm : Form
    {
        private void menuChannel0PacketEditor_Click(object sender, EventArgs e)
        {
            // The RAM viewer works only with a ControllerUSB; any other interface gets a message
            // instead.
            if (usb is ControllerUSB)
            {
                RamViewer ram = new RamViewer();
                ram.Startup(usb as ControllerUSB);
                ram.Show();
            }
            else
                MessageBox.Show(this, "Requires ControllerUSB", "Unable to display", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void menuBurn8051Proms_Click(object sender, EventArgs e)
        {
            // The burn dialog opens only for a ControllerUSB; any other interface does nothing
            // here.
            if (usb is ControllerUSB)
            {
                Burn8051Prom burnDlg = new Burn8051Prom();
                burnDlg.Startup(usb as ControllerUSB);
                burnDlg.ShowDialog(this);
            }
        }

        private void menuBurnSpyderProm_Click(object sender, EventArgs e)
        {
            if (usb is SpiderUSB)
            {
                BurnSpyderProm burnDlg = new BurnSpyderProm();
                burnDlg.Startup(usb as SpiderUSB);
                burnDlg.ShowDialog(this);
            }
        }

        private void scriptProcessor_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Elements run in list order with a 1 ms pause between each, and pending transactions
            // are flushed only after the last one.
            for (int i = 0; i < runningElements.Count; i++)
            {
                this.runScriptElement(runningElements[i]);
                System.Threading.Thread.Sleep(1);
            }
            this.flushPendingTransactions();
        }

        private void scriptProcessor_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Releases the script run toolbar button so it no longer shows as pushed once the
            // worker is done.
            tbScript.Buttons[2].Pushed = false;
            Console.Beep();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The alert viewer exists only if it was opened, so Shutdown is called only when it is
            // not null.
            if (alertViewer != null)
                alertViewer.Shutdown();
        }

        private void updateViewIntervalTimer()
        {
            // Both the timer tick and UI events can reach this method; Created is checked so no
            // Invoke is tried before the handle exists.
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new MethodInvoker(updateViewIntervalTimer));
                return;
            }

            int newInterval;
            // Text that does not parse leaves the old interval in force, but Enabled and the panel
            // colour are still refreshed.
            if (int.TryParse(txtViewInterval.Text, out newInterval))
                viewIntervalTimer.Interval = newInterval;

            viewIntervalTimer.Enabled = btnIntervalEnabled.Checked;
            pnlViewUpdate.BackColor = (btnIntervalEnabled.Checked ? Color.Green : Color.Gray);
        }

        private void viewIntervalTimer_Tick(object sender, EventArgs e)
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new EventHandler(viewIntervalTimer_Tick), sender, e);
                return;
            }
            // Flipping between green and orange on each tick shows the poll is running;
            // updateViewIntervalTimer sets it back to green or gray.
            pnlViewUpdate.BackColor = (pnlViewUpdate.BackColor == Color.Green ? Color.Orange : Color.Green);
            foreach (ListViewItem item in listViewAutoElements.Items)
            {
                updateViewItem(item);
            }
        }

        private void btnIntervalEnabled_CheckedChanged(object sender, EventArgs e)
        {
            updateViewIntervalTimer();
        }

        private void txtViewInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                // Escape puts back the interval now in force before reapplying it, dropping the
                // edit.
                if (e.KeyCode == Keys.Escape)
                    txtViewInterval.Text = viewIntervalTimer.Interval.ToString();

                updateViewIntervalTimer();
                txtViewInterval.SelectAll();
                txtViewInterval.Focus();
            }
        }

        private void txtViewInterval_Leave(object sender, EventArgs e)
        {
            updateViewIntervalTimer();
        }

        private void menuPortC_Popup(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
                return;

            // With no device attached, every bit reads as clear so all items show unchecked.
            byte pc = usb == null? (byte)0: usb.PortC;

            byte val;
            foreach (MenuItem it in item.MenuItems)
            {
                // Each item's Tag holds a single-bit mask as text; any item whose Tag is not a
                // byte is left unchanged.
                if (byte.TryParse(it.Tag.ToString(), out val))
                    it.Checked = (val & pc) > 0;
            }
        }

        private void portCMenuItem_Clicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null || item.Tag == null)
                return;

            byte val;
            if (byte.TryParse(item.Tag.ToString(), out val))
            {
                // Menu items are not auto-checked on click, so Checked still holds the state shown
                // when the menu opened: unchecked means the bit was clear and is now set, checked
                // means it is now cleared.
                bool wasClicked = !item.Checked;
                if (wasClicked)
                    usb.PortC = (byte)(usb.PortC | val);
                else
                    usb.PortC = (byte)(usb.PortC & (~val));
            }
        }

        private void populatePortListForMenuItem(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ModuleType? moduleType = null;
                EventHandler handler = null;
                if (sender == cmScriptInputPort)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.InputBoard;
                }
                else if (sender == cmScriptOutputPort)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.OutputBoard;
                }
                else if (sender == cmViewPort)
                {
                    handler = assignPortToSelectedViewElements;
                }

                // The submenu is rebuilt on every popup, so changes to the port limit show up the
                // next time it opens.
                mi.MenuItems.Clear();
                // Ports are numbered 0 through maxPortNumber inclusive, so maxPortNumber + 1 items
                // are built.
                int limit = this.maxPortNumber + 1;
                for (int i = 0; i < limit; i++)
                {
                    MenuItem it = new MenuItem();
                    it.Text = i.ToString();
                    // Tag holds the module type the shared addModuleToScript handler needs; for
                    // the view port menu it stays null.
                    it.Tag = moduleType;
                    if (handler != null)
                        it.Click += handler;

                    mi.MenuItems.Add(it);
                }
            }
        }

        private void populateFrameListForMenuItem(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                EventHandler handler = null;
                ModuleType? moduleType = null;
                if (sender == cmScriptInputFrame)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.InputInterface;
                }
                else if (sender == cmScriptOutputFrame)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.OutputInterface;
                }
                else if (sender == cmViewFrame)
                {
                    handler = assignFrameToSelectedViewElements;
                }

                mi.MenuItems.Clear();
                // Frames are numbered 0 through maxFrameCount - 1, unlike ports, where the limit
                // is inclusive.
                int limit = this.maxFrameCount;
                for (int i = 0; i < limit; i++)
                {
                    MenuItem it = new MenuItem();
                    it.Text = i.ToString();
                    it.Tag = moduleType;
                    if (handler != null)
                        it.Click += handler;

                    mi.MenuItems.Add(it);
                }
            }
        }

        private void DataElementForm_SaveClicked(DataElementEventArgs e)
        {
            DataElement element = e.Element;
            if (e.Operation == CreateEditMode.CreateNew)
            {
                if (regMap != null)
                {
                    // A new element only gets an ID and a list entry when a register map is
                    // loaded, yet the config is still saved in every case.
                    int deviceId = config.GetNextID(regMap.DataElements);

                    regMap.DataElements.Add(deviceId, element);
                    addDataElementItem(element);
                }
            }
            else if (e.Operation == CreateEditMode.EditExisting)
            {
                refreshDataElement(element);
            }

            config.Save(Path.Combine(appPath, "LLDiagConfig.xml"));
        }

        /// <summary>
        /// Unlike the single-element save, this path does not write the config file.
        /// </summary>
        private void DataElementArrayForm_SaveClicked(DataElement[] newElements)
        {
            if (newElements == null || newElements.Length == 0 || regMap == null)
                return;

            foreach (DataElement element in newElements)
            {
                // A fresh ID is fetched for each element after the one before it was added, so
                // every element in the batch gets a different ID.
                int deviceId = config.GetNextID(regMap.DataElements);

                regMap.DataElements.Add(deviceId, element);
                addDataElementItem(element);
            }
        }

        private void menuCricketFlashProgrammer_Click(object sender, EventArgs e)
        {
            CricketFlashProgramForm flashProg = new CricketFlashProgramForm(usb as CricketUSB);
            flashProg.Show(this);
        }

        private void menuCricketQueryModules_Click(object sender, EventArgs e)
        {
            CricketUSB cricket = usb as CricketUSB;
            // Querying the modules runs on a pool thread so the UI stays responsive while each
            // module answers.
            if (cricket != null)
                System.Threading.ThreadPool.QueueUserWorkItem((state) => { cricket.PrintIdentFromModules(); });
        }

        private void menuCricketQueryModules_Popup(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;

            mi.MenuItems.Clear();

            int limit = this.maxFrameCount;
            for (int i = 0; i < limit; i++)
            {
                // Copy the loop variable so each lambda captures its own slot; the C# 4 compiler
                // shares one variable across all iterations of a for loop.
                int slot = i;
                mi.MenuItems.Add(new MenuItem("Slot " + slot, new EventHandler((sender2, e2) => { CricketUSB cricket = usb as CricketUSB; if (cricket != null) cricket.PrintIdentFromModules(slot); })));
            }
        }

        private void menuCricketRestartInterface_Click(object sender, EventArgs e)
        {
            CricketUSB cricket = usb as CricketUSB;
            // Restarting means a full Shutdown followed by Startup on the same interface object.
            if (cricket != null)
            {
                ((USBInterface)cricket).Shutdown();
                ((USBInterface)cricket).Startup();
            }
        }

        private void menuLoopback_Popup(object sender, EventArgs e)
        {
            // The single-slot loopback modes apply only to a Cricket interface; Multiple stays
            // enabled for every device.
            bool isCricket = usb is CricketUSB;
            this.menuLoopbackInputSlot.Enabled = isCricket;
            this.menuLoopbackOutputSlot.Enabled = isCricket;

            menuLoopbackInputSlot.Checked = config.LoopbackType == LoopbackMode.InputSlot;
            menuLoopbackOutputSlot.Checked = config.LoopbackType == LoopbackMode.OutputSlot;
            menuLoopbackMultiple.Checked = config.LoopbackType == LoopbackMode.Multiple;
            menuContinuous.Checked = config.LoopbackContinuous;
        }

        private void menuLoopbackInputBoard_Click(object sender, EventArgs e)
        {
            config.LoopbackType = LoopbackMode.InputSlot;
        }

        private void menuLoopbackOutputBoard_Click(object sender, EventArgs e)
        {
            config.LoopbackType = LoopbackMode.OutputSlot;
        }

        private void menuLoopbackMultiple_Click(object sender, EventArgs e)
        {
            SlotPortSelectionDialog dlg = new SlotPortSelectionDialog();
            dlg.Items = config.LoopbackSlotsAndPorts;
            // Mode and slot list change only on OK; Cancel leaves the earlier loopback setup as it
            // was.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                config.LoopbackType = LoopbackMode.Multiple;
                config.LoopbackSlotsAndPorts = dlg.Items;
            }
        }

        private void menuAdjustElementOffset_Click(object sender, EventArgs e)
        {
            NumericEntry entry = new NumericEntry();
            entry.Text = "Enter offset value";
            entry.AllowNegativeNumbers = true;
            entry.Hex = false;
            if (entry.ShowDialog(this) == DialogResult.OK)
            {
                // The delta is signed and is added to each selected element's offset, so a
                // negative entry moves offsets down.
                int offsetDelta = entry.UserNumber;
                foreach (ListViewItem lvItem in listDataElements.SelectedItems)
                {
                    DataElement element = (DataElement)lvItem.Tag;
                    element.Offset += offsetDelta;
                }

                // Offsets are changed in place on the elements, then the list is redrawn once
                // after the whole batch.
                updateDataElements();
            }
        }

        private void menuCricketFlashVersionFile_Click(object sender, EventArgs e)
        {
            CricketFlashVersionForm flashProg = new CricketFlashVersionForm(usb as CricketUSB);
            flashProg.Show(this);
        }

        private void menuView_Popup(object sender, EventArgs e)
        {
            menuViewPortFollow.Checked = config.ViewFollowsPort;
            menuFramePortFollow.Checked = config.ViewFollowsFrame;
            menuViewHex.Checked = config.DisplayValuesInHex;
            menuViewDecimal.Checked = !config.DisplayValuesInHex;
        }

        private void menuViewPortFollow_Click(object sender, EventArgs e)
        {
            this.config.ViewFollowsPort = !this.config.ViewFollowsPort;
        }

        private void menuFramePortFollow_Click(object sender, EventArgs e)
        {
            this.config.ViewFollowsFrame = !this.config.ViewFollowsFrame;
        }

        private void menuCricketFlashReader_Click(object sender, EventArgs e)
        {
            CricketFlashSaveForm flashRead = new CricketFlashSaveForm(usb as CricketUSB);
            flashRead.Show(this);
        }

        private void menuCricketSafetyFlash_Popup(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;

            mi.MenuItems.Clear();

            foreach (int slot in CricketUSB.ValidSlots)
            {
                bool isLocked;
                // Only slots that report flash get an item; IsFlashLocked returns false for slots
                // without flash.
                bool hasFlash = (usb as CricketUSB).IsFlashLocked(slot, out isLocked);
                if (hasFlash)
                {
                    // The slot number travels in Tag, so the shared handler can read it back from
                    // the clicked item.
                    MenuItem item = new MenuItem() { Text = "Slot " + slot, Tag = slot, Checked = isLocked };
                    item.Click += new EventHandler((sender2, e2) =>
                    {
                        MenuItem sMI = (MenuItem)sender2;
                        int sSlot = (int)sMI.Tag;
                        // Checked was taken from IsFlashLocked when the menu opened, so a checked
                        // slot is unlocked and an unchecked slot is locked.
                        bool ssLocked = sMI.Checked;

                        if (ssLocked)
                            (usb as CricketUSB).UnlockFlash(sSlot);
                        else
                            (usb as CricketUSB).LockFlash(sSlot);
                    });

                    mi.MenuItems.Add(item);
                }
            }
        }

        private void menuViewInterruptData_Click(object sender, EventArgs e)
        {
            InterruptDataViewer dataViewer = new InterruptDataViewer(this.usb);
            dataViewer.Show(this);
        }
    }
}
