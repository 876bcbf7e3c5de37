/*
 * Shows one alert's details in a form that follows the AlertViewer it was opened from. The
 * constructor subscribes to the viewer's SelectedAlertChanged and shows the current selection. The
 * arrow buttons only ask the viewer to move its selection, and the display changes when that event
 * comes back, so the viewer's selection is the only source of what is shown. Closing the form
 * removes the handler.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vista.Diagnostics;

namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// Shows the alert selected in an AlertViewer: its type, source, category, ID, date, time and
    /// description. The up and down buttons move the viewer's selection, and the dialog follows it;
    /// Copy puts the same fields on the clipboard as text.
    /// </summary>
    public class AlertDetailsDialog : Form
    {
        /// <summary>
        /// Read on every show and every copy; the dialog keeps no alert of its own.
        /// </summary>
        private readonly AlertViewer viewer;
        private readonly Label lblHeader = new Label();
        private readonly TextBox txtDescription = new TextBox();
        private readonly Button btnPrevious = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnCopy = new Button();
        private readonly Button btnClose = new Button();

        public AlertDetailsDialog(AlertViewer viewer)
        {
            this.viewer = viewer;

            Text = "Event Properties";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 320);
            MinimumSize = new Size(300, 240);

            // Tall enough for the six lines showEvent writes.
            lblHeader.SetBounds(8, 8, 360, 96);
            lblHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            btnPrevious.Text = "\u25B2";
            btnPrevious.SetBounds(380, 8, 32, 28);
            btnPrevious.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPrevious.Click += (s, e) => viewer.SelectPreviousEvent();

            btnNext.Text = "\u25BC";
            btnNext.SetBounds(380, 40, 32, 28);
            btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnNext.Click += (s, e) => viewer.SelectNextEvent();

            txtDescription.Multiline = true;
            txtDescription.ReadOnly = true;
            txtDescription.ScrollBars = ScrollBars.Both;
            txtDescription.SetBounds(8, 110, 404, 166);
            // Anchored on all four sides, so the description is the only part that grows when the
            // form is resized.
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnCopy.Text = "Copy";
            btnCopy.SetBounds(256, 286, 75, 26);
            btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCopy.Click += (s, e) => copyToClipboard();

            btnClose.Text = "Close";
            btnClose.SetBounds(337, 286, 75, 26);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Click += (s, e) => Close();
            // Escape clicks Close through CancelButton.
            CancelButton = btnClose;

            Controls.AddRange(new Control[] { lblHeader, btnPrevious, btnNext, txtDescription, btnCopy, btnClose });

            viewer.SelectedAlertChanged += viewer_SelectedAlertChanged;
            showEvent(viewer.SelectedEvent);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Without this the viewer would keep calling into the closed form and keep it
            // referenced.
            viewer.SelectedAlertChanged -= viewer_SelectedAlertChanged;
            base.OnFormClosed(e);
        }

        private void viewer_SelectedAlertChanged(object sender, EventArgs e)
        {
            showEvent(viewer.SelectedEvent);
        }

        private void showEvent(TracingEvent te)
        {
            // With no selection both fields are cleared, so a previous alert does not stay on
            // screen.
            if (te == null)
            {
                lblHeader.Text = string.Empty;
                txtDescription.Text = string.Empty;
                return;
            }
            // Date and time are formatted with the current culture's short patterns.
            lblHeader.Text = string.Format("Type: {0}\r\nSource: {1}\r\nCategory: {2}\r\nEvent ID: {3}\r\nDate: {4}\r\nTime: {5}",
                te.Level, te.Source, te.Category, te.EventId, te.Time.ToShortDateString(), te.Time.ToShortTimeString());
            txtDescription.Text = te.Message;
        }

        private void copyToClipboard()
        {
            // Reads the viewer's current selection, which is also what the dialog shows; with no
            // selection, Copy does nothing.
            TracingEvent te = viewer.SelectedEvent;
            if (te == null)
                return;
            StringBuilder sbdr = new StringBuilder();
            // The labels here carry an "Event" prefix that the header lacks, and the description
            // is followed by a blank line.
            sbdr.AppendFormat("Event Type: {0}\r\n", te.Level);
            sbdr.AppendFormat("Event Source: {0}\r\n", te.Source);
            sbdr.AppendFormat("Event Category: {0}\r\n", te.Category);
            sbdr.AppendFormat("Event ID: {0}\r\n", te.EventId);
            sbdr.AppendFormat("Date: {0}\r\n", te.Time.ToShortDateString());
            sbdr.AppendFormat("Time: {0}\r\n", te.Time.ToShortTimeString());
            sbdr.AppendFormat("Description:\r\n{0}\r\n\r\n", te.Message);
            Clipboard.SetText(sbdr.ToString(), TextDataFormat.Text);
        }
    }
}
