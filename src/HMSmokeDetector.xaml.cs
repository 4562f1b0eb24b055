namespace HomeWP
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using CookComputing.XmlRpc;

    public partial class SmokeDetector : UserControl
    {
        /// <summary>
        /// Address, DisplayName, CCUIP and CCUPort are read only in LayoutRoot_Loaded; each Loaded
        /// event creates a new proxy and sends another request.
        /// </summary>
        public SmokeDetector()
        {
            this.InitializeComponent();
        }

        public Homematic proxy;
        bool isLoaded = true;

        private string address;

        private string displayname;

        private string ccuip;

        private int ccuport;

        private Device hmDevice;

        /// <summary>
        /// The address of the smoke detector in the CCU.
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
        /// The name shown as header of the control.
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
        /// Gathers data from the CCU and sets the TextBlock
        /// according to the alarm state of the smoke detector.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            tB_Header.Text = DisplayName;
            // Set the Proxy's url to the CCU's.
            proxy = new Homematic();
            if (!string.IsNullOrEmpty(CCUIP))
            {
                // Only a non-empty CCUIP overrides the URL given by the XmlRpcUrl attribute.
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;
            }

            // The request is only started here; the text stays empty until a reply arrives on the
            // UI thread.
            proxy.GetValue(Address, this);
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
                // EndInvoke must get the IAsyncResult from the matching BeginInvoke and rethrows
                // any error of that call.
                return this.EndInvoke(iasr);
            }

            /// <summary>
            /// Gets data asynchronously from CCU.
            /// </summary>
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(string address, string valueKey, AsyncCallback acb)
            {
                return this.BeginInvoke(MethodInfo.GetCurrentMethod(), new object[] { address, valueKey }, acb, null);
            }

            /// <summary>
            /// Sets data asynchronously on the CCU.
            /// </summary>
            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(string address, string valueKey, ValueType value, AsyncCallback acb)
            {
                // Arguments go out in the order address, value key, value; the value is boxed into
                // the object array.
                return this.BeginInvoke(MethodInfo.GetCurrentMethod(), new object[] { address, valueKey, value }, acb, null);
            }

            /// <summary>
            /// Starts Asynchronous communication with the CCU via XMLRPC on a seperate thread.
            /// Gets the actual status of a specified smoke detector.
            /// </summary>
            /// <param name="Address">The Address of the smoke detector.</param>
            /// <param name="oBox">The smoke detector's UserControl.</param>
            public void GetValue(string Address, SmokeDetector oBox)
            {
                // Asks for the "STATE" value key; the callback runs off the UI thread, so updates
                // go through the root frame's dispatcher.
                this.getValue(Address, "STATE", asr =>
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                    {
                        // Network errors, faults rethrown by EndInvoke, a null result and a reply
                        // that is no boolean all show "???" in the control's own colour.
                        try
                        {
                            object value = this.EndGetValue(asr);
                            string strValue = value.ToString();
                            try
                            {
                                // bool.Parse accepts only "True" or "False", ignoring case; other
                                // text throws. True shows a red "Alarm", false a green "O.k.".
                                bool bValue = bool.Parse(strValue);
                                if (bValue)
                                {
                                    oBox.textBlock1.Text = "Alarm";
                                    oBox.textBlock1.Foreground = new SolidColorBrush(Colors.Red);
                                }
                                else
                                {
                                    oBox.textBlock1.Text = "O.k.";
                                    oBox.textBlock1.Foreground = new SolidColorBrush(Colors.Green);
                                }
                            }
                            catch
                            {
                                oBox.textBlock1.Text = "???";
                                oBox.textBlock1.Foreground = oBox.Foreground;
                            }
                        }
                        catch (Exception)
                        {
                            oBox.textBlock1.Text = "???";
                            oBox.textBlock1.Foreground = oBox.Foreground;
                        }
                    });
                });
            }

            /// <summary>
            /// Starts Asynchronous communication with the CCU via XMLRPC on a seperate thread.
            /// Sets the state of the specified address to a new value.
            /// </summary>
            /// <param name="Address">The Address in the CCU to set a value.</param>
            /// <param name="Value">The new Value to set.</param>
            public void SetValue(string Address, ValueType Value)
            {
                // Always writes the "STATE" key; the call returns at once and the result arrives
                // later through the callback.
                this.setValue(Address, "STATE", Value, asr =>
                {
                    // The delegate function will be called, when the operation is complete
                    // i.e. when the Response has been obtained.
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                    {
                        try
                        {
                            // EndGetValue only wraps EndInvoke, so it also completes a setValue
                            // call; the reply is discarded, and a failed write is reported.
                            object value = this.EndGetValue(asr);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Keine HomeMatic Verbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK);
                        }
                    });
                });
            }
        }
    }
}
