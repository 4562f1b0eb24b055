/*
 * Shows a device's STATE on a toggle switch and a text label. On load the switch is disabled, the
 * Homematic proxy is built from CCUIP and CCUPort, and the STATE read is started. Then the Checked
 * and Unchecked handlers are attached and the switch is enabled again. The read's reply is queued
 * to the UI thread, which is still busy in the load handler, so it lands only after the handlers
 * are attached and the switch is enabled. The reply turns STATE into a checked flag and a German
 * label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CookComputing.XmlRpc;
using System.Reflection;

namespace HomeWP
{
    public partial class ROTARYHANDLE : UserControl
    {
        #region Felder
        private string _AdressXml;
        private string _DisplayName;
        private string _CCUIP;
        private int _CCUPort;
        private Device _HMDevice;
        private bool isLoaded = true;
        #endregion

        public ROTARYHANDLE()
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



        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

                // The display name goes into the switch header rather than a separate text block.
                this.toggleSwitch1.Header = DisplayName;
                // Kept disabled while the proxy is built and the read is started. It is enabled
                // again at the end of this handler.
                this.toggleSwitch1.IsEnabled = false;
                proxy = new Homematic();
                if (!string.IsNullOrEmpty(CCUIP))
                    proxy.Url = "http://" + CCUIP + ":" + CCUPort;

                // Only starts the read. The reply cannot run before this handler returns, because
                // it is dispatched to the same UI thread.
                proxy.GetValue(Address, this);
                this.toggleSwitch1.Checked += new EventHandler<RoutedEventArgs>(toggleSwitch1_Checked);
                this.toggleSwitch1.Unchecked += new EventHandler<RoutedEventArgs>(toggleSwitch1_Unchecked);
                this.toggleSwitch1.IsEnabled = true;
        }

        /// <summary>
        /// Assigned only in LayoutRoot_Loaded.
        /// </summary>
        public Homematic proxy;

        


        private void toggleSwitch1_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isLoaded && toggleSwitch1.IsEnabled)
            {
            }
        }

        private void toggleSwitch1_Checked(object sender, RoutedEventArgs e)
        {
            if (isLoaded && toggleSwitch1.IsEnabled)
            {
           }
        }

        

        /// <summary>
        /// Nested XML-RPC client of the same shape as in the other controls. Here its reads and
        /// writes use the STATE key instead of LEVEL.
        /// </summary>
        [XmlRpcUrl("http://192.168.2.15:2001")]
        public class Homematic : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            [XmlRpcEnd]
            public object EndGetValue(IAsyncResult iasr)
            {
                // EndInvoke completes any call this proxy began, so SetValue also finishes through
                // this method.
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

            public void GetValue(string Address, ROTARYHANDLE oBox)
            {

                // The callback runs off the UI thread, so every update of toggleSwitch1 is queued
                // through the dispatcher.
                getValue(Address, "STATE", iasr =>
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
                                        
                                        // "0" gives unchecked with "geschlossen". "1" and "2" are
                                        // both checked and differ only in the label. Any other
                                        // text gives checked with "???".
                                        switch (value)
                                        {

                                            case "0":
                                                oBox.toggleSwitch1.IsChecked = false;
                                                oBox.toggleSwitch1.Content = "geschlossen";
                                                break;
                                            case "1":
                                                oBox.toggleSwitch1.IsChecked = true;
                                                oBox.toggleSwitch1.Content = "gekippt";
                                                break;
                                            case "2":
                                                oBox.toggleSwitch1.IsChecked = true;
                                                oBox.toggleSwitch1.Content = "offen";
                                                break;
                                            default:
                                                oBox.toggleSwitch1.IsChecked = true;
                                                oBox.toggleSwitch1.Content = "???";
                                                break;
                                        }
                                        
                                        
                                        
                                        // Boolean.Parse accepts only "True" or "False". For "0",
                                        // "1" or "2" it throws into the empty catch, and the
                                        // switch result stands. For a boolean reply, ToString
                                        // gives "True" or "False": the switch first takes the
                                        // default branch, and then this sets checked with "offen"
                                        // or unchecked with "geschlossen".
                                        oBox.toggleSwitch1.IsChecked = Boolean.Parse(value);
                                        if (oBox.toggleSwitch1.IsChecked.Value)
                                        {
                                            oBox.toggleSwitch1.Content = "offen";
                                        }
                                        else
                                        {
                                            oBox.toggleSwitch1.Content = "geschlossen";
                                        }

                                    }
                                    catch { }
                                }
                            }
                            catch (Exception)
                            {
                                // A failed read shows the unknown state, as an unknown STATE does.
                                oBox.toggleSwitch1.Content = "???";
                            }
                        }
                    );
                });


            }

            /// <summary>
            /// Writes STATE through setValue. Its reply and any error are dropped after EndInvoke.
            /// </summary>
            public void SetValue(string Address, ValueType Value)
            {
                setValue(Address, "STATE", Value, asr =>
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                        {
                            try
                            {
                                object rVal = EndGetValue(asr);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    );
                });
            }
        }
    }
}
