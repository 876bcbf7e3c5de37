namespace Vista.Controls.LicenseManager
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Vista.Controls.Generic;

  /// <summary>
  /// Represents a base wizard panel for a license manager wizard.
  /// </summary>
  public class LicenseWizardPanelBase : WizardPanelBase
  {
    /// <summary>
    /// Gets the state object for the license wizard.
    /// </summary>
    public LicenseWizardState State
    {
      // The "as" cast yields null rather than throwing when the shared state object is missing or
      // of another type, so callers must handle a null State.
      get { return this.StateObject as LicenseWizardState; }
      set { this.StateObject = value; }
    }

    /// <summary>
    /// When implemented, gets the key for the panel which should succeed this panel.
    /// </summary>
    /// <param name="cancel">Indicates whether to cancel the wizard at this point. If set to true, the next panel key wil be ignored.</param>
    /// <param name="nextPanelKey">An empty or null value indicates that the wizard has finished.</param>
    public sealed override void GetNextPanel(ref bool cancel, ref string nextPanelKey)
    {
      // Finished is the starting value, so a panel that does not override the typed overload, or
      // leaves the key untouched, reports Finished.
      LicensePanelKey panelKey = LicensePanelKey.Finished;
      this.GetNextPanel(ref cancel, ref panelKey);
      // The enum member name becomes the panel key string, so renaming a LicensePanelKey member
      // changes the key the wizard looks up.
      nextPanelKey = panelKey.ToString();
    }

    /// <summary>
    /// Gets the key for the next panel to succeed this panel to the user.
    /// </summary>
    /// <param name="cancel">Indicates whether the wizard should be cancelled at this point. If set to true, <paramref name="nextPanelKey"/> will be ignored.</param>
    /// <param name="nextPanelKey">The <see cref="LicensePanelKey"/> for the next panel.</param>
    public virtual void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
    {
    }

    #region Component Designer generated code 
    // The following was generated using the Visual Studio auto-generated code in Designer view.
    
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ((ISupportInitialize)(this.lblHeader)).BeginInit();
      ((ISupportInitialize)(this.lblBody)).BeginInit();
      ((ISupportInitialize)(this.pnlBody)).BeginInit();
      this.SuspendLayout();
      // 
      // lblHeader
      // 
      this.lblHeader.BackColor = Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
      this.lblHeader.RootElement.UseDefaultDisabledPaint = false;
      this.lblHeader.Size = new System.Drawing.Size(132, 25);
      // 
      // lblBody
      // 
      this.lblBody.AutoSize = false;
      this.lblBody.BackColor = Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
      this.lblBody.Location = new System.Drawing.Point(0, 25);
      this.lblBody.RootElement.UseDefaultDisabledPaint = false;
      // 
      // pnlBody
      // 
      this.pnlBody.BackColor = Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
      this.pnlBody.ForeColor = Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.pnlBody.Location = new System.Drawing.Point(0, 103);
      this.pnlBody.RootElement.UseDefaultDisabledPaint = false;
      this.pnlBody.Size = new System.Drawing.Size(368, 200);
      // 
      // LicenseWizardPanelBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Name = "LicenseWizardPanelBase";
      ((ISupportInitialize)(this.lblHeader)).EndInit();
      ((ISupportInitialize)(this.lblBody)).EndInit();
      ((ISupportInitialize)(this.pnlBody)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  
  }
}
