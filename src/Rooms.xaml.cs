/*
 * Builds one pivot page per room from the local HomeMatic database, each filled with a control for
 * every device in that room. The constructor gets the shared data context from the App, runs
 * HMData.Init, and looks up the "TEST" CCU settings. OnNavigatedTo then rebuilds everything on
 * each visit. It first creates one PivotItem per distinct room name. It then resolves each room's
 * addresses to Device rows and maps each device Type to a user control, giving the control the CCU
 * address and a bus-dependent port. Each device is followed by a separator inside a ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using Microsoft.Phone.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace HomeWP
{
    public partial class Rooms : PhoneApplicationPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Data context shared through the App; room, device and settings queries all run against
        /// it.
        /// </summary>
        HMDataContext hMDB;
        private ObservableCollection<DeviceRoom> _hMDeviceRoom;
        /// <summary>
        /// Stays null when no settings row has ConfigID "TEST"; otherwise its CCU value is handed
        /// to every device control built in OnNavigatedTo.
        /// </summary>
        private CCUSettings CCUSet;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, so bindings to HMRooms pick up a
        /// replaced collection.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replaced with a fresh collection on every navigation, so the setter's reference check
        /// always sees a new value there and notifies.
        /// </summary>
        public ObservableCollection<DeviceRoom> HMRooms
        {
            get
            {
                return _hMDeviceRoom;
            }
            set
            {
                //You should check if the value is not equal to the current value before
                //you 'change' it. If you don't then every time a new value is set, it will
                //raise the PropertyChanged event, whether it has actually changed.
                if (_hMDeviceRoom != value)
                {
                    _hMDeviceRoom = value;
                    //If you want the updated value to be reflected in the UI immediately,
                    //then you need to NotifyPropertyChanged
                    NotifyPropertyChanged("HMRooms");
                }
            }
        }

        public Rooms()
        {
            // The context reference is taken before HMData.Init runs; the settings lookup below
            // and the queries in OnNavigatedTo use it after Init.
            hMDB = ((App)Application.Current).HMData.DataContext;
            this.InitializeComponent();

            ((App)Application.Current).HMData.Init();

            //set only dummy Settings here. 
            if (hMDB.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
                this.CCUSet = hMDB.HMCCUSettings.Single(t => t.ConfigID == "TEST");

            // Makes the page itself the binding source, so XAML bindings resolve properties such
            // as HMRooms against this instance.
            DataContext = this;
        }

        /// <summary>
        /// Runs on every arrival at the page and rebuilds all pivot content from the database,
        /// discarding whatever the previous visit built.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Reloads every HMRoom row into HMRooms before the network check, so the collection is
            // refreshed even when the pivot is left empty.
            var varItems = hMDB.HMRoom.Cast<DeviceRoom>();
            this.HMRooms = new ObservableCollection<DeviceRoom>(from oItem in varItems select oItem);
            // Clearing first keeps repeat visits from stacking duplicate pivots; if the network
            // check below returns early, the pivot stays empty.
            this.pivRooms.Items.Clear();

            try
            {
                // With no network the user gets a message and the method returns before
                // base.OnNavigatedTo is called and before any pivot is built.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    MessageBox.Show("Keine Netzerkverbindung vorhanden... !", "Verbindungsfehler", MessageBoxButton.OK);
                    return;
                }

                // HMRoom holds one row per room/address pair, so a room name repeats once per
                // device. mList keeps only the first occurrence, and the name ordering makes the
                // pivots appear sorted by room name.
                var mList = new List<string>();
                foreach (var item in hMDB.HMRoom.OrderBy(t => t.RoomName).ToList())
                {
                    //clean up double ones
                    if (!mList.Contains(item.RoomName))
                    {
                        var newItem = new PivotItem();
                        newItem.Header = item.RoomName;
                        mList.Add(item.RoomName);
                        this.pivRooms.Items.Add(newItem);
                    }
                    
                }
                // Second pass fills each pivot created above; the header text is the only link
                // back to the room's rows.
                foreach (PivotItem myItem in this.pivRooms.Items)
                {
                    var sRoom = myItem.Header.ToString();
                    var mStack = new StackPanel();
                    // Collects this room's device addresses and sorts them before lookup.
                    var list = hMDB.HMRoom.Where(t => t.RoomName == sRoom).Select(t => t.Address).ToList();
                    list.Sort();

                    var hmDL = new List<Device>();
                    
                    foreach (var sAddr in list)
                    {
                        try
                        {
                            // Single throws when no device or more than one device has this
                            // address. The catch below swallows that, so only this address is
                            // skipped and the rest of the room still loads.
                            var hmDevice = hMDB.HMDevices.Single(t => t.Address == sAddr);
                            hmDL.Add(hmDevice);
                        }
                        catch (Exception exc)
                        {
                            exc.Message.ToString();
                        }
                    }

                    // Orders by DisplayName, then by Type. For example, two devices both named
                    // "Kitchen" sit next to each other, the one whose Type sorts first coming
                    // first.
                    foreach (var hmDevice in hmDL.OrderBy(t => t.DisplayName).ThenBy(t => t.Type))
                    {
                        
                        // The Type strings in these branches are all different, so a device
                        // matches at most one branch. An unknown Type adds no control. Each branch
                        // uses port 2001 when Bus equals "RF" in any letter case (e.g. "rf") and
                        // 2000 otherwise.
                        if (hmDevice.Type == "SWITCH")
                        {
                            SWITCH uc_Switch = new SWITCH();
                            uc_Switch.Address = hmDevice.Address;
                            uc_Switch.DisplayName = hmDevice.DisplayName;
                            uc_Switch.HMDevice = hmDevice;
                            uc_Switch.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_Switch.CCUPort = 2001;
                            else
                                uc_Switch.CCUPort = 2000;

                            mStack.Children.Add(uc_Switch);
                        }
                        // Unlike the switch branch, the dimmer control is not given the Device
                        // object, only its address and name.
                        if (hmDevice.Type == "DIMMER")
                        {
                            DIMMER uc_Dimmer = new DIMMER();
                            uc_Dimmer.Address = hmDevice.Address;
                            uc_Dimmer.DisplayName = hmDevice.DisplayName;
                            uc_Dimmer.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_Dimmer.CCUPort = 2001;
                            else
                                uc_Dimmer.CCUPort = 2000;

                            mStack.Children.Add(uc_Dimmer);
                        }
                        if (hmDevice.Type == "SMOKE_DETECTOR")
                        {
                            SmokeDetector uc_SD = new SmokeDetector();
                            uc_SD.Address = hmDevice.Address;
                            uc_SD.DisplayName = hmDevice.DisplayName;
                            uc_SD.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_SD.CCUPort = 2001;
                            else
                                uc_SD.CCUPort = 2000;

                            mStack.Children.Add(uc_SD);
                        }
                        
                        // Team smoke detectors reuse the same SmokeDetector control and setup as
                        // single ones.
                        if (hmDevice.Type == "SMOKE_DETECTOR_TEAM")
                        {
                            SmokeDetector uc_SD = new SmokeDetector();
                            uc_SD.Address = hmDevice.Address;
                            uc_SD.DisplayName = hmDevice.DisplayName;
                            uc_SD.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_SD.CCUPort = 2001;
                            else
                                uc_SD.CCUPort = 2000;

                            mStack.Children.Add(uc_SD);
                        }

                        // The weather control also receives the full Device object besides address
                        // and name.
                        if (hmDevice.Type == "WEATHER")
                        {
                            HMWeather uc_Wheater = new HMWeather();
                            uc_Wheater.Address = hmDevice.Address;
                            uc_Wheater.DisplayName = hmDevice.DisplayName;
                            uc_Wheater.HMDevice = hmDevice;
                            uc_Wheater.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_Wheater.CCUPort = 2001;
                            else
                                uc_Wheater.CCUPort = 2000;

                            mStack.Children.Add(uc_Wheater);
                        }
                        if (hmDevice.Type == "BLIND")
                        {
                            BLIND uc_BD = new BLIND();
                            uc_BD.Address = hmDevice.Address;
                            uc_BD.DisplayName = hmDevice.DisplayName;
                            uc_BD.HMDevice = hmDevice;
                            uc_BD.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_BD.CCUPort = 2001;
                            else
                                uc_BD.CCUPort = 2000;

                            mStack.Children.Add(uc_BD);
                        }
                        // Key controls get their port before the name is split, since the name may
                        // carry the button caption.
                        if (hmDevice.Type == "KEY")
                        {
                            HMKey uc_KEY = new HMKey();
                            uc_KEY.Address = hmDevice.Address;
                            uc_KEY.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_KEY.CCUPort = 2001;
                            else
                                uc_KEY.CCUPort = 2000;
                            // A name like "Hall:Light" gives DisplayName "Hall" and button caption
                            // "Light"; with "a:b:c" only "a" and "b" are used. Without a colon the
                            // whole name is shown and the button caption is left as the control
                            // sets it.
                            if (hmDevice.DisplayName.Contains(':'))
                            {
                                uc_KEY.DisplayName = hmDevice.DisplayName.Split(':')[0];
                                uc_KEY._button.Content = hmDevice.DisplayName.Split(':')[1];
                            }
                            else
                            {
                                uc_KEY.DisplayName = hmDevice.DisplayName;
                            }
                            uc_KEY.HMDevice = hmDevice;
                            mStack.Children.Add(uc_KEY);
                        }
                        if (hmDevice.Type == "MOTION_DETECTOR")
                        {
                            HMMDIR uc_MDIR = new HMMDIR();
                            uc_MDIR.Address = hmDevice.Address;
                            uc_MDIR.DisplayName = hmDevice.DisplayName;
                            uc_MDIR.HMDevice = hmDevice;
                            uc_MDIR.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_MDIR.CCUPort = 2001;
                            else
                                uc_MDIR.CCUPort = 2000;

                            mStack.Children.Add(uc_MDIR);
                        }
                        // Input/output channels get a control only when Direction is 2; they are
                        // then shown as a plain SWITCH. Any other direction adds nothing.
                        if (hmDevice.Type == "INPUT_OUTPUT")
                        {
                            if(hmDevice.Direction == 2)
                            {
                                SWITCH uc_Switch = new SWITCH();
                                uc_Switch.Address = hmDevice.Address;
                                uc_Switch.DisplayName = hmDevice.DisplayName;
                                uc_Switch.CCUIP = CCUSet.CCU;
                                if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                    uc_Switch.CCUPort = 2001;
                                else
                                    uc_Switch.CCUPort = 2000;

                                mStack.Children.Add(uc_Switch);
                            }
                        }
                        // Shutter contacts receive address, name, CCU and port only, not the
                        // Device object.
                        if (hmDevice.Type == "SHUTTER_CONTACT")
                        {
                            SHUTTERCONTACT uc_SC = new SHUTTERCONTACT();
                            uc_SC.Address = hmDevice.Address;
                            uc_SC.DisplayName = hmDevice.DisplayName;
                            uc_SC.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_SC.CCUPort = 2001;
                            else
                                uc_SC.CCUPort = 2000;

                            mStack.Children.Add(uc_SC);
                        }
                        // Rotary handle sensors are set up the same way as shutter contacts, with
                        // their own control type.
                        if (hmDevice.Type == "ROTARY_HANDLE_SENSOR")
                        {
                            ROTARYHANDLE uc_RH = new ROTARYHANDLE();
                            uc_RH.Address = hmDevice.Address;
                            uc_RH.DisplayName = hmDevice.DisplayName;
                            uc_RH.CCUIP = CCUSet.CCU;
                            if (String.Compare(hmDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0)
                                uc_RH.CCUPort = 2001;
                            else
                                uc_RH.CCUPort = 2000;

                            mStack.Children.Add(uc_RH);
                        }

                        // A separator is added only if the last child is not already one. For
                        // example, with a SWITCH followed by an unknown type the stack is [switch,
                        // separator]: the unknown device adds nothing, so no second separator
                        // follows.
                        if (mStack.Children.Count > 0)
                        {
                            if (mStack.Children.Last().GetType() != typeof(HMSeparator))
                            {
                                mStack.Children.Add(new HMSeparator());
                            }
                        }
                    }
                    // enclose all devices in scrollviewer
                    var oScrollViewer = new ScrollViewer();
                    // The stack goes inside a ScrollViewer so rooms with more devices than fit on
                    // screen can be scrolled.
                    oScrollViewer.Content = mStack;
                    
                    // Show scroll viewer in pivot
                    myItem.Content = oScrollViewer;
                }
                // Reached only when every room was built without an exception escaping the inner
                // catch.
                base.OnNavigatedTo(e);

            }
            catch (Exception exc)
            {
                // Any other exception ends the build with no message. Pivots filled before it keep
                // their content; later pivots stay empty and base.OnNavigatedTo is not called.
                exc.Message.ToString();
            }
        }
      
    }
}
