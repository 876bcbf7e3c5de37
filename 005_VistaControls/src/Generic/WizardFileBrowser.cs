/*
 * A user control with a read-only path box, a caption label and a Browse button, used to pick
 * either a directory or a single file according to BrowseType. Setting BrowseType or CaptionText
 * refreshes the label through updateControl. Browse opens a folder dialog or an open-file dialog,
 * which starts from the current path when that path exists. The chosen path is written back
 * through FilePath, which raises FileSelected only when the text actually changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Vista.Controls.Generic {
    [System.ComponentModel.DefaultEvent("FileSelected")]
    public partial class WizardFileBrowser : UserControl {
        /// <summary>
        /// Raised by the FilePath setter whenever the path text changes, whether the change comes
        /// from code or from a dialog.
        /// </summary>
        public event EventHandler FileSelected;

        protected void OnFileSelected(EventArgs e) {
            if (FileSelected != null)
                FileSelected(this, e);
        }

        private FileBrowserType browseType;
        private string captionText = string.Empty;
        /// <summary>
        /// Maps a bare extension, without the leading "*.", to its description. btnBrowse_Click
        /// builds the dialog filter from it in sorted key order.
        /// </summary>
        private SortedList<string, string> fileFilter = new SortedList<string, string>();

        #region Constructors
        public WizardFileBrowser() {
            InitializeComponent();
            updateControl();
        }
        #endregion

        #region Properties
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Selects whether control is used to select a file or directory.")]
        public FileBrowserType BrowseType {
            get { return browseType; }
            set {
                browseType = value;
                updateControl();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Defines the label to the left of the textbox.  If not defined, default values are used.")]
        public string CaptionText {
            get { return captionText; }
            set {
                captionText = value;
                updateControl();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Contains the filter for the file browser.  Key stores extension string, and the value stores the description")]
        public SortedList<string, string> FileFilter {
            // Never returns null or an empty list. A null list is replaced, and an empty one gets
            // "*" mapped to "All Files", which the filter renders as "All Files (*.*)|*.*".
            // Reading this property can therefore change the list.
            get {
                if (fileFilter == null)
                    fileFilter = new SortedList<string, string>();
                if (fileFilter.Count == 0)
                    fileFilter.Add("*", "All Files");
                return fileFilter;
            }
            set { fileFilter = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public string FilePath {
            get { return this.txtPath.Text; }
            set {
                // The comparison is case-sensitive, so "C:\a" and "c:\a" count as a change. Equal
                // text leaves the box alone and raises no event.
                if (string.Compare(value, this.txtPath.Text) != 0) {
                    this.txtPath.Text = value;
                    OnFileSelected(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns false for an empty path. Otherwise it checks the disk for a directory or a file
        /// according to BrowseType, so the result can change without any call on the control.
        /// </summary>
        public bool IsValidFileOrDirectory {
            get {
                if (string.IsNullOrEmpty(this.txtPath.Text))
                    return false;
                else if (browseType == FileBrowserType.Directory)
                    return System.IO.Directory.Exists(txtPath.Text);
                else if (browseType == FileBrowserType.File)
                    return System.IO.File.Exists(txtPath.Text);
                else
                    return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// An explicit caption takes priority. Otherwise the label reads "Path:" for directories
        /// and "File:" for anything else.
        /// </summary>
        void updateControl() {
            if (!string.IsNullOrEmpty(captionText)) {
                lblName.Text = captionText;
            } else if (browseType == FileBrowserType.Directory) {
                lblName.Text = "Path:";
            } else {
                lblName.Text = "File:";
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e) {
            if (browseType == FileBrowserType.Directory) {
                // Browse for folder...
                FolderBrowserDialog fd = new FolderBrowserDialog();
                if (IsValidFileOrDirectory)
                    fd.SelectedPath = FilePath;
                // The hosting form owns the dialog. Only OK writes the path back, so cancelling
                // keeps the old path and raises nothing.
                DialogResult dr = fd.ShowDialog(this.ParentForm);
                if (dr == DialogResult.OK)
                    this.FilePath = fd.SelectedPath;
            } else if (browseType == FileBrowserType.File) {
                StringBuilder sb = new StringBuilder();

                foreach (string key in fileFilter.Keys) {
                    if (sb.Length > 0)
                        sb.Append("|");
                    // For the key "txt" with the value "Text Files", this appends "Text Files
                    // (*.TXT)|*.TXT". The "|" separators between entries follow the dialog's
                    // filter syntax.
                    sb.Append(string.Format("{0} (*.{1})|*.{1}", fileFilter[key], key.ToUpper()));
                }

                OpenFileDialog fod = new OpenFileDialog();
                fod.AutoUpgradeEnabled = true;
                fod.Multiselect = false;
                fod.Filter = sb.ToString();
                if (IsValidFileOrDirectory)
                    fod.InitialDirectory = FilePath;
                DialogResult dr = fod.ShowDialog(this.ParentForm);
                if (dr == DialogResult.OK)
                    this.FilePath = fod.FileName;
            }
        }
        #endregion



    }
}
