using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// The button bar below the pages of the configuration tool: Back and Next move Page by one
    /// within 0 .. Pages - 1 and raise PageChanged; Finish is offered on the last page; Cancel and
    /// Finish only raise their events.
    /// </summary>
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
            }
        }

        private void updateButtons()
        {
            btnBack.Enabled = page > 0;
            btnNext.Enabled = page < pages - 1;
            btnFinish.Enabled = page == pages - 1;
        }
    }
}
