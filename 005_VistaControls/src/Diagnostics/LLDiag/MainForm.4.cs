using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Janus.Windows.UI;
using Janus.Windows.UI.StatusBar;

using Vista.SystemManager;
using Vista.Controller;
using Vista.HAL;
using Vista.IO.USB;
using Vista.HAL.Cricket;
using Vista.HAL.Spider;
using Vista.Diagnostics;

namespace Vista.Controls.Diagnostics.LLDiag
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void runScript()
        {
            // A second request while the worker is still running is ignored instead of restarting
            // it.
            if (scriptProcessor.IsBusy)
            {
                return;
            }

            tbScript.Buttons[2].Pushed = true;
            //set up starting position.
            scriptCurItem = 0;
            // Runs from the first selected script line when there is one, otherwise from the top.
            if (listScript.SelectedItems.Count > 0)
            {
                scriptCurItem = listScript.SelectedItems[0].Index;
            }
            runningElements.Clear();
            for (int i=scriptCurItem;i<listScript.Items.Count;i++)
            {
                // Items whose Tag is not a ScriptElement are skipped, so the queue holds only
                // runnable elements.
                ScriptElement elem = listScript.Items[i].Tag as ScriptElement;
                if (elem != null)
                {
                    runningElements.Add(elem);
                }
            }

            scriptProcessor.RunWorkerAsync();
        }

        private void stepInto(object sender, System.EventArgs e)
        {
            stepIntoScriptElement();
        }

        private void stepOver(object sender, System.EventArgs e)
        {
            stepOneScriptElement();
        }

        private void run(object sender, System.EventArgs e)
        {
            // Releases the script worker to continue with the remaining steps.
            processScriptEvent.Set();
        }



        private void upScript(object sender, System.EventArgs e)
        {
            popupOneScriptLevel();
        }


        private void exit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void breakPoint()
        {
        }

        private void updateStatusBar()
        {
            try
            {
                //suspend the layout
                statusBar.SuspendLayout();

                //set up default values.
                int inputSlotMin = 0;
                // Defaults cover every frame for both the input and output slots. Cricket below
                // splits them into output 0 to 7 and input 8 to 15.
                int inputSlotMax = maxFrameCount - 1;
                int outputSlotMin = 0;
                int outputSlotMax = maxFrameCount - 1;

                //which parts to set visible
                StatusBarPanels visibleFlags = StatusBarPanels.None;

                //if we have a usb, we have a spyder, cricket or controller
                if (usb is SpiderUSB || usb is CricketUSB)
                {
                    if (usb is CricketUSB)
                    {
                        outputSlotMax = 7;
                        inputSlotMin = 8;
                        inputSlotMax = 15;
                        visibleFlags|=StatusBarPanels.Cricket;
                        statusBar.Panels["InputSlotLabel"].Text = "Input Slot";
                        statusBar.Panels["OutputSlotLabel"].Text = "Output Slot";
                    }
                    else
                    {
                        statusBar.Panels["InputSlotLabel"].Text = "Frame";
                        visibleFlags|=StatusBarPanels.Spyder;
                    }
                    statusBar.Panels["InputPortLabel"].Text = "Input Port";
                }
                else if (usb is ControllerUSB)
                {
                    visibleFlags|=StatusBarPanels.Console;
                    statusBar.Panels["InputPortLabel"].Text = "Console Port";
                } 
                
                //set the min and max for the items
                udCricketInputPort.Minimum = this.udCricketOutputPort.Minimum = 0;
                udCricketInputPort.Maximum = this.udCricketOutputPort.Maximum = this.maxPortNumber;
                udCricketInputSlot.Minimum = inputSlotMin;
                udCricketInputSlot.Maximum = inputSlotMax;
                udCricketOutputSlot.Minimum = outputSlotMin;
                udCricketOutputSlot.Maximum = outputSlotMax;
                //loop through the keys and set the flags for the ones in the enum 
                List<string> keys = new List<string>(Enum.GetNames(typeof(StatusBarPanels)));
                foreach (UIStatusBarPanel panel in this.statusBar.Panels)
                {
                    string key = panel.Key;
                    if (keys.Contains(key))
                    {
                        StatusBarPanels testFlag = (StatusBarPanels)Enum.Parse(typeof(StatusBarPanels), key);
                        // Works as a flag test, so each panel key must name a single flag of
                        // StatusBarPanels.
                        bool visible = (visibleFlags & testFlag) > 0;
                        panel.Visible = visible;

                        if (panel.PanelType == StatusBarPanelType.Control && panel.Control != null)
                        {
                            panel.Control.Visible = visible;
                        }
                    }
                }

                
            }
            catch(Exception e1)
            {
                MessageBox.Show(this, "Exception updating status bar:\r\n\r\n" + e1.Message, e1.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // ResumeLayout runs even after an exception, so the status bar is never left with
                // layout suspended.
                this.statusBar.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Enables/disables menus
        /// </summary>
        /// <param name="sender">sender of the events</param>
        /// <param name="e">event args</param>
        private void menuUSB_Popup(object sender, System.EventArgs e)
        {
            //everything will reference the USB.
            if (usb == null)
            {
                return;
            }

            //update verbose with current debug level
            if (sender == menuUSB)
            {
                menuVerbose.Checked = usb.Verbose;
                this.menuHighSpeed.Checked = usb.IsHighSpeed;
            }
            else if (sender == this.menuSpyderUSB)
            {
                SpiderUSB spiderUSB = usb as SpiderUSB;
                if (spiderUSB != null)
                {
                    //sets the values in the right-click menu
                    this.menuSimulateInterrupt.Checked = spiderUSB.SimulateInterrupt;
                    this.menuContinuous.Checked = config.LoopbackContinuous;
                    
                    this.menuDCMLocked.Checked = spiderUSB.IsIFDCMLocked;
                    this.menuMasterMode.Checked = spiderUSB.MasterMode;
               
                    this.menuProcessInterrupts.Checked = spiderUSB.ProcessInterrupts;
                    this.menuDisableMainBoot.Checked = spiderUSB.DisableMainBoot;
                    
                }
            } 
            else if (sender == this.menuCricketUSB)
            {
                CricketUSB cricketUSB = usb as CricketUSB;
                if (cricketUSB != null)
                {
                    byte portC = cricketUSB.PortC;
                    // The menu item Tags hold the bit mask to test in port C, and byte.Parse
                    // requires each Tag to be a decimal number from 0 to 255.
                    menuCricketInterfaceReady.Checked  = (portC & byte.Parse(this.menuCricketInterfaceReady.Tag.ToString()))>0;
                    menuCricketInterfaceReset.Checked = (portC & byte.Parse(this.menuCricketInterfaceReset.Tag.ToString()))>0;
                }
            }
            else if (sender == this.menuControllerUSB)
            {
                ControllerUSB conUsb = usb as ControllerUSB;
                if (conUsb != null)
                {
                    this.menuConFPGADone.Checked = conUsb.FPGADone;
                }
            }
        }

        private void menuHWLoopbackMode_Popup(object sender, System.EventArgs e)
        {
            this.menuLoopbackFPGA.Checked = config.LoopbackMode == LoopbackType.LoopbackFPGA;
            this.menuLoopback8051.Checked = config.LoopbackMode == LoopbackType.Loopback8051;
            this.menuLoopbackDataIO.Checked = config.LoopbackMode == LoopbackType.LoopbackDataIO;
            this.menuLoopbackDataIO.Text = "DataIO Location " + config.LoopbackDataIOPort.ToString();
        }

        private void loopBackMode_Clicked(object sender, System.EventArgs e)
        {
            if (sender == this.menuLoopbackDataIO)
            {
                config.LoopbackMode = LoopbackType.LoopbackDataIO;
            }
            else if (sender == this.menuLoopbackFPGA)
            {
                config.LoopbackMode = LoopbackType.LoopbackFPGA;
            }
            else if (sender == this.menuLoopback8051)
            {
                config.LoopbackMode = LoopbackType.Loopback8051;
            }
        }

        private void menuContinuous_Click(object sender, System.EventArgs e)
        {
            config.LoopbackContinuous = !config.LoopbackContinuous;
        }

        private void menuDCMReset_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            usb.ResetIFDCM();
        }



        private void menuClearInPackets_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            usb.ClearInPackets();
        }

        private void menuRenumerate_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            TraceQueue.Trace("Renumerating USB", TracingLevel.Info, this);
            usb.Renumerate();
        }

        /// <summary>
        /// Performs a single array length loopback
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="portId"></param>
        /// <returns>negative is an error, positive is the number of polls</returns>
        int loopbackDataIOSingleIteration(int frameId, int portId)
        {
            DataIOPacket packet = new DataIOPacket();
            // The location is taken from config on every call, so a change made through the DataIO
            // location menu applies to the next iteration without restarting the test.
            packet.Location = (ushort)config.LoopbackDataIOPort;
            packet.WriteFlag = DataIOWriteFlag.WRITE;
            packet.NumOfWords = (ushort)246;
            //fill with random data
            byte[] data = new byte[246 * 2];
            random.NextBytes(data);
            packet.SetDataBytes(data, 0, data.Length);
            //write the packet
            bool result = usb.WritePacket(packet, frameId, portId, PacketType.TEST_PACKET, 0, 0, 0);
            if (!result)
            {
                //tx failed
                return -1;
            }

            //wait for response
            int poll = 0;
            // Five seconds is measured from when the write has succeeded, so the time spent
            // transmitting is not counted against the response wait.
            DateTime timeout = DateTime.Now.AddSeconds(5);
            // The packet object is reused for the reads, so the loop ends as soon as a GetPacket
            // call returns it with the write flag changed; each read counts as one poll.
            while (packet.WriteFlag == DataIOWriteFlag.WRITE && DateTime.Now < timeout)
            {
                poll++;
                if (!usb.GetPacket(packet, frameId, portId, PacketType.TEST_PACKET, 0, 0, 0))
                {
                    //rx failed
                    return -2;
                }
            }

            //check if we got out because of timeout
            if (packet.WriteFlag != DataIOWriteFlag.NOWRITE)
            {
                TraceQueue.Trace("Failed to clear write flag during DataIO loopback test.", TracingLevel.Error, this);
                return -2;
            }

            //verify data
            byte[] rxData = packet.GetDataBytes();
            // Compares every byte that was sent against the read-back packet; the first mismatch
            // returns -3. This assumes GetDataBytes returns at least 492 bytes.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != rxData[i])
                {
                    return -3;
                }
            }

            // Any successful call returns at least 1, because the loop always polls once before
            // the flag can change; callers treat any value above zero as success.
            return poll;
        }

        private void menuLoopbackSetDataIOLocation_Click(object sender, System.EventArgs e)
        {
            NumericEntry ne = new NumericEntry();
            ne.AllowNegativeNumbers = false;
            ne.UserNumber = config.LoopbackDataIOPort;
            ne.Hex = false;
            if (ne.ShowDialog(this) == DialogResult.OK)
            {
                config.LoopbackDataIOPort = ne.UserNumber;
            }
        }

        private void menuLoopbackSingle_Click(object sender, System.EventArgs e)
        {
            IUSBLoopback lb = usb as IUSBLoopback;
            if (lb == null)
            {
                return;
            }

            List<SlotPortCombination> SlotPorts = new List<SlotPortCombination>();
            // Same selection of slot/port pairs as the repeated test in loopbackEntry; keep the
            // two in step when changing either one.
            if (config.LoopbackType == LoopbackMode.Multiple)
            {
                foreach (SlotPortCombination spc in config.LoopbackSlotsAndPorts)
                {
                    SlotPorts.Add(spc);
                }
            } 
            else
            {
                int outputSlot = 0;
                int outputPort = 0;

                if (usb is CricketUSB)
                {
                    // On a Cricket the user chooses whether the test goes to the output or the
                    // input slot/port. Other devices use the frame and input port.
                    outputSlot = this.loopbackOutputSlot ? OutputSlotId : InputSlotId;
                    outputPort = this.loopbackOutputSlot ? OutputPortId : InputPortId;
                }
                else //use the defaults
                {
                    outputSlot = FrameId;
                    outputPort = InputPortId;
                }

                SlotPorts.Add(new SlotPortCombination() { SlotID = outputSlot, PortID = outputPort });
            }
            
        
            if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
            {
                foreach (SlotPortCombination spc in SlotPorts)
                {
                    int res = loopbackDataIOSingleIteration(spc.SlotID, spc.PortID);
                    if (res > 0)
                    {
                        TraceQueue.Trace("Loopback Successful. " + res.ToString() + " Polls.", TracingLevel.Info, this);
                    }
                    else if (res == -1)
                    {
                        TraceQueue.Trace("TX Failed", TracingLevel.Error, this);
                    }
                    else if (res == -2)
                    {
                        TraceQueue.Trace("RX Failed", TracingLevel.Error, this);
                    }
                    else if (res == -3)
                    {
                        TraceQueue.Trace("Data Verification Failed", TracingLevel.Error, this);
                    }
                    else
                    {
                        TraceQueue.Trace("Unknown response from loop test: " + res.ToString(), TracingLevel.Error, this);
                    }
                }
            }
            else if (config.LoopbackMode == LoopbackType.LoopbackFPGA || config.LoopbackMode == LoopbackType.Loopback8051)
            {
                //set up the loop back paths
                lb.LoopBackFPGA = (config.LoopbackMode == LoopbackType.LoopbackFPGA);

                foreach (SlotPortCombination spc in SlotPorts)
                {
                    string text = string.Format("Slot{0} Port {1}: ",spc.SlotID, spc.PortID);
                    // Result convention: 0 is success, -1 is TX failure, -2 is RX failure, other
                    // negatives are other failures, positive is the data error count. The slot and
                    // port are cast to byte, so values above 255 are truncated.
                    int res = lb.LoopbackTest((byte)spc.SlotID, (byte)spc.PortID, 0);
                    if (res == 0)
                    {
                        TraceQueue.Trace(text + "Loopback Successful", TracingLevel.Info, this);
                    }
                    else if (res < 0)
                    {
                        if (res == -1)
                        {
                            TraceQueue.Trace(text + "Loopback Tx Failed", TracingLevel.Error, this);
                        }
                        else if (res == -2)
                        {
                            TraceQueue.Trace(text + "Loopback Rx Failed", TracingLevel.Error, this);
                        }
                        else
                        {
                            TraceQueue.Trace(text + "Loopback Failed: " + res.ToString(), TracingLevel.Error, this);
                        }
                    }
                    else if (res > 0)
                    {
                        TraceQueue.Trace(text + "Loopback Data Errors: " + res.ToString(), TracingLevel.Error, this);
                    }
                }
            }
        }

        /// <summary>
        /// Only sets the count and wakes the loopback thread; the test runs there, not on the UI
        /// thread.
        /// </summary>
        private void menuLoopback100_Click(object sender, System.EventArgs e)
        {
            loopbackCount = 100;
            usbLoopbackEvent.Set();
        }

        private void menuLoopback1000_Click(object sender, System.EventArgs e)
        {
            loopbackCount = 1000;
            usbLoopbackEvent.Set();
        }

        /// <summary>
        /// True means OutputSlot mode. Assigning false selects InputSlot, so Multiple mode cannot
        /// be set through this property.
        /// </summary>
        bool loopbackOutputSlot
        {
            get
            {
                return config.LoopbackType == LoopbackMode.OutputSlot;
            }
            set
            {
                config.LoopbackType = value ? LoopbackMode.OutputSlot : LoopbackMode.InputSlot;
            }
        }

        /// <summary>
        /// Body of the repeated-loopback thread. It blocks on usbLoopbackEvent, runs loopbackCount
        /// rounds over every slot/port pair, logs a summary and resets the counters. Any exception
        /// ends the thread.
        /// </summary>
        private void loopbackEntry()
        {
            // lb is used without a null check for the FPGA and 8051 modes, so those modes assume
            // the current usb implements IUSBLoopback.
            IUSBLoopback lb = usb as IUSBLoopback;
            if (usb == null)
            {
                return;
            }

            byte addrVal = 0x00;
            int loopbackSuccessCount = 0;
            int loopbackTxFailedCount = 0;
            int loopbackRxFailedCount = 0;
            int dataErrorCount = 0;
            int dataIOMinCount = Int32.MaxValue;
            int dataIOMaxCount = 0;
            bool cricket = usb is CricketUSB;
            bool firstTime = true;
            try
            {
                while (true)
                {
                    // The first round always waits for a menu click. After that, continuous mode
                    // skips the wait and restarts at once with the same count.
                    if (firstTime || !config.LoopbackContinuous)
                    {
                        usbLoopbackEvent.WaitOne();
                        firstTime = false;
                    }

                    //everything needs to do this, and the DataIO is probably the slowest, since it requires the data back
                    //to verify it.
                    //Assume one slot per loopback mode, we will need to create the list of slots and ports.
                    List<SlotPortCombination> SlotPorts = new List<SlotPortCombination>();
                    // The slot/port list is rebuilt every round, so changes to the config or the
                    // up-down controls apply to the next round.
                    if (config.LoopbackType == LoopbackMode.Multiple)
                    {
                        foreach (SlotPortCombination spc in config.LoopbackSlotsAndPorts)
                        {
                            SlotPorts.Add(spc);
                        }
                    }
                    else
                    {
                        int outputSlot = 0;
                        int outputPort = 0;
                        
                        if (cricket)
                        {
                            outputSlot = this.loopbackOutputSlot ? OutputSlotId : InputSlotId;
                            outputPort = this.loopbackOutputSlot ? OutputPortId : InputPortId;
                        } 
                        else //use the defaults
                        {
                            outputSlot = FrameId;
                            outputPort = InputPortId;
                        }

                        SlotPorts.Add(new SlotPortCombination() { SlotID = outputSlot, PortID = outputPort });
                    }
                    
                    
                    if (SlotPorts != null && SlotPorts.Count > 0)
                    {
                        string startMessage = string.Format("Starting {0} iterations to {1} slots/ports", this.loopbackCount, SlotPorts.Count);
                        TraceQueue.Trace(startMessage, TracingLevel.Info, this);

                        //We need to set up the LB only 1 time.  it will be the same for every SlotPort 
                        if (config.LoopbackMode == LoopbackType.Loopback8051 || config.LoopbackMode == LoopbackType.LoopbackFPGA)
                        {
                            lb.LoopBackFPGA = (config.LoopbackMode == LoopbackType.LoopbackFPGA);
                        }

                        DateTime startTime = DateTime.Now;
                        for (int i = 0; i < loopbackCount; i++)
                        {
                            foreach (SlotPortCombination spc in SlotPorts)
                            {
                                //dataIO loopback is the only loopback that has a Packet Response
                                if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
                                {
                                    int res = loopbackDataIOSingleIteration(spc.SlotID, spc.PortID);
                                    if (res > 0)
                                    {
                                        //initially we just want to print a message for the Min and the Max.
                                        loopbackSuccessCount++;
                                        if (res < dataIOMinCount)
                                        {
                                            dataIOMinCount = res;
                                        }
                                        if (res > dataIOMaxCount)
                                        {
                                            dataIOMaxCount = res;
                                        }
                                    }
                                    else if (res == -1)
                                    {
                                        loopbackTxFailedCount++;
                                    }
                                    else if (res == -2)
                                    {
                                        loopbackRxFailedCount++;
                                    }
                                    else if (res == -3)
                                    {
                                        dataErrorCount++;
                                    }
                                    else
                                    {
                                        TraceQueue.Trace("Unknown response from loop test: " + res.ToString(), TracingLevel.Error, this);
                                    }
                                }
                                else
                                {
                                    // addrVal is a byte and wraps from 255 back to 0. It keeps
                                    // counting across pairs and rounds and is never reset.
                                    int res = lb.LoopbackTest((byte)spc.SlotID, (byte)spc.PortID, addrVal++);
                                    if (res == 0)
                                    {
                                        loopbackSuccessCount++;
                                    }
                                    else if (res == -1)
                                    {
                                        loopbackTxFailedCount++;
                                    }
                                    else if (res == -2)
                                    {
                                        loopbackRxFailedCount++;
                                    }
                                    else if (res > 0)
                                    {
                                        // For these modes a positive result is the number of bad
                                        // data items, so it adds to the error total instead of
                                        // counting as one failure.
                                        dataErrorCount += res;
                                    }
                                }
                            }
                        }

                        string summary = string.Format("Completed {0} iterations ({1} slots/ports in {2})", this.loopbackCount, SlotPorts.Count, DateTime.Now.Subtract(startTime));
                        TraceQueue.Trace(summary, TracingLevel.Info, this);

                        if (loopbackSuccessCount > 0)
                        {
                            TraceQueue.Trace(loopbackSuccessCount + " Succeeded", TracingLevel.Message, this);
                        }

                        if (loopbackTxFailedCount > 0)
                        {
                            TraceQueue.Trace(loopbackTxFailedCount + " Transmit Failures", TracingLevel.Error, this);
                        }

                        if (loopbackRxFailedCount > 0)
                        {
                            TraceQueue.Trace(loopbackRxFailedCount + " Receive Failures", TracingLevel.Error, this);
                        }

                        if (dataErrorCount > 0)
                        {
                            TraceQueue.Trace(dataErrorCount + " Data Errors", TracingLevel.Error, this);
                        }
                                    
                        if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
                        {
                            // When no iteration succeeded, the minimum still shows Int32.MaxValue
                            // and the maximum shows 0.
                            TraceQueue.Trace(string.Format("Min Polls: {0} Max Polls: {1}", dataIOMinCount, dataIOMaxCount), TracingLevel.Info, this);
                        }
                        
                        //reset our counters
                        loopbackTxFailedCount = 0;
                        loopbackRxFailedCount = 0;
                        dataErrorCount = 0;
                        loopbackSuccessCount = 0;
                        dataIOMinCount = Int32.MaxValue;
                        dataIOMaxCount = 0;
                    }
                }
            }
            catch
            {
                TraceQueue.Trace("Exiting Loopback Thread",TracingLevel.Info,this);
            }
        }

        internal Packet readRegMapFromUSB(RegMap rm, int frame, int port)
        {
            Packet packet = new Packet();
            rm.UpdatePacketFromRegMap(ref packet);
            packet.FrameID = (byte)frame;
            packet.PortID = (byte)port;
            packet.Write = false;
            long size = 512;

            if (usb != null)
            {
                object lockObj = null;
                bool ts = false;
                try
                {
                    // Holds the usb lock across both the write and the read so no other thread can
                    // slip a transfer in between and take this reply.
                    System.Threading.Monitor.Enter(lockObj = usb.Lock, ref ts);
                    // Endpoint 2 sends the request and endpoint 3 receives the reply into the same
                    // raw buffer. size starts at 512 and is passed by ref, so the send may change
                    // it before the read uses it.
                    bool resultTx = usb.EndPointXferData((byte)2, ref packet.Raw, ref size);
                    if (!resultTx)
                    {
                        TraceQueue.Trace("Tx Failed", TracingLevel.Error, this);
                        return null;
                    }

                    bool resultRx = usb.EndPointXferData((byte)3, ref packet.Raw, ref size);
                    if (!resultRx)
                    {
                        TraceQueue.Trace("Rx Failed", TracingLevel.Error, this);
                        return null;
                    }
                }
                finally
                {
                    if (ts)
                    {
                        // Exit runs only if Enter actually took the lock, so an exception during
                        // Enter does not cause an unmatched Exit.
                        System.Threading.Monitor.Exit(lockObj);
                    }
                }

                // The register map is refreshed only after both transfers succeed; failures return
                // null before this point.
                rm.UpdateFromPacket(ref packet);
            }
            // With no usb the packet built from the map is returned unsent, not null.
            return packet;
        }

        internal void writeRegMapToUSB(RegMap rm, int frame, int port)
        {
            Packet packet = new Packet();
            rm.UpdatePacketFromRegMap(ref packet);
            packet.FrameID = (byte)frame;
            packet.PortID = (byte)port;
            packet.Write = true;
            long size = 512;

            if (usb != null)
            {
                // Unlike the read, this single write does not take usb.Lock.
                bool resultTx = usb.EndPointXferData((byte)2, ref packet.Raw, ref size);
                if (!resultTx)
                {
                    TraceQueue.Trace("Tx Failed", TracingLevel.Error, this);
                    return;
                }
            }

            //update header with the new info
            rm.UpdateFromPacket(ref packet);
        }

        /// <summary>
        /// This function sets up the usb response time for the sync interrupt transactions,
        /// i.e., the rx from the host point of view.
        /// </summary>
        /// <param name="timeout">the value of the timeout</param>
        private void setUSBResponseTimeout(int timeout)
        {
            //store timeout in the registry.
            config.USBTimeout = timeout;
            TraceQueue.Trace("Setting USB Timeout to " + timeout, TracingLevel.Info, this);

            //update default timeouts
            usb.EndPointSetTimeOut((byte)2, (ulong)timeout);
            usb.EndPointSetTimeOut((byte)3, (ulong)timeout);

            TraceQueue.Trace("Timeout Value Read EP1: " + usb.EndPointGetTimeOut((byte)1), TracingLevel.Info, this);
            TraceQueue.Trace("Timeout Value Read EP2: " + usb.EndPointGetTimeOut((byte)2), TracingLevel.Info, this);
            TraceQueue.Trace("Timeout Value Read EP3: " + usb.EndPointGetTimeOut((byte)3), TracingLevel.Info, this);
        }

        private void setResponseTimeout(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                MessageBox.Show("Must have a USB Connection to Set the Timeout");
                return;
            }

            NumericEntry entry = new NumericEntry();
            entry.Text = "TimeOut Value";
            // The dialog starts from the current reply-endpoint timeout, cast from the ulong the
            // endpoint returns to an int.
            entry.UserNumber = (int)usb.EndPointGetTimeOut((byte)3);
            entry.Hex = false;
            if (entry.ShowDialog() == DialogResult.OK)
            {
                setUSBResponseTimeout(entry.UserNumber);
            }
        }

        private void menuMasterMode_Click(object sender, System.EventArgs e)
        {
            SpiderUSB sp = usb as SpiderUSB;
            if (sp == null)
            {
                return;
            }

            // Reads the check mark before the click toggles it, so the new mode is its opposite.
            // The check mark is refreshed from the device the next time the menu pops up.
            sp.MasterMode = !menuMasterMode.Checked;
        }

        private void menuHighSpeed_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            // Same pattern as master mode: the device state is inverted, and the check mark
            // follows on the next popup.
            usb.IsHighSpeed = !menuHighSpeed.Checked;
        }

        private void usbConnected_Click(object sender, System.EventArgs e)
        {
            this.IsUSBConnected = usb == null ? null : (bool?)usb.IsConnected;
        }

        private void menuResetUSB_Click(object sender, System.EventArgs e)
        {
            //reset the entire usb interface.
            if (usb == null)
            {
                this.IsUSBConnected = null;
                return;
            }

            usb.Shutdown();
            // Shutdown and Startup run in this order to reset the interface; the connected flag is
            // read only afterwards.
            usb.Startup();

            this.IsUSBConnected = usb.IsConnected;
        }

        private void menuSimulateInterrupt_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }
            this.menuSimulateInterrupt.Checked = !this.menuSimulateInterrupt.Checked;
            usbc.SimulateInterrupt = this.menuSimulateInterrupt.Checked;
        }

        private void menuProcessInterrupts_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }
            this.menuProcessInterrupts.Checked = !menuProcessInterrupts.Checked;
            if (this.menuProcessInterrupts.Checked)
            {
                usbc.StartInterruptMonitor();
            }
            else
            {
                usbc.ShutdownInterruptMonitor();
            }
        }

        private void menuDisableMainBoot_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }

            this.menuDisableMainBoot.Checked = !this.menuDisableMainBoot.Checked;
            if (this.menuDisableMainBoot.Checked)
            {
                usbc.DisableMainBoot = true;
            }
            else
            {
                usbc.DisableMainBoot = false;
            }
        }

        private void menuQuery(object sender, System.EventArgs e)
        {
            SpiderUSB sp = usb as SpiderUSB;
            if (sp == null)
            {
                return;
            }

            MenuItem mi = (MenuItem)sender;

            if (mi.Text == "All")
            {
                sp.PrintIdentFromModulesFound();
            }
            else
            {
                // Module menu items other than All must have a number as their text, or Convert
                // throws.
                int module = Convert.ToInt32(mi.Text);
                sp.PrintIdentFromModules(module);
            }
        }

        private void menuInitIdentAndStatus(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }

            //only works with Spider
            SpiderUSB sp = usb as SpiderUSB;
            if (sp != null)
            {
                sp.InitializeAllPacketHeaders();
            }
        }

        private void menuVerbose_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            //toggle usb
            usb.Verbose = !menuVerbose.Checked;
            //wait for the menu to pop up and then update the CheckMark.
        }

        private void menuViewCopy_Click(object sender, System.EventArgs e)
        {
            ListView listView = this.getSelectedView(sender);
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }

            DataObject dataObject = new DataObject();
            
            // The tab-separated text is for plain paste; the comma version below is added in the
            // CSV clipboard format.
            string text = this.buildCSVString(listView, '\t');
            if (!string.IsNullOrEmpty(text))
            {
                dataObject.SetText(text);
            }

            string csvText = this.buildCSVString(listView, ',');
            if (!string.IsNullOrEmpty(csvText))
            {
                byte[] rawBytes = UTF8Encoding.UTF8.GetBytes(csvText);
                using (MemoryStream csvStream = new MemoryStream(rawBytes))
                {
                    dataObject.SetData(DataFormats.CommaSeparatedValue, csvStream);
                    // The clipboard is set only when the CSV text is not empty, so the tab text
                    // alone is never copied. Passing true keeps the data on the clipboard after
                    // the application exits.
                    Clipboard.SetDataObject(dataObject, true);
                }
            }            
        }

        private string buildCSVString(ListView listView, char fieldSeparator)
        {
            //build a CSV here
            StringBuilder sb = new StringBuilder();

            if (listView == null)
            {
                return string.Empty;
            }
            // Every header is followed by a separator, so the header row ends with a trailing one.
            // Rows are written without a trailing separator.
            foreach (ColumnHeader h in listView.Columns)
            {
                sb.Append(h.Text);
                sb.Append(fieldSeparator);
            }
            // Copies every item in the view, not just the selected ones; a selection is only
            // needed to enable the copy.
            foreach (ListViewItem item in listView.Items)
            {
                sb.AppendLine();
                sb.Append(item.Text);
                int count = item.SubItems.Count;
                // Starts at 1 because sub-item 0 is the item text, which was already appended.
                for (int i = 1; i < count; i++)
                {
                    sb.Append(fieldSeparator);
                    sb.Append(item.SubItems[i].Text);
                }
            }

            return sb.ToString();
        }

        private void menuViewHeader_Click(object sender, System.EventArgs e)
        {
            ListView listView = this.getSelectedView(sender);
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }

            //update the element first
            ListViewItem item = listView.SelectedItems[0];
            if (item == null || item.Tag == null)
            {
                return;
            }

            ViewElement element = (ViewElement)item.Tag;

            DataElement de = config.GetDataElement(element);
            RegMap rm = config.GetRegMap(element);
            if (de == null || rm == null)
            {
                //remove the invalid element
                item.Remove();
                return;
            }

            //cache our current value
            ushort lastValue = de.LastValue;

            //update the element to follow the frame, port
            if (viewFrameFollow)
            {
                element.FrameID = getScriptFrame(element.Type);
            }
            if (viewPortFollow)
            {
                element.Port = getScriptPort(element.Type);
            }

            if (usb != null)
            {
                Packet pkt = readRegMapFromUSB(rm, getViewFrameId(element), element.Port);
                if (pkt == null)
                {
                    TraceQueue.Trace("Packet Read Failed", TracingLevel.Error, this);
                }
                else
                {
                    HeaderViewer headerView = new HeaderViewer();
                    headerView.SetValues(getViewFrameId(element), element.Port, pkt.Value1, pkt.Key0, pkt.Key1, rm.PktType, pkt);
                    headerView.ShowDialog(this);
                }
            }

            //update the item from the config now that we've updated the register
            item.SubItems[0].Text = element.Type.ToString();
            item.SubItems[1].Text = rm.Name;
            item.SubItems[2].Text = element.FrameID.ToString();
            item.SubItems[3].Text = element.Port.ToString();
            item.SubItems[4].Text = de.Name;
            item.SubItems[5].Text = de.ValueString(!config.DisplayValuesInHex);

            //compare to see if the value changed
            if (de.LastValue != lastValue)
            {
                // Cyan marks a value that changed with this read; white resets the highlight.
                item.BackColor = Color.Cyan;
            }
            else
            {
                item.BackColor = Color.White;
            }
        }

        private void menuBurnProm_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    BurnProm bp = new BurnProm();
                    if (bp.ShowDialog(this) == DialogResult.OK)
                    {
                        // The channel is built even when usb is null; the burn runs on the UI
                        // thread and blocks it until it finishes.
                        ControllerChannel channel = new ControllerChannel(usb);
                        DataIOMessage message = new DataIOMessage(DataIOAction.ProgramProm, channel, ofd.FileName, bp.Page);
                        DataIOProcessor.WritePromNoThreading(message);
                    }
                }
            }
        }

        private void menuVerifyProm_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    BurnProm bp = new BurnProm();
                    if (bp.ShowDialog(this) == DialogResult.OK)
                    {
                        ControllerChannel channel = new ControllerChannel(usb);
                        DataIOMessage message = new DataIOMessage(DataIOAction.VerifyProm, channel, ofd.FileName, bp.Page);
                        // Verify uses the same processor call as burn, with only the action
                        // changed to VerifyProm.
                        DataIOProcessor.WritePromNoThreading(message);
                    }
                }
            }
        }

        private void menuConsoleIPTester_Click(object sender, System.EventArgs e)
        {
            ConsoleIPDiag consoleIPDiag = new ConsoleIPDiag();
            consoleIPDiag.Startup();
            consoleIPDiag.Show();
        }

    }
}
