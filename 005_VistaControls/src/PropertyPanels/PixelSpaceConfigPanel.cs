/*
 * Edits one PixelSpace selected through the base panel's info object. A data change makes
 * OnDataObjectChanged fetch the PixelSpace from the system manager client, store a clone in
 * current and call pushToControls to fill the controls. User edits, wired in InitializeComponent,
 * go through userModified and OnUserModified to setFromControls. That method builds a modified
 * clone and, only if it differs from current, copies it into current and sends it with
 * SetPixelSpace. The shared Editing flag stops the control events raised while loading from being
 * sent back, and it also makes incoming updates wait while a send is in progress. The test pattern
 * control's events become generate or clear requests for this PixelSpace's ID.
 */
using System;
using System.Text;
using FenvoRix;
using Vista.Net;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
   public partial class PixelSpaceConfigPanel : PropertyPanelBase
   {

      /// <summary>
      /// Last PixelSpace loaded or sent, kept as a local copy. It stays null until the first
      /// update, and while it is null pushToControls disables the whole panel and setFromControls
      /// does nothing.
      /// </summary>
      FenvoRix.PixelSpace current = null;

      public PixelSpaceConfigPanel()
      {
         InitializeComponent();
         InitializePanelStartState(this.ScrollableHostPanel.PanelContainer);

         // The drop-downs are bound to the enum arrays, so SelectedValue holds enum members.
         // pushToControls assigns them directly and setFromControls casts them back.
         cbTitlePosition.DataSource = Enum.GetValues( typeof( TitlePosition ) );
         cbTitleLocation.DataSource = Enum.GetValues(typeof(TitleLocation));
         cbTitleSize.DataSource = Enum.GetValues(typeof(TitleSize));
      }
     

      // Startup
      //---------
      public override void Startup( SystemMgrClient smc )
      {
         base.Startup(smc);
         this.testPattern2.Startup(smc);
      }

      //---------------------
      protected override void OnInfoBaseChanged()
      {
         // Reports every data type as changed, so the PixelSpaces branch below runs and reloads
         // the panel for the new selection.
         OnDataObjectChanged(this, DataObjectChangedEventArgs.All );
      }

      //-----------------------------
      protected override void OnDataObjectChanged( object sender, DataObjectChangedEventArgs e )
      {
         // Ignores updates before Startup, without a selection, or while the panel is loading or
         // sending its own values.
         if ( ( smc == null ) || ( Editing == true ) || ( infoObject == null ) )
            return;

         try
         {

            if ( ( e.ChangeTypes & DataTypes.PixelSpaces ) > 0 )
            {
               FenvoRix.PixelSpace updated = smc.GetPixelSpace(smc.CurrentAccessType, infoObject.ID);
               // Stops when no PixelSpace exists for this ID or it equals current, so controls are
               // only rewritten when the data really changed.
               if ((updated == null) || ((current != null) && current.Equals(updated)))
                  return;

               // The toggle is hidden unless the license allows stereoscopic use and the stereo
               // mode is not Off. setFromControls still writes its checked state back while it is
               // hidden.
               bool enableStereoscopic = GlobalSettings.License.StereoScopic &&
                  ((smc.GetStereoMode(smc.CurrentAccessType) != PixelSpaceStereoMode.Off));
               lblStereoscopic.Visible = enableStereoscopic;
               tbStereoscopic.Visible = enableStereoscopic;


               // Stores a clone rather than the fetched object, so the comparison and edits in
               // setFromControls work on the panel's own copy.
               current = (FenvoRix.PixelSpace)updated.Clone();

               // Titling and Test Pattern only available if model is Master (not passive slave)
               bool roleMasterOrActive = smc.DrawingData.GetMasterFrameModelInfo().HasCapability(FenvoRix.ModelCapability.Master);
               this.TitlingPanel.Visible = roleMasterOrActive;
               this.TestPatternPanel.Visible = roleMasterOrActive;
               pushToControls();
            }

         }
         catch (Exception ex)
         {
            // Failures are only logged, and the controls keep their previous values.
            TraceQueue.Warn(this, "Exception updating Pixel Space Property Panel: " + ex.Message);
         }
      }

      //-------------------------
      private void pushToControls()
      {
         if (Editing == true)
            return;
 
         try
         {
            // Assigning values below raises ValueChanged and SelectedIndexChanged. With Editing
            // set, those events reach setFromControls and return at its guard instead of sending
            // half-loaded data.
            Editing = true;
            if (current == null)
            {
               this.Enabled = false;
               return;
            }
            else
            {
                this.Enabled = true;
            }

            

            txtName.Text = current.Name;
            udWidth.Value = current.Rect.Width;
            udHeight.Value = current.Rect.Height;
            udXPos.Value = current.Rect.X;
            udYPos.Value = current.Rect.Y;
            tbStereoscopic.IsChecked = current.Stereoscopic;
            chkTitleEnable.Checked = current.LayerTitleEnabled;

            cbTitleLocation.SelectedValue = current.LayerTitleLocation;
            cbTitlePosition.SelectedValue = current.LayerTitlePosition;
            cbTitleSize.SelectedValue = current.LayerTitleSize;
            btnTitleBackground.Value = current.LayerTitleBackground;
            btnTitleForeground.Value = current.LayerTitleForeground;

            String title = $"PixelSpace (ID: {current.ID})";
            this.PixelSpacePanel.HeaderText = title;
           
            // The test pattern control is given the stereo state both here and after each send in
            // setFromControls.
            this.testPattern2.SetStereoscopicMode(current.Stereoscopic);
         }
         catch (Exception ex)
         {
            TraceQueue.Warn(this,"Exception loading controls from PixelSpace data: " + ex.Message);
         }
         finally
         {
            // The finally block also clears Editing after the early return taken when current is
            // null.
            Editing = false;
         }
      }

      //----------------------------------
      private void setFromControls()
      {
         if ((Editing == true) || (smc == null) || (current == null))
            return;

         try
         {
            Editing = true;

            // Get the current PixelSpace of the selected item
            FenvoRix.PixelSpace val = (FenvoRix.PixelSpace)current.Clone();
            val.Name = txtName.Text;
            // The spin editors are limited to 65535, so the decimal-to-int casts cannot overflow.
            val.Rect.Width = (int)udWidth.Value;
            val.Rect.Height = (int)udHeight.Value;
            val.Rect.X = (int)udXPos.Value;
            val.Rect.Y = (int)udYPos.Value;
            val.Stereoscopic = tbStereoscopic.IsChecked;
            val.LayerTitleEnabled = chkTitleEnable.Checked;
            // A null SelectedValue makes this cast throw. The exception is logged and nothing is
            // sent.
            val.LayerTitleLocation = (TitleLocation)cbTitleLocation.SelectedValue;
            val.LayerTitlePosition = (TitlePosition)cbTitlePosition.SelectedValue;
            val.LayerTitleSize = (TitleSize)cbTitleSize.SelectedValue;
            val.LayerTitleForeground = btnTitleForeground.Value;
            val.LayerTitleBackground = btnTitleBackground.Value;

            // Compare the sum total of the new data with the stored source data. If they are
            // the same, do nothing. If they have changed, update the source data and send the new
            // PixelSpace information
            if (!current.Equals(val))
            {
               // Updates current in place before sending, so the next comparison here and in
               // OnDataObjectChanged sees the sent values.
               current.CopyFrom(val);
               smc.SetPixelSpace(smc.CurrentAccessType, current);

               this.testPattern2.SetStereoscopicMode(current.Stereoscopic);
            }
         }
         catch (Exception ex)
         {
            TraceQueue.Warn( this, "Exception setting PixelSpace from controls: " + ex.Message );
         }
         finally
         {
            Editing = false;
         }
      }

      //------------------------------------------------------------
      private void userModified(object sender, EventArgs e)
      {
         OnUserModified();
      }

      /// <summary>
      /// Overload for the drop-downs' SelectedIndexChanged event, which uses the
      /// PositionChangedEventArgs signature.
      /// </summary>
      private void userModified(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
      {
         OnUserModified();
      }

      //---------------------------
      private void OnUserModified()
      {
         setFromControls();
      }

      //-----------------------------
      private void loadTestPattern()
      {
         // Uses the pattern data read from testPattern2 and the selected ID. This call and
         // saveTestPattern differ only in their two boolean arguments and the file name.
         if ((smc != null) && (infoObject != null))
            smc.GenerateTestPatternForPixelSpace(smc.CurrentAccessType, testPattern2.GetTestPatternData(), infoObject.ID, true,
                                       GlobalSettings.User.AlwaysSaveTestPatternToStillList, null);
      }

      //---------------------------
      private void clearTestPattern()
      {
         if ((smc != null) && (infoObject != null))
            smc.ClearTestPatternOnPixelSpace(smc.CurrentAccessType, infoObject.ID);
      }

      //-------------------------------------
      private void saveTestPattern(string fileName)
      {
         if ((smc != null) && (infoObject != null))
            smc.GenerateTestPatternForPixelSpace(smc.CurrentAccessType, testPattern2.GetTestPatternData(), infoObject.ID, false, true, fileName);
      }

      //--------------------------------------------------------------------------
      private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox box = sender as Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox;
         if (box == null)
            return;

         // Return commits the name at once rather than waiting for Leave. Escape reloads the
         // controls from current, which discards the typed text. Either way the box keeps focus
         // with all of its text selected.
         if ((e.KeyCode == System.Windows.Forms.Keys.Return) || (e.KeyCode == System.Windows.Forms.Keys.Escape))
         {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
               OnUserModified();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
               pushToControls();
            }

            box.Focus();
            box.SelectAll();
         }
      }

      //------------------------------------------------------------------
      private void propertyGrid_PropertyValueChanged(object s, Telerik.WinControls.UI.PropertyGridItemValueChangedEventArgs e)
      {
         // Resends current unchanged and then reloads the controls from it.
         if ((smc != null) && (current != null) && (Editing == false))
         {
            smc.SetPixelSpace(smc.CurrentAccessType, current);
            pushToControls();
         }
      }

      private void moreColorsButton_Clicked(object sender, EventArgs e)
      {
         Janus.Windows.EditControls.UIColorButton btn = sender as Janus.Windows.EditControls.UIColorButton;
         if (btn == null)
            return;

         // Opens the full color dialog on the button's current color and applies the result only
         // on OK.
         System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
         dlg.Color = btn.SelectedColor;
         dlg.FullOpen = true;
         if (dlg.ShowDialog(this.ParentForm) == System.Windows.Forms.DialogResult.OK)
            btn.SelectedColor = dlg.Color;
      }

      private void cbTitleLocation_Format(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
      {
         if (e.ListItem != null)
            e.Value = formatEnumForDisplay(e.ListItem.ToString());
      }

      private void cbTitlePosition_Format(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
      {
         if (e.ListItem != null)
            e.Value = formatEnumForDisplay(e.ListItem.ToString());
      }

      /// <summary>
      /// Puts a space before each upper-case letter except the first one. For example, "TopLeft"
      /// becomes "Top Left" and "ABC" becomes "A B C". Null or empty input returns an empty string.
      /// </summary>
      private String formatEnumForDisplay(String enumName)
      {
        if(String.IsNullOrEmpty(enumName))
            return String.Empty;

         StringBuilder sb = new StringBuilder();
         foreach (char c in enumName)
         {
            if (char.IsUpper(c))
            {
               if (sb.Length > 0)
                  sb.Append(' ');
            }
            sb.Append(c);
       }
         
         return sb.ToString();
      }

		private void TbStereoscopic_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// The toggle takes the same path as the other controls, so a change is sent only if it
			// differs from current.
			OnUserModified();
		}
	}
}
