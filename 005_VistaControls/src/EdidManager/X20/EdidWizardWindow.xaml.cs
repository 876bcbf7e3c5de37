/*
 * Wizard window that hands the system manager client it is given to its wizard control, after
 * InitializeComponent has created that control.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Wizard;
using Vista.SystemManager.Net;

namespace Vista.Controls.EdidManager.X20
{
    /// <summary>
    /// Interaction logic for EdidWizardWindow.xaml
    /// </summary>
    public partial class EdidWizardWindow : AeroWizardWindow
    {
        public EdidWizardWindow(SystemMgrClient client)
        {
            InitializeComponent();

            this.edidWizardControl.Client = client;
        }


    }
}
