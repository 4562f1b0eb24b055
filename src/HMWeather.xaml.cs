/*
 * Shows temperature and humidity for a Homematic climate device and, for thermostats, also the
 * setpoint. On Loaded it creates the proxy, points it at CCUIP and CCUPort with a ten-second
 * timeout when an IP is given, and calls GetValue. GetValue starts separate asynchronous getValue
 * requests for "TEMPERATURE" and "HUMIDITY" on Address. If HMDevice's ParentType starts with
 * "HM-CC-TC", it also requests "SETPOINT" on channel 2 of the same device. Each reply updates its
 * own text block through the UI dispatcher, and a failed read leaves that field unchanged.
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
    public partial class HMWeather : UserControl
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
        public HMWeather()
        {
            InitializeComponent();


        }
        bool isLoaded = true;
        
        // INIT
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            _dispName.Text = DisplayName;
            proxy = new Homematic();
            if (!string.IsNullOrEmpty(CCUIP))
            {
                proxy.Url = "http://" + CCUIP + ":" + CCUPort;
                // The 10000 ms timeout is set only together with a custom URL. Otherwise the
                // proxy's default timeout applies.
                proxy.Timeout = 10000;
            }
            // Returns at once; each field fills in when its own reply arrives.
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
                return EndInvoke(iasr);
            }
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(string address, string valueKey, AsyncCallback acb)
            {
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey }, acb, null);
            }
            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(string address, string valueKey, ValueType value, AsyncCallback acb)
            {
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                    new object[] { address, valueKey, value }, acb, null);
            }

            public void GetValue(string Address, HMWeather oBox)
            {
                // The temperature, humidity and setpoint requests run independently, so one
                // failing does not stop the others.
                getValue(Address, "TEMPERATURE", asr =>
                {//GET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    object val = EndGetValue(asr);
                                    string vals = val.ToString();
                                    try
                                    {
                                        // A reply of 21.5 is shown as "21.5°C".
                                        oBox._temp.Text = vals + "°C";
                                    }
                                    catch { }
                                }
                                catch(Exception ex) { ex.Message.ToString(); }
                            });
                });

                getValue(Address, "HUMIDITY", asr =>
                {//GET value
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                    {
                        try
                        {
                            object val = EndGetValue(asr);
                            string vals = val.ToString();
                            try
                            {
                                // A reply of 55 is shown as "55%".
                                oBox._hum.Text = vals + "%";
                            }
                            catch { }
                        }
                        catch (Exception ex) { ex.Message.ToString(); }
                    });
                });
                // A null HMDevice or ParentType throws here, and the setpoint request is skipped
                // without any notice.
                try
                {
                    if (oBox.HMDevice.ParentType.StartsWith("HM-CC-TC")) // nur für Thermostat
                    {
                        // Keeps the part of Address before the first ':' and adds ":2". For
                        // example, "XYZ:1" becomes "XYZ:2", and an address with no colon gets ":2"
                        // appended as a whole.
                        string adr = Address.Split(':')[0] + ":2";
                        getValue(adr, "SETPOINT", asr =>
                        {//GET value
                            ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    object val = EndGetValue(asr);
                                    string vals = val.ToString();
                                    try
                                    {
                                        // An empty setpoint leaves both setpoint labels as they
                                        // were. This is the only place that makes them visible.
                                        if (!string.IsNullOrEmpty(vals))
                                        {
                                            oBox._tb1.Visibility = Visibility.Visible;
                                            oBox._tb1value.Visibility = Visibility.Visible;
                                            oBox._tb1value.Text = vals + "°C";
                                        }
                                    }
                                    catch { }
                                }
                                catch (Exception ex) { ex.Message.ToString(); }
                            });
                        });
                    }
                }
                catch { }
            }
            
        }
    }
}
