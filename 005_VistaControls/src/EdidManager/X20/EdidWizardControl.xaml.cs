using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Win32;
using ActiproSoftware.Windows.Controls.Wizard;
using FenvoRix;
using Vista.SystemManager.Net;
using Vista.Diagnostics;
using Vista.Net;

namespace Vista.Controls.EdidManager.X20
{
    /// <summary>
    /// Interaction logic for EdidWizardControl.xaml
    /// </summary>
    public partial class EdidWizardControl : UserControl
    {
        #region Class Members
        /// <summary>
        /// Shared by the open and save dialogs. Entries are description|pattern pairs, so the first
        /// entry (*.edid) is the one offered by default.
        /// </summary>
        private     const   string      fileFilter  =   "EDID Files (*.edid)|*.edid|Phoenix EDID Editor Files (*.dat)|*.dat|All Files (*.*)|*.*";

        /// <summary>
        /// The same object declared as the "state" resource in the XAML, so markup and code work on
        /// one instance.
        /// </summary>
        private     EdidWizardState     state;
        #endregion // Class Members


        #region Properties

        /// <summary>
        /// Must be set before InputCount, OutputCount, reading or writing, since they all
        /// dereference it.
        /// </summary>
        public      SystemMgrClient     Client
        {
            get { return this.state.Client;  }
            set { this.state.Client = value; }
        }


        public      int     InputCount
        {
            // Two fewer than the layer count for the current access type, e.g. 10 layers gives 8
            // inputs.
            get { return this.Client.GetLayerCount(this.Client.CurrentAccessType) - 2; }
        }


        public      int     OutputCount
        {
            get { return this.Client.GetOutputCount(this.Client.CurrentAccessType); }
        }

        #endregion // Properties



        #region Constructor(s) / Destructor(s)

        public EdidWizardControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which is what adds the "state" resource.
            // FindResource throws if the key is not found.
            this.state = (EdidWizardState)this.FindResource("state");
        }

        #endregion  // Constructor(s) / Destructor(s)





        #region Event Handlers

        /// <summary>   Event handler.  Called by the operation selection buttons for click events.  </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void operationSelect_Click(object sender, RoutedEventArgs e)
        {
            // Tag carries the EdidOperation set with x:Static in the XAML, so a button without one
            // fails this cast. Recording goes to the capture page, and every other operation goes
            // to source selection.
            this.state.Operation = (EdidOperation)((CommandButton)sender).Tag;
            if (this.state.Operation == EdidOperation.SaveToDisk)
                this.wizard.SetSelectedPage(this.edidCaptureEdidPage);
            else
                this.wizard.SetSelectedPage(this.edidSourceSelect);
        }


        /// <summary>   Event handler.  Called by the factory analog button for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnLoadFactoryAnalog_Click(object sender, RoutedEventArgs e)
        {
            // A factory EDID replaces LoadedEdid and skips straight to choosing inputs.
            this.state.LoadFromFactory(FactoryEdidFormat.Analog);
            this.wizard.SetSelectedPage(this.edidProgramInputPage);
        }


        /// <summary>   Event handler.  Called by the factory digital button for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnLoadFactoryDigital_Click(object sender, RoutedEventArgs e)
        {
            this.state.LoadFromFactory(FactoryEdidFormat.Digital);
            this.wizard.SetSelectedPage(this.edidProgramInputPage);
        }


        /// <summary>   Event handler.  Called by btnLoadFromFile for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnLoadFromFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog  dlg =   new OpenFileDialog();
            dlg.Filter          =   fileFilter;
            bool?   result = dlg.ShowDialog();     // returns true=Open, false=Cancel, null=not shown
            // Only an explicit Open proceeds; Cancel or a dialog not shown leaves LoadedEdid
            // unchanged.
            if (result.HasValue  &&  result.Value)
            {
                // Load reports an unreadable or invalid file by returning false.
                EdidData    edid    =   new EdidData();
                if (!edid.Load(dlg.FileName))
                    edid    =   null;
                if (edid == null)
                {
                    string      msg =   "Failed to load EDID from specified file.  The format may not "    +
                                        "be recognized, or the file may be corrupt.";
                    MessageBox.Show(msg, "Failed to Load", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // LoadedEdid is replaced only on this path, right before moving to input
                    // selection.
                    this.state.LoadedEdid = edid;
                    this.wizard.SetSelectedPage(this.edidProgramInputPage);
                }
            }
        }


