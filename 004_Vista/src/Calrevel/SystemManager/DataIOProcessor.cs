/*
 * Moves images, PROM images, EDID blocks, lookup tables and calibration data between the host and
 * frame-buffer channels by splitting them into DataIOPacket transfers, each written and then
 * polled until the device reports completion. Queued work enters through AddMessage, which starts
 * a single background thread on first use; msgEntry drains the synchronized queue and dispatches
 * each DataIOMessage to writeImage, writeProm, readImage or verifyProm. The NoThreading and other
 * public static methods run the same routines on the caller's thread instead. All state is static
 * and shared: the settings object supplies delays and poll limits, progressString and
 * percentComplete report the current operation, and one StillServerManager connection is reused by
 * the still-server paths. Image writes try the still server first when allowed and fall back to
 * direct packet writes.
 */
using System;
using System.Collections;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.IO.USB;
using Vista.SystemManager.Cricket.LE;
using Vista.Timers;

using Vista.Drawing.Drawing2D;
using Transforms = Vista.Drawing.Drawing2D.Transforms;


namespace Vista.SystemManager
{
    /// <summary>
    /// Every member except the finalizer is static, so an instance matters only because collecting
    /// it runs Shutdown for the whole process.
    /// </summary>
    public class DataIOProcessor
    {
        #region private data members

        /// <summary>
        /// Failure counts are compared with '&gt;' against this value, so image reads and writes
        /// stop on the sixth failed packet, not the fifth.
        /// </summary>
        private const int            ERROR_LIMIT   = 5;
        /// <summary>
        /// Raised by the worker before each Dequeue and cleared after each drain; IsIdle and
        /// Shutdown read it without locking, and the NoThreading entry points never set it.
        /// </summary>
        private static bool          processing    = false;
               /// <summary>
               /// One still-server connection shared by writeStillServerImage and WriteBlendImage;
               /// whichever needs it first connects it, and it is left open for later calls.
               /// </summary>
               static StillServerManager stillManager = new StillServerManager();

        /// <summary>
        /// Queue.Synchronized makes each Enqueue, Dequeue and Count call thread-safe on its own;
        /// the Count-then-Dequeue sequence in msgEntry is not atomic, but msgEntry is the only
        /// place that dequeues.
        /// </summary>
        private static System.Collections.Queue msgQueue  = Queue.Synchronized(new Queue());
        /// <summary>
        /// Created on the first AddMessage and set back to null by Shutdown, so an AddMessage after
        /// Shutdown starts a fresh thread.
        /// </summary>
        private static Thread                   msgThread = null;
        /// <summary>
        /// An AutoResetEvent releases one wait per signal and several Set calls while it is already
        /// signaled count as one; because the worker drains the whole queue after each wake-up,
        /// that is enough to process everything queued.
        /// </summary>
        private static AutoResetEvent           msgEvent  = new AutoResetEvent(false);

        /// <summary>
        /// Status text and percentage exposed through ProgressString and PercentComplete; the
        /// long-running operations overwrite them as they go and finish by writing "Ready" and 101.
        /// </summary>
        private static string progressString = string.Empty;
        /// <summary>
        /// Held as a byte, so computed percentages are cast and lose their fractions; 101, one past
        /// a full 100, is written together with "Ready" when an operation ends.
        /// </summary>
        private static byte   percentComplete = 0;

        /// <summary>
        /// Delays, poll counts, image-server address and write-behaviour switches read by the
        /// transfers below; LoadSettingsFile fills this same object rather than assigning a new
        /// one.
        /// </summary>
        private static DataIOSettings settings = new DataIOSettings();
        /// <summary>
        /// Remembers the path last passed to LoadSettingsFile so SaveSettingsFile writes back to
        /// the same place.
        /// </summary>
        private static string settingFileName = string.Empty;
        #endregion

        #region public properties

        /// <summary>
        /// Idle means nothing is queued and the worker is not in the middle of a drain; operations
        /// started through the NoThreading methods are not reflected.
        /// </summary>
        public static bool IsIdle { get { return msgQueue.Count == 0 && processing == false;} }
        /// <summary>
        /// True only while the shared StillServerManager reports a connection; reading this never
        /// connects it.
        /// </summary>
        public static bool StillServerConnected { get { return (null != stillManager && stillManager.Connected); } }

        /// <summary>
        /// Indicates thread is still operating
        /// </summary>
        public static bool Running { get; private set; }
        public static string SettingFileName { get { return settingFileName; } }

        /// <summary>
        /// Returns the shared settings object itself, so changes made through it affect every later
        /// transfer.
        /// </summary>
        public static DataIOSettings Settings { get { return settings; } }
        #endregion

        #region constructors

        static DataIOProcessor()
        {
        }

        /// <summary>
        /// The name is stored before LoadFromFile runs, so SaveSettingsFile targets this path even
        /// when loading does not complete.
        /// </summary>
        public static void LoadSettingsFile(string fileName)
        {
            settingFileName = fileName;
            settings.LoadFromFile(settingFileName);
        }

        /// <summary>
        /// Writes the shared settings back to the path recorded by the last LoadSettingsFile call.
        /// </summary>
        public static void SaveSettingsFile()
        {
            settings.SaveToFile(settingFileName);
        }

        /// <summary>
        /// Runs only when an instance of this class is collected, yet it stops the process-wide
        /// worker, because Shutdown acts on static state.
        /// </summary>
        ~DataIOProcessor()
        {
            Shutdown();
        }

        #endregion

        #region private methods

