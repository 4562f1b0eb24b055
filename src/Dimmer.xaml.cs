/*
 * Shows one dimmer's LEVEL on a slider and sends each slider change to the device as it happens.
 * On and off buttons jump the slider to OnLevel and OffLevel. Loading builds the Homematic XML-RPC
 * proxy from CCUIP and CCUPort and reads LEVEL once. The reply, run on the UI thread, fills the
 * label and the slider while the change handler is detached. All writes go through SetValue, and
 * LEVEL is the slider percent divided by 100.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Reflection;
using CookComputing.XmlRpc;


namespace HomeWP
{
    public partial class DIMMER : UserControl
    {
        #region Felder
        private string _Address;
        private string _DisplayName;
        private string _CCUIP;
        private int _CCUPort;
        private Device _HMDevice;
        /// <summary>
        /// Both levels are in slider percent. OnLevel 100 sends 1 and OffLevel 0 sends 0. They are
        /// public, so a caller can change them before a button is pressed.
        /// </summary>
        public double OnLevel = 100;
        public double OffLevel = 0;
        #endregion

        public DIMMER()
        {
            InitializeComponent();
        }

        #region Property

        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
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

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

                this._dispName.Text = DisplayName;
                proxy = new Homematic();
                // An empty CCUIP leaves the URL from the XmlRpcUrl attribute in place.
                if (!string.IsNullOrEmpty(CCUIP))
                    proxy.Url = "http://" + CCUIP + ":" + CCUPort;

                // Reads LEVEL once. The reply sets the slider without going through
                // slider1_ValueChanged, so nothing is written back.
                proxy.GetValue(Address, this);
        }

        /// <summary>
        /// Created in LayoutRoot_Loaded, so the slider and button handlers need the control to have
        /// loaded first.
        /// </summary>
        public Homematic proxy;

        private void UserControl_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Every value change sends LEVEL at once, including changes made by code. The on/off
        /// buttons set slider1.Value, so each of those also sends; the reply in GetValue does not.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            tValue.Text = Math.Round(e.NewValue,0)+"%";
			// For example, 42.7 sends 0.427. During a drag, each intermediate slider value starts
			// its own setValue call.
			proxy.SetValue(Address, (Math.Round((e.NewValue / 100),4)));
        }

        private void bt_off_Click(object sender, RoutedEventArgs e)
        {
            // Setting the slider to the value it already holds raises no change event, so in that
            // case only the call below sends.
            slider1.Value = OffLevel;
            double value = Math.Round((slider1.Value / 100), 4);
            proxy.SetValue(Address, value);
        }

        private void bt_On_Click(object sender, RoutedEventArgs e)
        {
            // With the default OnLevel of 100, this sends 1 after the change event has already
            // sent it, unless the slider was already at 100.
            slider1.Value = OnLevel;
           double value = Math.Round((slider1.Value / 100), 4);
            proxy.SetValue(Address, value);
        }

        /// <summary>
        /// A separate nested proxy of the same shape as the one in BLIND. Its GetValue is typed to
        /// fill a DIMMER.
        /// </summary>
        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                // EndInvoke finishes any call this proxy began, so SetValue reuses this method to
                // complete setValue.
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

            public void GetValue(string Address, DIMMER oBox)
            {

                // The completion callback runs off the UI thread, and the dispatcher queues the
                // control updates onto it.
                getValue(Address, "LEVEL", iasr =>
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                        {
                            try
                            {
                                object rVal = EndGetValue(iasr);
                                {
                                    string value = rVal.ToString();

                                    try
                                    {
                                        double typed4ccuvalue = double.Parse(value);
                                        // For example, 0.456 rounds to 0.46 and the label shows
                                        // about 46%.
                                        oBox.tValue.Text = (Math.Round(typed4ccuvalue, 2) * 100).ToString() + "%";
                                        // The handler is off for this change, so the value just
                                        // read is not written back to the device.
                                        oBox.slider1.ValueChanged -= oBox.slider1_ValueChanged;
                                        // The same rounded percent goes to the slider, so label
                                        // and slider agree.
                                        oBox.slider1.Value = Math.Round(typed4ccuvalue, 2) * 100;
                                        oBox.slider1.ValueChanged += oBox.slider1_ValueChanged;
                                        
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
                
                // EndInvoke rethrows a failed setValue into the catch below. The dispatcher is
                // needed because MessageBox must be shown on the UI thread.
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
                                // A failed write is reported to the user, with one box per
                                // failed call.
                                MessageBox.Show("Keine HomeMatic Verbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK);
                            }
                        }
                    );
                });

            }
        }
    }
}
