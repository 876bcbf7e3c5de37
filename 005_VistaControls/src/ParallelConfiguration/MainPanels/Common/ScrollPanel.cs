using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// The button bar below the pages of the configuration tool: Back and Next move Page by one
    /// within 0 .. Pages - 1 and raise PageChanged; Finish is offered on the last page; Cancel and
    /// Finish only raise their events.
    /// </summary>
    /// Navigation bar of the parallel configuration wizard: Back and Next step through Pages,
    /// Finish is offered on the last page and Cancel on every page. Setting Page (from the buttons
    /// or from code) raises PageChanged when the page differs.
    /// </summary>
    [DefaultEvent("PageChanged")]
    public class ScrollPanel : UserControl
    {
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnFinish = new Button();
        private readonly Button btnCancel = new Button();
        private int page;
        private int pages = 1;

        public event EventHandler PageChanged;
        public event EventHandler CancelClicked;
        public event EventHandler FinishClicked;

        public ScrollPanel()
        {
            btnBack.Text = "< Back";
            btnNext.Text = "Next >";
            btnFinish.Text = "Finish";
            btnCancel.Text = "Cancel";
            Button[] buttons = { btnCancel, btnFinish, btnNext, btnBack };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Size = new Size(80, 24);
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttons[i].Location = new Point(Width - (i + 1) * 86, 3);
                Controls.Add(buttons[i]);
        private int pages;

        public ScrollPanel()
        {
            btnCancel.Text = "Cancel";
            btnFinish.Text = "Finish";
            btnNext.Text = "Next >";
            btnBack.Text = "< Back";
            foreach (Button button in new[] { btnCancel, btnFinish, btnNext, btnBack })
            {
                button.Dock = DockStyle.Right;
                button.Width = 80;
                Controls.Add(button);
            }
            btnBack.Click += (s, e) => Page = page - 1;
            btnNext.Click += (s, e) => Page = page + 1;
            btnFinish.Click += (s, e) => FinishClicked?.Invoke(this, EventArgs.Empty);
            btnCancel.Click += (s, e) => CancelClicked?.Invoke(this, EventArgs.Empty);
            updateButtons();
        }

        /// <summary>The number of pages; at least one.</summary>
        public int Pages
        {
            get { return pages; }
            set
            {
                pages = Math.Max(1, value);
                if (page > pages - 1)
                    Page = pages - 1;
                updateButtons();
            }
        }

        /// <summary>The shown page; a value outside the pages is brought inside them.</summary>
        public event EventHandler PageChanged;
        public event EventHandler CancelClicked;
        public event EventHandler FinishClicked;

        /// <summary>Zero-based page shown; values outside 0..Pages-1 are ignored.</summary>
        [DefaultValue(0)]
        public int Page
        {
            get { return page; }
            set
            {
                int next = Math.Max(0, Math.Min(pages - 1, value));
                bool changed = next != page;
                page = next;
                updateButtons();
                if (changed || value == next)
                    PageChanged?.Invoke(this, EventArgs.Empty);
                if (value < 0 || (pages > 0 && value >= pages) || value == page)
                    return;
                page = value;
                updateButtons();
                PageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [DefaultValue(0)]
        public int Pages
        {
            get { return pages; }
            set
            {
                pages = Math.Max(0, value);
                updateButtons();
                // A new page set always shows its first page, even when the index stays 0.
                if (pages > 0)
                {
                    page = 0;
                    updateButtons();
                    PageChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void updateButtons()
        {
            btnBack.Enabled = page > 0;
            btnNext.Enabled = page < pages - 1;
            btnFinish.Enabled = page == pages - 1;
            btnFinish.Enabled = pages > 0 && page == pages - 1;
        }
    }
}
