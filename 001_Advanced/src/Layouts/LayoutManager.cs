using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Vista.Controls;
using Vista.Diagnostics;

namespace Advanced.Layouts
{
    /// <summary>
    /// Stores panel and toolbar layouts as one XML file per control under the user data folder,
    /// split into Default, Vista and Custom subfolders. A file name is the control's ToString()
    /// with spaces removed, followed by the layout name.
    /// </summary>
    public class LayoutManager
    {
        #region Fields

        protected const string layoutExtension = ".xml";
        protected const string layoutFilter = "*.xml";
        protected static readonly string basePath = Path.Combine(GlobalSettings.UserDataFolder, "Layouts");
        protected static readonly string defaultPath = Path.Combine(basePath, "Default");
        protected static readonly string customPath = Path.Combine(basePath, "Custom");
        protected static readonly string vistaPath = Path.Combine(basePath, "Vista");

        #endregion Fields

        #region Methods

        /// <summary>
        /// Replaces every character that is invalid in a file name with '_', so "My/Layout" becomes
        /// "My_Layout". Null or empty names are left unchanged.
        /// </summary>
        private static void enforceValidLayoutFileName(ref string layoutName)
        {
            if (string.IsNullOrEmpty(layoutName))
            {
                return;
            }
            char[] invalidPathChars = Path.GetInvalidFileNameChars();

            for (int i = 0; i < invalidPathChars.Length; i++)
            {
                layoutName = layoutName.Replace(invalidPathChars[i], '_');
            }
        }

