using System.ComponentModel;
using System.Windows.Input;
using Vista.SystemManager.Net;
using WpfControls.Commands;

namespace Vista.Controls.Controller
{
    /// <summary>
    /// Drives the console simulator window: its own client, connected to the server at ServerIP
    /// by ToggleConnectCommand, to which the buttons pressed on the simulated console are sent as
    /// front panel button actions.
    /// </summary>
    public class ConsoleSimulatorWindowViewModel : INotifyPropertyChanged
    {
        private SystemMgrClient client;
        private string serverIP;
        private bool isConnected;
        private ICommand toggleConnectCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ServerIP
        {
            get { return serverIP; }
            set
            {
                if (serverIP == value) return;
                serverIP = value;
                OnPropertyChanged(nameof(ServerIP));
            }
        }

        public bool IsConnected
        {
            get { return isConnected; }
            private set
            {
                if (isConnected == value) return;
                isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>Connects to ServerIP when not connected, else disconnects.</summary>
        public ICommand ToggleConnectCommand
        {
            get
            {
                if (toggleConnectCommand == null)
                    toggleConnectCommand = new RelayCommand("Connect", arg => toggleConnect());
                return toggleConnectCommand;
            }
        }

        /// <summary>Sends a button press or release of the simulated console to the server.</summary>
        public void ButtonAction(int port, int buttonID, bool pressed)
        {
            if (client == null || !IsConnected) return;
            client.FrontPanelButtonAction(client.CurrentAccessType, port, buttonID, pressed);
        }

        /// <summary>Disconnects and closes the client; called when the window closes.</summary>
        public void Shutdown()
        {
            if (client == null) return;
            client.DisconnectFromServer();
            client.Shutdown();
            client = null;
            IsConnected = false;
        }

        private void toggleConnect()
        {
            if (IsConnected)
            {
                Shutdown();
                return;
            }
            if (string.IsNullOrEmpty(ServerIP)) return;

            client = new SystemMgrClient();
            client.StartupRemotingClient();
            IsConnected = client.ConnectToServer(ServerIP);
            if (!IsConnected)
                Shutdown();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
