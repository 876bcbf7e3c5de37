using System;
using System.Threading;

using Vista.Diagnostics;

namespace FenvoRix
{
    /// <summary>
    /// Base of every video input: holds the input configuration (ic) and runs auto-sync, which
    /// measures the signal on the configured connector, picks the best fitting format of the
    /// format list and applies its timing. Hardware inputs override the measuring and writing
    /// hooks; the base stands for an input without hardware, which measures a fixed SXGA (DVI and
    /// analog) or 1080i (SDI) signal and writes nothing.
    /// </summary>
    public class InputBase
    {
        /// <summary>
        /// How often the poll thread asks the hardware whether the input timing changed.
        /// </summary>
        private const int TimingPollInterval = 1000;

        protected Vista.SystemManager.SystemMgr sys;
        protected int id;
        protected InputConfig ic = new InputConfig();
        protected VideoFormatSortedList formatList;

        /// <summary>
        /// Inputs whose hardware reports timing changes itself clear this so Startup does not
        /// start the poll thread.
        /// </summary>
        protected bool startAutoSyncPollingThreadOnStartup = true;

        private Thread timingPollThread;
        private volatile bool polling;
        private readonly object autoSyncLock = new object();

        /// <summary>
        /// The format list may be null here and set before Startup.
        /// </summary>
        public InputBase(Vista.SystemManager.SystemMgr sys, int id, VideoFormatSortedList formatList)
        {
            this.sys = sys;
            this.id = id;
            this.formatList = formatList;
        }

        /// <summary>
        /// Raised when an input configuration has been written to the input.
        /// </summary>
        public event EventHandler InputConfigLoaded;

        /// <summary>
        /// Raised when an auto-sync found a signal and applied its format.
        /// </summary>
        public event EventHandler AutoSyncComplete;

        /// <summary>
        /// The configuration the input runs with; ApplyInputConfig copies into it.
        /// </summary>
        public InputConfig InputConfig
        {
            get { return ic; }
        }

        /// <summary>
        /// Starts the thread that re-syncs the input when its timing changes (for inputs that
        /// allow polling). Calling it again restarts the thread.
        /// </summary>
        public virtual void Startup()
        {
            stopPolling();
            if (!startAutoSyncPollingThreadOnStartup)
                return;

            polling = true;
            timingPollThread = new Thread(new ThreadStart(timingPollEntry));
            timingPollThread.IsBackground = true;
            timingPollThread.Name = "Input " + id + " Timing Poll Thread";
            timingPollThread.Start();
        }

        public virtual void Shutdown()
        {
            stopPolling();
        }

        private void stopPolling()
        {
            polling = false;
            if (timingPollThread != null)
            {
                if (timingPollThread != Thread.CurrentThread && !timingPollThread.Join(TimingPollInterval * 2))
                    timingPollThread.Abort();
                timingPollThread = null;
            }
        }

        /// <summary>
        /// Measures the input now and applies the format found.
        /// </summary>
        public virtual void AutoSync()
        {
            autoSync(true);
        }

        /// <summary>
        /// Copies the configuration into the input's own and writes it to the input.
        /// </summary>
        public virtual void ApplyInputConfig(InputConfig config)
        {
            if (config == null)
                return;

            ic.CopyFrom(config);
            ic.ID = config.ID;
            writeInputConfig();
        }

