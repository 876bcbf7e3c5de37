/*
 * Lists the templates from Configuration and shows the selected one's description. The format box
 * is enabled only when the template allows a format change. Apply passes the selected template,
 * the chosen FactoryOutputFormat and the add-to-existing flag to Configuration.ApplyTemplate,
 * which changes the shared configuration; the page writes nothing through setFromControls.
 * PanelLoad switches the display to pixel spaces and refreshes the list, keeping the previous
 * selection when an equal template is still in it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.ParallelConfiguration.PropertyPanels;
using Vista.Controls.ParallelConfiguration.Templates;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// Lays out the pixel spaces of the configuration from the templates: the chosen template's
    /// pixel space setups replace (or are added to) those of the configuration, in the chosen
    /// output format where the template allows it.
    /// </summary>
    public class TemplatePage : PageBase
    {
        private readonly ListBox lstTemplates = new ListBox();
        private readonly Label lblDescription = new Label();
        private readonly ComboBox cbFormat = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox chkAddToExisting = new CheckBox() { Text = "Add to the existing pixel spaces", AutoSize = true };
        private readonly Button btnApply = new Button() { Text = "Apply Template" };

        public TemplatePage()
        {
            lstTemplates.Location = new Point(10, 10);
            lstTemplates.Size = new Size(250, Height - 20);
            lstTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstTemplates.FormattingEnabled = true;
            // Each template is shown by its Name while the list holds the Template objects
            // themselves, so SelectedItem can be cast back to Template.
            lstTemplates.Format += (s, e) => e.Value = ((Template)e.ListItem).Name;
            lstTemplates.SelectedIndexChanged += (s, e) => showSelectedTemplate();
            lblDescription.Location = new Point(270, 10);
            lblDescription.Size = new Size(Width - 280, 60);
            lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Label lblFormat = new Label() { Text = "Output format:", AutoSize = true, Location = new Point(270, 80) };
            cbFormat.Location = new Point(360, 77);
            cbFormat.Width = 200;
            foreach (FactoryOutputFormat format in Enum.GetValues(typeof(FactoryOutputFormat)))
                cbFormat.Items.Add(format);
            // SXGA_59 is the starting format. Apply passes whatever the box holds even while it is
            // disabled for a template that forbids a change.
            cbFormat.SelectedItem = FactoryOutputFormat.SXGA_59;
            chkAddToExisting.Location = new Point(270, 110);
            btnApply.Location = new Point(270, 140);
            btnApply.Width = 120;
            btnApply.Click += btnApply_Click;
            Controls.AddRange(new Control[] { lstTemplates, lblDescription, lblFormat, cbFormat, chkAddToExisting, btnApply });
        }

        public override string PanelName
        {
            get { return "Templates"; }
        }

        public override InfoBase LoadInfoObject
        {
            get { return new TemplateInfo(); }
        }

        public override void PanelLoad()
        {
            Configuration.GUIDisplayMode = DisplayMode.PixelSpaces;
            fillTemplateList();
        }

        private void fillTemplateList()
        {
            // The selection is saved before the clear, and Contains compares it with the new list,
            // so it is restored only when that list holds an item equal to it.
            object selected = lstTemplates.SelectedItem;
            lstTemplates.Items.Clear();
            TemplateList templates = Configuration.GetTemplateList();
            // A null list leaves the box empty, which keeps Apply disabled.
            if (templates != null)
            {
                foreach (Template template in templates)
                    lstTemplates.Items.Add(template);
            }
            if (selected != null && lstTemplates.Items.Contains(selected))
                lstTemplates.SelectedItem = selected;
            // Brings the description, format box and Apply button in line with the selection after
            // the refill, including when nothing is selected.
            showSelectedTemplate();
        }

        private void showSelectedTemplate()
        {
            Template template = lstTemplates.SelectedItem as Template;
            lblDescription.Text = template == null ? string.Empty : template.Description;
            cbFormat.Enabled = template != null && template.AllowFormatChange;
            btnApply.Enabled = template != null;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Template template = lstTemplates.SelectedItem as Template;
            // Apply is disabled with no selection, and this guard also covers a click that arrives
            // without one.
            if (template == null)
                return;
            Configuration.ApplyTemplate(template, (FactoryOutputFormat)cbFormat.SelectedItem, chkAddToExisting.Checked);
        }
    }
}
