/*
 * Holds the state of one EDID write-and-check step as WPF dependency properties that XAML can bind
 * to. RunProgramAndVerify does the work: it clears both result states, writes the given EDID to
 * input InputID through the supplied client, reads it back and compares the two, setting
 * ProgramOperationState and VerifyOperationState along the way. Constructing the control and
 * changing IsChecked both put the two states back to NotRun, so an earlier run's results are
 * cleared when the selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using FenvoRix;
using Vista.SystemManager.Net;

namespace Vista.Controls.EdidManager.X20
{
    public partial class EdidInputWriterControl : UserControl
    {
        public static readonly DependencyProperty InputIDProperty = DependencyProperty.Register("InputID", typeof(int), typeof(EdidInputWriterControl));

        public static readonly DependencyProperty ShowHeaderProperty = DependencyProperty.Register("ShowHeader", typeof(bool), typeof(EdidInputWriterControl));

        /// <summary>
        /// The change callback runs on any change of IsChecked, true to false or false to true, and
        /// clears the earlier program and verify results.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(EdidInputWriterControl), new FrameworkPropertyMetadata(onCheckChanged));

        /// <summary>
        /// Both result properties default to NotRun through their metadata, so they read NotRun
        /// before any run.
        /// </summary>
        public static readonly DependencyProperty ProgramOperationStateProperty = DependencyProperty.Register("ProgramOperationState", typeof(OperationResult), typeof(EdidInputWriterControl), new FrameworkPropertyMetadata(OperationResult.NotRun));

        public static readonly DependencyProperty VerifyOperationStateProperty = DependencyProperty.Register("VerifyOperationState", typeof(OperationResult), typeof(EdidInputWriterControl), new FrameworkPropertyMetadata(OperationResult.NotRun));

        /// <summary>
        /// Static because WPF property callbacks get the owning object as sender; the as-cast skips
        /// anything that is not this control.
        /// </summary>
        public static void onCheckChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            EdidInputWriterControl control = sender as EdidInputWriterControl;

            if(control != null)
            {
                control.ResetState();
            }
        }

        //Program operation state
        public OperationResult ProgramOperationState
        {
            get
            {
                return (OperationResult)GetValue(ProgramOperationStateProperty);
            }
            set
            {
                SetValue(ProgramOperationStateProperty, value);
            }
        }

        //Verify operation state
        public OperationResult VerifyOperationState
        {
            get
            {
                return (OperationResult)GetValue(VerifyOperationStateProperty);
            }
            set
            {
                SetValue(VerifyOperationStateProperty, value);
            }
        }

        //Is checked for programming
        public bool IsChecked
        {
            get
            {
                return (bool)GetValue(IsCheckedProperty);
            }
            set
           {
                SetValue(IsCheckedProperty, value);
            }
        }

        //Whether or not to show the headers
        public bool ShowHeader
        {
            get
            {
                return (bool)GetValue(ShowHeaderProperty);
            }
            set
            {
                SetValue(ShowHeaderProperty, value);
            }
        }

        //Input ID
        public int InputID
        {
            get
            {
                return (int)GetValue(InputIDProperty);
            }
            set
           {
                SetValue(InputIDProperty, value);
            }
        }

        public EdidInputWriterControl()
        {
            InitializeComponent();
            ResetState();
        }

        public void ResetState()
        {
            ProgramOperationState = OperationResult.NotRun;
            VerifyOperationState = OperationResult.NotRun;
        }

        public bool RunProgramAndVerify(SystemMgrClient client, EdidData edid)
        {
            // Cleared first so that if the write or read call throws, both states stay at NotRun
            // instead of showing an earlier run's results.
            ResetState();

            // A missing client or EDID marks both steps as failed without making any client call.
            if(client == null || edid == null)
            {
                ProgramOperationState = OperationResult.Error;
                VerifyOperationState = OperationResult.Error;

                return false;
            }

            client.WriteEdidOnCricketInput(client.CurrentAccessType, InputID, edid);
            // Program is marked Success as soon as the write call returns; the readback below is
            // the only check of what was written.
            ProgramOperationState = OperationResult.Success;

            EdidData readEdid = client.ReadEdidOnCricketInput(client.CurrentAccessType, InputID);

            // Verification fails when nothing comes back or the readback is not equal to the data
            // just written by EdidData.Equals; ProgramOperationState stays Success then, so the
            // two states can differ.
            if(readEdid == null || !readEdid.Equals(edid))
            {
                VerifyOperationState = OperationResult.Error;
                return false;
            }

            VerifyOperationState = OperationResult.Success;

            return true;
        }
    }
}
