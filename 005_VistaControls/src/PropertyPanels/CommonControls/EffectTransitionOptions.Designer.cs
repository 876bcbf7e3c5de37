namespace Vista.Controls.PropertyPanels.CommonControls {
    partial class EffectTransitionOptions {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbEffect = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.lblSeconds = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udDuration = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.lblEffect = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEffect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblEffect)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = false;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblName.Location = new System.Drawing.Point(0, 5);
            this.lblName.Name = "lblName";
            this.lblName.RootElement.UseDefaultDisabledPaint = false;
            this.lblName.Size = new System.Drawing.Size(53, 16);
            this.lblName.TabIndex = 6;
            this.lblName.Text = "Duration:";
            this.lblName.ThemeName = "CustomDarkTheme";
            // 
            // cbEffect
            // 
            this.cbEffect.AutoSize = false;
            this.cbEffect.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbEffect.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbEffect.Location = new System.Drawing.Point(56, 29);
            this.cbEffect.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbEffect.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbEffect.Name = "cbEffect";
            this.cbEffect.RootElement.MaxSize = new System.Drawing.Size(1000, 23);
            this.cbEffect.RootElement.MinSize = new System.Drawing.Size(0, 23);
            this.cbEffect.RootElement.UseDefaultDisabledPaint = false;
            this.cbEffect.Size = new System.Drawing.Size(88, 23);
            this.cbEffect.TabIndex = 7;
            this.cbEffect.ThemeName = "CustomDarkTheme";
            this.cbEffect.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.effectOptions_Changed);
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = false;
            this.lblSeconds.BackColor = System.Drawing.Color.Transparent;
            this.lblSeconds.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblSeconds.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblSeconds.Location = new System.Drawing.Point(104, 5);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.RootElement.UseDefaultDisabledPaint = false;
            this.lblSeconds.Size = new System.Drawing.Size(48, 16);
            this.lblSeconds.TabIndex = 6;
            this.lblSeconds.Text = "Frames";
            this.lblSeconds.ThemeName = "CustomDarkTheme";
            // 
            // udDuration
            // 
            this.udDuration.AutoSize = false;
            this.udDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udDuration.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.udDuration.Location = new System.Drawing.Point(56, 2);
            this.udDuration.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.udDuration.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udDuration.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.udDuration.MinimumSize = new System.Drawing.Size(0, 24);
            this.udDuration.Name = "udDuration";
            this.udDuration.NullableValue = new decimal(new int[] { 2, 0, 0, 0 });
            this.udDuration.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udDuration.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udDuration.RootElement.UseDefaultDisabledPaint = false;
            this.udDuration.Size = new System.Drawing.Size(48, 24);
            this.udDuration.TabIndex = 8;
            this.udDuration.TabStop = false;
            this.udDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udDuration.TextBoxBackColor = System.Drawing.Color.Empty;
            this.udDuration.ThemeName = "CustomDarkTheme";
            this.udDuration.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.udDuration.ValueChanged += new System.EventHandler(this.effectOptions_Changed);
            // 
            // lblEffect
            // 
            this.lblEffect.AutoSize = false;
            this.lblEffect.BackColor = System.Drawing.Color.Transparent;
            this.lblEffect.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblEffect.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblEffect.Location = new System.Drawing.Point(0, 34);
            this.lblEffect.Name = "lblEffect";
            this.lblEffect.RootElement.UseDefaultDisabledPaint = false;
            this.lblEffect.Size = new System.Drawing.Size(53, 16);
            this.lblEffect.TabIndex = 6;
            this.lblEffect.Text = "Effect:";
            this.lblEffect.ThemeName = "CustomDarkTheme";
            // 
            // EffectTransitionOptions
            // 
            this.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.Controls.Add(this.udDuration);
            this.Controls.Add(this.lblSeconds);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbEffect);
            this.Controls.Add(this.lblEffect);
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Name = "EffectTransitionOptions";
            this.Size = new System.Drawing.Size(150, 56);
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEffect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblEffect)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblName;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbEffect;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblSeconds;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udDuration;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblEffect;
    }
}
