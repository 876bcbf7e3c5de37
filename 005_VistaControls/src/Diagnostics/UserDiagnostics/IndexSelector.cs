/*
 * Holds Count and CurrentIndex and keeps three labels in an auto-sized, non-wrapping flow panel
 * that is positioned by hand inside the control. Each setter clamps its value and calls update.
 * Update sets the arrows' visibility and enabled state and the position text, then calls place.
 * Place also runs whenever the control or the panel changes size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Diagnostics.UserDiagnostics
{
    /// <summary>
    /// Steps through Count items: a left and a right arrow around "n/Count". The arrows move
    /// CurrentIndex within 0 .. Count - 1 and raise CurrentIndexChanged; with fewer than two items
    /// the arrows are hidden. Alignment places the group at the left, centre or right of the
    /// control.
    /// </summary>
    public class IndexSelector : UserControl
    {
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel();
        private readonly Label lblPrevious = new Label();
        private readonly Label lblPosition = new Label();
        private readonly Label lblNext = new Label();
        /// <summary>
        /// count is never negative, and currentIndex stays within 0 .. max(0, count - 1), so it is
        /// 0 while count is 0.
        /// </summary>
        private int count;
        private int currentIndex;
        private System.Windows.Forms.HorizontalAlignment alignment = System.Windows.Forms.HorizontalAlignment.Left;

        public event EventHandler CurrentIndexChanged;

        public IndexSelector()
        {
            foreach (Label l in new[] { lblPrevious, lblPosition, lblNext })
            {
                l.AutoSize = true;
                l.Margin = new Padding(0);
                flow.Controls.Add(l);
            }
            lblPrevious.Text = "\u25C4";
            lblNext.Text = "\u25BA";
            lblPrevious.Cursor = Cursors.Hand;
            lblNext.Cursor = Cursors.Hand;
            // Clicks go through the clamping setter, so stepping past either end leaves the index
            // unchanged and raises no event.
            lblPrevious.Click += (s, e) => CurrentIndex = currentIndex - 1;
            lblNext.Click += (s, e) => CurrentIndex = currentIndex + 1;

            flow.AutoSize = true;
            flow.WrapContents = false;
            flow.Margin = new Padding(0);
            Controls.Add(flow);
            Resize += (s, e) => place();
            // The panel auto-sizes when the position text grows, for example from "9/10" to
            // "10/10", so it is placed again.
            flow.SizeChanged += (s, e) => place();
            update();
        }

        public System.Windows.Forms.HorizontalAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                place();
            }
        }

        public int Count
        {
            get { return count; }
            set
            {
                count = Math.Max(0, value);
                // Shrinking Count pulls the index in through the setter, which raises
                // CurrentIndexChanged: Count 5 at index 4, set to 3, moves to index 2. Update is
                // still called afterwards, because the setter skips it when the index does not
                // change.
                if (currentIndex > Math.Max(0, count - 1))
                    CurrentIndex = Math.Max(0, count - 1);
                update();
            }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                // For Count 3, a value of 5 gives min(2, 5) = 2 and a value of -1 gives 0.
                int next = Math.Max(0, Math.Min(Math.Max(0, count - 1), value));
                if (next == currentIndex)
                    return;
                currentIndex = next;
                update();
                CurrentIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void update()
        {
            bool several = count > 1;
            lblPrevious.Visible = several;
            lblNext.Visible = several;
            lblPrevious.Enabled = currentIndex > 0;
            lblNext.Enabled = currentIndex < count - 1;
            // The position is one-based: index 0 of 3 shows "1/3".
            lblPosition.Text = count == 0 ? string.Empty : string.Format("{0}/{1}", currentIndex + 1, count);
            place();
        }

        private void place()
        {
            int x;
            if (alignment == System.Windows.Forms.HorizontalAlignment.Right)
                x = Width - flow.Width;
            else if (alignment == System.Windows.Forms.HorizontalAlignment.Center)
                x = (Width - flow.Width) / 2;
            else
                x = 0;
            // Centre alignment with Width 100 and a panel 40 wide gives x = 30. When the panel is
            // wider or taller than the control, the clamp keeps it at the left or top edge.
            flow.Location = new Point(Math.Max(0, x), Math.Max(0, (Height - flow.Height) / 2));
        }
    }
}
