/*
 * Shows a read-only preview grid of the file operations a sync will perform and returns OK or
 * Cancel through its two buttons. The constructor fills the grid from the options' remote list and
 * then its local list, one row per file. Each row holds the location, the file name and the
 * comma-joined names of the flags set for that file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Grids2
{
    public class StillSyncPreviewDialog : ZenrolioRadForm
    {
        private StillSyncOptions options;
        private ZenrolioRadButton btnPerformSync;
        private ZenrolioRadButton btnCancel;
        private RadGridView lvOptions;
        private ZenrolioRadLabel label1;

        private System.ComponentModel.IContainer components = null;

        public StillSyncPreviewDialog(StillSyncOptions options)
        {
            InitializeComponent();
            this.options = options;

            // Rows are added only when options exist and their operations were generated;
            // otherwise the grid stays empty and the sync button is disabled.
            if (options != null && options.FileOperationsGenerated)
            {
                addList(options.RemoteFileOperations, "Remote");
                addList(options.LocalFileOperations, "Local");
            }

            btnPerformSync.Enabled = lvOptions.Rows.Count > 0;
        }

        /// <summary>
        /// SortedList keys come back in key order, so within each location the rows are sorted by
        /// file name.
        /// </summary>
        private void addList(SortedList<string, FileOption> list, string location)
        {
            foreach (var file in list.Keys)
            {
                var options = list[file];

                var s = string.Empty;
                foreach (FileOption opt in Enum.GetValues(typeof(FileOption)))
                {
                    // A flag is listed when it shares a bit with the file's value; an enum member
                    // whose value is zero never matches, so it never appears in the text.
                    if (((int)options & (int)opt) > 0)
                    {
                        if (!string.IsNullOrEmpty(s)) s += ", ";
                        s += opt.ToString();
                    }                    
                }


                object[] values = {location, file, s };
                lvOptions.Rows.Add(values);
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            GridViewTextBoxColumn gridViewTextBoxColumn1 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn2 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn3 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition1 = new TableViewDefinition();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StillSyncPreviewDialog));
            this.btnPerformSync = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.btnCancel = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.lvOptions = new Telerik.WinControls.UI.RadGridView();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            ((ISupportInitialize)(this.btnPerformSync)).BeginInit();
            ((ISupportInitialize)(this.btnCancel)).BeginInit();
            ((ISupportInitialize)(this.lvOptions)).BeginInit();
            ((ISupportInitialize)(this.lvOptions.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.label1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPerformSync
            // 
            this.btnPerformSync.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPerformSync.DialogResult = DialogResult.OK;
            this.btnPerformSync.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnPerformSync.Location = new System.Drawing.Point(339, 308);
            this.btnPerformSync.Name = "btnPerformSync";
            this.btnPerformSync.RootElement.UseDefaultDisabledPaint = false;
            this.btnPerformSync.Size = new System.Drawing.Size(113, 27);
            this.btnPerformSync.TabIndex = 0;
            this.btnPerformSync.Text = "Perform Sync Now";
            this.btnPerformSync.ThemeName = "CustomDarkTheme";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnCancel.Location = new System.Drawing.Point(458, 308);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RootElement.UseDefaultDisabledPaint = false;
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.ThemeName = "CustomDarkTheme";
            // 
            // lvOptions
            // 
            this.lvOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvOptions.Font = new System.Drawing.Font("Roboto Condensed", 8.5F);
            this.lvOptions.Location = new System.Drawing.Point(12, 26);
            // 
            // lvOptions.MasterTemplate
            // 
            this.lvOptions.MasterTemplate.AllowAddNewRow = false;
            this.lvOptions.MasterTemplate.AllowColumnChooser = false;
            this.lvOptions.MasterTemplate.AllowColumnReorder = false;
            this.lvOptions.MasterTemplate.AllowDeleteRow = false;
            this.lvOptions.MasterTemplate.AllowDragToGroup = false;
            this.lvOptions.MasterTemplate.AllowEditRow = false;
            this.lvOptions.MasterTemplate.AllowRowResize = false;
            this.lvOptions.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            gridViewTextBoxColumn1.HeaderText = "Location";
            gridViewTextBoxColumn1.Name = "column1";
            gridViewTextBoxColumn1.Width = 146;
            gridViewTextBoxColumn2.HeaderText = "File Name";
            gridViewTextBoxColumn2.Name = "column2";
            gridViewTextBoxColumn2.Width = 225;
            gridViewTextBoxColumn3.HeaderText = "Operation";
            gridViewTextBoxColumn3.Name = "column3";
            gridViewTextBoxColumn3.Width = 161;
            this.lvOptions.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3});
            this.lvOptions.MasterTemplate.ShowFilteringRow = false;
            this.lvOptions.MasterTemplate.ShowRowHeaderColumn = false;
            this.lvOptions.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.lvOptions.Name = "lvOptions";
            this.lvOptions.ReadOnly = true;
            this.lvOptions.ShowGroupPanel = false;
            this.lvOptions.ShowGroupPanelScrollbars = false;
            this.lvOptions.Size = new System.Drawing.Size(529, 272);
            this.lvOptions.TabIndex = 1;
            this.lvOptions.ThemeName = "CustomDarkTheme";
            ((RadGridViewElement)(this.lvOptions.GetChildAt(0))).BackColor = Color.Transparent;
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = Color.DarkGray;
            this.label1.Location = new System.Drawing.Point(12, 7);
            this.label1.Name = "label1";
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(135, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Changes to be performed:";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // StillSyncPreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 342);
            this.Controls.Add(this.lvOptions);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPerformSync);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(442, 375);
            this.Name = "StillSyncPreviewDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Still Sync Preview";
            ((ISupportInitialize)(this.btnPerformSync)).EndInit();
            ((ISupportInitialize)(this.btnCancel)).EndInit();
            ((ISupportInitialize)(this.lvOptions.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.lvOptions)).EndInit();
            ((ISupportInitialize)(this.label1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }


        private void LvOptionsOnRowFormatting(object sender, RowFormattingEventArgs e)
        {
            e.RowElement.DrawFill = false;
            e.RowElement.DrawBorder = false;
        }


    }
}
