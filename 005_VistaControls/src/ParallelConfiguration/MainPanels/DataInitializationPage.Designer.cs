namespace Vista.Controls.ParallelConfiguration.MainPanels
{
	partial class DataInitializationPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataInitializationPage));
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.label22 = new System.Windows.Forms.Label();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnSelectNone = new System.Windows.Forms.Button();
			this.chkCommandKeys = new System.Windows.Forms.CheckBox();
			this.chkFunctionKeys = new System.Windows.Forms.CheckBox();
			this.chkEffects = new System.Windows.Forms.CheckBox();
			this.chkTreatments = new System.Windows.Forms.CheckBox();
			this.chkPlayItems = new System.Windows.Forms.CheckBox();
			this.chkSources = new System.Windows.Forms.CheckBox();
			this.chkStills = new System.Windows.Forms.CheckBox();
			this.chkInputConfigs = new System.Windows.Forms.CheckBox();
			this.pnlClearData = new System.Windows.Forms.Panel();
			this.chkBasicPresets = new System.Windows.Forms.CheckBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.chkSetUserOptions = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.routersGrid = new System.Windows.Forms.DataGridView();
			this.colRouterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRouterType = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.colRouterConnector = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.colRouterInputs = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRouterOutputs = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnRoutersCurrent = new System.Windows.Forms.Button();
			this.btnRoutersClear = new System.Windows.Forms.Button();
			this.btnRoutersAdd = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.btnRoutersRemove = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.pnlClearData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.routersGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(11, 9);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 19;
			this.pictureBox3.TabStop = false;
			// 
			// label22
			// 
			this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label22.AutoSize = true;
			this.label22.BackColor = System.Drawing.Color.Transparent;
			this.label22.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label22.Location = new System.Drawing.Point(49, 9);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(129, 18);
			this.label22.TabIndex = 21;
			this.label22.Text = "Clear Existing Data";
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.BackColor = System.Drawing.Color.Transparent;
			this.btnSelectAll.Location = new System.Drawing.Point(7, 14);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
			this.btnSelectAll.TabIndex = 10;
			this.btnSelectAll.Text = "Select All";
			this.btnSelectAll.UseVisualStyleBackColor = false;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// btnSelectNone
			// 
			this.btnSelectNone.BackColor = System.Drawing.Color.Transparent;
			this.btnSelectNone.Location = new System.Drawing.Point(7, 39);
			this.btnSelectNone.Name = "btnSelectNone";
			this.btnSelectNone.Size = new System.Drawing.Size(75, 23);
			this.btnSelectNone.TabIndex = 11;
			this.btnSelectNone.Text = "Select None";
			this.btnSelectNone.UseVisualStyleBackColor = false;
			this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
			// 
			// chkCommandKeys
			// 
			this.chkCommandKeys.AutoSize = true;
			this.chkCommandKeys.BackColor = System.Drawing.Color.Transparent;
			this.chkCommandKeys.Location = new System.Drawing.Point(100, 7);
			this.chkCommandKeys.Name = "chkCommandKeys";
			this.chkCommandKeys.Size = new System.Drawing.Size(99, 17);
			this.chkCommandKeys.TabIndex = 1;
			this.chkCommandKeys.Text = "Command Keys";
			this.chkCommandKeys.UseVisualStyleBackColor = false;
			this.chkCommandKeys.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkFunctionKeys
			// 
			this.chkFunctionKeys.AutoSize = true;
			this.chkFunctionKeys.BackColor = System.Drawing.Color.Transparent;
			this.chkFunctionKeys.Location = new System.Drawing.Point(100, 32);
			this.chkFunctionKeys.Name = "chkFunctionKeys";
			this.chkFunctionKeys.Size = new System.Drawing.Size(93, 17);
			this.chkFunctionKeys.TabIndex = 2;
			this.chkFunctionKeys.Text = "Function Keys";
			this.chkFunctionKeys.UseVisualStyleBackColor = false;
			this.chkFunctionKeys.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkEffects
			// 
			this.chkEffects.AutoSize = true;
			this.chkEffects.BackColor = System.Drawing.Color.Transparent;
			this.chkEffects.Location = new System.Drawing.Point(205, 7);
			this.chkEffects.Name = "chkEffects";
			this.chkEffects.Size = new System.Drawing.Size(59, 17);
			this.chkEffects.TabIndex = 4;
			this.chkEffects.Text = "Effects";
			this.chkEffects.UseVisualStyleBackColor = false;
			this.chkEffects.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkTreatments
			// 
			this.chkTreatments.AutoSize = true;
			this.chkTreatments.BackColor = System.Drawing.Color.Transparent;
			this.chkTreatments.Location = new System.Drawing.Point(205, 32);
			this.chkTreatments.Name = "chkTreatments";
			this.chkTreatments.Size = new System.Drawing.Size(79, 17);
			this.chkTreatments.TabIndex = 5;
			this.chkTreatments.Text = "Treatments";
			this.chkTreatments.UseVisualStyleBackColor = false;
			this.chkTreatments.CheckedChanged += new System.EventHandler(this.routerOption_Changed);
			// 
			// chkPlayItems
			// 
			this.chkPlayItems.AutoSize = true;
			this.chkPlayItems.BackColor = System.Drawing.Color.Transparent;
			this.chkPlayItems.Location = new System.Drawing.Point(291, 7);
			this.chkPlayItems.Name = "chkPlayItems";
			this.chkPlayItems.Size = new System.Drawing.Size(74, 17);
			this.chkPlayItems.TabIndex = 6;
			this.chkPlayItems.Text = "Play Items";
			this.chkPlayItems.UseVisualStyleBackColor = false;
			this.chkPlayItems.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkSources
			// 
			this.chkSources.AutoSize = true;
			this.chkSources.BackColor = System.Drawing.Color.Transparent;
			this.chkSources.Location = new System.Drawing.Point(291, 32);
			this.chkSources.Name = "chkSources";
			this.chkSources.Size = new System.Drawing.Size(65, 17);
			this.chkSources.TabIndex = 7;
			this.chkSources.Text = "Sources";
			this.chkSources.UseVisualStyleBackColor = false;
			this.chkSources.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkStills
			// 
			this.chkStills.AutoSize = true;
			this.chkStills.BackColor = System.Drawing.Color.Transparent;
			this.chkStills.Location = new System.Drawing.Point(100, 52);
			this.chkStills.Name = "chkStills";
			this.chkStills.Size = new System.Drawing.Size(47, 17);
			this.chkStills.TabIndex = 3;
			this.chkStills.Text = "Stills";
			this.chkStills.UseVisualStyleBackColor = false;
			this.chkStills.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// chkInputConfigs
			// 
			this.chkInputConfigs.AutoSize = true;
			this.chkInputConfigs.BackColor = System.Drawing.Color.Transparent;
			this.chkInputConfigs.Location = new System.Drawing.Point(377, 32);
			this.chkInputConfigs.Name = "chkInputConfigs";
			this.chkInputConfigs.Size = new System.Drawing.Size(120, 17);
			this.chkInputConfigs.TabIndex = 9;
			this.chkInputConfigs.Text = "Input Configurations";
			this.chkInputConfigs.UseVisualStyleBackColor = false;
			this.chkInputConfigs.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// pnlClearData
			// 
			this.pnlClearData.BackColor = System.Drawing.Color.Transparent;
			this.pnlClearData.Controls.Add(this.chkBasicPresets);
			this.pnlClearData.Controls.Add(this.chkInputConfigs);
			this.pnlClearData.Controls.Add(this.chkStills);
			this.pnlClearData.Controls.Add(this.chkSources);
			this.pnlClearData.Controls.Add(this.chkPlayItems);
			this.pnlClearData.Controls.Add(this.chkEffects);
			this.pnlClearData.Controls.Add(this.chkTreatments);
			this.pnlClearData.Controls.Add(this.btnSelectAll);
			this.pnlClearData.Controls.Add(this.btnSelectNone);
			this.pnlClearData.Controls.Add(this.chkCommandKeys);
			this.pnlClearData.Controls.Add(this.chkFunctionKeys);
			this.pnlClearData.Location = new System.Drawing.Point(32, 30);
			this.pnlClearData.Name = "pnlClearData";
			this.pnlClearData.Size = new System.Drawing.Size(518, 72);
			this.pnlClearData.TabIndex = 1;
			// 
			// chkBasicPresets
			// 
			this.chkBasicPresets.AutoSize = true;
			this.chkBasicPresets.BackColor = System.Drawing.Color.Transparent;
			this.chkBasicPresets.Location = new System.Drawing.Point(377, 7);
			this.chkBasicPresets.Name = "chkBasicPresets";
			this.chkBasicPresets.Size = new System.Drawing.Size(90, 17);
			this.chkBasicPresets.TabIndex = 8;
			this.chkBasicPresets.Text = "Basic Presets";
			this.chkBasicPresets.UseVisualStyleBackColor = false;
			this.chkBasicPresets.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(11, 119);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 19;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(56, 119);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 18);
			this.label1.TabIndex = 21;
			this.label1.Text = "Routers";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(11, 214);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.TabIndex = 22;
			this.pictureBox2.TabStop = false;
			// 
			// chkSetUserOptions
			// 
			this.chkSetUserOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkSetUserOptions.AutoSize = true;
			this.chkSetUserOptions.BackColor = System.Drawing.Color.Transparent;
			this.chkSetUserOptions.Checked = true;
			this.chkSetUserOptions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSetUserOptions.Location = new System.Drawing.Point(72, 235);
			this.chkSetUserOptions.Name = "chkSetUserOptions";
			this.chkSetUserOptions.Size = new System.Drawing.Size(362, 17);
			this.chkSetUserOptions.TabIndex = 7;
			this.chkSetUserOptions.Text = "Set Default User Options Based on New Configuration (Recommended)";
			this.chkSetUserOptions.UseVisualStyleBackColor = false;
			this.chkSetUserOptions.CheckedChanged += new System.EventHandler(this.fs_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(53, 214);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(103, 18);
			this.label5.TabIndex = 21;
			this.label5.Text = "User Interface";
			// 
			// routersGrid
			// 
			this.routersGrid.AllowUserToAddRows = false;
			this.routersGrid.AllowUserToDeleteRows = false;
			this.routersGrid.AllowUserToResizeColumns = false;
			this.routersGrid.AllowUserToResizeRows = false;
			this.routersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.routersGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.routersGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.routersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.routersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colRouterName,
			this.colRouterType,
			this.colRouterConnector,
			this.colRouterInputs,
			this.colRouterOutputs});
			this.routersGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.routersGrid.Location = new System.Drawing.Point(72, 143);
			this.routersGrid.MultiSelect = false;
			this.routersGrid.Name = "routersGrid";
			this.routersGrid.RowHeadersVisible = false;
			this.routersGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.routersGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.routersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.routersGrid.ShowEditingIcon = false;
			this.routersGrid.Size = new System.Drawing.Size(478, 58);
			this.routersGrid.TabIndex = 6;
			this.routersGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.routersGrid_DataError);
			// 
			// colRouterName
			// 
			this.colRouterName.FillWeight = 64.72082F;
			this.colRouterName.HeaderText = "Name";
			this.colRouterName.Name = "colRouterName";
			// 
			// colRouterType
			// 
			this.colRouterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.colRouterType.HeaderText = "Router Type";
			this.colRouterType.MaxDropDownItems = 5;
			this.colRouterType.Name = "colRouterType";
			// 
			// colRouterConnector
			// 
			this.colRouterConnector.FillWeight = 50F;
			this.colRouterConnector.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.colRouterConnector.HeaderText = "Connector";
			this.colRouterConnector.Name = "colRouterConnector";
			// 
			// colRouterInputs
			// 
			this.colRouterInputs.FillWeight = 40F;
			this.colRouterInputs.HeaderText = "Inputs";
			this.colRouterInputs.MaxInputLength = 3;
			this.colRouterInputs.Name = "colRouterInputs";
			// 
			// colRouterOutputs
			// 
			this.colRouterOutputs.FillWeight = 40F;
			this.colRouterOutputs.HeaderText = "Outputs";
			this.colRouterOutputs.MaxInputLength = 3;
			this.colRouterOutputs.Name = "colRouterOutputs";
			// 
			// btnRoutersCurrent
			// 
			this.btnRoutersCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRoutersCurrent.Location = new System.Drawing.Point(283, 118);
			this.btnRoutersCurrent.Name = "btnRoutersCurrent";
			this.btnRoutersCurrent.Size = new System.Drawing.Size(62, 23);
			this.btnRoutersCurrent.TabIndex = 2;
			this.btnRoutersCurrent.Text = "Current";
			this.btnRoutersCurrent.UseVisualStyleBackColor = true;
			this.btnRoutersCurrent.Click += new System.EventHandler(this.btnRoutersCurrent_Click);
			// 
			// btnRoutersClear
			// 
			this.btnRoutersClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRoutersClear.Location = new System.Drawing.Point(351, 118);
			this.btnRoutersClear.Name = "btnRoutersClear";
			this.btnRoutersClear.Size = new System.Drawing.Size(62, 23);
			this.btnRoutersClear.TabIndex = 3;
			this.btnRoutersClear.Text = "Clear All";
			this.btnRoutersClear.UseVisualStyleBackColor = true;
			this.btnRoutersClear.Click += new System.EventHandler(this.btnRoutersClear_Click);
			// 
			// btnRoutersAdd
			// 
			this.btnRoutersAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRoutersAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRoutersAdd.ImageIndex = 0;
			this.btnRoutersAdd.ImageList = this.imageList;
			this.btnRoutersAdd.Location = new System.Drawing.Point(419, 118);
			this.btnRoutersAdd.Name = "btnRoutersAdd";
			this.btnRoutersAdd.Size = new System.Drawing.Size(51, 23);
			this.btnRoutersAdd.TabIndex = 4;
			this.btnRoutersAdd.Text = "Add";
			this.btnRoutersAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnRoutersAdd.UseVisualStyleBackColor = true;
			this.btnRoutersAdd.Click += new System.EventHandler(this.btnRoutersAdd_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "add.png");
			this.imageList.Images.SetKeyName(1, "delete.png");
			// 
			// btnRoutersRemove
			// 
			this.btnRoutersRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRoutersRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRoutersRemove.ImageIndex = 1;
			this.btnRoutersRemove.ImageList = this.imageList;
			this.btnRoutersRemove.Location = new System.Drawing.Point(476, 118);
			this.btnRoutersRemove.Name = "btnRoutersRemove";
			this.btnRoutersRemove.Size = new System.Drawing.Size(74, 23);
			this.btnRoutersRemove.TabIndex = 5;
			this.btnRoutersRemove.Text = "Remove";
			this.btnRoutersRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnRoutersRemove.UseVisualStyleBackColor = true;
			this.btnRoutersRemove.Click += new System.EventHandler(this.btnRoutersRemove_Click);
			// 
			// DataInitializationPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.routersGrid);
			this.Controls.Add(this.btnRoutersRemove);
			this.Controls.Add(this.btnRoutersAdd);
			this.Controls.Add(this.btnRoutersClear);
			this.Controls.Add(this.btnRoutersCurrent);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pnlClearData);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.chkSetUserOptions);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label22);
			this.Name = "DataInitializationPage";
			this.Size = new System.Drawing.Size(553, 277);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.pnlClearData.ResumeLayout(false);
			this.pnlClearData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.routersGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnSelectNone;
		private System.Windows.Forms.CheckBox chkCommandKeys;
		private System.Windows.Forms.CheckBox chkFunctionKeys;
		private System.Windows.Forms.CheckBox chkEffects;
		private System.Windows.Forms.CheckBox chkTreatments;
		private System.Windows.Forms.CheckBox chkPlayItems;
		private System.Windows.Forms.CheckBox chkSources;
		private System.Windows.Forms.CheckBox chkStills;
		private System.Windows.Forms.CheckBox chkInputConfigs;
		private System.Windows.Forms.Panel pnlClearData;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkBasicPresets;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.CheckBox chkSetUserOptions;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DataGridView routersGrid;
		private System.Windows.Forms.Button btnRoutersCurrent;
		private System.Windows.Forms.Button btnRoutersClear;
		private System.Windows.Forms.Button btnRoutersAdd;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button btnRoutersRemove;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRouterName;
		private System.Windows.Forms.DataGridViewComboBoxColumn colRouterType;
		private System.Windows.Forms.DataGridViewComboBoxColumn colRouterConnector;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRouterInputs;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRouterOutputs;
	}
}
