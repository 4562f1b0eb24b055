namespace HomeWP
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using CookComputing.XmlRpc;

    public partial class SHUTTERCONTACT : UserControl
    {
        /// <summary>
        /// Address, DisplayName, CCUIP and CCUPort are read only in LayoutRoot_Loaded, so set them
        /// before the control enters the visual tree. Loaded can fire again on re-entry, which
        /// builds a new proxy and sends another request.
        /// </summary>
        public SHUTTERCONTACT()
        {
            this.InitializeComponent();
        }

        public Homematic proxy;

        private string address;

        private string displayname;

        private string ccuip;

        private int ccuport;

        private Device hmDevice;

        /// <summary>
        /// The address of the shutter contact in the CCU.
        /// </summary>
        public string Address
        {
            get
            {
                return this.address;
            }

            set
            {
                this.address = value;
            }
        }

        /// <summary>
        /// The name shown as caption of the control.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.displayname;
            }

            set
            {
                this.displayname = value;
            }
        }

        /// <summary>
        /// The IP Address for the CCU, specified by one's local network.
        /// </summary>
        public string CCUIP
        {
            get
            {
                return this.ccuip;
            }

            set
            {
                this.ccuip = value;
            }
        }

        /// <summary>
        /// The port of the CCU used for Network-IO.
        /// </summary>
        public int CCUPort
        {
            get
            {
                return this.ccuport;
            }

            set
            {
                this.ccuport = value;
            }
        }

        public Device HMDevice
        {
            get
            {
                return this.hmDevice;
            }

            set
            {
                this.hmDevice = value;
            }
        }

        /// <summary>
        /// Gathers data from the CCU and sets the states of the ToggleSwitch and TextBlock
        /// according to the state of the shutter contact.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            tb_Caption.Text = DisplayName;
            toggleSwitch1.IsEnabled = false;
            // Set the Proxy's url to the CCU's.
            proxy = new Homematic();
            if (!string.IsNullOrEmpty(CCUIP))
            {
                // Only a non-empty CCUIP overrides the URL given by the XmlRpcUrl attribute; the
                // port is appended even when it is 0.
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;
            }

            // GetValue only starts the request and returns, so the next line runs before any state
            // is known.
            proxy.GetValue(Address, this);
            toggleSwitch1.IsEnabled = true;
        }

        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            /// <summary>
            /// The CCU's default url which XMLRPC listens on.
            /// </summary>
            public const string UrlCCU = "http://192.168.2.15:2001";

            /// <summary>
            /// Ends the asynchronous call and returns its result.
            /// </summary>
            /// <param name="iasr"></param>
            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                return this.EndInvoke(iasr);
            }

            /// <summary>
            /// Gets data asynchronously from CCU.
            /// </summary>
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(string address, string valueKey, AsyncCallback acb)
            {
                // GetCurrentMethod lets XML-RPC.NET read the XmlRpcBegin attribute for the remote
                // name; the arguments go out in this order, address then value key.
                return this.BeginInvoke(MethodInfo.GetCurrentMethod(), new object[] { address, valueKey }, acb, null);
            }

            /// <summary>
            /// Starts Asynchronous communication with the CCU via XMLRPC on a seperate thread.
            /// Gets the actual status of a specified shuttercontact.
            /// </summary>
            /// <param name="Address">The Address of the ShutterContacts.</param>
            /// <param name="oBox">The ShutterContact's UserControl.</param>
            public void GetValue(string Address, SHUTTERCONTACT oBox)
            {
                // The callback runs off the UI thread, so every control update is posted to the
                // root frame's dispatcher.
                this.getValue(Address, "STATE", asr =>
                {
                    // The delegate function will be called, when the operation is complete
                    // i.e. when the Response has been obtained.
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                    {
                        // A failed call or a null result shows "???" in place of the state.
                        try
                        {
                            // Reveice the Response from the invoked
                            // Remote Procedure Call.
                            object value = this.EndGetValue(asr);
                            string strValue = value.ToString();
                            // bool.Parse takes only "True" or "False", ignoring case; any other
                            // reply, such as "1", throws here and leaves the switch and text
                            // unchanged.
                            try
                            {
                                // Set the Toggle and ContentBox.
                                oBox.toggleSwitch1.IsChecked = bool.Parse(strValue);
                                if (oBox.toggleSwitch1.IsChecked.Value)
                                    oBox.ts_Content.Text = "offen";
                                else
                                    oBox.ts_Content.Text = "geschlossen";
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                            oBox.ts_Content.Text = "???";
                        }
                    });
                });
            }
        }
    }
}
