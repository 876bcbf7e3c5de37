/*
 * Keeps one shared Spyder configuration in static state and provides the operations the
 * configuration GUI performs on it: loading and saving, applying and storing templates, measuring
 * virtual inputs (VIs), laying out pixel spaces, building drawing data, and searching for a VI
 * partitioning that fits the available frames. Pixel spaces are laid out left to right with
 * PixelSpaceSpacing between them. Partitioned layouts start at each partition's renewal point, and
 * when preview is on, scaled preview copies sit to the right. GenerateVIAndHardwareConfiguration
 * writes VIRenewalPoints, HardwareAllocations and each setup's VIPartitionID, which
 * GetPixelSpaces, GetPreviewPixelSpaces and GenerateDrawingData later read. Most mutators raise
 * SpyderConfigurationChanged or TemplateListChanged so views can refresh.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using FenvoRix;
using Vista.Controls.ParallelConfiguration.Templates;
using Vista.Diagnostics;
using Vista.SystemManager;

#endregion

namespace Vista.Controls.ParallelConfiguration
{
    public class Configuration
    {
        #region Events

        /// <summary>
        /// Raised only when GUIDisplayMode actually changes value; the sender is always null
        /// because the state is static.
        /// </summary>
        public static event EventHandler GUIDisplayModeChanged;
        /// <summary>
        /// Copying-free null check: handlers are invoked directly on the field, so listeners are
        /// whatever is subscribed at the moment of the call.
        /// </summary>
        protected static void OnGUIDisplayModeChanged(EventArgs e)
        {
            if (GUIDisplayModeChanged != null)
            {
                GUIDisplayModeChanged(null, e);
            }
        }

        // Notification for any changes to any of the individual members of a SpyderConfiguration object
        public static event EventHandler SpyderConfigurationChanged;
        /// <summary>
        /// The sender passed to handlers is the current shared spyderConfig, so after
        /// SetSpyderConfig listeners receive the new instance.
        /// </summary>
        protected static void OnSpyderConfigurationChanged(EventArgs e)
        {
            if (SpyderConfigurationChanged != null) SpyderConfigurationChanged(spyderConfig, e);
        }


        #endregion

        #region Statics
                
        /// <summary>
        /// Only a file name: initVIOverlayColors creates the bitmap under AppDataPath, and drawing
        /// data refers to it by this bare name.
        /// </summary>
        protected static string psBackgroundFile = "Config GUI - PS.bmp";
        /// <summary>
        /// Filled in the static constructor; a partition's index is taken modulo this list's count
        /// to pick its overlay colour.
        /// </summary>
        protected static List<Color> viOverlayColors;
        protected static TemplateList templateList = new TemplateList();

        /// <summary>
        /// The single configuration that every static method reads and mutates; SetSpyderConfig
        /// replaces it wholesale.
        /// </summary>
        protected static SpyderConfiguration spyderConfig = new SpyderConfiguration();
        // Stores the list of output configurations.

        protected static OutputConfigFactorySortedList formatList = new OutputConfigFactorySortedList();

        /// <summary>
        /// The sender is templateList; raised after template add and remove attempts, whether or
        /// not they succeeded.
        /// </summary>
        public static event EventHandler TemplateListChanged;
        protected static void OnTemplateListChanged(EventArgs e)
        {
            if (TemplateListChanged != null) TemplateListChanged(templateList, e);
        }
        
        /// <summary>
        /// A separate instance from formatList; the static constructor removes two triple-1080i
        /// formats from this list only, and preview widths and heights are looked up here.
        /// </summary>
        protected static OutputConfigFactorySortedList outputList = new OutputConfigFactorySortedList();
        public static OutputConfigFactorySortedList FactoryOutputList
        {
            get { return outputList; }
        }

        /// <summary>
        /// Starts in Logo mode, for which GenerateDrawingData returns empty drawing data.
        /// </summary>
        static DisplayMode guiDisplayMode = DisplayMode.Logo;
        public static DisplayMode GUIDisplayMode
        {
            get { return guiDisplayMode; }
            set
            {
                // Comparing first keeps repeated assignments of the same mode from re-raising the
                // event.
                if (guiDisplayMode != value)
                {
                    guiDisplayMode = value;
                    OnGUIDisplayModeChanged(EventArgs.Empty);
                }
            }
        }

        public static Color PixelSpaceBgColor
        {
            get { return Color.DarkGray; }
        }

        /// <summary>
        /// Gap in pixels left between neighbouring pixel spaces in every horizontal layout here,
        /// and between program spaces and the preview strip.
        /// </summary>
        public static int PixelSpaceSpacing
        {
            get
            {
                // Reads HardwareType from the configuration itself, not from the first frame's
                // model as GetHardwareType does.
                if (spyderConfig != null && spyderConfig.HardwareType == HardwareType.Matrix)
                {
                    return 8;
                }
                return 4;
            }
        }

        /// <summary>
        /// Cached after the first build; null means the folder path has not been resolved yet.
        /// </summary>
        private static string appDataPath = null;
        public static string AppDataPath
        {
            get
            {
                // Resolved once; the directory is created on this first access, so callers and the
                // background bitmap generator can write files into it straight away.
                if (appDataPath == null)
                {
                    appDataPath = Path.Combine(GlobalSettings.UserDataFolder, "Configuration GUI");
                    if (!Directory.Exists(appDataPath))
                    {
                        Directory.CreateDirectory(appDataPath);
                    }
                }
                return appDataPath;
            }
        }

        #endregion


        #region Templates

        public static TemplateList GetTemplateList()
        {
            return templateList;
        }
        /// <summary>
        /// Snapshots the current pixel space setups into a new user template and persists the user
        /// templates; the return value is the save result.
        /// </summary>
        public static bool AddUserTemplate(string name, string description)
        {
            try
            {
                List<PixelSpaceSetup> setups = new List<PixelSpaceSetup>();
                // Setups are cloned so the stored template holds its own objects rather than the
                // live configuration entries.
                foreach (PixelSpaceSetup setup in Configuration.spyderConfig.PixelSpaceSetups.Values)
                {
                    setups.Add(setup.Clone());
                }
                templateList.AddTemplate(name, description, setups.ToArray());
                return templateList.SaveUserTemplates();
            }
            finally
            {
                // In a finally block so listeners refresh even if adding or saving throws.
                OnTemplateListChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Listeners are notified whether or not the deletion succeeded.
        /// </summary>
        public static bool RemoveUserTemplate(string name)
        {
            bool retVal = templateList.DeleteUserTemplate(name);
            OnTemplateListChanged(EventArgs.Empty);
            return retVal;
        }
        
        /// <summary>
        /// Copies a template's pixel space setups into the configuration, either replacing or
        /// adding to the existing ones.
        /// </summary>
        public static void ApplyTemplate(Template template, FactoryOutputFormat defaultFormat, bool addToExisting)
        {
            try
            {
                // The clear happens before the null check, so a null template with addToExisting
                // false leaves the configuration with no setups.
                if (!addToExisting)
                {
                    Configuration.spyderConfig.PixelSpaceSetups.Clear();
                }

                if (template == null || template.PixelSpaceSetups == null) return;

                for (int i = 0; i < template.PixelSpaceSetups.Count; i++)
                {
                    // Takes the lowest free key each time; with existing keys 0 and 2 the first
                    // copied setup gets 1 and the next gets 3.
                    int key = getUniqueKey(Configuration.spyderConfig.PixelSpaceSetups.Keys);
                    // A new PixelSpaceSetup built from the template entry, so the template itself
                    // is not mutated by the format change below.
                    PixelSpaceSetup setup = new PixelSpaceSetup(template.PixelSpaceSetups.Values[i]);
                    // Only templates that allow it have their output format replaced by the
                    // caller's default format from formatList.
                    if (template.AllowFormatChange)
                    {
                        // Set the PixelSpaceSetup's OutputFormat to the Output Configuration specified in the SpyderFrame
                        setup.OutputFormat = formatList[defaultFormat];
                    }
                    Configuration.spyderConfig.PixelSpaceSetups.Add(key, setup);
                }
            }
            finally
            {
                // Raised on every exit path, including the early return for a null template.
                OnSpyderConfigurationChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Returns true with userCancelled set when the dialog is dismissed; in that case the
        /// current configuration is left untouched.
        /// </summary>
        public static bool LoadSpyderConfig(IWin32Window owner, bool browseForFile, string fileName, out bool userCancelled)
        {
            userCancelled = false;
            if (browseForFile)
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.AutoUpgradeEnabled = true;
                ofd.Filter = "XML Data files (*.xml)|*.xml|All Files (*.*)|*.*";
                ofd.FilterIndex = 0;
                ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                ofd.FileName = "Spyder Configuration.xml";
                DialogResult result = ofd.ShowDialog(owner);
                // The chosen path replaces the fileName argument, so that argument is used only
                // when browseForFile is false.
                fileName = ofd.FileName;
                if (result != DialogResult.OK)
                {
                    userCancelled = true;
                    return true;
                }
            }

            // The existing configuration is cleared before loading, and listeners are notified
            // afterwards whatever Load returned.
            ClearSpyderConfig();
            bool retVal = spyderConfig.Load(fileName);
            OnSpyderConfigurationChanged(EventArgs.Empty);
            return retVal;
        }
        /// <summary>
        /// Same clear-load-notify sequence as LoadSpyderConfig, using the configuration's own
        /// default file.
        /// </summary>
        public static bool LoadSpyderConfigDefault()
        {
            ClearSpyderConfig();
            bool retVal = Configuration.spyderConfig.Load();
            OnSpyderConfigurationChanged(EventArgs.Empty);
            return retVal;
        }
        /// <summary>
        /// Mirrors LoadSpyderConfig's dialog handling; saving changes nothing in memory, so no
        /// change event is raised.
        /// </summary>
        public static bool SaveSpyderConfig(IWin32Window owner, bool browseForFile, string fileName, out bool userCancelled)
        {
            userCancelled = false;
            if (browseForFile)
            {
                System.Windows.Forms.SaveFileDialog sfd = new SaveFileDialog();
                sfd.AutoUpgradeEnabled = true;
                sfd.Filter = "XML Data files (*.xml)|*.xml|All Files (*.*)|*.*";
                sfd.FilterIndex = 0;
                sfd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                sfd.FileName = "Spyder Configuration.xml";
                DialogResult result = sfd.ShowDialog(owner);
                fileName = sfd.FileName;
                if (result != DialogResult.OK)
                {
                    userCancelled = true;
                    return true;
                }
            }
            return spyderConfig.Save(fileName);
        }
        public static bool SaveSpyderConfigDefault()
        {
            return spyderConfig.Save();
        }
        public static bool ClearSpyderConfig()
        {
            return spyderConfig.Clear();
        }
        /// <summary>
        /// Checks for the file at DefaultConfigurationFile, the path LoadSpyderConfigDefault and
        /// SaveSpyderConfigDefault are expected to use.
        /// </summary>
        public static bool DefaultSpyderConfigurationExists
        {
            get
            {
                return File.Exists(spyderConfig.DefaultConfigurationFile);
            }
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Takes the hardware type from the first frame's model information and falls back to XL
        /// when there is no frame or no model info.
        /// </summary>
        public static HardwareType GetHardwareType()
        {
            if (spyderConfig.SpyderFrames.Count > 0 && spyderConfig.SpyderFrames.Values[0] != null && spyderConfig.SpyderFrames.Values[0].ModelInfo != null) return spyderConfig.SpyderFrames.Values[0].ModelInfo.HardwareType;
            return HardwareType.XL;
        }


        /// <summary>
        /// Raw VI width for a height and field rate on the frame-derived hardware type, with no
        /// stereo or preview adjustment.
        /// </summary>
        public static int GetVIWidth(int viHeight, FieldRate viFieldRate)
        {
            return VICalculations.GetVIWidth(GetHardwareType(), viHeight, viFieldRate);
        }
        /// <summary>
        /// Non-Matrix hardware halves the width for stereo and can subtract the preview output's
        /// active width. For example, a raw 4096 in stereo becomes 2048, and with a 1920-wide
        /// preview subtracted it becomes 128.
        /// </summary>
        public static int GetVIWidth(int viHeight, bool subtractPreviewPixels)
        {
            int retVal = GetVIWidth(viHeight, Configuration.spyderConfig.VIFieldRate);
            if (Configuration.spyderConfig.HardwareType != HardwareType.Matrix)
            {
                if (Configuration.spyderConfig.StereoVIConfiguration)
                {
                    retVal /= 2;
                }
                if (subtractPreviewPixels)
                {
                    OutputConfig previewFormat = new OutputConfig(outputList[Configuration.spyderConfig.PreviewFormat]);
                    retVal -= previewFormat.HActive;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Current usable VI width: derived height, and preview pixels removed when preview is
        /// enabled.
        /// </summary>
        public static int GetVIWidth()
        {
            return GetVIWidth(GetVIHeight(), Configuration.spyderConfig.PreviewEnabled);
        }
        /// <summary>
        /// A VIHeight of -1 means the height is derived from the pixel spaces instead of being
        /// fixed.
        /// </summary>
        public static int GetVIHeight()
        {
            if (spyderConfig.VIHeight != -1)
            {
                return spyderConfig.VIHeight;
            }
            // Tallest setup height and widest setup width; with no setups both stay 0.
            int logicalHeight = 0;
            int logicalMaxWidth = 0;
            SortedList<int, PixelSpaceSetup> setups = spyderConfig.PixelSpaceSetups;
            foreach (PixelSpaceSetup setup in setups.Values)
            {
                Rectangle rect = setup.GetRectangle();
                if (rect.Height > logicalHeight) logicalHeight = rect.Height;
                if (rect.Width > logicalMaxWidth) logicalMaxWidth = rect.Width;
            }
            // Matrix uses the tallest setup height directly; other hardware maps the tallest and
            // widest sizes through VICalculations.
            if (Configuration.spyderConfig.HardwareType == HardwareType.Matrix)
            {
                return logicalHeight;
            }
            return VICalculations.GetActualVIHeight(Configuration.spyderConfig.HardwareType, Configuration.spyderConfig.VIFieldRate, new Size(logicalMaxWidth, logicalHeight));
        }

        /// <summary>
        /// Stereo halves the count except on Matrix hardware, matching the halving in GetVIWidth.
        /// </summary>
        public static int GetPixelCount(int viHeight, FieldRate fieldRate, bool stereoscopic)
        {
            int retVal = GetPixelCount(viHeight, fieldRate);
            if (stereoscopic && GetHardwareType() != HardwareType.Matrix)
            {
                retVal /= 2;
            }
            return retVal;
        }
        public static int GetPixelCount(int viHeight, FieldRate fieldRate)
        {
            // A zero or negative height yields 0 without asking VICalculations for a width.
            if (viHeight <= 0) return 0;
            int viWidth = GetVIWidth(viHeight, fieldRate);
            return viHeight * viWidth;
        }
        public static int GetPixelCount()
        {
            return GetPixelCount(GetVIHeight(), spyderConfig.VIFieldRate);        
        }


        #region GetAreas/PixelSpaces

        /// <summary>
        /// Chooses between three regions for a partition: the full VI size anchored at the program
        /// boundary's origin, the program area extended over its preview strip, or just the program
        /// boundary.
        /// </summary>
        public static Rectangle GetAreaOfResponsibility(int partitionID, bool includePreview, bool coverEntireVI)
        {
            Rectangle boundary = GetAllProgram(partitionID);
            if (coverEntireVI)
            {
                int viHeight = GetVIHeight();
                // Passing !includePreview means the preview pixels stay in the width only when
                // preview is being included.
                int viWidth = GetVIWidth(viHeight, !includePreview);

                Rectangle retVal = new Rectangle(boundary.X, boundary.Y, viWidth, viHeight);
                return retVal;
            }
            else if (includePreview)
            {
                // The preview area is widened below to the full preview output width. For example,
                // a program boundary at X 0 with width 3000 and a preview strip starting at 3004
                // yields a width of 3004 + 1920 - 0 = 4924 for a 1920-wide preview.
                Rectangle previewBoundary = GetAllPreview(partitionID);
                // Expand preview boundary for GetAreaOfResponsibility's special case
                OutputConfigBase oc = outputList[spyderConfig.PreviewFormat];
                if (oc != null)
                {
                    previewBoundary.Width = oc.HActive;
                }

                // Height is the program height, because preview spaces are scaled down and never
                // taller than the program boundary's top-aligned area.
                var retVal = new Rectangle(boundary.X, boundary.Y, previewBoundary.Right - boundary.Left, boundary.Height);
                return retVal;
            }
            return boundary;
        }
        public static Rectangle GetAllProgram(int partitionID)
        {
            return getBoundaryRectangle(GetPixelSpaces(partitionID));
        }
        public static Rectangle GetAllPreview(int partitionID)
        {
            return getBoundaryRectangle(GetPreviewPixelSpaces(partitionID).Values);
        }
        /// <summary>
        /// Smallest rectangle enclosing all given pixel spaces; an empty list yields
        /// Rectangle.Empty rather than the inverted sentinel bounds.
        /// </summary>
        private static Rectangle getBoundaryRectangle(IList<PixelSpace> pixelSpaces)
        {
            if (pixelSpaces.Count == 0)
            {
                return Rectangle.Empty;
            }

            int bndLeft = int.MaxValue;
            int bndTop = int.MaxValue;
            int bndBottom = int.MinValue;
            int bndRight = int.MinValue;
            foreach (PixelSpace pixelSpace in pixelSpaces)
            {
                Rectangle pixelSpaceRect = pixelSpace.Rect;
                if (pixelSpaceRect.Right > bndRight)
                    bndRight = pixelSpaceRect.Right;
                if (pixelSpaceRect.Bottom > bndBottom)
                    bndBottom = pixelSpaceRect.Bottom;
                if (pixelSpaceRect.Top < bndTop)
                    bndTop = pixelSpaceRect.Top;
                if (pixelSpaceRect.Left < bndLeft)
                    bndLeft = pixelSpaceRect.Left;
            }
            Rectangle boundary = Rectangle.FromLTRB(bndLeft, bndTop, bndRight, bndBottom);
            return boundary;
        }

        // Returns the preview pixel spaces
        public static SortedList<int, PixelSpace> GetPreviewPixelSpaces(int partitionID)
        {
            // Builds scaled copies of a partition's pixel spaces, keyed by the original space's
            // ID, laid side by side to the right of its program area.
            SortedList<int, PixelSpace> retVal = new SortedList<int, PixelSpace>();
            List<PixelSpace> pixelSpaces = GetPixelSpaces(partitionID);

            // Determine the maximum width of the VIs
            int maxVIWidth = 0;
            // The scale is shared across partitions: it comes from the widest program boundary of
            // any partition, not from this one alone.
            for (int i = 0; i < spyderConfig.VIRenewalPoints.Count; i++)
            {
                Rectangle viRect = GetAllProgram(spyderConfig.VIRenewalPoints.Keys[i]);
                if (viRect.Width > maxVIWidth) maxVIWidth = viRect.Width;
            }

            // Determine what size the preview pixel spaces must be.
            OutputConfig previewFormat = new OutputConfig(outputList[spyderConfig.PreviewFormat]);
            // For example, a 1920-wide preview and a widest VI of 3840 give a scale of 0.5.
            float previewModeScale = previewFormat.HActive / (float)maxVIWidth;

            // Support preview pixels that are taller than the VI
            Rectangle boundaryRect = GetAllProgram(partitionID);
            int projectedPreviewViHeight = (int)Math.Ceiling(boundaryRect.Height * previewModeScale);
            // Caps the scaled height at half the preview output height minus 20. With VActive 1080
            // the cap is 520, so a 1080-high boundary projecting to 540 gets the scale reduced to
            // 520/1080, about 0.481.
            int maxPreviewVIHeight = (previewFormat.VActive) / 2 - 20;
            if (projectedPreviewViHeight > maxPreviewVIHeight)
            {
                previewModeScale = maxPreviewVIHeight / (float)boundaryRect.Height;
            }

            // The preview strip starts one spacing gap after the program boundary's right edge,
            // aligned to its top.
            Point previewPoint = new Point(boundaryRect.Right + PixelSpaceSpacing, boundaryRect.Y);

            foreach (PixelSpace ps in pixelSpaces) 
            {
                string name = ps.Name + " - PVW";
                // Scaled sizes are truncated toward zero, and preview copies are placed edge to
                // edge with no spacing between them.
                int width = (int)(ps.Rect.Width * previewModeScale);
                int height = (int)(ps.Rect.Height * previewModeScale);
                Rectangle rect = new Rectangle(previewPoint.X, boundaryRect.Y, width, height);
                // IDs continue after the program spaces' count so they differ from 0-based indices
                // within this call; GenerateDrawingData reassigns them anyway.
                int id = pixelSpaces.Count + retVal.Count;
                PixelSpace pvs = new PixelSpace(id, name, rect);
                pvs.Scale = previewModeScale;
                retVal.Add(ps.ID, pvs); 
                previewPoint.X += rect.Width;
            }

            return retVal;
        }
        /// <summary>
        /// Only the PixelSpace keys of GetPixelSpacesWithSetups, in that list's sort order.
        /// </summary>
        public static List<PixelSpace> GetPixelSpaces(int partitionID)
        {
            return new List<PixelSpace>(GetPixelSpacesWithSetups(partitionID).Keys);
        }
        /// <summary>
        /// Turns the setups assigned to a partition into positioned pixel spaces; a partition
        /// without a renewal point yields an empty list.
        /// </summary>
        public static SortedList<PixelSpace, PixelSpaceSetup> GetPixelSpacesWithSetups(int partitionID)
        {
            SortedList<PixelSpace, PixelSpaceSetup> retVal = new SortedList<PixelSpace, PixelSpaceSetup>();
            if (!spyderConfig.VIRenewalPoints.ContainsKey(partitionID)) return retVal;
            Point renewalPoint = spyderConfig.VIRenewalPoints[partitionID];
            // Spaces start at the renewal point's X and keep the Y from each setup's own
            // rectangle.
            int x = renewalPoint.X;
            IList<PixelSpaceSetup> setups = spyderConfig.PixelSpaceSetups.Values;
            foreach (PixelSpaceSetup setup in setups)
            {
                if (setup.VIPartitionID == partitionID)
                {
                    // The PixelSpace ID is the setup's key in PixelSpaceSetups, so drawing IDs
                    // line up with configuration keys.
                    int key = findKey(spyderConfig.PixelSpaceSetups, setup);
                    if (key != -1)
                    {
                        PixelSpace ps = new PixelSpace(key, setup.Name, setup.GetRectangle());
                        ps.StereoMode = PixelSpaceSetup.Convert(Configuration.spyderConfig.Mode);
                        ps.Rect.X = x;
                        retVal.Add(ps, setup);
                        // Advance past this space plus the spacing gap, so a 1920-wide space at X
                        // 0 puts the next one at 1924 with 4-pixel spacing.
                        x += ps.Rect.Width + PixelSpaceSpacing;
                        key++;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Linear search comparing entries with ==; returns -1 when the setup is not in the list.
        /// </summary>
        private static int findKey(SortedList<int, PixelSpaceSetup> list, PixelSpaceSetup search)
        {
            for (int i = 0; i < list.Count; i++)
            {
                int key = list.Keys[i];
                if (list[key] == search) return key;
            }
            return -1;
        }
        /// <summary>
        /// Returns false only when the partition has no renewal point; otherwise it fills the list
        /// with setups whose laid-out rectangles fit fully inside a VI-sized rectangle at that
        /// point.
        /// </summary>
        private static bool getPixelSpacesCompletelyCoveredByVIPartition(int partitionID, out List<PixelSpaceSetup> pixelSpaces)
        {
            pixelSpaces = new List<PixelSpaceSetup>();
            if (!spyderConfig.VIRenewalPoints.ContainsKey(partitionID)) return false;
            Point renewalPoint = spyderConfig.VIRenewalPoints[partitionID];
            Rectangle virtualVI = new Rectangle(renewalPoint.X, renewalPoint.Y, GetVIWidth(), GetVIHeight());
            if (spyderConfig.PreviewEnabled)
            {
                OutputConfig previewFormat = new OutputConfig(outputList[spyderConfig.PreviewFormat]);
                // With preview on, the rectangle is shifted left by one preview width per
                // partition index.
                virtualVI.X -= (previewFormat.HActive * partitionID);
            }
            /* This ensures that the PixelSpaces at the top-level of the window is used for the VIRenewals.  
             * (This allows more natural nesting of partitions in the future) */
            int x = 0;
            // All setups, regardless of partition, are laid out from X 0 with spacing before being
            // tested for containment.
            int count = spyderConfig.PixelSpaceSetups.Count;
            for (int i = 0; i < count; i++)
            {
                PixelSpaceSetup spaceSetup = spyderConfig.PixelSpaceSetups.Values[i];
                Rectangle setupRect = spaceSetup.GetRectangle();
                setupRect.X = x;
                if (virtualVI.Contains(setupRect))
                {
                    pixelSpaces.Add(spaceSetup);
                }
                x += setupRect.Width + PixelSpaceSpacing;
            }
            return true;
        }

        #endregion
        #endregion

        #region Drawing

        /// <summary>
        /// Rebuilds the frame list from the connected system's frame configurations, then
        /// re-publishes the configuration so listeners refresh.
        /// </summary>
        public static void PopulateFrameListFromCurrentConnection(Vista.SystemManager.Net.SystemMgrClient smc)
        {
            // Frames are cleared even when no client is given; in that case no change event is
            // raised.
            spyderConfig.SpyderFrames.Clear();
            if (smc != null && smc != null)
            {
                // Frames are keyed by FrameID; SortedList.Add throws if two configurations report
                // the same ID.
                SortedList<int, FrameConfig> frameConfigs = smc.GetFrameConfigs(smc.CurrentAccessType);
                if (frameConfigs != null)
                {
                    SpyderFrame frame;
                    foreach (FrameConfig config in frameConfigs.Values)
                    {
                        frame = new SpyderFrame(config);
                        spyderConfig.SpyderFrames.Add(frame.FrameID, frame);
                    }
                }
                // Passes the same instance back in, purely to raise SpyderConfigurationChanged.
                SetSpyderConfig(spyderConfig);
            }
        }
        public static SpyderConfiguration GetSpyderConfig()
        {
            return spyderConfig;
        }
        /// <summary>
        /// Replaces the shared instance; later static calls and event senders use the new object.
        /// </summary>
        public static void SetSpyderConfig(SpyderConfiguration config)
        {
            spyderConfig = config;
            OnSpyderConfigurationChanged(EventArgs.Empty);
        }

        public static FenvoRix.ParallelConfiguration GetParallelConfig()
        {
            return spyderConfig.GetParallelConfiguration();
        }

        /// <summary>
        /// Sets up the three overlay colours before any member is used, then starts their bitmap
        /// generation in the background.
        /// </summary>
        static Configuration()
        {
            viOverlayColors = new List<Color>();
            viOverlayColors.Add(Color.FromArgb(19, 146, 13));
            viOverlayColors.Add(Color.FromArgb(0, 51, 153));
            viOverlayColors.Add(Color.FromArgb(255, 204, 0));

            // Runs on the thread pool, so the bitmap files may not exist yet when the first
            // drawing data is built.
            ThreadPool.QueueUserWorkItem(new WaitCallback(initVIOverlayColors));

            // These two formats are removed from the factory output list used for preview lookups
            // here; formatList keeps its entries.
            outputList.Remove(FactoryOutputFormat.R_DisplayPort_HDMI_DVI_3x1080i50);
            outputList.Remove(FactoryOutputFormat.R_DisplayPort_HDMI_DVI_3x1080i60);
        }
        /// <summary>
        /// Creates only missing bitmaps in AppDataPath: the grey pixel space background plus a
        /// translucent and a solid image for each overlay colour, all 1024 by 1024.
        /// </summary>
        private static void initVIOverlayColors(object state)
        {
            string path = Path.Combine(AppDataPath, psBackgroundFile);
            if (!File.Exists(path))
            {
                ThumbnailManager.GenerateSolidColorImage(PixelSpaceBgColor, path, 1024, 1024);
            }
            for (int i = 0; i < viOverlayColors.Count; i++)
            {
                Color viOverlayColor = viOverlayColors[i];
                path = getVIOverlayFile(i, false);
                if (!File.Exists(path))
                {
                    // Alpha 100 gives the translucent version, used for partition outline fills;
                    // the solid version follows.
                    ThumbnailManager.GenerateSolidColorImage(Color.FromArgb(100, viOverlayColor), path, 1024, 1024);
                }
                path = getVIOverlayFile(i, true);
                if (!File.Exists(path))
                {
                    ThumbnailManager.GenerateSolidColorImage(viOverlayColor, path, 1024, 1024);
                }
            }
        }
        /// <summary>
        /// Builds the file name for an overlay image: T for translucent, S for solid.
        /// </summary>
        private static string getVIOverlayFile(int index, bool solid)
        {
            // Indices wrap around the colour list, so with three colours partition index 4 reuses
            // colour 1.
            index = (index % viOverlayColors.Count);
            string fileName = string.Format("ConfigGUI-{0}{1}.bmp", index, solid ? "S" : "T");
            return Path.Combine(AppDataPath, fileName);
        }

        /// <summary>
        /// Returns the smallest non-negative integer not in the list; keys {0, 1, 3} give 2, and an
        /// empty list gives 0.
        /// </summary>
        protected static int getUniqueKey(IList<int> list)
        {
            int retVal = 0;
            while (list.Contains(retVal))
            {
                retVal++;
            }
            return retVal;
        }

        /// <summary>
        /// Lays a template's setups left to right from X 0 with spacing, keyed by their template
        /// keys, for previewing a template outside the current configuration.
        /// </summary>
        public static SystemManager.DrawingData GenerateDrawingData(Template template)
        {
            DrawingData retVal = new DrawingData();
            if (template == null) return retVal;
            int x = 0;
            foreach (int key in template.PixelSpaceSetups.Keys)
            {
                PixelSpaceSetup setup = template.PixelSpaceSetups[key];
                Rectangle rect = setup.GetRectangle();
                rect.X = x;
                x += rect.Width + PixelSpaceSpacing;
                retVal.PixelSpaces.Add(key, new DrawingPixelSpace() { ID = key, Name = setup.Name, Rect = rect });
            }
            return retVal;
        }
        /// <summary>
        /// Builds what the display shows for the current mode: nothing for Logo, every setup for
        /// PixelSpaces or when there are no partitions, otherwise partitioned program and preview
        /// spaces, with partition outlines in Partitions mode.
        /// </summary>
        public static DrawingData GenerateDrawingData()
        {
            DrawingData retVal = new DrawingData();
            if (GUIDisplayMode == DisplayMode.Logo) return retVal;

            // Two key frames on layers 0 and 1; layer 0 gets transparency value 255 and layer 1
            // gets 0.
            for (int i = 0; i < 2; i++)
            {
                DrawingKeyFrame keyFrame = new DrawingKeyFrame();
                keyFrame.LayerID = i;
                keyFrame.Transparency = (byte)(i == 0 ? 255 : 0);
                retVal.DrawingKeyFrames.Add(i, keyFrame);
            }

            // Show DrawingPixelSpaces for every PixelSpaceSetup
            if (spyderConfig.VIRenewalPoints.Count == 0 || GUIDisplayMode == DisplayMode.PixelSpaces)
            {
                // The running offset is added to each setup's own X rather than replacing it, so
                // setups keep their relative X plus the widths of those before them.
                int x = 0;
                int numSetups = spyderConfig.PixelSpaceSetups.Count;
                for (int i = 0; i < numSetups; i++)
                {
                    int key = spyderConfig.PixelSpaceSetups.Keys[i];
                    PixelSpaceSetup setup = spyderConfig.PixelSpaceSetups[key];
                    DrawingPixelSpace drawingSpace = new DrawingPixelSpace()
                    {
                        ID = key,
                        Name = setup.Name,
                        Rect = setup.GetRectangle(),
                        LastBackgroundStill = psBackgroundFile,
                        NextBackgroundStill = psBackgroundFile
                    };
                    drawingSpace.Rect.X += x;
                    retVal.PixelSpaces.Add(drawingSpace.ID, drawingSpace);
                    x += drawingSpace.Rect.Width + PixelSpaceSpacing;
                }
            }
            // Show DrawingPixelSpaces for VIPartitions
            else
            {
                // Choose a beginning ID that will not overlap with other keys
                int keyID = 100;

                // ID ranges keep entries apart in the shared PixelSpaces dictionary: setup keys
                // from 0, preview spaces from 100, outlines at partition key plus 200, and solid
                // outlines negative.
                List<PixelSpace> instanceSpaces, previewSpaces;
                
                // Depends on GenerateVIAndHardwareConfiguration having set renewal points and each
                // setup's VIPartitionID.
                foreach (int partitionID in spyderConfig.VIRenewalPoints.Keys)
                {
                    instanceSpaces = GetPixelSpaces(partitionID);
                    previewSpaces = new List<PixelSpace>(GetPreviewPixelSpaces(partitionID).Values);

                    foreach (PixelSpace ps in instanceSpaces)
                    {
                        ps.LastBackgroundStill = psBackgroundFile;
                        ps.NextBackgroundStill = psBackgroundFile;
                        // Program spaces keep their setup keys as IDs.
                        retVal.PixelSpaces.Add(ps.ID, new DrawingPixelSpace(ps, retVal));
                    }
                    if (spyderConfig.PreviewEnabled)
                    {
                        foreach (PixelSpace ps in previewSpaces)
                        {
                            // Preview copies receive fresh IDs from 100 upward and lose their
                            // names, so they draw unlabeled.
                            ps.ID = keyID++;
                            ps.Name = string.Empty;
                            ps.LastBackgroundStill = psBackgroundFile;
                            ps.NextBackgroundStill = psBackgroundFile;
                            retVal.PixelSpaces.Add(ps.ID, new DrawingPixelSpace(ps, retVal));
                        }
                    }
                }
            }

            // Also show VIPartition outlines
            if (GUIDisplayMode == DisplayMode.Partitions)
            {
                // Each partition gets two overlapping outline spaces covering its area including
                // preview: one translucent and one solid.
                for (int i = 0, count = spyderConfig.VIRenewalPoints.Count; i < count; i++)
                {
                    int key = spyderConfig.VIRenewalPoints.Keys[i];

                    // Program area plus preview strip when preview is on, but not the whole VI
                    // width.
                    Rectangle rect = GetAreaOfResponsibility(key, Configuration.spyderConfig.PreviewEnabled, false);
                    // Only bare file names are passed; they refer to the bitmaps generated in
                    // AppDataPath.
                    PixelSpace ps = new PixelSpace(key + 200, string.Empty, rect);
                    ps.LastBackgroundStill = Path.GetFileName(getVIOverlayFile(i, false));
                    ps.NextBackgroundStill = ps.LastBackgroundStill;
                    retVal.PixelSpaces.Add(ps.ID, new DrawingPixelSpace(ps, retVal));

                    PixelSpace ps2 = (PixelSpace)ps.Clone();
                    // Negative IDs starting at -100 keep the solid outlines clear of the other
                    // ranges.
                    ps2.ID = -100 + i;
                    ps2.NextBackgroundStill = Path.GetFileName(getVIOverlayFile(i, true));
                    ps2.LastBackgroundStill = ps2.NextBackgroundStill;
                    retVal.PixelSpaces.Add(ps2.ID, new DrawingPixelSpace(ps2, retVal));
                }
            }
            return retVal;
        }

        #endregion

        #region Configuration Guesser

        // Things this needs to handle:
        // - Number of hardware resources (outputs for matrix, keystone boards for X/XL, GSuites+keystone for Spyder X20)
        // - Proper mapping to values stored in VIRenewals
        public static bool GenerateVIAndHardwareConfiguration(out List<TracingEvent> messages, bool forceInvalidConfig, out bool isGenericError)
        {
            // Searches for a split of the pixel space setups into consecutive groups, one VI per
            // group, matched with groups of frames. It tries one VI first, then two, and so on up
            // to the frame count, and commits the first fit it finds. forceInvalidConfig skips the
            // checks and commits the first split tried.
            isGenericError = false;
            messages = new List<TracingEvent>();
            bool previewEnabled = spyderConfig.PreviewEnabled;
            // Usable VI width with preview pixels already removed when preview is enabled; each
            // group's width is checked against this.
            int viWidthExSystemPreview = GetVIWidth();
            int viHeight = GetVIHeight();
            
            int numPixelSpaces = spyderConfig.PixelSpaceSetups.Count;
            int pixelSpaceLimit = numPixelSpaces - 1;
            // Each bit of a group ID marks a split before one pixel space. With 3 setups there are
            // 4 IDs: 0 gives {0,1,2}, 1 gives {0},{1,2}, 2 gives {0,1},{2}, and 3 gives
            // {0},{1},{2}. With no setups Math.Pow yields 0.5, which truncates to 0, so nothing is
            // tried.
            int nPixelSpaceGroups = (int)Math.Pow(2, pixelSpaceLimit);

            int numSpyderFrames = spyderConfig.SpyderFrames.Count;
            int numSpyderFrames_FrameCountIndex = numSpyderFrames - 1;
            // Frames are split into consecutive groups the same way, so frame group i serves pixel
            // space group i.
            int nSpyderFrameGroups = (int)Math.Pow(2, numSpyderFrames_FrameCountIndex);

            IList<PixelSpaceSetup> pixelSpaceSetups = spyderConfig.PixelSpaceSetups.Values;
            IList<SpyderFrame> spyderFrames = spyderConfig.SpyderFrames.Values;
            
            // Preview output width, added between partitions when their renewal points are placed.
            int previewWidth = 0;
            if (spyderConfig.PreviewEnabled)
            {
                OutputConfig previewFormat = new OutputConfig(outputList[spyderConfig.PreviewFormat]);
                previewWidth = previewFormat.HActive;
                // Only a warning; the search continues.
                if (previewFormat.VActive > viHeight)
                {
                    messages.Add(new TracingEvent("Preview display has greater resolution than PixelSpaces.  Input config mode will not work properly.", TracingLevel.Warning));
                }
            }
            
            // First, make sure that requirements for pixelspaces are met
            int requiredOutputs = 0;
            // Sums each setup's output and layer needs; LineSequential mode counts each setup's
            // outputs twice.
            int requiredLayers = 0;
            for (int setupIndex = 0; setupIndex < pixelSpaceSetups.Count; setupIndex++)
            {
                PixelSpaceSetup setup = pixelSpaceSetups[setupIndex];
                requiredOutputs += setup.RequiredOutputs;
                if (spyderConfig.Mode == PixelSpaceSetupMode.LineSequential)
                    requiredOutputs += setup.RequiredOutputs;
                requiredLayers += setup.RequiredLayers;
                Rectangle rect = setup.GetRectangle();
                // Any single setup larger than one VI makes every grouping impossible, so this
                // fails immediately unless forced.
                if (rect.Width > viWidthExSystemPreview || rect.Height > viHeight)
                {
                    if (!forceInvalidConfig)
                    {
                        string msg = string.Format("PixelSpace {0} ({1}) is larger than a single VI.  This is not supported.", setupIndex, setup.Name);
                        messages.Add(new TracingEvent(msg, TracingLevel.Error));
                        return false;
                    }
                }
            }

            // Second, make sure we have enough hardware to configure everything
            int numOutputs = spyderConfig.PreviewEnabled ? 1 : 0;
            // Available outputs start at 1 when preview is enabled, then add every frame's outputs
            // and layers.
            int numLayers = 0;
            foreach (SpyderFrame frame in spyderConfig.SpyderFrames.Values)
            {
                numLayers += frame.Layers;
                numOutputs += frame.TotalOutputs;
            }
            if (numOutputs < requiredOutputs && !forceInvalidConfig)
            {
                string message = string.Format("At least {0} outputs are required, but only {1} physical outputs are available", requiredOutputs, numOutputs);
                messages.Add(new TracingEvent(message, TracingLevel.Error));
                return false;
            }
            if (numLayers < requiredLayers && !forceInvalidConfig)
            {
                string message = string.Format("{0} layers are required, but only {1} physical layers are available", requiredLayers, numLayers);
                messages.Add(new TracingEvent(message, TracingLevel.Error));
                return false;
            }

            // Third, try every possibility until we find something that will work
            for (int frameCount = 0; frameCount < numSpyderFrames; frameCount++)
            {
                // frameCount is the number of split bits, so it means frameCount + 1 VIs.
                SortedList<int, PixelSpaceMeasurements> vis = new SortedList<int, PixelSpaceMeasurements>(frameCount + 1);
                /* Handle every possibility of numVIs */
                for (int psGroupID = 0; psGroupID < nPixelSpaceGroups; psGroupID++)
                {
                    // Only group IDs with exactly frameCount splits give the VI count being tried
                    // in this pass.
                    if (onBitsInNumber(psGroupID) == frameCount)
                    {
                        bool allGroupsValid = true;
                        int psSpaceIndex = 0;
                        vis.Clear();
                        // Group 0 always exists; a new group is opened at each split bit.
                        vis.Add(psSpaceIndex, new PixelSpaceMeasurements());
                        for (int psID = 0; psID < numPixelSpaces; psID++)
                        {
                            // For psID 0 the shift count -1 is masked to 31 by C#, and ANDing a
                            // non-negative ID with int.MinValue gives 0, so the first setup never
                            // opens a new group.
                            bool group = (psGroupID & (1 << (psID - 1))) > 0;
                            if (group == true)
                            {
                                // Do not just add the PixelSpaces into this list, because 
                                // more validity checks might come into play later,
                                // this allows for flexibility in expanding the functions
                                // inside the PixelSpaceMeasurements struct
                                if (!vis[psSpaceIndex].isValid(viWidthExSystemPreview) && !forceInvalidConfig)
                                {
                                    // Before a split, the group being closed must fit within the
                                    // VI width; the last group is checked after the loop.
                                    allGroupsValid = false;
                                    break;
                                }
                                vis.Add(++psSpaceIndex, new PixelSpaceMeasurements());
                            }
                            // The current setup joins whichever group is open after any split.
                            vis[psSpaceIndex].Add(pixelSpaceSetups[psID], spyderConfig.Mode);
                        }
                        /* If valid, we've found one possibility, so lets see if we can make it work (all spyder frames) */
                        if (!vis[psSpaceIndex].isValid(viWidthExSystemPreview))
                        {
                            // Checks the final group, which no split closed.
                            allGroupsValid = false;
                        }
                        // A forced run proceeds with the first grouping of this size even when it
                        // does not fit.
                        if (allGroupsValid || forceInvalidConfig)
                        {
                            // For the chosen pixel space grouping, tries frame groupings with the
                            // same number of groups until each frame group can serve its VI group.
                            SortedList<int, SpyderFrameMeasurements> spMeasurements = new SortedList<int, SpyderFrameMeasurements>(frameCount + 1);
                            for (int spGroupID = 0; spGroupID < nSpyderFrameGroups; spGroupID++)
                            {
                                if (onBitsInNumber(spGroupID) == frameCount)
                                {
                                    int spIndex = 0;
                                    spMeasurements.Clear();
                                    // allGroupsValid is reset for each frame grouping, so after
                                    // the loop it reflects only the last grouping tried.
                                    spMeasurements.Add(spIndex, new SpyderFrameMeasurements(previewEnabled));
                                    allGroupsValid = true;
                                    for (int spFrameID = 0; spFrameID < numSpyderFrames; spFrameID++)
                                    {
                                        bool group = (spGroupID & (1 << (spFrameID - 1))) > 0;
                                        if (group == true)
                                        {
                                            // A frame group is checked against its matching VI
                                            // group when a split closes it.
                                            if (!spMeasurements[spIndex].IsValidFor(vis[spIndex]) && !forceInvalidConfig)
                                            {
                                                allGroupsValid = false;
                                                break;
                                            }
                                            spMeasurements.Add(++spIndex, new SpyderFrameMeasurements(previewEnabled));
                                        }
                                        spMeasurements[spIndex].Add(spyderFrames[spFrameID]);
                                    }
                                    if (!spMeasurements[spIndex].IsValidFor(vis[spIndex]) && !forceInvalidConfig)
                                    {
                                        allGroupsValid = false;
                                    }
                                    // Keeps the first working frame grouping; a forced run never
                                    // breaks, so it ends with the last grouping of this size.
                                    if (allGroupsValid && !forceInvalidConfig)
                                    {
                                        break;
                                    }
                                }
                            }
                            // Commit: previous renewal points and hardware allocations are
                            // discarded and rebuilt for this partitioning.
                            if (allGroupsValid || forceInvalidConfig)
                            {
                                spyderConfig.VIRenewalPoints.Clear();
                                spyderConfig.HardwareAllocations.Clear();

                                // Renewal points are placed left to right: each partition starts
                                // after the previous group's width plus the preview width.
                                int logicalViWidth = 0;
                                for (int viIndex = 0; viIndex < vis.Count; viIndex++) {
                                    // A fresh allocator per partition, fed only that partition's
                                    // frames.
                                    AllocationHelper hwAllocator = new AllocationHelper();
                                    List<SpyderFrame> frames = spMeasurements[viIndex].SpyderFrames;
                                    for (int frameIndex = 0; frameIndex < frames.Count; frameIndex++)
                                    {
                                        SpyderFrame frame = frames[frameIndex];
                                        hwAllocator.AddFrame(frame);
                                        if (frameIndex == 0)
                                        {
                                            // Only the first frame of each group is recorded,
                                            // mapping its FrameID to the partition index.
                                            spyderConfig.HardwareAllocations.Add(frame.FrameID, viIndex);
                                        }
                                    }
                                    string msg = string.Format("Partition {0} is using {1}/{2} inputs and {3}/{4} outputs across {5} frames.", viIndex + 1, vis[viIndex].Inputs, spMeasurements[viIndex].Inputs, vis[viIndex].Outputs, spMeasurements[viIndex].TotalOutputs, frames.Count);
                                    messages.Add(new TracingEvent(msg, TracingLevel.Information));

                                    Point virtualVIRenewalLocation = new Point(logicalViWidth, 0);
                                    spyderConfig.VIRenewalPoints.Add(viIndex, virtualVIRenewalLocation);
                                    // Setting VIPartitionID, with the renewal point added just
                                    // above, is what lets GetPixelSpaces and GetPreviewPixelSpaces
                                    // below find this partition's spaces.
                                    vis[viIndex].PixelSpaceSetups.ForEach(delegate(PixelSpaceSetup setup)
                                    {
                                        setup.VIPartitionID = viIndex;
                                    });
                                    
                                    // Wrappers carry a horizontal position; positions are assigned
                                    // in the group's original order with the usual spacing.
                                    var adjustedPixelSpaces = vis[viIndex].PixelSpaceSetups.Select(setup => new PositionedPixelSpaceSetup(setup)).ToList();

                                    int posX = 0;
                                    foreach (var pixelSpace in adjustedPixelSpaces)
                                    {
                                        pixelSpace.HPosition = posX;
                                        posX += pixelSpace.GetRectangle().Width + PixelSpaceSpacing;
                                    }

                                    // Allocation follows the order returned by SortByComplexity,
                                    // but each wrapper keeps the position assigned above.
                                    var comparisonSpaces = SpyderFrameMeasurements.SortByComplexity(adjustedPixelSpaces).ToList();
                                    for (var i = 0; i < comparisonSpaces.Count; i++)
                                    {
                                        int allocModifier = 0;
                                        int topModifier = 0;
                                        var adjustedPixelSpace = comparisonSpaces[i];
                                        var orderedSetup = adjustedPixelSpace;
                                        orderedSetup.VIPartitionID = viIndex;
                                        if (orderedSetup.RequiredOutputs == 0)
                                        {
                                            string psMsg = string.Format(string.Format("Group {0} PixelSpace {1} ({2}) has no allocated outputs.  No hardware outputs will be reserved.", viIndex + 1, i, orderedSetup.Name));
                                            messages.Add(new TracingEvent(psMsg, TracingLevel.Warning));
                                        }
                                        // Allocation is placed at the wrapper's horizontal
                                        // position at the top of the partition.
                                        bool success = hwAllocator.Allocate(orderedSetup, new Point(orderedSetup.HPosition, 0));
                                        if (!success && !forceInvalidConfig)
                                        {
                                            messages.Add(new TracingEvent("Unhandled error occurred during allocation.", TracingLevel.Error));
                                            return false;
                                        }
                                    }

                                    if (previewEnabled)
                                    {
                                        // Preview allocation uses the program and preview spaces
                                        // as laid out for this partition.
                                        List<PixelSpace> instanceSpaces = GetPixelSpaces(viIndex);
                                        List<PixelSpace> previewSpaces = new List<PixelSpace>(GetPreviewPixelSpaces(viIndex).Values);
                                        if (!hwAllocator.AllocatePreview(spyderConfig.PreviewFormat, instanceSpaces, previewSpaces) && !forceInvalidConfig)
                                        {
                                            messages.Add(new TracingEvent("Unhandled error occurred allocating preview.", TracingLevel.Error));
                                            return false;
                                        }
                                    }
                                    // Advances by the group's measured width; when preview is on,
                                    // the preview width is added too.
                                    logicalViWidth += vis[viIndex].Width;
                                    if (spyderConfig.PreviewEnabled)
                                    {
                                        logicalViWidth += previewWidth;
                                    }
                                }
                                string message = string.Format("Completed successfully with {0} partitions", vis.Count);
                                messages.Add(new TracingEvent(message, TracingLevel.Information));
                                OnSpyderConfigurationChanged(EventArgs.Empty);
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached when no split of any size from one VI up to one per frame passed the checks.
            messages.Add(new TracingEvent("Failed to find a working configuration", TracingLevel.Error));
            isGenericError = true;
            return false;
        }
        
        /// <summary>
        /// Counts set bits among the low 31 bits; for example 5 (binary 101) gives 2. Testing bit
        /// 31 yields a negative value, so that bit is never counted.
        /// </summary>
        private static int onBitsInNumber(int number)
        {
            
            int retVal = 0;
            for (int i = 0; i < 32; i++)
            {
                if ((number & (1 << i)) > 0)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        #endregion
        
    }
}
