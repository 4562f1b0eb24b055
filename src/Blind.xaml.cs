/*
 * Shows one device's LEVEL as a percentage on a slider and writes it back once the user finishes a
 * drag. On load the control builds its own Homematic XML-RPC proxy, points it at CCUIP and CCUPort
 * when an IP is set, and asks once for LEVEL. The reply is moved onto the UI thread and fills both
 * the label and the slider. Slider values are percent, and LEVEL travels as that number divided by
 * 100. Address, CCUIP and CCUPort must be set before the control loads, because only the load
 * reads them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CookComputing.XmlRpc;
using System.Reflection;

namespace HomeWP
{
    public partial class BLIND : UserControl
    {
        #region Felder
        private string _AdressXml;
        private string _DisplayName;
        private string _CCUIP;
        private int _CCUPort;
        private Device _HMDevice;
        private bool isLoaded = true;
        #endregion

        public BLIND()
        {
            InitializeComponent();
        }

        #region Property

        public string Address
        {
            get { return _AdressXml; }
            set { _AdressXml = value; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public string CCUIP
        {
            get { return _CCUIP; }
            set { _CCUIP = value; }
        }

        public int CCUPort
        {
            get { return _CCUPort; }
            set { _CCUPort = value; }
        }

        public Device HMDevice
        {
            get { return _HMDevice; }
            set { _HMDevice = value; }
        }

        #endregion



        /// <summary>
        /// Runs once the layout is loaded. It fills the name label, creates the proxy and starts
        /// the asynchronous LEVEL read.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            this._dispName.Text = DisplayName;
            proxy = new Homematic();
            // With no CCUIP, the proxy keeps the URL taken from its XmlRpcUrl attribute.
            if (!string.IsNullOrEmpty(CCUIP))
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;

            proxy.GetValue(Address, this);
        }

        /// <summary>
        /// Assigned only in LayoutRoot_Loaded, so the other handlers rely on the control having
        /// loaded first.
        /// </summary>
        public Homematic proxy;

        private void UserControl_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Slider percent becomes the device fraction. For example, 37.5 becomes 0.375, and
            // four decimals keep hundredths of a percent.
            double value = Math.Round((slider1.Value / 100), 4);
            proxy.SetValue(Address, value);
        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The label shows whole percent. This handler also fires when GetValue sets the
            // slider, but it only touches the text, so a read never writes back; writes happen
            // only after a drag.
            tValue.Text = Math.Round(e.NewValue, 0) + "%";
        }

        /// <summary>
        /// Nested XML-RPC client. Its attributes map the Begin methods onto the remote getValue and
        /// setValue, and BeginInvoke finds that mapping through MethodBase.GetCurrentMethod.
        /// </summary>
        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                // EndInvoke completes any call this proxy began, so SetValue also uses this method
                // to finish setValue.
                return EndInvoke(iasr);
            }

            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(String address, String valueKey, AsyncCallback acb)
            {
                return BeginInvoke(
                   MethodBase.GetCurrentMethod(),
                   new object[] { address, valueKey },
                   acb, null
                );
            }

            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(String address, String valueKey, ValueType value, AsyncCallback acb)
            {
                return BeginInvoke(
                   MethodBase.GetCurrentMethod(),
                   new object[] { address, valueKey, value },
                   acb, null
                );
            }

            public void GetValue(string Address, BLIND oBox)
            {
                // The callback runs off the UI thread, so the dispatcher queues the work that
                // touches the controls onto it.
                getValue(Address, "LEVEL", iasr =>
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                        {
                            try
                            {
                                object rVal = EndGetValue(iasr);
                                {
                                    string value = rVal.ToString();

                                    // A reply that double.Parse rejects shows "???" instead of a
                                    // level.
                                    try
                                    {
                                        double typed4ccuvalue = double.Parse(value);
                                        // For example, a reply of 0.456 rounds to 0.46 and is
                                        // shown as about 46%.
                                        oBox.tValue.Text = (Math.Round(typed4ccuvalue, 2) * 100).ToString() + "%";
                                        oBox.slider1.Value = Math.Round(typed4ccuvalue, 2) * 100;

                                    }
                                    catch { oBox.tValue.Text = "???"; }
                                }
                            }
                            catch (Exception x)
                            {
                                x.ToString();
                                oBox.tValue.Text = "???";
                            }
                        }
                    );
                });
            }

            public void SetValue(string Address, ValueType Value)
            {
                // Only completes the call. The returned value and any error are dropped, so the
                // slider keeps whatever value the user set.
                setValue(Address, "LEVEL", Value, asr =>
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                        {
                            try
                            {
                                object rVal = EndGetValue(asr);
                            }
                            catch
                            {
                            }
                        }
                    );
                });
            }
        }
    }
}