        ///<summary>
        /// Thread entry for queued DataIO messages
        ///</summary>
        private static void msgEntry()
        {
            // Runs until Shutdown clears Running; each wake-up drains every queued message before
            // the thread waits again.
            while (Running)
            {
                //  Sleep until signaled with a new event
                msgEvent.WaitOne();
                // Shutdown clears Running and then sets the event, so this check lets the thread
                // leave right after that wake-up instead of starting on the queue.
                if (!Running) return;

                // bust out of this large catch block so we dont exit the thread on errors
                try
                {
                    // The try sits outside the drain loop, so an exception from one message
                    // abandons the rest of this drain; messages still queued wait for the next Set
                    // from AddMessage.
                    while (msgQueue.Count > 0)
                    {
                        // Checked before each message so Shutdown can stop the drain between
                        // messages; a message already being handled runs to completion.
                        if (!Running) return;

                        //  Message Loop
                        processing = true;

                        DataIOMessage m = (DataIOMessage)msgQueue.Dequeue();
                        // AddMessage enqueues whatever it is given, so a null message is dequeued
                        // here and skipped.
                        if (m != null)
                        {
                            // A message whose action matches none of these four branches is
                            // dequeued and dropped without a trace.
                            if (m.Action == DataIOAction.WriteImage)
                            {
                                writeImage(m);
                            }
                            else if (m.Action == DataIOAction.WriteProm)
                            {
                                writeProm(m);
                            }
                            else if (m.Action == DataIOAction.ReadImage)
                            {
                                readImage(m);
                            }
                            else if (m.Action == DataIOAction.VerifyProm)
                            {
                                // verifyProm rewrites the action and reuses writeProm, which skips
                                // the erase step when verifying.
                                verifyProm(m);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only the exception message is logged; the processing flag is cleared and the
                    // thread returns to WaitOne.
                    TraceQueue.Trace("Exception in DataIO Thread:" + e.Message, TracingLevel.Error);
                }
                // reset the processing flag
                processing = false;
            }
        }

        private static void writeImage(SpiderUSB usb, int frameID, int portID, int page, Rectangle destination,
                                       bool supportsAlpha, string fileName, Rectangle source)
        {
        }

        private static void writeImageRow(SpiderUSB usb, int frameID, int portID, int page, Point startPos, ArrayList pixels,
                                          bool supportsAlpha, ref int errorCount, ref int pollCount)
        {
            int     pixelSize = (pixels.Count * 2);
            int     packetCount = (pixelSize / DataIOPacket.MAXDATASIZE);
            if ((pixelSize % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetCount++;
            }

            int     writePixelsPerPacket = 123;

            ArrayList packetPixels = new ArrayList();

            int currentPixel = 0;
            for (int i = 0; i < packetCount; i++)
            {
                packetPixels.Clear();
                for (int j = 0; j < writePixelsPerPacket; j++)
                {
                    if (pixels.Count > j)
                    {
                        packetPixels.Add(pixels[j + currentPixel]);
                    }
                    else
                    {
                        packetPixels.Add(Color.Black);
                    }

                    writeImagePacket(usb, frameID, portID, page, startPos,
                                     packetPixels, supportsAlpha, ref errorCount, ref pollCount);
                }
            }
        }

        /// <summary>
        /// Forces a pixel list to exactly 123 entries, packs it into one ImageIO write packet at
        /// startPos on the given page, and sends it through WriteDataIOPacket with the test write
        /// delays; failures and extra polls are added to the caller's counters through the ref
        /// parameters.
        /// </summary>
        private static void writeImagePacket(SpiderUSB usb, int frameID, int portID, int page, Point startPos, ArrayList pixels,
                                     bool supportsAlpha, ref int errorCount, ref int pollCount)
        {
            if (pixels.Count != 123)
            {
                if (pixels.Count > 123)
                {
                    // Longer lists lose everything past index 123 and shorter ones are padded with
                    // black, changing the caller's ArrayList in place.
                    pixels.RemoveRange(123, pixels.Count - 123);
                }
                else if (pixels.Count < 123)
                {
                    while (pixels.Count < 123)
                    {
                        pixels.Add(Color.Black);
                    }
                }
            }

            int index = 0;

            DataIOPacket pkt = new DataIOPacket();
            pkt.Type = PacketType.ImageIO;
            pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
            // Row and column are taken straight from startPos and truncated to 16 bits by the
            // casts.
            pkt.RowAddr = (ushort)startPos.Y;
            pkt.StartColAddr = (ushort)startPos.X;

            foreach (Color c in pixels)
            {
                // With alpha each pixel becomes two 16-bit words, blue | green << 8 and then red |
                // alpha << 8; ARGB(255, 10, 20, 30) gives 0x141E then 0xFF0A.
                if (supportsAlpha)
                {
                    pkt.SetData(index++, (ushort)(c.B | ((uint)c.G << 8)));
                    pkt.SetData(index++, (ushort)(c.R | ((uint)c.A << 8)));
                }
                else
                {
                    // build a 10/10/10 from 8/8/8 by multiplying by 4 to move the decimal point
                    // then add an empty alpha channel of 3 bits to pack into a 4 byte 10/10/102bit word
                    uint Word32 = ((uint)(c.B) << (2)) | (((uint)c.G << 2) << 10) | (((uint)c.R << 2) << 20);
                    // Sets the top two bits of the word; white (255, 255, 255) packs to
                    // 0xFFCFF3FC, sent as 0xF3FC and then 0xFFCF.
                    Word32 |= (3u << 30);

                    pkt.SetData(index++, (ushort)(Word32 & 0xffff));
                    pkt.SetData(index++, (ushort)((Word32 >> 16) & 0xffff));
                }
            }

            pkt.Location = (ushort)page;
            // index counts 16-bit words at two per pixel, so a full 123-pixel packet carries 246
            // words.
            pkt.NumOfWords = (ushort)index;

            // polls is -1 on failure, otherwise the number of non-complete replies seen before
            // completion; see WriteDataIOPacket.
            int polls = WriteDataIOPacket(usb, frameID, portID, pkt.Type, pkt, settings.WriteImageDelayBeforePollTest, settings.WriteImageDelayBetweenPollsTest, settings.WriteImagePollCountTest);
            if (polls < 0)
            {
                TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                errorCount++;
            }
            else if (polls > 0)
            {
                TraceQueue.Trace("Poll Count: " + polls);
                pollCount += polls;
            }
        }

        /// <summary>
        /// Accepts an object and forwards it to the DataIOMessage overload, logging any exception
        /// instead of letting it escape; an argument of another type becomes null through the cast
        /// and fails inside that overload, where the catch logs it.
        /// </summary>
        private static void writeImage(object obj)
        {
            try
            {
                writeImage(obj as DataIOMessage);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in writeImage: " + e.Message, TracingLevel.Error);
            }
        }

        /// <summary>
        /// Loads an image through the external still server: the server displays the file, and the
        /// channel captures the displayed frame into msg.Page. The result tells writeImage whether
        /// it still has to write the image itself; after a false result, progress text may still
        /// show an intermediate step.
        /// </summary>
        private static bool writeStillServerImage(DataIOMessage msg, IDataIOChannel channel)
        {
            IDataIOStillCaptureChannel stillChannel = channel as IDataIOStillCaptureChannel;
            // A missing precondition returns false without a trace, so the caller goes straight to
            // direct packet writes.
            if (settings.ImageServerAvailable == false || channel == null || stillChannel == null || msg.AllowStillServerUse == false)
            {
                return false;
            }

            // The connection is made here on first need and then reused; a failed Startup is
            // traced and ends this attempt.
            if (stillManager.Running == false || stillManager.Connected == false)
            {
                progressString = "Connecting to Still Server";
                percentComplete = 1;
                // CONNECT TO THE STILL SERVER
                if (stillManager.Startup(settings.ImageServerAddress, settings.ImageServerPort) == false)
                {
                    TraceQueue.Trace("Unable to initialize connection to still server.", TracingLevel.Warning);
                    return false;
                }
            }

            int connectorWidth;
            int connectorHeight;
            // The connector size reported here bounds the capture size in the normal modes and the
            // stripe size in the striping modes.
            if (stillChannel.CaptureSourceIsPresent(out connectorWidth, out connectorHeight) == false)
            {
                TraceQueue.Trace("Still server video connection not detected.  Unable to use capture server channel.",
                                 TracingLevel.Warning);
                return false;
            }

            int imageWidth, imageHeight;
            bool supportsAlpha;
            // supportsAlpha from this call is later passed to getNewSize as its aspect-ratio flag.
            channel.GetMaxImageSize(msg.Page, out imageWidth, out imageHeight, out supportsAlpha);

            // GET THE IMAGE CAPTURE MODE TO USE
            StillImageCaptureMethod mode = stillChannel.GetImageServerCaptureMethod(msg.Page);

            // Normal modes have the server show the whole image at once; the striping modes below
            // split it into pages that are shown and captured one after another.
            if (mode == StillImageCaptureMethod.NormalWithAlpha || mode == StillImageCaptureMethod.NormalNoAlpha)
            {
                Size captureSize;

                // CALCULATE THE SIZE TO HAVE THE STILL SERVER RESIZE TO
                if (imageWidth > connectorWidth || imageHeight > connectorHeight)
                {
                    // FindConstrainedSize gets the channel maximum and the connector size, and its
                    // result replaces the target only when the maximum exceeds the connector in
                    // either dimension.
                    captureSize = SizeUtils.FindConstrainedSize(new Size(imageWidth, imageHeight), new Size(connectorWidth, connectorHeight));
                    imageWidth = captureSize.Width;
                    imageHeight = captureSize.Height;
                }

                // CALCULATE THE SIZE TO RESIZE THE IMAGE TO
                int originalWidth, originalHeight;
                // Only the dimensions are needed, so the image is opened and disposed immediately,
                // closing the file before it is passed to SetMulti.
                using (Image original = Image.FromFile(msg.FileName))
                {
                    originalWidth = original.Width;
                    originalHeight = original.Height;
                }
                // Example with the aspect flag true: a 2000x1000 file and a 1000x1000 target give
                // 1000x500; see getNewSize.
                Size resizeSize = getNewSize(originalWidth, originalHeight, imageWidth, imageHeight, supportsAlpha);

                // SET THE SIZE FOR THE STILL SERVER CAPTURE
                stillChannel.SetImageCaptureSize(resizeSize.Width, resizeSize.Height);

                // The frame buffer is prepared for capture of this page before the server is told
                // to show the image.
                stillChannel.SetFrameBufferForFrameCapture(new StillImageCaptureInfo(msg.Page));

                progressString = "Loading " + Path.GetFileName(msg.FileName);
                percentComplete = 25;

                // SET THE STILL SERVER TO THE PROPER MODE FOR FRAME CAPTURING
                if (stillManager.SetMulti(StillServerDisplayMode.NormalRGB, resizeSize.Width, resizeSize.Height, msg.FileName, supportsAlpha) == false)
                {
                    TraceQueue.Trace("Failed to setup for image capture", TracingLevel.Warning);
                    return false;
                }

                // GetLastColorKey supplies the colour the last captured pixel is expected to show
                // once the displayed frame has arrived; waitForImageCaptured treats a null key as
                // a plain fixed delay.
                if (waitForImageCaptured(stillChannel, stillManager.GetLastColorKey()) == false)
                {
                    return false;
                }

                // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
                stillChannel.CaptureVideoFrame(new StillImageCaptureInfo(msg.Page, false));

                progressString = "Capturing Alpha: " + Path.GetFileName(msg.FileName);
                percentComplete = 75;

                // IF ALPHA CHANNEL CAPTURE MODE (DEFAULT)
                if (mode == StillImageCaptureMethod.NormalWithAlpha)
                {
                    // SET THE STILL SERVER TO THE ALPHA DISPLAY MODE FOR FRAME CAPTURING
                    if (stillManager.SetMode(StillServerDisplayMode.NormalAlpha) == false)
                    {
                        TraceQueue.Trace("Failed to set alpha image mode", TracingLevel.Warning);
                        return false;
                    }

                    // The wait is repeated because after SetMode the server must first show the
                    // alpha frame.
                    if (waitForImageCaptured(stillChannel, stillManager.GetLastColorKey()) == false)
                    {
                        return false;
                    }

                    // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
                    stillChannel.CaptureVideoFrame(new StillImageCaptureInfo(msg.Page, true));
                }
            }
            else if (mode == StillImageCaptureMethod.StripingNoAlpha || mode == StillImageCaptureMethod.StripingWithAlpha)
            {
                // USE STILL SERVER STRIPING CAPTURE MODE
                string imageFileName = msg.FileName;

                // Striping uploads the file itself to the server instead of naming it in SetMulti.
                progressString = "Uploading " + Path.GetFileName(msg.FileName);
                percentComplete = 25;

                // WRITE THE IMAGE
                if (stillManager.WriteImage(imageFileName) == false)
                {
                    TraceQueue.Trace("Failed to send image to external server for load", TracingLevel.Warning);
                    return false;
                }

                // SET THE STILL SERVER TO THE WRITE COLOR MODE WITH STRIPING ENABLED
                if (stillManager.SetMode(StillServerDisplayMode.StripeRGB) == false)
                {
                    TraceQueue.Trace("Failed to set normal image mode", TracingLevel.Warning);
                    return false;
                }

                // In striping the server is sized to the channel maximum, not to the connector
                // size or to a fitted size.
                if (stillManager.SetSize(imageWidth, imageHeight) == false)
                {
                    TraceQueue.Trace("Failed to set still image size", TracingLevel.Warning);
                    return false;
                }

                // Each stripe page covers one connector-sized frame, so page i starts at pixel
                // connectorWidth * connectorHeight * i; with a 1920x1080 connector page 2 starts
                // at 4,147,200.
                int pixelsPerStripe = connectorWidth * connectorHeight;
                // The page count is asked of the server only after it has the image, mode and
                // size.
                int totalPages = stillManager.GetStripePageCount();

                StillImageCaptureInfo captureInfo = new StillImageCaptureInfo();
                captureInfo.DataIOPage = msg.Page;
                captureInfo.Mode = mode;
                captureInfo.StripePageCount = totalPages;
                for (int i = 0; i < totalPages; i++)
                {
                    progressString = string.Format("Capturing page {0} of {1}: {2}", i + 1, totalPages, Path.GetFileName(imageFileName));
                    // Striping reports 50 to 100 percent; with 4 pages the values are 50, 62, 75
                    // and 87, the byte cast dropping the fractions.
                    percentComplete = (byte)(50 + ((i / (float)totalPages) * 50));

                    // SET THE STILL SERVER TO THE PROPER BUFFER TO DISPLAY FOR STRIPING
                    if (stillManager.SetStripePage(i) == false)
                    {
                        TraceQueue.Trace("Failed to set stripe page", TracingLevel.Warning);
                        return false;
                    }
                    captureInfo.StripePage = i;
                    // The start index and the RGB mode chosen next are both set per page; the mode
                    // is set again each time because in StripingWithAlpha the previous page ended
                    // in StripeAlpha.
                    captureInfo.StripeStartPixelIndex = pixelsPerStripe * i;

                    // SET THE STILL SERVER TO THE PROPER MODE FOR THE COLOR IMAGE
                    if (stillManager.SetMode(StillServerDisplayMode.StripeRGB) == false)
                    {
                        TraceQueue.Trace("Failed to set normal image mode", TracingLevel.Warning);
                        return false;
                    }

                    // SET THE PACKETS FOR THE CORRECT COLOR FILL
                    captureInfo.CaptureAlpha = false;
                    // captureInfo is one object reused for every page and pass, so CaptureAlpha
                    // must be put back to false before each colour pass.
                    stillChannel.SetFrameBufferForFrameCapture(captureInfo);

                    if (waitForImageCaptured(stillChannel, stillManager.GetLastColorKey()) == false)
                    {
                        return false;
                    }

                    // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
                    stillChannel.CaptureVideoFrame(captureInfo);

                    // Alpha pages repeat set-mode, wait and capture on the same captureInfo with
                    // CaptureAlpha true.
                    if (mode == StillImageCaptureMethod.StripingWithAlpha)
                    {
                        // SET THE STILL SERVER TO THE PROPER MODE FOR THE ALPHA IMAGE
                        if (stillManager.SetMode(StillServerDisplayMode.StripeAlpha) == false)
                        {
                            TraceQueue.Trace("Failed to set alpha image mode", TracingLevel.Warning);
                            return false;
                        }

                        // SET THE PACKETS FOR THE CORRECT ALPHA FILL
                        captureInfo.CaptureAlpha = true;
                        stillChannel.SetFrameBufferForFrameCapture(captureInfo);

                        if (waitForImageCaptured(stillChannel, stillManager.GetLastColorKey()) == false)
                        {
                            return false;
                        }

                        // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
                        stillChannel.CaptureVideoFrame(captureInfo);
                    }
                }
            }
            else
            {
                // Any other capture method is refused, which sends writeImage to the direct path.
                TraceQueue.Trace("Unsupported image server load mode: " + mode, TracingLevel.Warning);
                return false;
            }

            progressString = "Ready";
            percentComplete = 101;

            // Reached only after every pass succeeded; each early return above skips
            // CaptureComplete.
            stillChannel.CaptureComplete();

            return true;
        }

        /// <summary>
        /// Polls the channel until the last captured pixel equals the expected colour, giving up
        /// after ImageServerCaptureTimeout milliseconds. It returns true early, after a fixed
        /// settle delay, when there is no expected colour or when the channel cannot report the
        /// pixel.
        /// </summary>
        private static bool waitForImageCaptured(IDataIOStillCaptureChannel channel, Color? expectedLastPixel)
        {
            // WAIT FOR THE DISPLAYED IMAGE TO BE CAPTURED
            Color lastPixelRead = Color.Black;
            DateTime constrainedTimeout = DateTime.Now.AddMilliseconds(Settings.ImageServerCaptureTimeout);
            while (DateTime.Now < constrainedTimeout)
            {
                // This check sits inside the loop, so with a zero or negative timeout the loop
                // never runs and even a null key ends in the timeout trace and false.
                if (expectedLastPixel == null)
                {
                    Thread.Sleep(Settings.ImageServerDelayBeforeCapture);
                    return true;
                }

                // WAIT UNTIL THE LAST PIXEL IS THE EXPECTED COLOR, OR UNTIL THE STILL SERVER IS NO LONGER ON THE CHANNEL
                if (channel.ReadLastPixelCaptured(ref lastPixelRead))
                {
                    // Equals receives the boxed nullable, which holds a Color here because the
                    // null case returned above.
                    if (lastPixelRead.Equals(expectedLastPixel))
                    {
                        // A short pause after the match before the caller captures the frame.
                        Thread.Sleep(30);

                        return true;
                    }
                }
                else
                {
                    // When the pixel cannot be read, the wait falls back to the fixed delay and
                    // reports success.
                    Thread.Sleep(Settings.ImageServerDelayBeforeCapture);

                    return true;
                }

                // 5 ms between reads keeps the loop from spinning; a 2000 ms timeout allows
                // roughly 400 reads.
                Thread.Sleep(5);
            }

            TraceQueue.Trace("Timed out waiting for image capture", TracingLevel.Warning, channel);

            return false;
        }

        /// <summary>
        /// Transfers one image file into a channel's frame-buffer page. It tries the still server
        /// first; otherwise it loads the bitmap, fits it to the channel maximum and streams each
        /// row as ImageIO packets built straight from the locked pixel memory. Progress runs from 0
        /// to 100 by row and ends at 101, and the file can be deleted afterwards if the message
        /// asks for it.
        /// </summary>
        private static void writeImage(DataIOMessage msg)
        {
            // The message's Channel is cast directly, so a channel that is not an IDataIOChannel
            // throws here.
            IDataIOChannel channel = (IDataIOChannel)msg.Channel;

            // GET THE MAXIMUM SIZE OF THE IMAGE FOR THE CHANNEL AND CURRENT OUTPUT FORMAT
            int maximumWidth;
            int maximumHeight;
            bool supportsAlpha;

            channel.GetMaxImageSize(msg.Page, out maximumWidth, out maximumHeight, out supportsAlpha);
            // A zero maximum in either dimension ends the call with no trace and no progress
            // change.
            if ((maximumHeight == 0) || (maximumWidth == 0))
            {
                return;
            }

            if (File.Exists(msg.FileName) == false)
            {
                TraceQueue.Trace("Image File not found " + msg.FileName, TracingLevel.Error);
                return;
            }

            // IF THE MESSAGE ALLOWS IT, USE THE AVAILABLE STILL SERVER
            try
            {
                // writeStillServerImage repeats these checks itself; a false result or an
                // exception from it continues with the direct path below.
                if (msg.AllowStillServerUse == true && settings.ImageServerAvailable == true && channel as IDataIOStillCaptureChannel != null)
                {
                    if (writeStillServerImage(msg, channel) == true)
                    {
                        percentComplete = 101;
                        progressString = "Ready";
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception loading still from image server: " + e.Message, TracingLevel.Warning);
            }

            progressString = "Loading Still " + Path.GetFileName(msg.FileName);

            // LOAD THE IMAGE TO BE TRANSFERRED
            Bitmap transfer = null;

            try
            {
                // Image.FromFile keeps the file open until the image is disposed; both branches
                // below replace the loaded image with a new Bitmap and dispose the original.
                transfer = (Bitmap)Image.FromFile(msg.FileName);

                // When either side is too large the image is scaled by getNewSize with
                // supportsAlpha as its aspect flag: true keeps proportions, false clamps each side
                // on its own.
                if ((transfer.Height > maximumHeight) || (transfer.Width > maximumWidth))
                {
                    Size newSize = getNewSize(transfer.Width, transfer.Height,
                                              maximumWidth, maximumHeight, supportsAlpha);

                    Bitmap resized = new Bitmap(transfer, newSize.Width, newSize.Height);
                    transfer.Dispose();
                    transfer = null;
                    transfer = resized;
                }
                else
                {
                    // An image that already fits is still copied into a new Bitmap so the loaded
                    // image, and its file, can be released.
                    Bitmap unstrided = new Bitmap(transfer);
                    transfer.Dispose();
                    transfer = null;
                    transfer = unstrided;
                }

                // A scaled size can reach zero, e.g. 100000x10 fitted to a width of 1000 with
                // proportions kept gives height 0; such a size ends the transfer with a warning.
                if (transfer.Width == 0 || transfer.Height == 0)
                {
                    string message = string.Format("Failed to calculate new size for image load. Width={0}, Height={1}",
                                                    transfer.Width, transfer.Height);
                    TraceQueue.Trace(message, TracingLevel.Warning);
                    return;
                }
            }
            catch
            {
                // Any failure while loading or scaling, including a file GDI+ cannot decode, is
                // logged generically and ends the transfer.
                TraceQueue.Trace("Exception Loading Image", TracingLevel.Error);
                return;
            }

            if (transfer == null)
            {
                TraceQueue.Trace("Bitmap Could not be loaded " + msg.FileName, TracingLevel.Error);
                return;
            }

            // ROTATE/FLIP THE IMAGE
            if (msg.RotateFlipType != RotateFlipType.RotateNoneFlipNone)
            {
                // Rotation and flipping are applied after the size fit and before the size is sent
                // to the channel.
                transfer.RotateFlip(msg.RotateFlipType);
            }

            TraceQueue.Trace("Transferring Image File  (" + transfer.Width + "x" +
                             transfer.Height + ") " + msg.FileName, TracingLevel.Information);

            // DETERMINE IF ALPHA BLENDING SHOULD BE USED
            bool considerAlpha = transfer.PixelFormat == PixelFormat.Format32bppArgb && channel.SupportsAlpha();

            // DETERMINE IF 10BIT MODE SHOULD BE USED
            bool use10Bit = channel.Supports10Bit();

            // Alpha bytes are sent only for 32-bit ARGB images on channels that support alpha, and
            // 10-bit packing is used only when alpha is not being sent.
            int imageWidth = transfer.Width;
            int imageHeight = transfer.Height;

            // SET THE WRITE IMAGE SIZE AND THE FRAME BUFFER MODE TO USE
            channel.SetWriteImageSize(imageWidth, imageHeight);
            // The write size is sent first, then the page is selected for writing with alpha
            // enabled only when considerAlpha is true.
            channel.SetFrameBuffer(msg.Page, true, considerAlpha);

            // Optional pause after switching the frame buffer, taken only when the setting is
            // positive.
            if (settings.WriteImageSleepAfterFreeze > 0)
            {
                Thread.Sleep(settings.WriteImageSleepAfterFreeze);
            }

            // Paired with the MonitorDisable(false) that follows the row loop.
            channel.MonitorDisable(true);

            int writePixelBoundaryMultiple = settings.WriteImagePixelColumnBoundary;
            // Pixels per packet are rounded down to a multiple of the column boundary: the
            // packet's MAXDATASIZE words, at two words per pixel, hold MAXDATASIZE / (boundary *
            // 2) whole groups of boundary pixels. A boundary of 0 divides by zero.
            int writePixelsPerPacket = ((DataIOPacket.MAXDATASIZE / (writePixelBoundaryMultiple * 2)) * writePixelBoundaryMultiple);
            // The same per-packet limit expressed in 16-bit words.
            int writePixelSize = writePixelsPerPacket * 2;

            // Ceiling division: a row width that is not a whole number of packets adds one shorter
            // packet at the end of the row.
            int packetsPerRow = transfer.Width / writePixelsPerPacket;
            if ((transfer.Width % writePixelsPerPacket) > 0)
            {
                packetsPerRow++;
            }

            // One packet object serves every packet of the image; its header fields are rewritten
            // and Raw is overwritten from offset 20 each time.
            DataIOPacket pkt = new DataIOPacket();
            pkt.Type = PacketType.ImageIO;
            pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;

            BitmapData imgData = null;
            int fatalErrors = 0;
            int polls = 0;
            try
            {
                PixelFormat imagePixelFormat = transfer.PixelFormat;

                // LockBits in the bitmap's own format avoids a conversion, so the pointer
                // arithmetic below must match that format: 4 bytes per pixel for 32bpp ARGB and 3
                // for 24bpp RGB.
                imgData = transfer.LockBits(new Rectangle(0, 0, imageWidth, imageHeight),
                                            ImageLockMode.ReadOnly, imagePixelFormat);

                IntPtr Scan0 = imgData.Scan0;
                // Stride is the byte length of one locked row and may include padding beyond width
                // times bytes per pixel, so row i starts at i * stride.
                int stride = imgData.Stride;

                // LOOP EACH IMAGE ROW
                for (int i = 0; i < imageHeight; i++)
                {
                    // Checked at the top of each row so that, once the inner loop breaks on the
                    // error limit, the whole image stops and not just the current row.
                    if (fatalErrors > ERROR_LIMIT)
                    {
                        break;
                    }

                    // Row-based progress, e.g. row 384 of 768 gives 50.
                    percentComplete = (byte)Math.Round((i / (float)imageHeight) * 100);
                    int currentColumn = 0;

                    // LOOP FOR THE NUMBER OF TRANSFER PACKETS NEEDED FOR THIS ROW
                    for (int j = 0; j < packetsPerRow; j++)
                    {
                        // packetSize is a byte index into pkt.Raw, and pixel bytes begin at offset
                        // 20. The pixel loop stops at the end of the row, or once (packetSize -
                        // 20) / 2 words reach writePixelSize - 1, which at two words per pixel
                        // caps a packet at writePixelsPerPacket pixels.
                        int packetSize = 0 + 20;

                        pkt.RowAddr = (ushort)i;
                        // Column addresses count four bytes per pixel; with 120 pixels per packet,
                        // the second packet of a row starts at 480.
                        pkt.StartColAddr = (ushort)(currentColumn * 4);

                        // LOOP FOR THE NUMBER OF WRITE PIXELS THAT CAN BE SENT IN A PACKET
                        while ((currentColumn < imageWidth) && (((packetSize - 20) / 2) < writePixelSize - 1))
                        {
                            // GDI+ keeps 32bpp ARGB pixels in memory as blue, green, red, alpha,
                            // the byte order read through the pointer below.
                            if (imagePixelFormat == PixelFormat.Format32bppArgb)
                            {
                                unsafe
                                {
                                    // GET A POINTER TO THE PIXEL AT THE CALCULATED POSITION
                                    byte* pixel = (byte*)(void*)Scan0 + ((i * stride) + (currentColumn++ * 4));

                                    // 10 BIT BYPASS
                                    if (use10Bit && !considerAlpha)
                                    {
                                        // build a 10/10/10 from 8/8/8 by multiplying by 4 to move the decimal point
                                        // then add an empty alpha channel of 3 bits to pack into a 4 byte 10/10/102bit word
                                        uint Word32 = ((uint)(*pixel + 0) << (2)) | (((uint)(*(pixel + 1)) << 2) << 10) | (((uint)(*(pixel + 2)) << 2) << 20);
                                        Word32 |= (3u << 30);

                                        // The packed word is stored lowest byte first.
                                        pkt.Raw[packetSize++] = (byte)(Word32 >> 00);
                                        pkt.Raw[packetSize++] = (byte)(Word32 >> 8);
                                        pkt.Raw[packetSize++] = (byte)(Word32 >> 16);
                                        pkt.Raw[packetSize++] = (byte)(Word32 >> 24);
                                    }
                                    else
                                    {

                                        // Outside 10-bit mode each pixel goes out as blue, green,
                                        // red and then either its alpha or 255.
                                        pkt.Raw[packetSize++] = *(pixel + 0);
                                        pkt.Raw[packetSize++] = *(pixel + 1);
                                        pkt.Raw[packetSize++] = *(pixel + 2);

                                        if (considerAlpha == true)
                                        {
                                            pkt.Raw[packetSize++] = *(pixel + 3);
                                        }
                                        // channel does not deal with alpha -> 255
                                        else
                                        {
                                            pkt.Raw[packetSize++] = 255;
                                        }
                                    }
                                }
                            }
                            else if (imagePixelFormat == PixelFormat.Format24bppRgb)
                            {
                                unsafe
                                {
                                    // GET A POINTER TO THE PIXEL AT THE CALCULATED POSITION
                                    byte* pixel = (byte*)(void*)Scan0 + ((i * stride) + ((currentColumn++ * 3)));

                                    // Each three-byte source pixel still becomes four bytes in the
                                    // packet.
                                    pkt.Raw[packetSize++] = *(pixel + 0);
                                    pkt.Raw[packetSize++] = *(pixel + 1);
                                    pkt.Raw[packetSize++] = *(pixel + 2);

                                    // channel does not deal with alpha -> 255
                                    pkt.Raw[packetSize++] = 255;
                                }
                            }
                            else
                            {
                                // An unsupported format stops the transfer at the first pixel; the
                                // finally block below still unlocks and disposes the bitmap.
                                TraceQueue.Trace("Image pixel format not supported: " + imagePixelFormat, TracingLevel.Warning);

                                return;
                            }
                        }

                        // PAD PACKETS THAT ARE NOT FULL
                        bool needSleep = false;
                        // Padding zero-fills a short packet, such as the final partial packet of a
                        // row, up to byte 492; needSleep records that padding was added.
                        if (settings.WriteImagePadPacketToFill == true)
                        {
                            int endPadSizeWrite = 0 + 492;
                            while (packetSize < endPadSizeWrite)
                            {
                                pkt.Raw[packetSize++] = 0;
                                needSleep = true;
                            }
                        }

                        // needSleep is set only while padding, so the per-line sleep never happens
                        // with padding turned off.
                        if (settings.WriteImageSleepAfterLine > 0)
                        {
                            if (needSleep == true)
                            {
                                Thread.Sleep(settings.WriteImageSleepAfterLine);
                            }
                        }

                        pkt.Location = (ushort)msg.Page;
                        // packetSize counts from Raw index 0, so NumOfWords also covers the 20
                        // leading bytes, as 10 words.
                        pkt.NumOfWords = (ushort)((packetSize) / 2);

                        // The after-image sleep comes just before sending the very last packet of
                        // the image.
                        if ((settings.WriteImageSleepAfterImage > 0) && (i == imageHeight - 1) && (j == packetsPerRow - 1))
                        {
                            Thread.Sleep(settings.WriteImageSleepAfterImage);
                        }

                        //  Write the packet
                        int response = channel.WriteImagePacket(pkt);
                        // A negative response is a fatal error; a positive one is the count of
                        // extra polls before completion.
                        if (response < 0)
                        {
                            TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                            fatalErrors++;
                        }
                        else if (response > 0)
                        {
                            polls += response;
                        }

                        // Breaking out of the packet loop here lets the row check stop the outer
                        // loop as well.
                        if (fatalErrors > ERROR_LIMIT)
                        {
                            TraceQueue.Trace("Aborting Image Write, Error Limit Exceeded", TracingLevel.Error);
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit from the try, including the unsupported-format return,
                // releasing the locked bits and the bitmap.
                transfer.UnlockBits(imgData);
                transfer.Dispose();
                transfer = null;
            }

            // Completion status is written even when the error limit cut the write short.
            percentComplete = 101;
            progressString = "Ready";

            if (polls > 0)
            {
                TraceQueue.Trace("Polled " + polls + " extra times Writing Image", TracingLevel.Warning);
            }

            // The monitor is turned back on and ImageComplete notified only after the bitmap has
            // been released.
            channel.MonitorDisable(false);
            channel.ImageComplete(msg.FileName);

            // Deletion is attempted only when the packet loop has run to its end; a failure to
            // delete is logged as a warning.
            if (msg.DeleteFileWhenCompleted)
            {
                try
                {
                    File.Delete(msg.FileName);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception deleting file after image load: " + e.Message, TracingLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Returns a size within maxWidth x maxHeight: unchanged if it already fits, scaled by the
        /// source aspect ratio when maintainAR is true, and otherwise clamped side by side. Example
        /// with 1000x2000 into 1024x768: keeping the ratio first tries 1024x2048, which is too
        /// tall, and then gives 384x768; without it the result is 1000x768.
        /// </summary>
        private static Size getNewSize(int sourceWidth, int sourceHeight, int maxWidth, int maxHeight, bool maintainAR)
        {
            if (sourceHeight <= maxHeight && sourceWidth <= maxWidth)
            {
                return new Size(sourceWidth, sourceHeight);
            }

            // CALCULATE A NEW SIZE THAT CAN FIT IN THE CHANNEL AND MEET OTHER CONDITIONS
            int newWidth;
            int newHeight;

            // MAINTAIN ASPECT RATIO
            if (maintainAR)
            {
                // The int casts truncate, so a result can be one pixel short of the exact
                // proportion.
                float curAR = sourceWidth / (float)sourceHeight;
                newWidth = maxWidth;
                newHeight = (int)(newWidth / curAR);
                if (newHeight > maxHeight)
                {
                    newWidth = (int)(maxHeight * curAR);
                    newHeight = maxHeight;
                }
            }
            // FORCE SIZE FOR FIT
            else
            {
                if (sourceHeight > maxHeight)
                    newHeight = maxHeight;
                else
                    newHeight = sourceHeight;

                if (sourceWidth > maxWidth)
                    newWidth = maxWidth;
                else
                    newWidth = sourceWidth;
            }

            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// The action is changed on the message object itself, so anything holding this message
        /// afterwards sees VerifyProm.
        /// </summary>
        private static void verifyProm(DataIOMessage msg)
        {
            // SET THE ACTION TO VERIFY THEN RUN THE STANDARD PROM WRITE
            msg.Action = DataIOAction.VerifyProm;

            writeProm(msg);
        }

        /// <summary>
        /// Sends a binary file to PROM page msg.Page as a numbered series of ImageIO packets. For
        /// WriteProm the PROM is erased first and the packets carry WriteData; for VerifyProm the
        /// same packets carry VerifyProm and the JTAG error count is read at the end. A missing
        /// file returns silently before the channel is touched.
        /// </summary>
        private static void writeProm(DataIOMessage msg)
        {
            // DEBUGGING TRACE
            string message = string.Empty;

            // LOAD THE FILE INTO MEMORY
            if (!File.Exists(msg.FileName))
            {
                return;
            }

            // 1Meg Buffer for binary file, should be large enough and
            // saves us cycles from loading it at run time
            byte[] buffer = new byte[1048576];
            int bytesRead = 0;

            FileStream input = null;
            try
            {
                input = new FileStream(msg.FileName, FileMode.Open, FileAccess.Read);
                if (input != null)
                {
                    // One Read call fills the buffer, so at most 1,048,576 bytes are sent and any
                    // longer file is cut off there.
                    bytesRead = input.Read(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // A failed open or read leaves bytesRead at 0, and the zero check below then ends
                // the operation.
                TraceQueue.Trace("Exception loading binary file " + msg.FileName, TracingLevel.Error);
            }
            finally
            {
                if (input != null)
                {
                    input.Flush();
                    input.Close();
                }
            }

            if (bytesRead == 0)
            {
                TraceQueue.Trace("Zero bytes loaded from file, Exiting " + msg.FileName, TracingLevel.Error);
                return;
            }

            TraceQueue.Trace(bytesRead + " bytes Loaded from " + msg.FileName, TracingLevel.Information);

            IDataIOChannel channel = (IDataIOChannel)msg.Channel;
            // From here on, every exit re-enables the monitor before returning.
            channel.MonitorDisable(true);

            if (msg.Action == DataIOAction.WriteProm)
            {
                //  Erase the Prom
                bool result = eraseProm(msg);
                if (!result)
                {
                    TraceQueue.Trace("Error Erasing Prom, Exiting", TracingLevel.Error);
                    channel.MonitorDisable(false);
                    return;
                }
            }

            // Data goes out as byte pairs; an odd count rounds up, e.g. 1001 bytes become 501
            // words, the last word pairing the final byte with a zero from the freshly allocated
            // buffer.
            int imageLength = bytesRead / 2;
            if ((bytesRead % 2) > 0)
                imageLength++;

            // Ceiling division into packets of at most MAXDATASIZE words each.
            int packetCount = imageLength / DataIOPacket.MAXDATASIZE;
            if ((imageLength % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetCount++;
            }

            if (msg.Action == DataIOAction.WriteProm)
            {
                // The same text is reused in the error and poll traces below.
                message = "Programming Prom " + msg.Page + " on Port " + channel.PortID;
            }
            else
            {
                message = "Verifying Prom " + msg.Page + " on Port " + channel.PortID;
            }

            TraceQueue.Trace("Starting " + msg.Action.ToString() + "  " + packetCount + " packets", TracingLevel.Information);

            int errorCount = 0;
            int pollCount = 0;

            int bufferIndex = 0;

            // LOOP FOR ENTIRE FILE
            for (int i = 0; i < packetCount; i++)
            {
                int index = 0;

                DataIOPacket pkt = new DataIOPacket();
                pkt.Type = PacketType.ImageIO;
                if (msg.Action == DataIOAction.VerifyProm)
                {
                    pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.VerifyProm;
                }
                else
                {
                    pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
                }
                // Each packet carries the total packet count in RowAddr and its own index in
                // StartColAddr, not a memory address.
                pkt.RowAddr = (ushort)packetCount;
                pkt.StartColAddr = (ushort)i;
                pkt.Location = (ushort)msg.Page;

                // bufferIndex carries across packets, so each packet continues where the previous
                // one stopped.
                while (bufferIndex < bytesRead && index < DataIOPacket.MAXDATASIZE)
                {
                    byte msb, lsb;
                    lsb = buffer[bufferIndex++];
                    msb = buffer[bufferIndex++];

                    // Low byte first: bytes 0x34 then 0x12 become word 0x1234.
                    pkt.SetData(index++, (ushort)(lsb | ((uint)msb << 8)));
                }

                pkt.NumOfWords = (ushort)index;

                // The last packet waits PromWriteLastPacketDelayBeforePoll before polling, the
                // earlier ones PromWriteDelayBeforePoll.
                int delayBeforePoll = 0;
                if (i < (packetCount - 1))
                {
                    delayBeforePoll = settings.PromWriteDelayBeforePoll;
                }
                else if (i == (packetCount - 1))
                {
                    delayBeforePoll = settings.PromWriteLastPacketDelayBeforePoll;
                }

                // The first failed packet stops the run and the rest are not sent, but
                // PromComplete and the monitor re-enable below still run.
                int result = channel.WriteDataIOPacket(pkt, delayBeforePoll, settings.PromWriteDelayBetweenPolls, settings.PromWritePollCount);
                if (result < 0)
                {
                    TraceQueue.Trace("Error " + message, TracingLevel.Error);
                    errorCount++;
                    break;
                }

                if (errorCount > 5)
                {
                    TraceQueue.Trace("Error Limit Exceeded " + message, TracingLevel.Error);
                    break;
                }
            }

            if (pollCount > 0)
            {
                TraceQueue.Trace("Polled " + pollCount + " extra times " + message, TracingLevel.Information);
            }

            // PromComplete is called whether or not every packet was accepted.
            channel.PromComplete(msg.FileName);

            if (msg.Action == DataIOAction.VerifyProm)
            {
                // Verification is judged by the JTAG error count the channel reports once the
                // packets are sent.
                int jErrors = channel.ReadJTagErrors();
                if (jErrors != 0)
                {
                    TraceQueue.Trace("Verify Complete " + jErrors + " JTag Errors " + message, TracingLevel.Error);
                }
                else
                {
                    TraceQueue.Trace("Verify Complete " + jErrors + " JTag Errors " + message, TracingLevel.Success);
                }
            }

            channel.MonitorDisable(false);
        }

        /// <summary>
        /// Reads a page of a channel's frame buffer back into a 24-bit BMP file. Each row is
        /// requested in packets of MAXDATASIZE words, and each pixel arrives as two words that
        /// Pixel10Bit turns into 8-bit red, green and blue.
        /// </summary>
        private static void readImage(DataIOMessage msg)
        {
            if (msg == null)
                return;

            // DEBUG REPORT
            TraceQueue.Trace("Capturing Image to: " + msg.FileName);

            IDataIOChannel channel = (IDataIOChannel)msg.Channel;

            int imageWidth;
            int imageHeight;
            // A false result or a zero size ends the read before the frame buffer is switched or
            // the monitor disabled.
            bool hasImageSize = channel.GetReadImageSize(out imageWidth, out imageHeight);
            if (!hasImageSize || imageHeight == 0 || imageWidth == 0)
            {
                return;
            }

            // Created before reading; pixels belonging to failed packets are left as the bitmap
            // was created.
            Bitmap result = new Bitmap(imageWidth, imageHeight, PixelFormat.Format24bppRgb);

            progressString = "Capturing Image to " + Path.GetFileName(msg.FileName);

            // Only LayerSpider channels get the four-argument SetFrameBuffer; all others get the
            // three-argument form.
            if (channel as LayerSpider != null)
            {
                (channel as LayerSpider).SetFrameBuffer(msg.Page, true, false, false);
            }
            else
            {
                channel.SetFrameBuffer(msg.Page, true, false);
            }
            channel.MonitorDisable(true);

            // Two words per pixel, so a row needs ceil(width * 2 / MAXDATASIZE) read packets.
            int totalPixels = result.Width * 2;
            int packetsPerImageRow = totalPixels / DataIOPacket.MAXDATASIZE;
            if ((totalPixels % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetsPerImageRow++;
            }

            int fatalErrors = 0;
            int polls = 0;

            for (int i = 0; i < result.Height; i++)
            {
                if (fatalErrors > ERROR_LIMIT) break;

                percentComplete = (byte)((i / (float)result.Height) * 100);
                int currentPixel = 0;
                for (int j = 0; j < packetsPerImageRow; j++)
                {
                    int pixelsInPacket = 0;

                    DataIOPacket pkt = new DataIOPacket();
                    pkt.Type = PacketType.ImageIO;
                    pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.OpComplete;
                    pkt.ReadFlag = Vista.HAL.DataIOReadFlag.ReadData;
                    pkt.RowAddr = (ushort)i;
                    // The column address counts four bytes per pixel and starts at the first pixel
                    // of the row not yet filled.
                    pkt.StartColAddr = (ushort)(currentPixel * 4);
                    pkt.Location = (ushort)msg.Page;
                    // Each request asks for a full packet of words even when fewer pixels remain
                    // in the row.
                    pkt.NumOfWords = DataIOPacket.MAXDATASIZE;

                    int response = channel.ReadDataIOPacket(pkt, settings.ReadImageDelayBeforePoll, settings.ReadImageDelayBetweenPolls, settings.ReadImagePollCount);
                    if (response < 0)
                    {
                        TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                        fatalErrors++;
                    }
                    else if (response > 0)
                    {
                        polls = polls + response;
                    }

                    if (fatalErrors > ERROR_LIMIT)
                    {
                        TraceQueue.Trace("Aborting Image Read, Error Limit Exceeded", TracingLevel.Error);
                        break;
                    }

                    // A failed packet skips decoding without advancing currentPixel, so the next
                    // packet of the row asks for the same columns again.
                    if (response < 0) continue;

                    // The word index stays below MAXDATASIZE - 1 so both words of a pixel are
                    // inside the packet; an even limit of 2n words yields n pixels.
                    while (currentPixel < result.Width && pixelsInPacket < (DataIOPacket.MAXDATASIZE - 1))
                    {
                        ushort lsw = pkt.GetData(pixelsInPacket++);
                        ushort msw = pkt.GetData(pixelsInPacket++);

                        // Pixel10Bit gets the low word first, then the high word.
                        Pixel10Bit pixel = new Pixel10Bit(lsw, msw);
                        Color pixColor = Color.FromArgb(pixel.RedByte, pixel.GreenByte, pixel.BlueByte);
                        result.SetPixel(currentPixel++, i, pixColor);
                    }
                }
            }

            if (result != null)
            {
                // Saved as BMP whatever the file extension, including after a read cut short by
                // the error limit.
                result.Save(msg.FileName, ImageFormat.Bmp);
                result.Dispose();
                result = null;
            }

            channel.MonitorDisable(false);

            if (polls > 0)
            {
                TraceQueue.Trace("Polled " + polls + " extra times Reading Image", TracingLevel.Warning);
            }

            channel.ImageComplete(msg.FileName);

            percentComplete = 101;
            progressString = "Ready";
        }

        /// <summary>
        /// Sends a single WriteBlack packet with no data words to the PROM page, using the erase
        /// delay and poll settings; true means the channel's WriteDataIOPacket returned zero or
        /// more.
        /// </summary>
        private static bool eraseProm(DataIOMessage msg)
        {
            IDataIOChannel channel = (IDataIOChannel)msg.Channel;

            string message = "Erasing Prom " + msg.Page + " on Port: " + channel.PortID;
            TraceQueue.Trace(message);

            DataIOPacket packet = new DataIOPacket();
            packet.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteBlack;
            packet.RowAddr = 0;
            packet.StartColAddr = 0;
            packet.Type = PacketType.ImageIO;
            packet.Location = (ushort)msg.Page;
            packet.NumOfWords = 0;

            int response = channel.WriteDataIOPacket(packet, settings.PromEraseDelayBeforePoll, settings.PromEraseDelayBetweenPolls, 
                                                    settings.PromErasePollCount);
            if (response < 0)
            {
                TraceQueue.Trace("Error " + message, TracingLevel.Error);
                return false;
            }

            TraceQueue.Trace("Completed " + message, TracingLevel.Information);

            return true;
        }

        /// <summary>
        /// The empty file name only fills the message; eraseProm reads just its Channel and Page.
        /// </summary>
        public static bool EraseProm(IDataIOChannel channel, int page)
        {
            DataIOMessage msg = new DataIOMessage(DataIOAction.WriteProm, channel, string.Empty, page);

            return eraseProm(msg);
        }

        /// <summary>
        /// Sends one caller-prepared PROM packet: pktNum and pktCount go into StartColAddr and
        /// RowAddr as in writeProm, and the data bytes are packed low byte first into ceil(size /
        /// 2) words. Unlike writeProm it uses fixed timings and calls PromComplete after each
        /// successful packet.
        /// </summary>
        public static bool WritePromSinglePacket(IDataIOChannel channel, bool verify, int page, int pktNum, int pktCount, byte[] data, int size)
        {
            // Example: a size of 7 bytes gives 4 words.
            int imageLength = size / 2;
            if ((size % 2) > 0)
            {
                imageLength++;
            }

            TraceQueue.Trace("Writing Single Prom Packet " + pktNum + " of " + pktCount + " packets", TracingLevel.Information);

            DataIOPacket pkt = new DataIOPacket();
            pkt.Type = PacketType.ImageIO;
            if (verify)
            {
                pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.VerifyProm;
            }
            else
            {
                pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
            }
            pkt.RowAddr = (ushort)pktCount;
            pkt.StartColAddr = (ushort)pktNum;
            pkt.Location = (ushort)page;

            int index = 0;
            int bufferIndex = 0;

            while (index < imageLength)
            {
                byte msb, lsb;
                lsb = data[bufferIndex++];
                msb = data[bufferIndex++];

                pkt.SetData(index++, (ushort)(lsb | ((uint)msb << 8)));
            }

            pkt.NumOfWords = (ushort)index;

            int delayBeforePoll = 0;
            // Ordinary packets wait 40 ms before polling and the last one 10 * 60 = 600 ms; a
            // pktNum at or beyond pktCount gets no delay.
            if (pktNum < pktCount - 1)
            {
                delayBeforePoll = 40;
            }
            else if (pktNum == (pktCount - 1))
            {
                delayBeforePoll = 10 * 60;
            }

            // 10 ms between polls and at most 10 polls.
            int result = channel.WriteDataIOPacket(pkt, delayBeforePoll, 10, 10);
            if (result < 0)
            {
                TraceQueue.Trace("Error during Single Prom Packet, Exiting", TracingLevel.Error);
                return false;
            }

            channel.PromComplete(string.Empty);
            return true;
        }

        /// <summary>
        /// Writes an EDID block to storage page msg.Page in a single packet; false for a missing or
        /// invalid EDID or a failed write.
        /// </summary>
        private static bool writeEdid(DataIOMessage msg, EdidData edid)
        {
            if ((edid == null) || !edid.IsValidEdidData)
            {
                return false;
            }

            byte[] bytes = edid.ToByteArray();

            // FlipByteOrdering swaps each adjacent byte pair, e.g. 0x12 0x34 becomes 0x34 0x12,
            // before the bytes are packed.
            if (msg.FlipByteOrdering)
            {
                int length = bytes.Length;
                for (int i = 0; i < length; i += 2)
                {
                    byte temp = bytes[i];
                    bytes[i] = bytes[i + 1];
                    bytes[i + 1] = temp;
                }
            }
            IDataIOChannel channel = (IDataIOChannel)msg.Channel;

            DataIOPacket packet = new DataIOPacket();
            packet.Location = (ushort)msg.Page; // EDID STORAGE 
            packet.NumOfWords = 128;  // EDID = 128 BYTES ALL THE TIME  (Ver1Rev3)
            packet.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteEdid; // WRITE EDID DATAFLAG
            packet.Type = PacketType.ImageIO;
            packet.RowAddr = 0;
            // SetDataBytes is given the whole array, while NumOfWords stays at the fixed 128 set
            // above.
            packet.SetDataBytes(bytes, 0, bytes.Length);

            int response = channel.WriteDataIOPacket(packet, settings.WriteEdidDelayBeforePoll, settings.WriteEdidDelayBetweenPolls, 
                                                    settings.WriteEdidPollCount);

            if (response < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the EDID block back, undoes the optional byte swap and returns it only if EdidData
        /// accepts it as valid; any failure returns null.
        /// </summary>
        private static EdidData readEdid(DataIOMessage msg)
        {
            IDataIOChannel channel = (IDataIOChannel)msg.Channel;

            DataIOPacket packet = new DataIOPacket();
            packet.Location = (ushort)msg.Page; // EDID STORAGE
            packet.WriteFlag = Vista.HAL.DataIOWriteFlag.OpComplete;
            packet.NumOfWords = 128;  // EDID = 128 BYTES ALL THE TIME  (Ver1Rev3)
            packet.ReadFlag = Vista.HAL.DataIOReadFlag.ReadData;
            packet.Type = PacketType.ImageIO;
            packet.RowAddr = 0;

            int response = channel.ReadDataIOPacket(packet, settings.ReadEdidDelayBeforePoll, settings.ReadEdidDelayBetweenPolls, 
                                                    settings.ReadEdidPollCount);
            // ReadDataIOPacket returns a non-negative count even when it runs out of polls, so the
            // ReadFlag is checked as well: only OpComplete means the device finished the read.
            if (response < 0 || packet.ReadFlag != Vista.HAL.DataIOReadFlag.OpComplete)
            {
                return null;
            }

            byte[] data = packet.GetDataBytes();

            if (msg.FlipByteOrdering)
            {
                int length = data.Length;
                for (int i = 0; i < length; i += 2)
                {
                    byte temp = data[i];
                    data[i] = data[i + 1];
                    data[i + 1] = temp;
                }
            }

            EdidData edid = new EdidData(data);
            if (edid.IsValidEdidData == true)
            {
                return edid;
            }

            return null;
        }

        /// <summary>
        /// The NoThreading entry points run an operation on the caller's thread and return when it
        /// finishes; they bypass the queue and never set the processing flag.
        /// </summary>
        public static void WriteEdidNoThreading(DataIOMessage msg, EdidData edid)
        {
            // writeEdid's bool result is discarded, so the caller cannot tell whether the write
            // succeeded.
            writeEdid(msg, edid);
        }

        public static EdidData ReadEdidNoThreading(DataIOMessage msg)
        {
            return readEdid(msg);
        }

        public static void WritePromNoThreading(DataIOMessage msg)
        {
            writeProm(msg);
        }

        public static void ErasePromNoThreading(DataIOMessage msg)
        {
            eraseProm(msg);
        }

        public static void VerifyPromNoThreading(DataIOMessage msg)
        {
            verifyProm(msg);
        }

        public static void WriteImageNoThreading(DataIOMessage msg)
        {
            writeImage(msg);
        }


        /// <summary>
        /// Writes one test line of width pixels at row and start on a page, reads it back and
        /// compares the packed 32-bit words; returns true only if every pixel matched.
        /// </summary>
        public static bool FrameBufferTest(SpiderUSB usb, IDataIOChannel channel, int page, int row, int start, int width, FBTestType type)
        {

            bool pageSupportsAlpha = channel.SupportsAlpha();
            bool pageSupports10Bit = channel.Supports10Bit();
            // Pages that take alpha or lack 10-bit support are tested with Pixel8Bit values, the
            // rest with Pixel10Bit, and the read-back decoding follows the same flag.
            bool pageIs8Bit = pageSupportsAlpha || !pageSupports10Bit;
            bool noErrors = true;

            channel.SetFrameBuffer(page, true, pageSupportsAlpha);
            // 100 ms pause after switching the frame buffer, before the test line is written.
            Thread.Sleep(100);

            //  Create a line of pixels
            ArrayList testPixels = new ArrayList();
            if (pageIs8Bit)
            {
                for (int i = 0; i < width; i++)
                {
                    if (type == FBTestType.RampUp)
                    {
                        // Ramp values pass through a byte cast, so past 256 pixels they wrap:
                        // pixel 300 gets 44.
                        testPixels.Add(new Pixel8Bit((byte)i, (byte)i, (byte)i, 255));
                    }
                    else if (type == FBTestType.RampDown)
                    {
                        // The falling ramp wraps too: pixel 300 gives (byte)(-45) = 211.
                        testPixels.Add(new Pixel8Bit((byte)(255 - i), (byte)(255 - i), (byte)(255 - i), 255));
                    }
                    else
                    {
                        // The remaining pattern alternates full white and black, white on even
                        // positions.
                        if ((i % 2) == 0)
                            testPixels.Add(new Pixel8Bit(255, 255, 255, 255));
                        else
                            testPixels.Add(new Pixel8Bit(0, 0, 0, 255));
                    }
                }
            }
            else
            {
                for (int i = 0; i < width; i++)
                {
                    if (type == FBTestType.RampUp)
                    {
                        testPixels.Add(new Pixel10Bit((byte)i, (byte)i, (byte)i));
                    }
                    else if (type == FBTestType.RampDown)
                    {
                        testPixels.Add(new Pixel10Bit((byte)(255 - i), (byte)(255 - i), (byte)(255 - i)));
                    }
                    else
                    {
                        if ((i % 2) == 0)
                            testPixels.Add(new Pixel10Bit(255, 255, 255));
                        else
                            testPixels.Add(new Pixel10Bit(0, 0, 0));
                    }
                }
            }

            //  Send it down
            DataIOProcessor.SetLineFromPixelArray(usb, channel.FrameID, channel.PortID, page, row, start, testPixels);
            // Short pause between the write and the read-back.
            Thread.Sleep(10);

            //  Get it back
            ArrayList responsePixels = DataIOProcessor.GetLineAsPixelArray(usb, channel.FrameID, channel.PortID, page, row, start, width, pageIs8Bit);
            // A null list means one of the read packets failed.
            if (responsePixels == null)
            {
                TraceQueue.Trace("Error Reading FB Line Frame:" + channel.FrameID +
                                    " PortID: " + channel.PortID +
                                    " Page: " + page +
                                    " at Row:" + row, TracingLevel.Error);
                channel.MonitorDisable(false);
                return false;
            }

            int error = 0;
            for (int i = 0; i < width; i++)
            {
                UInt32 expected = (testPixels[i] is Pixel8Bit) ? ((Pixel8Bit)testPixels[i]).Word32 : ((Pixel10Bit)testPixels[i]).Word32;
                // A failed read has already returned above. Both lists must hold at least width
                // entries for this comparison.
                UInt32 read = (responsePixels[i] is Pixel8Bit) ? ((Pixel8Bit)responsePixels[i]).Word32 : ((Pixel10Bit)responsePixels[i]).Word32;

                if (expected != read)
                {
                    // Only the first six mismatches are logged in detail; after that they are just
                    // counted.
                    if (error > 5)
                    {
                        // Just count errors
                        error++;
                    }
                    else
                    {
                        TraceQueue.Trace("Bad FB Value Frame:" + channel.FrameID +
                                            " PortID: " + channel.PortID +
                                            " Page: " + page +
                                            " at Row:" + row +
                                            " Col:" + i + "(Expected: 0x" + Convert.ToString(expected, 16) +
                                            " Read: 0x" + Convert.ToString(read, 16) + ")", TracingLevel.Error);
                        // Each logged mismatch also clears pending USB input packets.
                        usb.ClearInPackets();
                        noErrors = false;
                        error++;
                    }
                }
            }

            if (error == 123)
                TraceQueue.Trace("PacketError All Pixels Wrong Values", TracingLevel.Error);
            else if (error > 5)
                TraceQueue.Trace("Error Limit Exceeded, " + error + " Total Errors", TracingLevel.Error);

            channel.MonitorDisable(false);
            return noErrors;
        }

        /// <summary>
        /// Chooses test formats for a DVI or SDI loopback, builds the reference and read-back file
        /// names, and runs the USB-level overload on the HAL's first output and third layer; any
        /// other connector returns false with empty names.
        /// </summary>
        public static bool VideoPathLoopbackTest(SystemMgr sys, InputConnector connector, bool highRes, out string reference, out string readback)
        {
            OutputConfig oc = null;
            VideoFormat vf = null;
            InputConfig ic = null;
            int hHoldoff = 0;
            int vHoldoff = 0;

            percentComplete = 1;
            progressString = "Video Path Loopback Test";
            if (connector == InputConnector.DVI)
            {
                if (highRes == true)
                {
                    // High-resolution DVI uses the UXGA_59 output with a 1600x1200 DVI input
                    // match; the other DVI case uses SXGA_59 with 1280x1024.
                    oc = new OutputConfig(sys.FactoryOutputFormats[FactoryOutputFormat.UXGA_59]);
                    ic = sys.FactoryFormats.GetBestMatchDVI(1600, 1200);
                    hHoldoff = settings.PathLoopbackDVIUXGAH;
                    vHoldoff = settings.PathLoopbackDVIUXGAV;
                }
                else
                {
                    oc = new OutputConfig(sys.FactoryOutputFormats[FactoryOutputFormat.SXGA_59]);
                    ic = sys.FactoryFormats.GetBestMatchDVI(1280, 1024);
                    hHoldoff = settings.PathLoopbackDVISXGAH;
                    vHoldoff = settings.PathLoopbackDVISXGAV;
                }

                oc.DVIEnabled = true;
                ic.Connector = connector;
            }
            else if (connector == InputConnector.SDI)
            {
                if (highRes == true)
                {
                    oc = new OutputConfig(sys.FactoryOutputFormats[FactoryOutputFormat.i1080_29]);
                    vf = sys.FactoryFormats[VideoFormatType.VF_1080i_29];
                    hHoldoff = settings.PathLoopbackHDSDIH;
                    vHoldoff = settings.PathLoopbackHDSDIV;
                }
                else
                {
                    oc = new OutputConfig(sys.FactoryOutputFormats[FactoryOutputFormat.i480_29]);
                    vf = sys.FactoryFormats[VideoFormatType.VF_NTSC601_30];
                    hHoldoff = settings.PathLoopbackSDIH;
                    vHoldoff = settings.PathLoopbackSDIV;
                }

                oc.SDIEnabled = true;
                // For SDI the input config comes from the chosen video format rather than from a
                // DVI size match.
                ic = sys.FactoryFormats.InputConfigFromFormat(vf);
                ic.Connector = connector;

                // SDI PLAYS BETA60
                oc.Colorspace = ColorSpace.BETA60;
                ic.ColorSpace = ColorSpace.BETA60;
            }
            else
            {
                reference = string.Empty;
                readback = string.Empty;

                percentComplete = 0;
                progressString = "Ready";

                return false;
            }

            // Example names: high-resolution DVI gives ReferenceDVIUXGA.bmp and
            // ReadbackDVIUXGA.bmp appended to DataRoot, and high-resolution SDI gives
            // ReferenceHD-SDI.bmp.
            string connectorName = ic.Connector.ToString();
            if (connector == InputConnector.SDI && highRes == true)
                connectorName = "HD-" + connectorName;
            else if (connector == InputConnector.DVI && highRes == false)
                connectorName = connectorName + "SXGA";
            else if (connector == InputConnector.DVI && highRes == true) 
                connectorName = connectorName + "UXGA";

            connectorName = connectorName + ".bmp";

            reference = sys.DataRoot + "Reference" + connectorName;
            readback = sys.DataRoot + "Readback" + connectorName;

            // The casts require the HAL to be a HALSpider and Outputs[0] and Layers[2] to be data
            // IO channels; anything else throws here.
            return VideoPathLoopbackTest(((HALSpider)sys.HAL).USB, (IDataIOChannel)sys.HAL.Outputs[0], (IDataIOChannel)sys.HAL.Layers[2], oc, ic, connector,
                                           reference, readback, hHoldoff, vHoldoff);

        }
        
        /// <summary>
        /// Writes a freshly generated reference pattern to page 0 of the output and reads page 0 of
        /// the input back into the read-back file; true only means the arguments were non-null,
        /// because the two files are not compared here.
        /// </summary>
        public static bool VideoPathLoopbackTest(SpiderUSB usb, IDataIOChannel output, IDataIOChannel input, OutputConfig oc, InputConfig ic, InputConnector connector, string reference, string readback, int hHoldoff, int vHoldoff)
        {
            if (usb == null || input == null || output == null)
                return false;

            //  Load an image 
            percentComplete = 1;
            progressString = "Loading Image to Frame Buffer";
            // Only an OutputSpider output gets the config and the pattern, and below only a
            // LayerSpider input is read; other types skip their half.
            if (output as OutputSpider != null)
            {
                OutputSpider spdOutput = (OutputSpider)output;
                spdOutput.ApplyOutputConfig(oc);
                // The reference bitmap is sized to the output's active area.
                CreateReferenceBitmap(reference, oc.HActive, oc.VActive);
                writeImage(new DataIOMessage(DataIOAction.WriteImage, output, reference, 0));
            }

            percentComplete = 1;
            progressString = "Reading Image from Frame Buffer";
            if (input as LayerSpider != null)
            {
                LayerSpider spdInput = (LayerSpider)input;
                // The hold-off values are placed in the input config before it is applied.
                ic.HHoldOff = hHoldoff;
                ic.VHoldOff = vHoldoff;
                spdInput.ApplyInputConfig(ic);
                // A 200 ms pause separates applying the input config from selecting the frame
                // buffer and reading.
                Thread.Sleep(200);
                spdInput.SetFrameBuffer(0, true, false);

                //  Read it back from the input layer
                readImage(new DataIOMessage(DataIOAction.ReadImage, input, readback, 0));
            }

            return true;
        }

        /// <summary>
        /// Writes a 24-bit BMP whose rows cycle through the FBTestType patterns: row 0 is OnOff,
        /// each following row takes the next enum value, and a value past the defined range wraps
        /// to RampUp.
        /// </summary>
        public static void CreateReferenceBitmap(string fileName, int width, int height)
        {
            Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            FBTestType type = FBTestType.OnOff;
            for (int j = 0; j < height; j++)
            {
                percentComplete = (byte)((j / (float)height) * 100);
                progressString = "Creating Reference Bitmap";
                if (type == FBTestType.OnOff)
                {
                    for (int i = 0; i < width; i++)
                    {
                        if ((i % 2) == 0)
                        {
                            image.SetPixel(i, j, Color.White);
                        }
                        else
                        {
                            image.SetPixel(i, j, Color.Black);
                        }
                    }
                }
                else if (type == FBTestType.RampUp)
                {
                    for (int i = 0; i < width; i++)
                    {
                        // Column values pass through a byte cast, so the ramp repeats every 256
                        // columns.
                        image.SetPixel(i, j, Color.FromArgb((byte)i, (byte)i, (byte)i));
                    }
                }
                else if (type == FBTestType.RampDown)
                {
                    for (int i = 0; i < width; i++)
                    {
                        // The falling ramp mirrors it: column 300 gives 255 - 44 = 211.
                        image.SetPixel(i, j, Color.FromArgb(255 - (byte)i, 255 - (byte)i, 255 - (byte)i));
                    }
                }
                type++;
                if (Enum.IsDefined(typeof(Vista.SystemManager.FBTestType), type) == false)
                {
                    type = FBTestType.RampUp;
                }
            }

            image.Save(fileName, ImageFormat.Bmp);
            image.Dispose();
            image = null;
        }

        /// <summary>
        /// Compares two equal-size images channel by channel and returns a text report; a channel
        /// counts as an error when the two values differ by more than colorTolerance. Missing
        /// files, a size mismatch or an exception return a message saying so instead.
        /// </summary>
        public static string CompareBitmaps(string reference, string subject, int colorTolerance)
        {
            percentComplete = 1;
            progressString = "Comparing Bitmaps (Tolerance " + colorTolerance + ")";

            string message = string.Empty;

            System.Drawing.Bitmap Bitmap1 = null;
            System.Drawing.Bitmap Bitmap2 = null;

            if (File.Exists(reference) == false || File.Exists(subject) == false)
            {
                message = "One or both of the files is non-existent, terminating compare";
                TraceQueue.Trace(message);

                return message;
            }

            try
            {
                Bitmap1 = (Bitmap)(Image.FromFile(reference));
                Bitmap2 = (Bitmap)(Image.FromFile(subject));

                if (Bitmap1.Size != Bitmap2.Size)
                {
                    message = "Images must be the same size, terminating compare";
                    TraceQueue.Trace(message);
                }
                else
                {
                    int redErrors = 0;
                    int greenErrors = 0;
                    int blueErrors = 0;

                    for (int j = 0; j < Bitmap1.Height; j++)
                    {
                        percentComplete = (byte)((j / (float)Bitmap1.Height) * 100);
                        progressString = "Comparing Bitmaps (Tolerance " + colorTolerance + ")";
                        for (int i = 0; i < Bitmap1.Width; i++)
                        {
                            Color c1 = Bitmap1.GetPixel(i, j);
                            Color c2 = Bitmap2.GetPixel(i, j);

                            // With tolerance 2, red 100 against 103 differs by 3 and counts; 100
                            // against 102 does not.
                            if (Math.Abs(c1.R - c2.R) > colorTolerance)
                            {
                                redErrors++;
                            }

                            if (Math.Abs(c1.G - c2.G) > colorTolerance)
                            {
                                greenErrors++;
                            }

                            if (Math.Abs(c1.B - c2.B) > colorTolerance)
                            {
                                blueErrors++;
                            }
                        }
                    }

                    // Three comparisons per pixel, e.g. 100x100 gives 30000, and 300 errors are
                    // then reported as 1%.
                    int total = Bitmap1.Height * Bitmap1.Width * 3;

                    message = "Total Color Component Comparisons: " + total + "\r\n\r\n";
                    message += "Red Errors: " + redErrors + "\r\n";
                    message += "Green Errors: " + greenErrors + "\r\n";
                    message += "Blue Errors: " + blueErrors + "\r\n";

                    int totalErrors = redErrors + greenErrors + blueErrors;
                    float percentErrors = (totalErrors / (float)total) * 100;
                    message += "Total Errors: " + totalErrors + "  (" + Math.Round((double)percentErrors, 1) + "%)";
                }
            }
            catch (Exception e)
            {
                message = "Exception comparing Images: " + e.Message;
            }
            finally
            {
                // Both bitmaps are disposed once the try ends, closing the files Image.FromFile
                // opened.
                if (Bitmap1 != null)
                {
                    Bitmap1.Dispose();
                }

                if (Bitmap2 != null)
                {
                    Bitmap2.Dispose();
                }
            }

            percentComplete = 101;
            progressString = "Ready";

            return message;
        }

        //  Synchronous calls

        public static void CaptureImage(IDataIOChannel channel, string fileName)
        {
            // Synchronous read of page 0 into fileName, after which SetFrameBuffer is called on
            // page 0 with both flags false.
            DataIOMessage msg = new DataIOMessage(DataIOAction.ReadImage, channel, fileName, 0);
            readImage(msg);

            channel.SetFrameBuffer(0, false, false);
        }

        /// <summary>
        /// Routes by channel type: a LayerSpider is read through its frame buffer, a LayerCricket
        /// through its current InputCricket, and an InputCricket directly; any other channel, or a
        /// LayerCricket whose input is not an InputCricket, does nothing.
        /// </summary>
        public static void CaptureThumbnail(IDataIOChannel channel, string fileName)
        {
            if (channel as LayerSpider != null)
            {
                LayerSpider layer = (LayerSpider)channel;
                captureSpyderThumbnail(layer, fileName);
                return;
            }

            if (channel as LayerCricket != null)
            {
                LayerCricket lc = (LayerCricket)channel;
                InputCricket ic = lc.CurrentInput as InputCricket;
                if (ic != null)
                {
                    // captureX20Thumbnail's bool result is not used.
                    captureX20Thumbnail(ic, fileName);
                    return;
                }
            }
            else if (channel as InputCricket != null)
            {
                InputCricket inp = (InputCricket)channel;
                captureX20Thumbnail(inp, fileName);
                return;
            }
        }

        /// <summary>
        /// Captures a layer thumbnail up to 256 pixels on a side by temporarily sizing the layer's
        /// key frame to the thumbnail, reading the frame buffer row by row as readImage does, then
        /// restoring the saved key frame and input setup before writing a BMP.
        /// </summary>
        private static void captureSpyderThumbnail(LayerSpider layer, string fileName)
        {
            // The layer number in the message is one lower than LayerID.
            string message = string.Format("Capturing layer {0} thumbnail", layer.LayerID - 1);
            TraceQueue.Trace(message);

            progressString = message;
            percentComplete = 1;

            layer.SetFrameBuffer(0, true, false);
            layer.MonitorDisable(true);

            // CALCULATE THE APPROPRIATE SIZE FOR THE THUMBNAIL
            int imageWidth = 256;
            int imageHeight = 256;
            // Size example: aspect 0.75 gives 192 wide and 256 high, aspect 2.0 gives 256x128; the
            // height is always derived from the rounded width.
            float aspectRatio = layer.AspectRatio;
            if (aspectRatio < 1)
            {
                imageWidth = (int)Math.Round(256 * aspectRatio);
            }
            else
            {
                imageWidth = 256;
            }
            imageHeight = (int)Math.Round(imageWidth / aspectRatio);

            // CREATE THE BITMAP TO ACCEPT THE PIXELS
            Bitmap imageData = new Bitmap(imageWidth, imageHeight, PixelFormat.Format24bppRgb);

            // A clone of the current key frame is kept so the layer can be put back after the
            // capture.
            KeyFrame workingKf = layer.KeyFrame.Clone() as KeyFrame;

            // A Treatment with PositionActive false is applied to the live key frame before its
            // size is changed.
            Treatment noPos = new Treatment(new KeyFrame());
            noPos.PositionActive = false;

            // MAKE SURE THE KEYFRAME SIZE EQUALS THE THUMBNAIL SIZE (SO THE FULL RESOLUTION IS CAPTURED)
            noPos.ApplyTreatment(layer.KeyFrame);
            // With a pixel-space scale of 1 the key frame width equals the thumbnail width;
            // otherwise it is divided by the scale, e.g. 256 at scale 2 gives 128. With no pixel
            // space the width is left unchanged.
            if (layer.PixelSpace != null && layer.PixelSpace.Scale == 1)
            {
                layer.KeyFrame.HSize = imageWidth;
            }
            else if (layer.PixelSpace != null && layer.PixelSpace.Scale != 1)
            {
                layer.KeyFrame.HSize = (int)Math.Round(imageWidth / layer.PixelSpace.Scale);
            }
            layer.KeyFrame.BorderThickness = 0;
            layer.ApplyKeyFrame(layer.KeyFrame);

            // 33 ms pause after applying the key frame, before reading starts.
            Thread.Sleep(33);

            int totalPixels = imageData.Width * 2;
            int packetsPerImageRow = totalPixels / DataIOPacket.MAXDATASIZE;
            if ((totalPixels % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetsPerImageRow++;
            }

            int fatalErrors = 0;
            int polls = 0;

            for (int i = 0; i < imageData.Height; i++)
            {
                if (fatalErrors > ERROR_LIMIT) break;

                percentComplete = (byte)((i / (float)imageData.Height) * 100);
                int currentPixel = 0;
                for (int j = 0; j < packetsPerImageRow; j++)
                {
                    int pixelsInPacket = 0;

                    DataIOPacket pkt = new DataIOPacket();
                    pkt.Type = PacketType.ImageIO;
                    pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.OpComplete;
                    pkt.ReadFlag = Vista.HAL.DataIOReadFlag.ReadData;
                    pkt.RowAddr = (ushort)i;
                    pkt.StartColAddr = (ushort)(currentPixel * 4);
                    pkt.Location = 1;  // BufferY
                    pkt.NumOfWords = DataIOPacket.MAXDATASIZE;

                    int response = layer.ReadDataIOPacket(pkt, settings.ReadImageDelayBeforePoll, settings.ReadImageDelayBetweenPolls, settings.ReadImagePollCount);
                    if (response < 0)
                    {
                        TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                        fatalErrors++;
                    }
                    else if (response > 0)
                    {
                        polls += response;
                    }

                    if (fatalErrors > ERROR_LIMIT)
                    {
                        TraceQueue.Trace("Aborting Image Read, Error Limit Exceeded", TracingLevel.Error);
                        break;
                    }

                    if (response < 0) continue;

                    while (currentPixel < imageData.Width && pixelsInPacket < (DataIOPacket.MAXDATASIZE - 1))
                    {
                        ushort lsw = pkt.GetData(pixelsInPacket++);
                        ushort msw = pkt.GetData(pixelsInPacket++);

                        Pixel10Bit pixel = new Pixel10Bit(lsw, msw);
                        Color pixColor = Color.FromArgb(pixel.RedByte, pixel.GreenByte, pixel.BlueByte);
                        imageData.SetPixel(currentPixel++, i, pixColor);
                    }
                }
            }

            layer.MonitorDisable(false);
            Thread.Sleep(100);

            if (polls > 0)
            {
                TraceQueue.Trace("Polled " + polls + " extra times Reading Image", TracingLevel.Warning);
            }

            layer.ImageComplete("Thumbnail");

            layer.ApplyKeyFrame(workingKf);

            // The connector is switched to DVI only for the SetFrameBuffer call, then restored and
            // the input config applied again.
            InputConnector oldConnector = layer.InputConfig.Connector;
            layer.InputConfig.Connector = InputConnector.DVI;
            layer.SetFrameBuffer(0, false, false);
            layer.InputConfig.Connector = oldConnector;
            layer.ApplyInputConfig(layer.InputConfig);

            percentComplete = 101;
            progressString = "Ready";

            if (imageData != null)
            {
                // Any existing file is deleted before the new BMP is saved.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                imageData.Save(fileName, ImageFormat.Bmp);
                imageData.Dispose();
                imageData = null;
            }
        }

        /// <summary>
        /// Fetches a thumbnail file from an InputCricket: a two-word packet from location 700 gives
        /// the byte count, then that many bytes are read from location 701 in chunks of up to 480
        /// and written raw to fileName. Returns whether the file exists at the end.
        /// </summary>
        private static bool captureX20Thumbnail(InputCricket input, string fileName)
        {
            // The input number in the message is one higher than InputID.
            string message = string.Format("Capturing input {0} thumbnail", input.InputID + 1);
            TraceQueue.Trace(message);

            progressString = message;
            percentComplete = 1;

            // A read-only existing file has that attribute cleared first so File.Delete can remove
            // it.
            if (File.Exists(fileName) == true)
            {
                FileAttributes attr = File.GetAttributes(fileName);
                if ((attr & FileAttributes.ReadOnly) > 0)
                {
                    attr = attr & ~(FileAttributes.ReadOnly);
                    File.SetAttributes(fileName, attr);
                }
                File.Delete(fileName);
            }
            DataIOPacket pkt = new DataIOPacket();
            pkt.Type = PacketType.ImageIO;
            pkt.ReadFlag = DataIOReadFlag.ReadData;
            pkt.NumOfWords = 2;
            pkt.Location = 700;

            int polls = input.ReadDataIOPacket(pkt, Settings.ReadImageDelayBeforePoll, Settings.ReadImageDelayBetweenPolls, Settings.ReadImagePollCount);
            if (polls < 0)
            {
                TraceQueue.Trace("Failed to get image capture information.  Aborting...", TracingLevel.Warning);
                progressString = "Ready";
                percentComplete = 101;
                return false;
            }

            // The byte count is built from two words, low word first: 0x86A0 and 0x0001 give
            // 100000.
            int pixelByteCount = pkt.GetData(0) | (pkt.GetData(1) << 16);
            // Ceiling division: 100000 bytes make 208 full chunks of 480 plus one of 160, so 209
            // packets.
            int packetCount = pixelByteCount / 480;
            if ((pixelByteCount % 480) != 0)
            {
                packetCount++;
            }

            // A zero or negative count saves a black placeholder instead, 256 pixels tall and 256
            // times the aspect ratio wide; this path returns true without calling ImageComplete or
            // resetting the progress.
            if (pixelByteCount <= 0)
            {
                // CREATE BITMAP
                // THIS IS THE X20 WIDTH WHERE IT SHOULD BE HEIGHT
                int height = (int)Math.Round(256 * input.InputConfig.AspectRatio);

                using (Bitmap black = new Bitmap(height, 256))
                {
                    using (Graphics gfx = Graphics.FromImage(black))
                    {
                        gfx.Clear(Color.Black);
                    }

                    // SAVE TO FILE
                    black.Save(fileName);
                }

                return true;
            }
            else
            {

                int failureLimit = 5;
                int failures = 0;
                int extraPolls = 0;

                using (Stream imageFile = File.Create(fileName))
                {
                    int i = 0;
                    // failures is never reset, so five failed packets in total, not only in a row,
                    // stop the read; a failed packet is retried because i does not advance.
                    while (i < packetCount && failures < failureLimit)
                    {
                        percentComplete = (byte)(i / (float)packetCount * 100.0f);
                        int sizeToRead = 480;
                        // The last chunk reads only the remainder, e.g. 160 bytes requested as 80
                        // words.
                        if (i == packetCount - 1)
                        {
                            if ((pixelByteCount % 480) != 0)
                            {
                                sizeToRead = pixelByteCount % 480;
                            }
                        }

                        DataIOPacket packet = new DataIOPacket();
                        packet.Type = PacketType.ImageIO;
                        packet.ReadFlag = DataIOReadFlag.ReadData;
                        packet.Location = 701;
                        packet.StartColAddr = (ushort)i;
                        packet.NumOfWords = (ushort)Math.Ceiling(sizeToRead / 2f);

                        polls = input.ReadDataIOPacket(packet, Settings.ReadImageDelayBeforePoll, Settings.ReadImageDelayBetweenPolls, Settings.ReadImagePollCount);
                        if (polls < 0)
                        {
                            TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                            failures++;
                        }
                        else
                        {
                            if (polls > 0)
                            {
                                extraPolls += polls;
                            }

                            byte[] pixelBytes = packet.GetDataBytes();
                            // Only sizeToRead bytes are written, dropping anything else in the
                            // packet's byte array.
                            imageFile.Write(pixelBytes, 0, sizeToRead);
                            i++;
                        }
                    }
                }

                // A partial file is removed when the limit is reached, so the final File.Exists
                // returns false.
                if (failures >= failureLimit)
                {
                    TraceQueue.Trace("Aborted Image Read, Error Limit Exceeded", TracingLevel.Error);
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }

                if (extraPolls > 0)
                {
                    TraceQueue.Trace("Polled " + extraPolls + " extra times Reading Image", TracingLevel.Warning);
                }

                input.ImageComplete(fileName);

                percentComplete = 101;
                progressString = "Ready";

                return File.Exists(fileName);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Status of the current or last operation; the worker and the synchronous calls write
        /// these fields without locking.
        /// </summary>
        public static string ProgressString { get { return progressString; } }
        public static byte PercentComplete { get { return percentComplete; } }
    
        /// <summary>
        /// Stops the worker: clears Running, wakes the thread so it sees that, waits up to 10
        /// seconds for the current message to finish, and aborts the thread if it has not. Messages
        /// not yet started stay in the queue.
        /// </summary>
        public static void Shutdown()
        {
            Running = false;

            if (msgThread != null)
            {
                if (msgEvent != null)
                {
                    msgEvent.Set();
                }

                // The processing flag only adds a log line; the Join below waits either way.
                if (processing == true)
                {
                    TraceQueue.Trace("Waiting for current DataIO operation to complete before shutdown...", TracingLevel.Information);
                }

                if (!msgThread.Join(10000))
                {
                    msgThread.Abort();
                }
                // Clearing the field lets a later AddMessage start a new thread.
                msgThread = null;
            }
        }
  
        /// <summary>
        /// Add a message to the queue.  This method starts the DataIO thread that processes the queue
        /// asynchronously.
        /// </summary>
        /// <param name="msg">The message to process</param>
        public static void AddMessage(DataIOMessage msg)
        {
            // create the thread if it is not around
            if (msgThread == null)
            {
                // Running is set before the thread starts so msgEntry's loop condition holds on
                // entry.
                Running = true;

                msgThread = new Thread(new ThreadStart(msgEntry));
                msgThread.Name = "DataIO Thread";
                // A background thread does not keep the process alive on exit.
                msgThread.IsBackground = true;
                msgThread.Priority = ThreadPriority.Normal;
                msgThread.Start();
            }

            // Enqueue comes before Set so the woken thread finds the message.
            msgQueue.Enqueue(msg);
            msgEvent.Set();
        }

        /// <summary>
        /// Writes a packet, waits, then polls with GetPacket until a reply's WriteFlag is
        /// OpComplete. Returns the number of non-complete replies seen first (0 when the first
        /// reply completes), 0 without polling when pollCount is 0, and -1 on a write or read
        /// failure or when more than pollCount non-complete replies arrive.
        /// </summary>
        public static int WriteDataIOPacket(IUSBInterface usb, int frameID, int portID, PacketType type, DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            bool resp = usb.WritePacket(pkt, frameID, portID, type);

            if (resp == false)
            {
                return -1;
            }

            // SLEEP 
            if (delayBeforePoll > 0)
            {
                Thread.Sleep(delayBeforePoll);
            }
            else if (delayBeforePoll < 0)
            {
                // A negative delay means that many Thread.Sleep(0) yields instead of a timed
                // sleep, e.g. -3 yields three times.
                int number = Math.Abs(delayBeforePoll);
                for (int i = 0; i < number; i++)
                {
                    Thread.Sleep(0);
                }
            }

            if (pollCount == 0)
            {
                return 0;
            }

            int polls = 0;
            // Replies are read into a separate packet, so the caller's pkt is left unchanged.
            DataIOPacket ioPacket = new DataIOPacket();

            // POLL FOR A RESPONSE
            while (true)
            {
                bool result = usb.GetPacket(ioPacket, frameID, portID, type, 0, 0, 0, 1);
                if (result == true)
                {
                    // FINISHED THE OPERATION
                    if (ioPacket.WriteFlag == Vista.HAL.DataIOWriteFlag.OpComplete)
                    {
                        return polls;
                    }

                    polls++;
                }
                else
                {
                    TraceQueue.Trace("Rx Error while polling", TracingLevel.Error);
                    return -1;
                }

                // With pollCount 2, a third non-complete reply makes polls 3 and the call returns
                // -1, so at most pollCount + 1 replies are read.
                if (polls > pollCount)
                {
                    return -1;
                }

                if (delayBetweenPolls > 0)
                {
                    Thread.Sleep(delayBetweenPolls);
                }
            }
        }

        /// <summary>
        /// Sends a read request and polls into the same pkt, so the completing reply's data is left
        /// in the caller's packet. Unlike WriteDataIOPacket it has no negative-delay mode, always
        /// polls at least once, and when more than pollCount non-complete replies arrive it returns
        /// pollCount instead of -1; readEdid checks pkt.ReadFlag to tell these cases apart.
        /// </summary>
        public static int ReadDataIOPacket(IUSBInterface usb, int frameID, int portID, PacketType type, DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            if (pkt == null || usb == null)
                return -1;

            bool resp = usb.WritePacket(pkt, frameID, portID, type);

            if (resp == false)
            {
                return -1;
            }

            // SLEEP
            if (delayBeforePoll > 0)
            {
                Thread.Sleep(delayBeforePoll);
            }

            int polls = 0;

            // POLL FOR A RESPONSE
            while (true)
            {
                bool result = usb.GetPacket(pkt, frameID, portID, type);
                if (result == true)
                {
                    // FINISHED THE OPERATION
                    if (pkt.ReadFlag == Vista.HAL.DataIOReadFlag.OpComplete)
                    {
                        return polls;
                    }

                    polls++;
                }
                else
                {
                    TraceQueue.Trace("Rx Error while polling", TracingLevel.Error);
                    return -1;
                }

                if (polls > pollCount)
                {
                    return pollCount;
                }

                if (delayBetweenPolls > 0)
                {
                    Thread.Sleep(delayBetweenPolls);
                }
            }
        }

        /// <summary>
        /// From PROM: sends a read request, waits CalFromPromDelayBeforePoll, then polls into pkt
        /// until AccessType returns to None, failing on a read error or after more than
        /// CalFromPromPollCount unfinished replies. From the FPGA: one GetPacket into pkt with
        /// AccessType None, with no request written first.
        /// </summary>
        public static bool ReadCalibrationPacket(IUSBInterface usb, int frameID, int portID, CalibrationPacket pkt, bool fromProm)
        {
            if (pkt == null || usb == null)
                return false;

            if (fromProm)
            {
                pkt.AccessType = Vista.HAL.Spider.PromAccess.Read;

                bool writeRetVal = usb.WritePacket(pkt, frameID, portID, PacketType.Calibration);
                if (writeRetVal == false)
                {
                    return false;
                }

                // SLEEP
                Thread.Sleep(Settings.CalFromPromDelayBeforePoll);

                int polls = 0;

                // POLL FOR A RESPONSE
                while (true)
                {
                    bool result = usb.GetPacket(pkt, frameID, portID, PacketType.Calibration);
                    if (result == true)
                    {
                        // FINISHED THE OPERATION - CHECK THE PROM READ FLAG
                        if (pkt.AccessType == Vista.HAL.Spider.PromAccess.None)
                        {
                            return true;
                        }

                        polls++;
                    }
                    else
                    {
                        TraceQueue.Trace("Rx Error while polling", TracingLevel.Error);
                        return false;
                    }

                    if (polls > Settings.CalFromPromPollCount)
                    {
                        TraceQueue.Trace("Timeout polling Cal Prom ", TracingLevel.Error);
                        return false;
                    }

                    Thread.Sleep(Settings.CalFromPromDelayBetweenPolls);
                }
            }
            else
            {
                // READ FROM FPGA

                pkt.AccessType = Vista.HAL.Spider.PromAccess.None;

                bool result = usb.GetPacket(pkt, frameID, portID, PacketType.Calibration);
                if (result == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes the packet with AccessType Write when it goes to the PROM and None otherwise;
        /// PROM writes are followed by CalToPromDelayAfterWrite, but no reply is polled.
        /// </summary>
        public static bool WriteCalibrationPacket(IUSBInterface usb, int frameID, int portID, CalibrationPacket pkt, bool toProm)
        {
            if (usb == null)
                return false;

            if (toProm)
            {
                pkt.AccessType = Vista.HAL.Spider.PromAccess.Write;
            }
            else
            {
                pkt.AccessType = Vista.HAL.Spider.PromAccess.None;
            }

            bool writeRetVal = usb.WritePacket(pkt, frameID, portID, PacketType.Calibration);
            if (writeRetVal == false)
            {
                return false;
            }

            // SLEEP
            if (toProm)
            {
                Thread.Sleep(Settings.CalToPromDelayAfterWrite);
            }

            return true;
        }
 
        /// <summary>
        /// Reads pixels as Pixel10Bit by passing false for the 8-bit flag.
        /// </summary>
        public static ArrayList GetLineAsPixelArray(SpiderUSB usb, int frameID, int portID, int page, int row, int start, int width)
        {
            return GetLineAsPixelArray(usb, frameID, portID, page, row, start, width, false);
        }

        /// <summary>
        /// Reads width pixels of one row starting at column start and returns them as Pixel8Bit or
        /// Pixel10Bit objects; returns null if any packet read fails, never a partial line.
        /// </summary>
        public static ArrayList GetLineAsPixelArray(SpiderUSB usb, int frameID, int portID, int page, int row, int start, int width, bool bits8)
        {
            ArrayList responsePixels = new ArrayList();

            int totalPixels = width * 2;
            int packetsPerImageRow = totalPixels / DataIOPacket.MAXDATASIZE;
            if ((totalPixels % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetsPerImageRow++;
            }

            int currentPixel = start;
            for (int j = 0; j < packetsPerImageRow; j++)
            {
                DataIOPacket pkt = new DataIOPacket();
                pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.OpComplete;
                pkt.ReadFlag = Vista.HAL.DataIOReadFlag.ReadData;
                pkt.RowAddr = (ushort)row;
                // The column address counts four bytes per pixel, e.g. start 10 gives 40 for the
                // first packet.
                pkt.StartColAddr = (ushort)(currentPixel * 4);
                pkt.Location = (ushort)page;
                pkt.NumOfWords = DataIOPacket.MAXDATASIZE;

                int response = ReadDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, settings.SampleDelayBeforePoll, settings.SampleDelayBetweenPolls, settings.SamplePollCount);
                if (response < 0)
                {
                    return null;
                }

                int pixelsInPacket = 0;
                // Stops at start + width or when the packet's words run out, two words per pixel.
                while (pixelsInPacket < (DataIOPacket.MAXDATASIZE - 1) && currentPixel < start + width)
                {
                    uint word = pkt.GetData(pixelsInPacket++);
                    // Low word then high word form the 32-bit value, e.g. 0x5678 and 0x1234 give
                    // 0x12345678.
                    word |= (uint)pkt.GetData(pixelsInPacket++) << 16;

                    if (bits8)
                    {
                        // The top byte is forced to 0xFF whatever was read, which matches the 255
                        // alpha of the 8-bit test pixels.
                        Pixel8Bit pixel = new Pixel8Bit(word | 0xFF000000);

                        responsePixels.Add(pixel);
                    }
                    else
                    {
                        Pixel10Bit pixel = new Pixel10Bit(word);

                        responsePixels.Add(pixel);
                    }

                    currentPixel++;
                }
            }

            return responsePixels;
        }

        /// <summary>
        /// Writes a pixel list to one row as ImageIO packets, each pixel as its LSW and MSW, using
        /// the test write delays; true only if no packet failed.
        /// </summary>
        public static bool SetLineFromPixelArray(SpiderUSB usb, int frameID, int portID, int page, int row, int start, ArrayList pixels)
        {
            // Ceiling division of pixels * 2 words into packets.
            int pixelSize = (pixels.Count * 2);
            int packetCount = (pixelSize / DataIOPacket.MAXDATASIZE);
            if ((pixelSize % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetCount++; //  Use plus one to catch the last packet
            }

            int currentPixel = start;
            int errorCount = 0, extraPolls = 0;

            for (int i = 0; i < packetCount; i++)
            {
                int pixelsInPacket = 0;
                DataIOPacket pkt = new DataIOPacket();
                pkt.FrameID = (byte)frameID;
                pkt.PortID = (byte)portID;
                pkt.Type = PacketType.ImageIO;
                pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
                pkt.RowAddr = (ushort)row;
                pkt.StartColAddr = (ushort)(currentPixel * 4);
                // Any pixel that is not a Pixel10Bit is cast to Pixel8Bit, so an object of another
                // type in the list throws.
                while ((currentPixel < pixels.Count) && (pixelsInPacket < (DataIOPacket.MAXDATASIZE - 1)))
                {
                    if (pixels[currentPixel] is Pixel10Bit)
                    {
                        Pixel10Bit pixel = (Pixel10Bit)pixels[currentPixel++];
                        pkt.SetData(pixelsInPacket++, pixel.LSW);
                        pkt.SetData(pixelsInPacket++, pixel.MSW);
                    }
                    else
                    {
                        Pixel8Bit pixel = (Pixel8Bit)pixels[currentPixel++];
                        pkt.SetData(pixelsInPacket++, pixel.LSW);
                        pkt.SetData(pixelsInPacket++, pixel.MSW);
                    }
                }

                pkt.Location = (ushort)page;
                pkt.NumOfWords = (ushort)pixelsInPacket;

                // Writes that begin at column 0 get an extra 10 ms before each packet and the
                // retry below.
                if (start == 0)
                {
                    Thread.Sleep(10);
                }

                // The final packet gets a 100 ms pause both before and after it is sent.
                if (currentPixel == pixels.Count)
                {
                    Thread.Sleep(100);
                }

                int result = WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, 
                                               settings.WriteImageDelayBeforePollTest, settings.WriteImageDelayBetweenPollsTest, settings.WriteImagePollCountTest);

                // For start 0, any non-zero result, including a count of extra polls, clears the
                // USB input twice and resends the packet once.
                if (start == 0 && result != 0)
                {
                    //  Reset and try again
                    usb.ClearInPackets();
                    Thread.Sleep(10);
                    usb.ClearInPackets();
                    Thread.Sleep(10);

                    result = WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, 
                                               settings.WriteImageDelayBeforePollTest, settings.WriteImageDelayBetweenPollsTest, settings.WriteImagePollCountTest);
                }

                if (currentPixel == pixels.Count)
                {
                    Thread.Sleep(100);
                }
                Thread.Sleep(2);

                if (result < 0)
                {
                    TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                    errorCount++;
                }
                else if (result > 0)
                {
                    extraPolls += result;
                }

                // The sixth failed packet ends the line.
                if (errorCount > 5)
                {
                    TraceQueue.Trace("Aborting Image Write, Error Limit Exceeded", TracingLevel.Error);
                    break;
                }
            }

            if (errorCount == 0) return true;

            return false;
        }

        /// <summary>
        /// Fills rows vstart to vstart + rows - 1 with full-scale 10-bit white and black in runs of
        /// two packets: packets 0 and 1 of a row are white, 2 and 3 black, and so on, starting
        /// again with white on every row.
        /// </summary>
        public static void WriteCalibrationImage(SpiderUSB usb, OutputSpider output, int frameID, int portID,
                                            int page, int rows, int vstart, int height, int width)
        {
            Pixel10Bit bright = new Pixel10Bit(1023, 1023, 1023);
            // Pixel10Bit(0u) is the all-zero word.
            Pixel10Bit dark = new Pixel10Bit(0u);
            
            output.SetFrameBuffer(page, true, false);
            
            int totalPixels = width * 2;
            int packetsPerImageRow = totalPixels / DataIOPacket.MAXDATASIZE;
            if ((totalPixels % DataIOPacket.MAXDATASIZE) > 0)
            {
                packetsPerImageRow++;
            }

            for (int i = 0; i < rows; i++)
            {
                int currentPixel = 0;
                Pixel10Bit color = bright;
                bool showBlack = true;

                for (int j = 0; j < packetsPerImageRow; j++)
                {
                    int pixelsInPacket = 0;

                    DataIOPacket pkt = new DataIOPacket();
                    pkt.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteDataCricket; 
                    pkt.RowAddr = (ushort)(vstart + i);
                    pkt.StartColAddr = (ushort)(currentPixel*4);
                    pkt.Location = (ushort)page;
                    while (currentPixel < width && pixelsInPacket < DataIOPacket.MAXDATASIZE-1)
                    {
                        pkt.SetData(pixelsInPacket++, (ushort)(color.Word32 & 0xFFFF));
                        pkt.SetData(pixelsInPacket++, (ushort)((color.Word32 >> 16) & 0xFFFF));

                        currentPixel++;
                    }
                    pkt.NumOfWords = (ushort)pixelsInPacket;

                    // No delay before polling and at most 20 polls; a failed packet is traced but
                    // the image continues.
                    int result = WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, 0, 0, 20);
                    if (result < 0)
                    {
                        TraceQueue.Trace("Error Writing DataIOPacket", TracingLevel.Error);
                    }

                    // TOGGLE FOR LA
                    if (showBlack)
                    {
                        showBlack = false;
                    }
                    else
                    {
                        if (color == bright)
                        {
                            color = dark;
                        }
                        else
                        {
                            color = bright;
                        }
                        showBlack = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a ReConfigure packet with pollCount 0, so WriteDataIOPacket returns right after
        /// the write without waiting for a reply.
        /// </summary>
        public static void ResetFPGA(IUSBInterface usb, int frameID, int portID)
        {
            TraceQueue.Trace("Resetting FPGA at " + "Frame: " + frameID + " Port: " + portID);

            DataIOPacket packet = new DataIOPacket();
            packet.Type = PacketType.ImageIO;
            packet.WriteFlag = Vista.HAL.DataIOWriteFlag.ReConfigure;
            packet.Location = 100;

            int response = WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, packet, 0, 0, 0);
            if (response < 0)
            {
                TraceQueue.Trace("Error Resetting FPGA " + "at Frame: " + frameID + " Port: " + portID, TracingLevel.Error);
            }
        }

        /// <summary>
        /// Splits a table into packets of up to 246 words and writes each at its starting table
        /// offset doubled into StartColAddr; reverse adds 512 to the offset first. Example: 512
        /// entries make packets of 246, 246 and 20 words at 0, 492 and 984, or at 1024, 1516 and
        /// 2008 when reversed.
        /// </summary>
        public static void WriteLut(IDataIOChannel channel, ushort[] table, bool reverse, int lutLocation, int lutRow)
        {
            int packetCount = table.Length / 246;
            if ((table.Length % 246) > 0)
            {
                packetCount++;
            }

            int o = 0;
            for (int i = 0; i < packetCount; i++)
            {
                DataIOPacket packet = new DataIOPacket();
                packet.Location = (ushort)lutLocation;
                packet.RowAddr = (ushort)lutRow;
                packet.StartColAddr = reverse == true ? (ushort)((o + 512) * 0x02) : (ushort)(o * 0x02);
                packet.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
                
                int size = 0;
                while (size < 246 && o < table.Length)
                {
                    packet.SetData(size++, table[o++]);
                }

                packet.NumOfWords = (ushort)size;

                // Fixed 10 ms delays and 10 polls; a failed packet is traced and the remaining
                // ones are still sent.
                int result = channel.WriteDataIOPacket(packet, 10, 10, 10);
                if (result < 0)
                {
                    TraceQueue.Trace("Error Writing Lut", TracingLevel.Error);
                }
            }
        }

        /// <summary>
        /// Builds a 512-entry blend curve for one edge, with that edge's blend size as the curve
        /// length and 1023 minus the black level as the top value.
        /// </summary>
        public static UInt16[] GetBlendData(BlendData data, OutputEdge edge)
        {
            BlendEdge e = data.Edges[edge];

            return GetTable(data.BlendCalcType, 512, e.BlendSize, 1023 - data.BlackLevel, e.GammaControl1,
                            e.BezierControl1, e.BezierControl2, e.VelocityControl1, e.VelocityControl2, true);
        }

        /// <summary>
        /// Right and bottom edges are written with the offset shifted by 512 entries through
        /// WriteLut's reverse flag.
        /// </summary>
        public static void WriteBlendLut(IDataIOChannel channel, BlendData data, OutputEdge edge, int location, int row)
        {
            UInt16[] table = GetBlendData(data, edge);
            bool reverse = false;
            if (edge == OutputEdge.Right || edge == OutputEdge.Bottom)
            {
                reverse = true;
            }

            WriteLut(channel, table, reverse, location, row);
        }

        /// <summary>
        /// Has the still server render a blend for the given rotation and size, then captures its
        /// colour and alpha frames into location through the still-capture channel. Unlike
        /// writeStillServerImage it waits a fixed ImageServerDelayBeforeCapture before each capture
        /// instead of checking the last pixel.
        /// </summary>
        public static bool WriteBlendImage(IDataIOChannel channel, RotationMode rotation, BlendData blend, int location, int width, int height)
        {
            IDataIOStillCaptureChannel stillChannel = channel as IDataIOStillCaptureChannel;
            if (settings.ImageServerAvailable == false || channel == null || stillChannel == null)
            {
                return false;
            }

            if (stillManager.Running == false || stillManager.Connected == false)
            {
                // CONNECT TO THE STILL SERVER
                if (stillManager.Startup(settings.ImageServerAddress, settings.ImageServerPort) == false)
                {
                    TraceQueue.Trace("Unable to initialize connection to still server.", TracingLevel.Warning);
                    return false;
                }
            }

            int connectorWidth;
            int connectorHeight;
            if (stillChannel.CaptureSourceIsPresent(out connectorWidth, out connectorHeight) == false)
            {
                TraceQueue.Trace("Still server video connection not detected.  Unable to use capture server channel.",
                                 TracingLevel.Warning);
                return false;
            }

            // SET THE SIZE THE IMAGE WILL NEED TO BE FOR CAPTURE THEN SET THE THE PACKETS TO ALL VALUES 255
            stillChannel.SetImageCaptureSize(width, height);

            stillChannel.SetFrameBufferForFrameCapture(new StillImageCaptureInfo(location));

            if (stillManager.SetSize(width, height) == false)
            {
                TraceQueue.Trace("Failed to set target image size", TracingLevel.Warning);
                return false;
            }

            // WRITE THE IMAGE TO THE STILL SERVER
            if (stillManager.WriteBlend(blend, rotation, width, height) == false)
            {
                TraceQueue.Trace("Failed to load blend at still server", TracingLevel.Warning);
                return false;
            }

            // SET THE STILL SERVER TO THE NORMAL VIDEO COLOR MODE
            if (stillManager.SetMode(StillServerDisplayMode.NormalRGB) == false)
            {
                TraceQueue.Trace("Failed to set normal image mode", TracingLevel.Warning);
                return false;
            }

            // WAIT A LITTLE WHILE USING STANDARD SLEEP
            Thread.Sleep(settings.ImageServerDelayBeforeCapture);

            // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
            stillChannel.CaptureVideoFrame(new StillImageCaptureInfo(location, false));

            // SET THE STILL SERVER TO THE ALPHA MODE
            if (stillManager.SetMode(StillServerDisplayMode.NormalAlpha) == false)
            {
                TraceQueue.Trace("Failed to set alpha image mode", TracingLevel.Warning);
                return false;
            }

            // WAIT A LITTLE WHILE USING STANDARD SLEEP
            Thread.Sleep(Settings.ImageServerDelayBeforeCapture);

            // CAPTURE THE FRAME THE STILL SERVER IS DISPLAYING
            stillChannel.CaptureVideoFrame(new StillImageCaptureInfo(location, true));

            stillChannel.CaptureComplete();

            return true;
        }

        /// <summary>
        /// Returns an identity table when gamma is exactly 1 and the table spans 0 to
        /// maxGammaValue, e.g. 1024 entries with a maximum of 1023; otherwise a gamma curve over
        /// the whole table from GetTable.
        /// </summary>
        public static UInt16[] GetGammaTable(int tableSize, int maxGammaValue, float gamma)
        {
            // if gamma is 1, load identity table
            if (gamma == 1.0 && tableSize == maxGammaValue + 1)
            {
                UInt16[] table = new UInt16[tableSize];
                for (ushort i = 0; i < tableSize; i++)
                {
                    table[i] = i;
                }
                return table;
            }

            return GetTable(BlendCalculations.Gamma, tableSize, tableSize, maxGammaValue, gamma, 0, 0, 0, 0, false);
        }

        /// <summary>
        /// Fills tableSize entries: the first curveSize follow the chosen curve and the rest hold
        /// maxValue, each rounded to a ushort. In blend mode the input runs from 0 to 1 over
        /// curveSize and the gamma curve is mirrored as m minus f(1 - i); otherwise the input is j
        /// / tableSize. Example: tableSize 512 and curveSize 100 give a curve in entries 0-99 and
        /// maxValue in 100-511.
        /// </summary>
        public static UInt16[] GetTable(BlendCalculations calcType, int tableSize, int curveSize, float maxValue, float gamma,
                                        float bezier1, float bezier2, float velocity1, float velocity2, bool blend)
        {
            UInt16[] table = new UInt16[tableSize];
            float i = 0.0f;
            float m = maxValue;
            float o = 0.0f;

            for (int j = 0; j < tableSize; j++)
            {
                if (j < curveSize)
                {
                    if (blend) i = (float)j / curveSize;
                    else i = (float)j / tableSize;
                    // A calcType that matches none of these branches leaves o at its previous
                    // value, 0 for the first entry.
                    if (calcType == FenvoRix.BlendCalculations.Bezier)
                    {
                        o = Transforms.Bezier(i, 0, (bezier1) * m, (bezier2) * m, m);
                    }
                    else if (calcType == FenvoRix.BlendCalculations.Gamma)
                    {
                        if (blend)
                        {
                            o = m - Transforms.Gamma(1 - i, gamma, m);
                        }
                        else
                        {
                            o = (float)Transforms.Gamma(i, gamma, m);
                        }
                    }
                    else if (calcType == FenvoRix.BlendCalculations.Velocity)
                    {
                        // The velocity curve is mirrored as m minus f(1 - i) in blend and
                        // non-blend use alike.
                        o = m - (float)Transforms.Velocity(1 - i, velocity1, velocity2, 0, m, tableSize);
                    }
                }
                else
                {
                    o = m;
                }

                // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
                table[j] = (ushort)Math.Round(o);
            }

            return table;
        }

        public static bool Write10BitGammaLut(IDataIOChannel channel, float gamma, int lutLocation, int lutRowAddress)
        {
            return WriteGammaLut(channel, gamma, lutLocation, lutRowAddress, 1024, 1023);
        }

        /// <summary>
        /// Writes a gamma table of tableSize entries in packets of up to 246 words, building it
        /// with 1 / gamma as GetGammaTable's gamma. Each packet is retried once after a 600 ms
        /// pause, and the method returns false at the first packet that fails twice. Example: 1024
        /// entries take five packets, four of 246 words and one of 40.
        /// </summary>
        public static bool WriteGammaLut(IDataIOChannel channel, float gamma, int lutLocation, int lutRowAddress, int tableSize, int maxGammaValue)
        {
            if (channel == null)
            {
                return false;
            }

            int j = 0;
            UInt16[] table = GetGammaTable(tableSize, maxGammaValue, (1.0f / gamma));
            int packetCount = tableSize / 246;
            if ((tableSize % 246) > 0)
            {
                packetCount++;
            }

            //  Write the new values
            for (int i = 0; i < packetCount; i++)
            {
                DataIOPacket packet = new DataIOPacket();
                packet.Type = PacketType.ImageIO;
                packet.WriteFlag = Vista.HAL.DataIOWriteFlag.WriteData;
                packet.Location = (ushort)lutLocation;
                // For LayerSpider, OutputSpider and OutputDX4Spider channels the row is fixed and
                // the doubled entry index goes in StartColAddr; other channels carry the entry
                // index itself in RowAddr.
                if ((channel as LayerSpider) != null || (channel as OutputSpider) != null || (channel as OutputDX4Spider) != null)
                {
                    packet.RowAddr = (ushort)lutRowAddress;
                    packet.StartColAddr = (ushort)(j * 2);
                }
                else
                {
                    packet.RowAddr = (ushort)j; // BYTE OFFSET (FOR SPIDER DEV)
                }
                
                
                int size = 0;
                while (size < 246 && j < tableSize)
                {
                    packet.SetData(size++, table[j++]);
                }
                packet.NumOfWords = (ushort)size;

                // 20 ms before polling, 20 ms between polls and at most 10 polls.
                int result = channel.WriteDataIOPacket(packet, 20, 20, 10);
                if (result < 0)
                {
                    // NOT SURE WHY THIS IS RETURNING -1 SEEMS LIKE IT IS LEAVEIN A PACKET IN THE BUFFER TO BE READ
                    // SLEEP FOR A WHILE TO LET USB GET CAUGHT UP
                    Thread.Sleep(600);
                    result = channel.WriteDataIOPacket(packet, 20, 20, 10);

                    if (result < 0)
                    {
                        TraceQueue.Trace("Timed out writing Gamma Packet on Frame " + channel.FrameID + " Port " + channel.PortID, TracingLevel.Warning);
                    }
                }

                if (result < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a 512-entry black-level table for one edge. If the edge's black level is off, the
        /// table is all BlackLevel when the opposite edge has it on and all zero otherwise; if
        /// BlackLevel is 0 or both ramp bounds are 0 it is flat at BlackLevel. Otherwise it is 0
        /// before BlcRampStart, a velocity ramp up to BlcRampEnd and BlackLevel after, e.g. start
        /// 100 and end 200 give zeros in 0-99, the ramp in 100-199 and BlackLevel in 200-511.
        /// </summary>
        public static ushort[] GetBlcData(BlendData data, OutputEdge outputEdge)
        {
            ushort i = (ushort)data.BlackLevel;
            UInt16[] table = new UInt16[512];

            // FIGURE OUT WHICH EDGE YOU NEED TO CONSIDER IN THE DATA (FULL BLEED OUT OF THE EDGE OR INWARD)
            BlendEdge edge = data.Edges[outputEdge];

            if (edge.BlacklevelEnabled == false)
            {
                // Left and Right swap, as do Top and Bottom; any other edge value checks Right.
                OutputEdge newOutputEdge = OutputEdge.Right;

                if (outputEdge == OutputEdge.Left)
                {
                    newOutputEdge = OutputEdge.Right;
                }
                else if (outputEdge == OutputEdge.Right)
                {
                    newOutputEdge = OutputEdge.Left;
                }
                else if (outputEdge == OutputEdge.Top)
                {
                    newOutputEdge = OutputEdge.Bottom;
                }
                else if (outputEdge == OutputEdge.Bottom)
                {
                    newOutputEdge = OutputEdge.Top;
                }

                if (data.Edges[newOutputEdge].BlacklevelEnabled == true)
                {
                    for (int j = 0; j < 512; j++)
                    {
                        table[j] = i;
                    }
                }

                // A new ushort array starts as all zeros, so returning it unfilled yields a zero
                // table.
                return table;
            }

            if (data.BlackLevel == 0 || (edge.BlcRampStart == 0 && edge.BlcRampEnd == 0))
            {
                for (int j = 0; j < 512; j++)
                {
                    table[j] = i;
                }
                return table;
            }

            float ratio = 0;
            float maxValue = data.BlackLevel;
            float value = 0;
 
            int size = edge.BlcRampEnd - edge.BlcRampStart;
            for (int j = 0; j < 512; j++)
            {
                if (j < edge.BlcRampStart)
                {
                    table[j] = 0;
                }
                else if (j < edge.BlcRampEnd)
                {
                    // ratio runs from 0 at BlcRampStart toward 1 just before BlcRampEnd; j = 150
                    // in a 100-200 ramp gives 0.5.
                    ratio = (j - edge.BlcRampStart) / (float)size;
                    value = (float)Transforms.Velocity(ratio, edge.BlcRampRound1, edge.BlcRampRound2, 0, maxValue, size);

                    table[j] = (ushort)Math.Round(value);
                }
                else
                {
                    // REACHED THE LAST INDEX BEYOND THE END BOUNDS
                    table[j] = i;
                }
            }

            return table;
        }

        /// <summary>
        /// Right and bottom edges use the reversed offset, as in WriteBlendLut.
        /// </summary>
        public static void WriteBlcLut(IDataIOChannel channel, BlendData data, OutputEdge edge, int lutLocation, int lutRowAddress)
        {
            UInt16[] blc = GetBlcData(data, edge);
            bool reverse = false;
            if (edge == OutputEdge.Right || edge == OutputEdge.Bottom)
            {
                reverse = true;
            }
            WriteLut(channel, blc, reverse, lutLocation, lutRowAddress);
        }

        /// <summary>
        /// Busy-waits, yielding with Thread.Sleep(0) and reading Microseconds after each Stop,
        /// until at least x100us times 100 microseconds have passed since Start, e.g. 5 means at
        /// least 500 microseconds; zero or negative values end on the first check.
        /// </summary>
        public static void HighResDelay(int x100us)  //  x100us = 1 means to sleep for 100 us
        {
            HighResTimer timer = new HighResTimer();
            timer.Start();
            bool done = false;

            while (!done)
            {
                timer.Stop();
                if (((int)timer.Microseconds / 100) < x100us)
                {
                    Thread.Sleep(0);
                }
                else
                {
                    done = true;
                }
            }
        }

        #endregion
    }
}