        /// <summary>   Event handler.  Called by btnSave for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog  dlg =   new SaveFileDialog();
            dlg.Filter          =   fileFilter;
            bool?   result      =   dlg.ShowDialog();   // returns true=Save, false=Cancel, null=not shown
            // Cancel keeps whatever path is already in the text box, which can also be typed by
            // hand.
            if (result.HasValue  &&  result.Value)
                this.txtFileSaveLocation.Text   =   dlg.FileName;
        }


        /// <summary>   Event handler.  Called by edidSaveFilePage for finish events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void saveFileFinish_Clicked(object sender, RoutedEventArgs e)
        {
            // Checks run in order: an EDID must be loaded, then a file name must be given. A false
            // return from Save only produces a warning, and the page is not changed.
            if (this.state.LoadedEdid == null)
                MessageBox.Show("Unable to save file: no EDID is loaded into memory.", "Unable to save",
                                MessageBoxButton.OK, MessageBoxImage.Warning);
            else
            {
                string  fileName    =   this.txtFileSaveLocation.Text;
                if (string.IsNullOrEmpty(fileName))
                    MessageBox.Show("Unable to save file: no target file name was specified.", "Unable to save",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                {
                    if (!this.state.LoadedEdid.Save(fileName))
                        MessageBox.Show("Failed to save EDID to file.  Check alert log for details.", "Unable to save",
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }


        /// <summary>   Event handler.  Called by btnLoadFromOutput for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnLoadFromOutput_Click(object sender, RoutedEventArgs e)
        {
            // With no output selected, the previous LoadedEdid is kept and its name is shown
            // again. Combo items must be boxed ints for this cast.
            if (this.cbSelectedOutput.SelectedItem != null)
            {
                int     output      =   (int)this.cbSelectedOutput.SelectedItem;
                this.state.LoadedEdid  =   this.Client.ReadEdidOnOutput(this.Client.CurrentAccessType, output);
            }

            string  description =   string.Empty;
            // A null LoadedEdid clears the display name.
            if (this.state.LoadedEdid != null)
            {
                // Scans the four descriptor blocks; the first monitor-name descriptor wins. Blocks
                // of any other type fail the "as" cast and are skipped.
                for (int i = 0; i < 4; i++)
                {
                    EdidData.EdidMonitorDescriptor  desc    =   this.state.LoadedEdid.GetDescriptionBlock(i)
                                                                    as EdidData.EdidMonitorDescriptor;
                    if (desc != null  &&  desc.DataTagType == EdidData.EdidDataTagtype.Name)
                    {
                        description =   "Monitor Name: " + desc.DataString;
                        break;
                    }
                }
            }
            this.txtDisplayName.Text    =   description;
        }




        /// <summary>   Event handler.  Called by btnSelectNone for click events.    </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnSelectNone_Click(object sender, RoutedEventArgs e)
        {
            doOperationOnSelectedInputs((EdidInputWriterControl control) => control.IsChecked = false);
        }


        /// <summary>   Event handler.  Called by btnSelectAll for click events.     </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            doOperationOnSelectedInputs((EdidInputWriterControl control) => control.IsChecked = true);
        }


        /// <summary>   Event handler.  Called by the write EDID button for click events.    </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void btnWriteEdid_Click(object sender, RoutedEventArgs e)
        {
            // Restored in finally, so the wait cursor never outlives the operation.
            Cursor  origCursor  =   this.Cursor;

            try
            {
                this.Cursor     =   Cursors.Wait;
                bool    success     =   true;
                int     count       =   0;
                doOperationOnSelectedInputs((EdidInputWriterControl control) =>
                {
                    // ResetState runs on every listed control, checked or not; only checked ones
                    // are counted and programmed.
                    control.ResetState();
                    if (control.IsChecked)
                    {
                        count++;
                        // A failure on one input does not stop the others; one failure is enough
                        // to show the error summary.
                        if (!control.RunProgramAndVerify(this.Client, this.state.LoadedEdid))
                            success =   false;
                    }
                });

                // With no input checked, nothing is written and no message appears.
                if (count > 0)
                {
                    if (success)
                    {
                        MessageBox.Show("All input(s) were programmed successfully.  Click OK to exit the wizard.", "Success",
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("One or more inputs failed to program and/or verify.  Check alert viewer for details.", 
                                        "Error(s) encountered", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception ends the loop, so inputs after the failing one are not attempted.
                TraceQueue.Trace("Exception writing EDID: " + exc.Message, TracingLevel.Error, this);
                MessageBox.Show("An error occurred writing EDID data.  Check alert log for details.",
                                "Error Encountered", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                this.Cursor =   origCursor;
            }
        }

        #endregion // Event Handlers


        #region Utilities

        private delegate    void    inputWorkerDelegate(EdidInputWriterControl control);
        /// <summary>
        /// Visits every item in the list, checked or not; items must be ints. Items without a
        /// generated container, or whose template lacks a "writer" control, are skipped without
        /// notice.
        /// </summary>
        private             void    doOperationOnSelectedInputs(inputWorkerDelegate operation)
        {
            foreach (int inputNum in this.inputSelectionList.Items)
            {
                ListBoxItem         item        =   this.inputSelectionList.ItemContainerGenerator.ContainerFromItem(inputNum)
                                                        as ListBoxItem;
                if (item != null)
                {
                    ContentPresenter    presenter   =   this.FindVisualChild<ContentPresenter>(item);
                    if (presenter != null)
                    {
                        DataTemplate            template    =   presenter.ContentTemplate;
                        // "writer" must match the x:Name inside the ListBox DataTemplate.
                        EdidInputWriterControl  control     =   template.FindName("writer", presenter) as EdidInputWriterControl;
                        if (control != null)
                            operation(control);
                    }
                }
            }
        }


        /// <summary>
        /// Depth-first search that returns the first match in child order, or null if none exists.
        /// </summary>
        private     childItem   FindVisualChild<childItem>(DependencyObject obj)
                                    where   childItem   :   DependencyObject
        {
            int     numChildren     =   VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < numChildren; i++) 
            {
                DependencyObject    child = VisualTreeHelper.GetChild(obj, i);
                
                if (child != null  &&  child is childItem)
                    return (childItem)child;
                else
                {
                    childItem   childOfChild    =   FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        #endregion  // Utilities

        private void edidFromCustomFormatPage_Selected(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // LoadedEdid is rebuilt from the user format every time this page is selected.
            state.UpdateLoadedEdidFromUserFormat();
        }

    }
}