        /// <summary>
        /// Measures the signal and applies the timing of the best fitting format, keeping the
        /// rest of the configuration (connector, keying, colour...). A user-initiated sync that
        /// finds no signal on the configured connector tries the input's other connectors in
        /// turn (see getNextInputConnector) before giving up.
        /// </summary>
        protected virtual void autoSync(bool userInitiated)
        {
            lock (autoSyncLock)
            {
                if (userInitiated)
                    forceInputTimingChanged();

                InputConnector first = ic.Connector;
                InputMeasurementResults results = getConfigFromMeasurements();
                if (userInitiated)
                {
                    InputConnector next = getNextInputConnector(first);
                    while ((results == null || !results.ConnectionDetected) && next != first)
                    {
                        ic.Connector = next;
                        writeInputConfig();
                        results = getConfigFromMeasurements();
                        if (results != null && results.ConnectionDetected)
                            break;
                        next = getNextInputConnector(next);
                    }
                    if (results == null || !results.ConnectionDetected)
                    {
                        ic.Connector = first;
                        writeInputConfig();
                    }
                }

                if (results == null)
                {
                    TraceQueue.Trace("AutoSync on input " + id + " could not measure the input.", TracingLevel.Warning, this);
                    return;
                }
                if (!results.ConnectionDetected || results.BestMatch == null)
                {
                    TraceQueue.Trace("AutoSync on input " + id + " found no signal on " + ic.Connector + ".", TracingLevel.Information, this);
                    return;
                }

                InputConfig match = results.BestMatch;
                bool resolutionChanged = match.HActive != ic.HActive || match.VActive != ic.VActive;

                InputConfig synced = new InputConfig();
                synced.CopyFrom(ic);
                synced.ID = ic.ID;
                synced.Name = match.Name;
                synced.HActive = match.HActive;
                synced.VActive = match.VActive;
                synced.HTotal = match.HTotal;
                synced.VTotal = match.VTotal;
                synced.HHoldOff = match.HHoldOff;
                synced.VHoldOff = match.VHoldOff;
                synced.Interlaced = match.Interlaced;
                synced.VerticalFreq = match.VerticalFreq;

                TraceQueue.Trace("AutoSync on input " + id + " found " + match.Name + ".", TracingLevel.Information, this);

                if (resolutionChanged)
                    clearFrameBuffers();
                ApplyInputConfig(synced);
            }

            EventHandler handler = AutoSyncComplete;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the poll thread may check the input for timing changes.
        /// </summary>
        protected virtual bool canPollForAutoSyncTimingChange()
        {
            return ic != null && formatList != null;
        }

        /// <summary>
        /// Measures the signal on the configured connector and looks the timing up in the format
        /// list. Null when the input could not be measured or there is no format list.
        /// </summary>
        protected virtual InputMeasurementResults getConfigFromMeasurements()
        {
            if (formatList == null || ic == null)
                return null;

            InputMeasurementResults results = new InputMeasurementResults();
            results.ConnectionDetected = true;

            switch (ic.Connector)
            {
                case InputConnector.DVI:
                    {
                        int hActive, vActive;
                        if (!getMeasurementsDVI(out hActive, out vActive))
                            return null;
                        if (hActive == 0 || vActive == 0)
                            results.ConnectionDetected = false;
                        else
                            results.BestMatch = formatList.GetBestMatchDVI(hActive, vActive);
                    }
                    break;

                case InputConnector.HD15:
                    {
                        int hFreq, vActive, vTotal;
                        bool interlaced;
                        if (!getMeasurementsAnalog(out hFreq, out vActive, out vTotal, out interlaced))
                            return null;
                        if (hFreq == 0 || vTotal == 0)
                            results.ConnectionDetected = false;
                        else
                            results.BestMatch = formatList.GetBestMatchAnalog(hFreq, vTotal, vActive, interlaced);
                    }
                    break;

                case InputConnector.SDI:
                    {
                        int code;
                        if (!getMeasurementsSDI(out code))
                            return null;
                        if (code < 0)
                            results.ConnectionDetected = false;
                        else
                            results.BestMatch = formatList.GetBestMatchSDI(code);
                    }
                    break;

                default:
                    // Composite and S-Video give no timing to measure.
                    return null;
            }
            return results;
        }

        /// <summary>
        /// Analog timing: horizontal frequency in Hz, active and total lines. Without hardware
        /// an SXGA signal (1280x1024 at 60 Hz).
        /// </summary>
        protected virtual bool getMeasurementsAnalog(out int hfreq, out int vactive, out int vtotal, out bool interlaced)
        {
            hfreq = 63960;
            vtotal = 1066;
            vactive = 1024;
            interlaced = false;
            return true;
        }

        /// <summary>
        /// Digital active size. Without hardware 1280x1024.
        /// </summary>
        protected virtual bool getMeasurementsDVI(out int hActive, out int vActive)
        {
            hActive = 1280;
            vActive = 1024;
            return true;
        }

        /// <summary>
        /// SDI standard code, -1 for none. Without hardware 1080i (code 10).
        /// </summary>
        protected virtual bool getMeasurementsSDI(out int code)
        {
            code = 10;
            return true;
        }

        /// <summary>
        /// The connector a user-initiated auto-sync tries after currentConnector; the base has
        /// only the configured connector.
        /// </summary>
        protected virtual InputConnector getNextInputConnector(InputConnector currentConnector)
        {
            return currentConnector;
        }

        /// <summary>
        /// Writes ic to the input; the base has nothing to write to.
        /// </summary>
        protected virtual void writeInputConfig()
        {
        }

        /// <summary>
        /// Writes the detail and noise reduction settings of ic.
        /// </summary>
        protected virtual void writeDetailNR()
        {
            writeInputConfig();
        }

        /// <summary>
        /// Writes the level (brightness, contrast...) settings of ic.
        /// </summary>
        protected virtual void writeLevels()
        {
            writeInputConfig();
        }

        /// <summary>
        /// Asks the input to measure its timing again.
        /// </summary>
        protected virtual void forceInputTimingChanged()
        {
        }

        /// <summary>
        /// Whether the input reports a change of its timing since the last check.
        /// </summary>
        protected virtual bool checkForInputTimingChanged()
        {
            return false;
        }

        /// <summary>
        /// Blanks what the input has stored, so no picture of the old size shows.
        /// </summary>
        protected virtual void clearFrameBuffers()
        {
        }

        /// <summary>
        /// Measures the analog raster and sets the active area and hold-offs of ic; only inputs
        /// with an HD15 measurement circuit do anything.
        /// </summary>
        public virtual void PerformHD15RasterAdjustment()
        {
        }

        /// <summary>
        /// Whether the input sees a signal on its configured connector, as measured; an input
        /// without hardware measures a fixed signal and so always sees one.
        /// </summary>
        public virtual bool InputConnectionDetected
        {
            get
            {
                InputMeasurementResults results = getConfigFromMeasurements();
                return results != null && results.ConnectionDetected;
            }
        }

        /// <summary>
        /// Asserts hot plug on the input's connector, so the source connected to it reads the
        /// EDID again and restarts its signal; an input without hardware has no connector to
        /// signal on.
        /// </summary>
        public virtual void AssertHotPlug()
        {
        }

        /// <summary>
        /// Resets the input: it is made to measure its timing again and its configuration is
        /// written to it anew.
        /// </summary>
        public virtual void ResetInput()
        {
            forceInputTimingChanged();
            writeInputConfig();
        }

        public virtual void SetHdcpMode(HDCPMode mode)
        {
        }

        public virtual void SetHdcpConnectedDeviceList(HdcpConnectedDeviceInfo connectedDevices)
        {
        }

        /// <summary>
        /// False: an input without HDCP hardware takes no key.
        /// </summary>
        public virtual bool ProgramHDCPKey(byte[] preEncryptedKey)
        {
            return false;
        }

        protected void OnInputConfigLoaded(EventArgs e)
        {
            EventHandler handler = InputConfigLoaded;
            if (handler != null)
                handler(this, e);
        }

        private void timingPollEntry()
        {
            while (polling)
            {
                Thread.Sleep(TimingPollInterval);
                if (!polling)
                    break;

                try
                {
                    if (canPollForAutoSyncTimingChange() && checkForInputTimingChanged())
                        autoSync(false);
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception polling input " + id + " for timing changes: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }
    }
}
