using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Forms
{
	public partial class NewTreatmentDialog : ZenrolioRadForm
	{
		public NewTreatmentDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Apply this dialog's values to the specified treatment
		/// </summary>
		/// <param name="treatment">The treatment to update</param>
		public void ApplyToTreatment(Treatment treatment)
		{
            // A null treatment is ignored without error.
            if (treatment == null)
                return;

            // Each flag mirrors one checkbox; all start checked, so an untouched dialog turns on
            // every recall option.
            treatment.AspectRatioActive = chkAROffset.Checked;
            treatment.BorderActive = chkBorder.Checked;
            treatment.CloneActive = chkClone.Checked;
            treatment.CropActive = chkCrop.Checked;
            treatment.PositionActive = chkPosition.Checked;
            treatment.ShadowActive = chkShadow.Checked;
            treatment.SizeActive = chkSize.Checked;
            treatment.ZoomPanActive = chkPan.Checked;
            treatment.DurationActive = chkDuration.Checked;
            treatment.TransparencyActive = chkTransparency.Checked;
            
            // The name is copied as typed; empty or blank text is not rejected here.
            treatment.Name = txtName.Text;
		}

		// Handles the check for none link label clicked event
		private void LnkSelectNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetAllRecallOptions(false);
		}

		// Handles the select all link label clicked event
		private void LbSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetAllRecallOptions(true);
		}

		// Sets the state of all recall options
		private void SetAllRecallOptions(bool isChecked)
		{
			foreach(object o in gbRecallOptions.Controls)
			{
				// Only checkboxes placed directly in gbRecallOptions are toggled; one added
				// elsewhere or nested inside another container keeps its state.
				if (o is ZenrolioRadCheckBox)
					((ZenrolioRadCheckBox)o).Checked = isChecked;
			}
		}

		private void NewTreatmentDialog_Load(object sender, EventArgs e)
		{
			txtName.Text = "New Treatment";
			// Selecting the default name lets the first keystroke replace it.
			txtName.SelectAll();
			txtName.Focus();
		}
	}
}
