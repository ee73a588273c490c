/*
 * Bindable record of a trade server's address, port and connection state text. Address and port
 * notify on every assignment. ConnectState returns early when the new text equals the current one,
 * so identical state updates raise no repeated notifications.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class TradeServerEntity : ObservableEntity
    {
        private string serverIP;
        public string ServerIP
        {
            get { return serverIP; }
            set
            {
                serverIP = value;
                RaisePropertyChanged("ServerIP");
            }
        }

        private int serverPort;
        public int ServerPort
        {
            get { return serverPort; }
            set
            {
                serverPort = value;
                RaisePropertyChanged("ServerPort");
            }
        }


        private string connectState;
        public string ConnectState
        {
            get { return connectState; }
            set
            {
                // string == compares contents, so a different string instance with the same text
                // counts as unchanged.
                if (value == connectState)
                {
                    return;
                }

                connectState = value;
                RaisePropertyChanged("ConnectState");
            }
        }

        
    }
}
