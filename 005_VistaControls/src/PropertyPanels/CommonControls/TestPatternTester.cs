using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Form that hosts a single TestPatternControl so it can be exercised on its own.
    /// </summary>
    public class TestPatternTester : System.Windows.Forms.Form
    {
        private TestPatternControl testPattern1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TestPatternTester()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only release components on explicit disposal; the finalizer path must not touch
            // other managed objects.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.testPattern1 = new TestPatternControl();
            this.SuspendLayout();
            // 
            // testPattern1
            // 
            this.testPattern1.Location = new System.Drawing.Point(8, 8);
            this.testPattern1.Name = "testPattern1";
            this.testPattern1.Size = new System.Drawing.Size(190, 340);
            this.testPattern1.TabIndex = 0;
            // 
            // TestPatternTester
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(584, 438);
            this.Controls.Add(this.testPattern1);
            this.Name = "TestPatternTester";
            this.Text = "TestPatternTester";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
