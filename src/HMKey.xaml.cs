using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CookComputing.XmlRpc;

namespace HomeWP
{
    public partial class HMKey : UserControl
    {
        // the Proxy
        public Homematic proxy;

        // Options
        private string address;
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        private string _ccuIP;
        public string CCUIP
        {
            get { return _ccuIP; }
            set { _ccuIP = value; }
        }
        private int _ccuPort;
        public int CCUPort
        {
            get { return _ccuPort; }
            set { _ccuPort = value; }
        }

        private Device _hmdevice;
        public Device HMDevice
        {
            get { return _hmdevice; }
            set { _hmdevice = value; }
        }
        /// <summary>
        /// The pages set the button's caption from the part of the name after ':' before the
        /// control is loaded; the XAML's caption stays otherwise.
        /// </summary>
        public HMKey()
        {
            InitializeComponent();
        }

        // INIT
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            _dispName.Text = DisplayName;
            proxy = new Homematic();
            if (!string.IsNullOrEmpty(CCUIP))
            {
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;
            }
        }

        /// <summary>
        /// A key has no state to read; each tap sends one short press of its channel.
        /// </summary>
        private void _button_Click(object sender, RoutedEventArgs e)
        {
            proxy.SetValue(this.Address, true);
        }

        // Homematic easy

        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndSetValue(IAsyncResult iasr)
            {
                return EndInvoke(iasr);
            }
            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(string address, string valueKey, ValueType value, AsyncCallback acb)
            {
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey, value }, acb, null);
            }

            /// <summary>
            /// Writes PRESS_SHORT, the key's short press; a failed call is reported as the
            /// switch's is.
            /// </summary>
            public void SetValue(string Address, ValueType Value)
            {
                setValue(Address, "PRESS_SHORT", Value, asr =>
                {//SET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    object val = EndSetValue(asr);
                                }
                                catch { MessageBox.Show("Keine HomeMatic Verbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK); }
                            });
                });
            }
        }
    }
}
