using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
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
            btnFinish.Enabled = pages > 0 && page == pages - 1;
        }
    }
}