        /// <summary>
        /// Writes one file per non-null control, and only UIPanelManager and UICommandManager write
        /// any content. A Custom save needs a name. Default and Vista saves ignore the name and
        /// always write "Layout.xml".
        /// </summary>
        public static void SaveLayout(string layoutName, LayoutType layoutType, params Component[] controls)
        {
            //if no control we should not do anything 
            if (controls == null || controls.Length == 0 || (layoutType == LayoutType.Custom && string.IsNullOrEmpty(layoutName)))
            {
                return;
            }

            try
            {
                //Need to Double-Check that we have a valid File Name
                enforceValidLayoutFileName(ref layoutName);
                foreach (Component control in controls)
                {
                    //null controls will just be skipped indiviually.
                    if (control != null)
                    {
                        // Each control has its own try block, so a failure on one control is
                        // traced and the other controls are still saved.
                        try
                        {
                            string file = getFullyQualifiedName(control, layoutType, layoutName);
                            // FileMode.Create truncates an existing file, so a save always
                            // overwrites that control's previous layout.
                            using (Stream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                // Any other component type still gets its file created, but the
                                // file stays empty.
                                if (control is UIPanelManager)
                                {
                                    ((UIPanelManager)control).SaveLayoutFile(stream);
                                }
                                else if (control is UICommandManager)
                                {
                                    ((UICommandManager)control).SaveLayoutFile(stream);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceQueue.Trace("Exception saving layout: " + ex.Message, TracingLevel.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception saving layout: " + ex.Message, TracingLevel.Error);
            }
        }

        /// <summary>
        /// Load a layout for all the given controls.
        /// </summary>
        /// <param name="parentForm">Form containing the controls.</param>
        /// <param name="layoutName">null or non-existing layouts will just be skipped.</param>
        /// <param name="layoutType">Type the layout is.</param>
        /// <param name="controls">The controls can be null or UIPanelManager/UICommandManager.</param>
        public static void LoadLayout(Form parentForm, string layoutName, LayoutType layoutType, params Component[] controls)
        {
            //we can't do anything if there is no control.
            if (controls == null || controls.Length == 0)
            {
                return;
            }
            //Just to be safe, enforce the directories. They should be there, but just to be safe
            EnsureDirectories(layoutType, controls);

            // Not used below.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            try
            {
                //suppress layout so we don't get flicker and layout changed events
                if (parentForm != null)
                {
                    // Matched by ResumeLayout(true) in the finally block, so layout is resumed
                    // even if loading throws.
                    parentForm.SuspendLayout();
                }
                foreach (Component control in controls)
                {
                    //skip null controls
                    if (control != null)
                    {
                        Stream stream = null;
                        // A missing file leaves the stream null and the control keeps its current
                        // layout. A bad file is traced and loading moves on to the next control.
                        try
                        {
                            string file = getFullyQualifiedName(control, layoutType, layoutName);
                            if (File.Exists(file))
                            {
                                stream = File.OpenRead(file);
                            }
                            if (stream != null)
                            {
                                if (control is UIPanelManager)
                                {
                                    ((UIPanelManager)control).LoadLayoutFile(stream);
                                }
                                else if (control is UICommandManager)
                                {
                                    ((UICommandManager)control).LoadLayoutFile(stream);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceQueue.Trace("Exception loading layout for control: " + ex.Message, TracingLevel.Error);
                        }
                        finally
                        {
                            if (stream != null)
                            {
                                stream.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception loading layout: " + ex.Message, TracingLevel.Error);
            }
            finally
            {
                if (parentForm != null)
                {
                    parentForm.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Works only in the Custom folder. The new name is sanitized, but the current name has to
        /// match the stored short name exactly, ignoring case.
        /// </summary>
        public static void RenameLayout(string currentName, string newName)
        {
            //no name, so no rename
            if (string.IsNullOrEmpty(currentName) || string.IsNullOrEmpty(newName))
            {
                return;
            }
            //Need to Double-Check that we have a valid File Name
            enforceValidLayoutFileName(ref newName);

            //Remove Add Clash if there was one
            if (string.Compare(currentName, newName, true) != 0)
            {
                // Deletes any existing layout that already has the target name, so File.Move
                // cannot fail on a clash. This is skipped when only the case differs, because that
                // would delete the layout being renamed.
                DeleteLayout(newName);
            }
            //Only need to rename layout-based things in Custom
            foreach (string file in Directory.GetFiles(customPath, layoutFilter))
            {
                string name = LongNameToShort(file);
                if (string.Compare(name, currentName, true) == 0)
                {
                    //Need to rename
                    string start = file.Substring(0, file.LastIndexOf(']') + 1);
                    string newFileName = string.Format("{0}{1}{2}", start, newName, layoutExtension);
                    // Not guarded, so an IO failure here propagates to the caller and can leave
                    // some controls renamed and others not.
                    File.Move(file, newFileName);
                }
            }
        }

        /// <summary>
        /// Delete the specified layout if it exists.
        /// </summary>
        /// <param name="name">Null or non-existent layouts will simply not be deleted.</param>
        public static void DeleteLayout(string name)
        {
            //No point trying to delete it without a name
            if (name == null)
            {
                // An empty name is not rejected here. It matches any file whose short name is
                // empty, and LongNameToShort returns null for those, so nothing is deleted.
                return;
            }
            //Only want to delete deletable (custom) things, so we can assume that is all we have to check
            try
            {
                if (Directory.Exists(customPath))
                {
                    // Scans every file in the folder, not only "*.xml", and matches on the short
                    // layout name, so all controls' files for that layout are removed.
                    foreach (string file in Directory.GetFiles(customPath))
                    {
                        string nameOnly = LongNameToShort(file);
                        if (string.Compare(nameOnly, name, true) == 0)
                        {
                            File.Delete(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in Delete Layout: " + ex.Message, TracingLevel.Error);
            }
        }

        public static void EnsureDirectories(LayoutType layoutType, params Component[] controls)
        {
            //Need a valid set of controls to check for errors
            if (controls == null || controls.Length == 0)
            {
                return;
            }
            try
            {
                if (!Directory.Exists(defaultPath))
                {
                    Directory.CreateDirectory(defaultPath);
                }
                // The Vista folder is filled with the current layout of the given controls the
                // first time, or again when the folder is empty. Once any file exists, it is never
                // regenerated.
                if (!Directory.Exists(vistaPath) || Directory.GetFiles(vistaPath).Length == 0)
                {
                    Directory.CreateDirectory(vistaPath);
                    //none or one missing for any reason, need to create all
                    SaveLayout(string.Empty, LayoutType.Vista, controls);
                }
                if (!Directory.Exists(customPath))
                {
                    Directory.CreateDirectory(customPath);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in check directory: " + ex.Message, TracingLevel.Error);
            }
        }

        /// <summary>
        /// Removes Default, Vista and Custom together. LoadLayout calls EnsureDirectories, which
        /// rebuilds the folders and the Vista files the next time a layout is loaded.
        /// </summary>
        public static bool ResetAllLayouts()
        {
            try
            {
                //delete all the files, we will add them back when the program restarts
                Directory.Delete(basePath, true);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception resetting layouts: " + ex.Message, TracingLevel.Critical);
                return false;
            }
        }

        /// <summary>
        /// A layout shared by several controls appears once. If the folder is missing or cannot be
        /// read, the result is an empty list.
        /// </summary>
        public static List<string> GetCustomLayouts()
        {
            List<string> layouts = new List<string>();
            try
            {
                //This is where they are stored
                foreach (string file in Directory.GetFiles(customPath, layoutFilter))
                {
                    string name = LongNameToShort(file);
                    if (!layouts.Contains(name))
                    {
                        layouts.Add(name);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in GetCustomLayouts: " + ex.Message, TracingLevel.Error);
                layouts = new List<string>();
            }
            return layouts;
        }

        /// <summary>
        /// Turns "...\[Panels]Work.xml" into "Work". With no ']' the whole file name is used. Null
        /// or empty input, or a name ending in ']', returns null.
        /// </summary>
        public static string LongNameToShort(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            //Stip out Ext
            name = Path.GetFileNameWithoutExtension(name);
            //Find where the layout name starts, so we don't include the control name in it
            int startPos = name.LastIndexOf("]") + 1;
            // LastIndexOf returns -1 when there is no ']', which makes startPos 0. This check only
            // clamps that case.
            if (startPos <= 0)
            {
                startPos = 0;
            }
            //Find the length of the name
            int length = name.Length - startPos;
            if (length <= 0)
            {
                return null;
            }
            return name.Substring(startPos, length);
        }

        protected static string getFullyQualifiedName(Component control, LayoutType layoutType, string layoutName)
        {
            return getFullyQualifiedName(control.ToString(), layoutType, layoutName);
        }

        /// <summary>
        /// Any LayoutType other than the three handled here adds no folder and keeps the caller's
        /// layoutName.
        /// </summary>
        protected static string getFullyQualifiedName(string controlName, LayoutType layoutType, string layoutName)
        {
            //Resolve the path
            StringBuilder sb = new StringBuilder();
            switch (layoutType)
            {
                case LayoutType.Custom:
                    sb.Append(customPath + Path.DirectorySeparatorChar);
                    break;

                case LayoutType.Default:
                    sb.Append(defaultPath + Path.DirectorySeparatorChar);
                    layoutName = "Layout.xml";
                    break;

                case LayoutType.Vista:
                    sb.Append(vistaPath + Path.DirectorySeparatorChar);
                    layoutName = "Layout.xml";
                    break;
            }
            //The layout cannot have spaces
            sb.Append(controlName.Replace(" ", ""));
            //Now we just add the Custom Layout name
            sb.Append(layoutName);
            //Append the extension so it is a valid XML (needed for Custom Layouts)
            if (layoutName.Length < 4 || string.Compare(layoutExtension, layoutName.Substring(layoutName.Length - 4, 4), true) != 0)
            {
                sb.Append(layoutExtension);
            }

            return sb.ToString();
        }

        #endregion Methods
    }
}
