/*
 * Shows the latest interrupt packet from a USB interface as a list of byte offsets and hex values.
 * The interrupt handler copies each packet into a shared field. A background thread waits on an
 * event with a one-second timeout. It repaints the list on the GUI thread when the Update Now
 * button signals it, or at a timeout while auto-refresh is checked. Closing the form clears the
 * running flag and signals the event, so the thread stops. Interfaces other than CricketUSB get a
 * message, and the form closes once it loads, without starting a thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Vista.HAL;
using Vista.IO.USB;

namespace Vista.Controls.Diagnostics.LLDiag
{
    public class InterruptDataViewer : Form
    {
        #region // Class Data Members

        private readonly IUSBInterface  usb;
        /// <summary>
        /// Set by the Update Now button and by FormClosing; being auto-reset, each Set releases one
        /// wait and then clears itself.
        /// </summary>
        private AutoResetEvent          refreshEvent;
        /// <summary>
        /// Written by the interrupt handler and read during repaint; each packet gets a new array
        /// rather than being written into the old one.
        /// </summary>
        private byte[]                  lastBytes;
        /// <summary>
        /// Cleared by FormClosing; the worker checks it after every wait and exits when it is
        /// false.
        /// </summary>
        private bool                    running;

        private System.ComponentModel.IContainer                components;
        private System.Windows.Forms.Button                     btnUpdate;
        private System.Windows.Forms.ListView                   lvData;
        private System.Windows.Forms.ColumnHeader               offsetColumn;
        private System.Windows.Forms.ColumnHeader               valueColumn;
        private System.Windows.Forms.Label                      label1;
        private System.Windows.Forms.CheckBox                   chkAutoRefresh;
        private System.Windows.Forms.StatusStrip                statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel       lblLastUpdate;

        #endregion // Class Data Members


        #region // Constructor(s) / Destructor(s)

        public InterruptDataViewer(IUSBInterface usb)
        {
            this.refreshEvent = new AutoResetEvent(false);
            InitializeComponent();

            this.running = true;
            // Setting the event after clearing the flag wakes the worker at once, instead of after
            // up to one second, so it returns before invoking onto a closing form.
            this.FormClosing    +=  delegate(object e, FormClosingEventArgs args) 
                                    {   running = false; refreshEvent.Set();    };

            this.usb        =   usb;
            // Only CricketUSB is subscribed to; for any other interface the form closes once
            // loaded, and the constructor returns before the refresh thread starts.
            if (usb is HAL.Cricket.CricketUSB)
            {
                ((HAL.Cricket.CricketUSB)usb).Interrupt += this.InterruptDataViewer_Interrupt;
            }
            else
            {
                MessageBox.Show(this, "Interrupt viewer is only valid for use with Cricket USB", 
                                "Unable to view", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The close is deferred to Load because the constructor runs before the form is
                // shown.
                this.Load   +=  delegate(object s, EventArgs args) { this.Close(); };
                return;
            }

            Thread  thread  =   new Thread(this.refreshBackgroundWorker);
            thread.Name         =   "Interrupt refresh thread";
            // A background thread does not keep the process alive if the form is never closed
            // normally.
            thread.IsBackground =   true;
            thread.Start();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion  // Constructor(s) / Destructor(s)



        #region // Designer Layout

        private void InitializeComponent()
        {
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lvData = new System.Windows.Forms.ListView();
            this.offsetColumn = new System.Windows.Forms.ColumnHeader();
            this.valueColumn = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAutoRefresh = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblLastUpdate = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(200, 38);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "Update Now";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lvData
            // 
            this.lvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.offsetColumn,
            this.valueColumn});
            this.lvData.FullRowSelect = true;
            this.lvData.GridLines = true;
            this.lvData.Location = new System.Drawing.Point(0, 67);
            this.lvData.Name = "lvData";
            this.lvData.Size = new System.Drawing.Size(292, 174);
            this.lvData.TabIndex = 1;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = System.Windows.Forms.View.Details;
            // 
            // offsetColumn
            // 
            this.offsetColumn.Text = "Byte Offset";
            this.offsetColumn.Width = 75;
            // 
            // valueColumn
            // 
            this.valueColumn.Text = "Value";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Packet Data";
            // 
            // chkAutoRefresh
            // 
            this.chkAutoRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoRefresh.AutoSize = true;
            this.chkAutoRefresh.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoRefresh.Location = new System.Drawing.Point(120, 12);
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.Size = new System.Drawing.Size(155, 17);
            this.chkAutoRefresh.TabIndex = 3;
            this.chkAutoRefresh.Text = "Auto Refresh each Second";
            this.chkAutoRefresh.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblLastUpdate});
            this.statusStrip1.Location = new System.Drawing.Point(0, 244);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(287, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblLastUpdate
            // 
            this.lblLastUpdate.Name = "lblLastUpdate";
            this.lblLastUpdate.Size = new System.Drawing.Size(101, 17);
            this.lblLastUpdate.Text = "Last Update: Never";
            // 
            // InterruptDataViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 266);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.chkAutoRefresh);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvData);
            this.Controls.Add(this.btnUpdate);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InterruptDataViewer";
            this.Text = "Interrupt Data";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Designer Layout



        #region // Event Handlers

        // For Cricket USB devices
        private void InterruptDataViewer_Interrupt(object sender, InterruptEventArgs e)
        {
            // Copies exactly e.Length bytes into a new array, so the stored packet has its own
            // buffer separate from e.Data.
            byte[]  bytes   =   new byte[e.Length];
            Array.Copy(e.Data, bytes, e.Length);

            // A single reference assignment; the repaint sees either the previous packet or this
            // one, never a partial copy.
            this.lastBytes  =   bytes;
        }


        private void refreshBackgroundWorker()
        {
            try
            {
            while (running)
            {
                // True when the button or FormClosing signalled; false after the one-second
                // timeout.
                bool    signaled    =   this.refreshEvent.WaitOne(1000);
                if (!running)
                    return;

                if (this.usb != null)
                {
                    // On a timeout, refresh only if auto-refresh is checked; the checkbox is read
                    // through Invoke because it belongs to the GUI thread.
                    if (!signaled)
                    {
                        bool    autoRefresh =   false;

                        // All our GUI stuff MUST be executed on the GUI thread
                        // or Bad Things(TM) will happen
                        this.Invoke(new ThreadStart(() => autoRefresh = this.chkAutoRefresh.Checked));
                        if (!autoRefresh)
                            continue;
                    }

                    ThreadStart     threadStart     =   () =>
                                                        {
                                                            // Reads the field once, so the whole redraw uses one
                                                            // packet even if an interrupt replaces lastBytes
                                                            // during the loop.
                                                            byte[]  data    =   this.lastBytes;

                                                            // BeginUpdate and EndUpdate suppress repainting
                                                            // while every row is rebuilt.
                                                            lvData.BeginUpdate();
                                                            lvData.Items.Clear();
                                                            // Before the first interrupt, data is null: the list
                                                            // is cleared and left empty, but the timestamp still
                                                            // updates.
                                                            if (data != null  &&  data.Length > 0)
                                                            {
                                                                for (int i = 0; i < data.Length; i++)
                                                                {
                                                                    ListViewItem    item    =   new ListViewItem(i.ToString());
                                                                    // Two-digit uppercase hex, e.g. 10 becomes "0A" and
                                                                    // 255 becomes "FF".
                                                                    item.SubItems.Add(data[i].ToString("X2"));
                                                                    lvData.Items.Add(item);
                                                                }
                                                            }
                                                            lvData.EndUpdate();
                                                            lblLastUpdate.Text  =   string.Format("Last Update: {0}", DateTime.Now.ToLongTimeString());
                                                        };

                    // All our GUI stuff MUST be executed on the GUI thread
                    // or Bad Things(TM) will happen
                    this.Invoke(threadStart);
                }
            }
            }
            catch (ObjectDisposedException)
            {
                // The form closed while an invoke was pending.
            }
            catch (InvalidOperationException)
            {
                // The form's handle was destroyed while an invoke was pending.
            }
        }


        /// <summary>
        /// Wakes the worker for an immediate refresh, whether or not auto-refresh is checked.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            this.refreshEvent.Set();
        }

        #endregion // Event Handlers
    }
}
