/*
 * Provides the first page of the Spyder EDID wizard, with three radio choices: record, program or
 * verify EDID. LoadPanel restores the selection from the shared State.MainOperation. GetNextPanel
 * writes the selection back to State and chooses the next page: Record for recording, Load for
 * programming or verifying.
 */
#region Using Directives

using   System;
using   System.ComponentModel;
using   System.Drawing;
using   System.Windows.Forms;

using   Vista.Controls.Generic;
using   Vista.IO.USB;

#endregion // Using Directives



namespace Vista.Controls.EdidManager.Spyder.MainPanels
    {
    ////=========================================================================================================
    ////==========================  Begin Class: PanelHome  =====================================================
    public    class   PanelHome : EdidManagerPanelBase
        {

        #region  // Class Data Members

        private     System.ComponentModel.IContainer                components;
        private     System.Windows.Forms.Label                      label1;
        private     Janus.Windows.EditControls.UIRadioButton        rbVerify;
        private     Janus.Windows.EditControls.UIRadioButton        rbProgram;
        private     Janus.Windows.EditControls.UIRadioButton        rbRecord;

        #endregion   // Class Data Members


        #region  // Constructors / Finalizers

        public  PanelHome()
            {
            InitializeComponent();
            }

        #endregion   // Constructors / Finalizers



        #region  // Destructor

        protected   override    void    Dispose(bool disposing)
            {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
            }

        #endregion   // Destructor


        #region  // Routines

        /// <summary>
        /// Adjusts the header, body label and body panel supplied by the base panel, then adds the
        /// radio buttons to pnlBody; rbRecord starts checked.
        /// </summary>
        private     void    InitializeComponent()
            {
            this.label1 = new System.Windows.Forms.Label();
            this.rbRecord = new Janus.Windows.EditControls.UIRadioButton();
            this.rbProgram = new Janus.Windows.EditControls.UIRadioButton();
            this.rbVerify = new Janus.Windows.EditControls.UIRadioButton();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Size = new System.Drawing.Size(368, 24);
            this.lblHeader.Text = "Welcome";
            // 
            // lblBody
            // 
            this.lblBody.Location = new System.Drawing.Point(0, 24);
            this.lblBody.Size = new System.Drawing.Size(368, 83);
            this.lblBody.Text = "Welcome to the Spyder EDID manager.  This wizard will walk you through the " +
                                "process of reading and/or writing the EDID information associated with DVI " +
                                "Connections.";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.rbVerify);
            this.pnlBody.Controls.Add(this.rbProgram);
            this.pnlBody.Controls.Add(this.rbRecord);
            this.pnlBody.Controls.Add(this.label1);
            this.pnlBody.Location = new System.Drawing.Point(0, 107);
            this.pnlBody.Size = new System.Drawing.Size(368, 196);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.label1.Size = new System.Drawing.Size(80, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "I Want to:";
            // 
            // rbRecord
            // 
            this.rbRecord.AutoSize = true;
            this.rbRecord.Checked = true;
            this.rbRecord.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.rbRecord.Location = new System.Drawing.Point(45, 53);
            this.rbRecord.Name = "rbRecord";
            this.rbRecord.ShowFocusRectangle = false;
            this.rbRecord.Size = new System.Drawing.Size(229, 18);
            this.rbRecord.TabIndex = 1;
            this.rbRecord.TabStop = true;
            this.rbRecord.Text = "Record EDID from my display device";
            // 
            // rbProgram
            // 
            this.rbProgram.AutoSize = true;
            this.rbProgram.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.rbProgram.Location = new System.Drawing.Point(45, 77);
            this.rbProgram.Name = "rbProgram";
            this.rbProgram.ShowFocusRectangle = false;
            this.rbProgram.Size = new System.Drawing.Size(240, 18);
            this.rbProgram.TabIndex = 2;
            this.rbProgram.Text = "Program EDID into my Spyder input(s)";
            // 
            // rbVerify
            // 
            this.rbVerify.AutoSize = true;
            this.rbVerify.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.rbVerify.Location = new System.Drawing.Point(45, 101);
            this.rbVerify.Name = "rbVerify";
            this.rbVerify.ShowFocusRectangle = false;
            this.rbVerify.Size = new System.Drawing.Size(289, 18);
            this.rbVerify.TabIndex = 3;
            this.rbVerify.Text = "Verify the EDID already in my Spyder inputs(s)";
            // 
            // PanelHome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PanelHome";
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);

            }


        #region    // Panel-Type-specific Control Event Handlers / Related Routines

        public  override    void    GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
            {
            // If no button is checked, cancel is set and MainOperation is left unchanged; with
            // rbRecord checked by default, this needs all three cleared.
            if      (this.rbRecord.Checked)
                State.MainOperation = EdidOperation.RecordEdid;
            else if (this.rbProgram.Checked)
                State.MainOperation = EdidOperation.ProgramEdid;
            else if (this.rbVerify.Checked)
                State.MainOperation = EdidOperation.VerifyEdid;
            else
                cancel = true;



            // Program and verify both continue to the Load page, and so does the no-selection
            // fallback, so only recording leads elsewhere.
            if      (this.rbRecord.Checked) 
                nextPanel   =   EdidPanel.Record;
            else if (this.rbProgram.Checked)
                nextPanel   =   EdidPanel.Load;
            else if (this.rbVerify.Checked)
                nextPanel   =   EdidPanel.Load;
            else                            
                nextPanel   =   EdidPanel.Load;

            }


        /// <summary>
        /// The same button state is applied whichever operation is selected.
        /// </summary>
        public  override    void    GetButtonState(WizardButtonState state)
            {
            state.Set(false, true, ButtonName.Cancel);
            }


        /// <summary>
        /// If MainOperation matches none of the three, the radio buttons keep their current state,
        /// which is rbRecord on first load.
        /// </summary>
        public  override    void    LoadPanel()
            {
            if      (this.State.MainOperation == EdidOperation.RecordEdid)
                this.rbRecord.Checked  = true;
            else if (this.State.MainOperation == EdidOperation.ProgramEdid)
                this.rbProgram.Checked = true;
            else if (this.State.MainOperation == EdidOperation.VerifyEdid)
                this.rbVerify.Checked  = true;
            }

        #endregion //  Panel-Type-specific Control Event Handlers / Related Routines


        #endregion   // Routines
        }

    ////  End Class: PanelHome
    //=========================================================================================================

    }   // End namespace Vista.Controls.EdidManager.Spyder.MainPanels
