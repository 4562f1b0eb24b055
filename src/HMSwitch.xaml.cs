/*
 * Shows a Homematic switch actuator as a toggle switch and writes the user's changes back to the
 * CCU over XML-RPC. On Loaded it creates the proxy, asks for the "STATE" value, rewires the
 * Checked and Unchecked handlers, and picks which favourite menu entry to show. The toggle
 * handlers send setValue only while the switch is enabled. GetValue disables the switch while it
 * applies a value read from the device, so reads are not echoed back as writes. SetValue reports a
 * failed write with a message box. Favourites are stored through App.HMData, keyed by Address.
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
    public partial class SWITCH : UserControl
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
        public SWITCH()
        {
            InitializeComponent();

            
        }

        /// <summary>
        /// Needs the proxy that LayoutRoot_Loaded creates, so calling it before the first Loaded
        /// throws a NullReferenceException.
        /// </summary>
        public void UpdateValue()
        {
            proxy.GetValue(this.Address, this);
        }
        /// <summary>
        /// Starts true. Both toggle handlers require it together with IsEnabled before they write
        /// to the device.
        /// </summary>
        bool isLoaded = true;
        

        // INIT
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            tb_Caption.Text = DisplayName;
            // Kept disabled while the handlers are attached, so a toggle raised during setup sends
            // nothing.
            this.toggleSwitch1.IsEnabled = false;
            proxy = new Homematic();
            if (!string.IsNullOrEmpty(CCUIP))
            {
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;
            }
            // The reply arrives later through the UI dispatcher, so the switch state is set after
            // this method has returned; GetValue disables the switch while it does so.
            proxy.GetValue(this.Address, this);
            // Loaded comes again each time the control is shown, so the handlers are taken off
            // before they are added.
            toggleSwitch1.Checked -= new EventHandler<RoutedEventArgs>(toggleSwitch1_Checked);
            toggleSwitch1.Unchecked -= new EventHandler<RoutedEventArgs>(toggleSwitch1_Unchecked);
            toggleSwitch1.Checked += new EventHandler<RoutedEventArgs>(toggleSwitch1_Checked);
            toggleSwitch1.Unchecked += new EventHandler<RoutedEventArgs>(toggleSwitch1_Unchecked);
            // Enabled before the state reply arrives. GetValue switches it off and on again around
            // the update.
            this.toggleSwitch1.IsEnabled = true;
            // Exactly one of the two menu entries is visible, depending on whether Address is
            // already a favourite.
            if (((App)Application.Current).HMData.IsFavorit(Address))
            {
                mi_Favorit.Visibility = Visibility.Collapsed;
                mi_DelFavorit.Visibility = Visibility.Visible;
            }
            else
            {
                mi_Favorit.Visibility = Visibility.Visible;
                mi_DelFavorit.Visibility = Visibility.Collapsed;
            }
        }

        private void toggleSwitch1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Both checks are plain booleans, so the non-short-circuit & gives the same result as
            // &&. Only a change made while enabled reaches the device.
            if (isLoaded & (this.toggleSwitch1.IsEnabled == true))
            {
                // Sends STATE false. The switch is not rolled back if the write fails.
                proxy.SetValue(this.Address, false);
            }
        }

        private void toggleSwitch1_Checked(object sender, RoutedEventArgs e)
        {
            if (isLoaded & (this.toggleSwitch1.IsEnabled == true))
            {
                proxy.SetValue(this.Address, true);
            }
        }

        /// <summary>
        /// Only updates the stored favourites. The menu entries change the next time Loaded runs.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ((HomeWP.App)Application.Current).HMData.AddFavorit(Address);
        }

        private void MenuItem2_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Like adding, the visible menu entries are refreshed only on the next Loaded.
        /// </summary>
        private void mi_DelFavorit_Click(object sender, RoutedEventArgs e)
        {
            ((HomeWP.App)Application.Current).HMData.DeleteFavorit(Address);
        }

        // Homematic easy

        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                return EndInvoke(iasr);
            }
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(string address, string valueKey, AsyncCallback acb)
            {
                // The remote method name comes from the XmlRpcBegin attribute found through
                // GetCurrentMethod.
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey }, acb, null);
            }
            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(string address, string valueKey, ValueType value, AsyncCallback acb)
            {
                // The bool passed by SetValue is boxed as ValueType and sent as the third XML-RPC
                // parameter.
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey, value }, acb, null);
            }

            public void GetValue(string Address, SWITCH oBox)
            {
                // Reads the same "STATE" key that SetValue writes, and applies it on the UI
                // thread.
                getValue(Address, "STATE", asr =>
                {//GET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    object val = EndGetValue(asr);
                                    string vals = val.ToString();
                                    // Disabled while the state read is shown, so that it is not
                                    // sent back to the device.
                                    oBox.toggleSwitch1.IsEnabled = false;
                                    try
                                    {
                                        oBox.toggleSwitch1.IsChecked = Boolean.Parse(vals);
                                        // A true state shows "an"; a false or null state shows
                                        // "aus".
                                        if (oBox.toggleSwitch1.IsChecked == true) oBox.ts_Content.Text = "an";
                                        else oBox.ts_Content.Text = "aus";
                                    }
                                    catch { }
                                    // Runs even when parsing failed, because the inner catch
                                    // swallows that error.
                                    oBox.toggleSwitch1.IsEnabled = true;
                                }
                                catch
                                {
                                    // Reached when the read itself fails. The switch was not
                                    // disabled yet, so it stays usable.
                                    oBox.toggleSwitch1.Content = "???";
                                }
                            });
                });
            }
            public void SetValue(string Address, ValueType Value)
            {
                // Writes the "STATE" datapoint for the given address.
                setValue(Address, "STATE", Value, asr =>
                {//SET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    // The setValue result is thrown away. Only whether ending the
                                    // call throws matters, and any exception brings up the
                                    // connection error box.
                                    object val = EndGetValue(asr);
                                }
                                catch { MessageBox.Show("Keine HomeMatic Verbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK); }
                            });
                });
            }
        }
    }
}
