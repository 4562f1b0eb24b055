/*
 * Shows a motion sensor's brightness and motion state, read from a Homematic CCU over XML-RPC.
 * When the control loads, it shows DisplayName, creates a Homematic proxy, points the proxy at
 * CCUIP and CCUPort if an IP is given, and calls GetValue for Address. GetValue starts two
 * independent asynchronous getValue requests, one for "BRIGHTNESS" and one for "MOTION". Each
 * reply is passed to the UI dispatcher before it touches the control. Address and the CCU settings
 * must be set before Loaded fires, because that is the only place they are read.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CookComputing.XmlRpc;
using System.ComponentModel;

namespace HomeWP
{
    public partial class HMMDIR : UserControl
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
        public HMMDIR()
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
            // Returns at once; the values fill in later when the replies arrive.
            proxy.GetValue(this.Address, this);
        }

        // Homematic easy

        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                // Finishes either request and rethrows any transport error or XML-RPC fault, which
                // the callbacks catch.
                return EndInvoke(iasr);
            }
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(string address, string valueKey, AsyncCallback acb)
            {
                // XML-RPC.NET reads the XmlRpcBegin attribute of the current method to get the
                // remote name "getValue", and sends address and valueKey as its two parameters.
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey }, acb, null);
            }

            public void GetValue(string Address, HMMDIR oBox)
            {
                // The callback runs off the UI thread, so the text block is only set inside the
                // dispatcher call.
                getValue(Address, "BRIGHTNESS", asr =>
                {//GET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    // A failed read shows "???" as brightness and leaves the
                                    // motion box neither checked nor unchecked.
                                    object val = EndGetValue(asr);
                                    // A null result throws here, so it lands in the outer catch
                                    // and shows "???".
                                    string vals = val.ToString();
                                    try
                                    {
                                        // A reply of 42 is shown as "42%".
                                        oBox.tB_Brightness.Text = vals + "%";
                                    }
                                    catch { }
                                }
                                catch (Exception ex) { ex.Message.ToString(); oBox.tB_Brightness.Text = "???"; }
                            });
                });

                // Sent without waiting for the brightness reply, so the two answers may arrive in
                // either order.
                getValue(Address, "MOTION", asr =>
                {//GET value 2
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    object val = EndGetValue(asr);
                                    string vals = val.ToString();
                                    try
                                    {
                                        // Boolean.Parse accepts "True" or "False" in any case. Any
                                        // other text throws into the empty catch, and the check
                                        // box keeps its earlier state.
                                        oBox.cB_Motion.IsChecked = Boolean.Parse(vals);
                                    }
                                    catch { }
                                }
                                catch (Exception ex) { ex.Message.ToString(); oBox.cB_Motion.IsChecked = null; }
                            });
                });
            }
            
        }
    }

}
