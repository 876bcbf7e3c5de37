/*
 * A modal form for choosing a pixel space from a drop-down and a still image file, with a
 * thumbnail and size text for the chosen file. Callers set PixelSpaces and the selection
 * properties, and each setter pushes its value into the controls. The file and ID setters also
 * recheck whether Save may be enabled. Thumbnails load asynchronously, and the callback marshals
 * onto the UI thread.
 */
using Vista.Controls.Generic;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Grids2.ContentGrids
{
    public partial class BackgroundStillAdd : ZenrolioRadForm
    {
        public BackgroundStillAdd()
        {
            InitializeComponent();

            // Clears the designer's sample size text until a thumbnail arrives.
            lblImageSize.Text = string.Empty;

            cbPixelSpace.DisplayMember = "Name";
            cbPixelSpace.ValueMember = "Id";

            Load += BackgroundStillAdd_Load;
        }

        private int selectedPixelSpaceID = -1;
        public int SelectedPixelSpaceID
        {
            get { return selectedPixelSpaceID; }
            set
            {
                selectedPixelSpaceID = value;
                cbPixelSpace.SelectedValue = value;
                UpdateSelectedPixelSpaceFromProperties();
                // Changing the ID can enable or disable Save.
                EvaluateSaveButton();
            }
        }

        private bool selectedPixelSpaceIsReadOnly = false;
        public bool SelectedPixelSpaceIsReadOnly
        {
            get { return selectedPixelSpaceIsReadOnly; }
            set
            {
                selectedPixelSpaceIsReadOnly = value;
                cbPixelSpace.Enabled = !selectedPixelSpaceIsReadOnly;
            }
        }

        private string selectedStillFileName = string.Empty;
        public string SelectedStillFileName
        {
            get { return selectedStillFileName; }
            set
            {
                selectedStillFileName = value;
                txtFilename.Text = value;
                EvaluateSaveButton();

                // Old preview is cleared first so a missing file or pending load never shows the
                // previous image.
                imgThumbnail.Image = null;
                lblImageSize.Text = string.Empty;

                // The file name is passed as the callback state.
                if (!string.IsNullOrEmpty(value) && File.Exists(value))
                    ThumbnailManager.GetARAdjustedImageAsync(value, imgThumbnail.Width, imgThumbnail.Height, OnThumbnailLoaded, value);
            }
        }

        private IList<PixelSpace> pixelSpaces = new List<PixelSpace>();
        public IList<PixelSpace> PixelSpaces
        {
            get { return pixelSpaces; }
            set
            {
                // Copies the caller's list, so inserting the placeholder leaves theirs unchanged;
                // a null value makes the List constructor throw.
                pixelSpaces = new List<PixelSpace>(value);

                // The placeholder's Id -1 equals the unselected default, which EvaluateSaveButton
                // rejects.
                pixelSpaces.Insert(0, new PixelSpace { Id = -1, Name = "Select Pixel Space" });

                cbPixelSpace.DataSource = pixelSpaces;

                // Reapplies the selection, since SelectedPixelSpaceID may have been set before the
                // list existed.
                UpdateSelectedPixelSpaceFromProperties();
            }
        }

        private void UpdateSelectedPixelSpaceFromProperties()
        {
            var pixelSpace = pixelSpaces.FirstOrDefault(ps => ps.ID == selectedPixelSpaceID);

            // With no match the drop-down selection is cleared.
            cbPixelSpace.SelectedValue = pixelSpace != null ? pixelSpace.Id : null;
        }

        private void BackgroundStillAdd_Load(object sender, EventArgs e)
        {
            // Covers properties set before the form was shown.
            EvaluateSaveButton();
        }

        private void EvaluateSaveButton()
        {
            // ID 3 with "a.png" enables Save; ID -1 or an empty name disables it.
            btnSave.Enabled = SelectedPixelSpaceID >= 0
                && !string.IsNullOrEmpty(SelectedStillFileName);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var selectedFile = OpenSaveDialog.OpenFile(this, FileType.Image);

            // An empty result, such as a cancelled dialog, keeps the current file.
            if (!string.IsNullOrEmpty(selectedFile))
                SelectedStillFileName = selectedFile;
        }

        private void OnThumbnailLoaded(Image image, string fileInfo, object state)
        {
            // Before the handle is created Invoke cannot run, so the image is assigned directly.
            if (InvokeRequired && Created)
            {
                Invoke(new Action<Image, string, object>(OnThumbnailLoaded), image, fileInfo, state);
            }
            else
            {
                imgThumbnail.Image = image;
                lblImageSize.Text = fileInfo;
            }
        }
    }
}
