namespace Vista.Controls.PropertyPanels.CommonControls
{
    partial class ZenrolioTrackBarUpDownSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ZenrolioTrackBar = new Vista.Controls.ControlBaseClasses.ZenrolioTrackBar();
            this.lblText = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.upDown = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.customDarkTheme1 = new Vista.Controls.Themes.CustomDarkTheme();
            ((System.ComponentModel.ISupportInitialize)(this.ZenrolioTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ZenrolioTrackBar
            // 
            this.ZenrolioTrackBar.AutoSize = false;
            this.ZenrolioTrackBar.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.ZenrolioTrackBar.Location = new System.Drawing.Point(3, 32);
            this.ZenrolioTrackBar.Maximum = 2000;
            this.ZenrolioTrackBar.Name = "ZenrolioTrackBar";
            this.ZenrolioTrackBar.Size = new System.Drawing.Size(211, 14);
            this.ZenrolioTrackBar.TabIndex = 5;
            this.ZenrolioTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ZenrolioTrackBar.ValueChanged += new System.EventHandler(this.value_changed);
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblText.Location = new System.Drawing.Point(3, 8);
            this.lblText.Name = "lblText";
            this.lblText.RootElement.UseDefaultDisabledPaint = false;
            this.lblText.Size = new System.Drawing.Size(32, 19);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "Label";
            this.lblText.ThemeName = "CustomDarkTheme";
            // 
            // upDown
            // 
            this.upDown.AutoSize = false;
            this.upDown.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.upDown.DecimalPlaces = 3;
            this.upDown.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.upDown.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.upDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.upDown.Location = new System.Drawing.Point(92, 4);
            this.upDown.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.upDown.MaximumSize = new System.Drawing.Size(1000, 24);
            this.upDown.MinimumSize = new System.Drawing.Size(0, 24);
            this.upDown.Name = "upDown";
            this.upDown.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDown.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.upDown.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.upDown.RootElement.UseDefaultDisabledPaint = false;
            this.upDown.Size = new System.Drawing.Size(117, 24);
            this.upDown.TabIndex = 4;
            this.upDown.TabStop = false;
            this.upDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.upDown.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.upDown.ThemeName = "CustomDarkTheme";
            this.upDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDown.ValueChanged += new System.EventHandler(this.value_changed);
            // 
            // ZenrolioTrackBarUpDownSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.upDown);
            this.Controls.Add(this.ZenrolioTrackBar);
            this.Controls.Add(this.lblText);
            this.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Name = "ZenrolioTrackBarUpDownSelector";
            this.Size = new System.Drawing.Size(220, 47);
            ((System.ComponentModel.ISupportInitialize)(this.ZenrolioTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Vista.Controls.ControlBaseClasses.ZenrolioTrackBar ZenrolioTrackBar;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblText;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper upDown;
        private Vista.Controls.Themes.CustomDarkTheme customDarkTheme1;
    }
}
