/*
 * Code-behind for the main page of a Windows Phone app that shows HomeMatic data from the app's
 * shared HomeMaticData object and its HMDataContext database. The constructor and OnNavigatedTo
 * take those objects from App and look up the CCU settings row whose ConfigID is "TEST". When a
 * pivot item loads, its Show method rebuilds that item's panel from the tables. Rooms, functions
 * and favorites pass each Device through AddDevice, which builds the matching control and points
 * it at the CCU address and a port. Leaving the page submits pending database changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Collections.ObjectModel;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace HomeWP
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Shared data object taken from App; OnNavigatedTo takes it again on every visit.
        /// </summary>
        HomeMaticData hmData;
        /// <summary>
        /// Database context of hmData; the Show methods query it, and OnNavigatedFrom submits its
        /// pending changes.
        /// </summary>
        HMDataContext hMDB;
        /// <summary>
        /// Settings row with ConfigID "TEST"; its CCU value becomes the CCUIP of every control
        /// AddDevice builds. It stays null until such a row exists.
        /// </summary>
        CCUSettings CCUSet;
        // Konstruktor
        public MainPage()
        {
            // Reads the app-wide instance rather than creating one, so this page and other pages
            // work on the same data and context.
            hmData = ((App)App.Current).HMData;
            hMDB = ((App)App.Current).HMData.DataContext;
            InitializeComponent();
            // XAML bindings on this page resolve against the page object itself.
            this.DataContext = this;

            // Count is checked first so that Single is only reached when at least one row matches;
            // Single still throws if two or more rows carry "TEST".
            if( hMDB.HMCCUSettings.Count(t=>t.ConfigID=="TEST")>0)
                CCUSet = hMDB.HMCCUSettings.Single(t => t.ConfigID == "TEST");           
        }

       
        /// <summary>
        /// Runs on each arrival at the page, including the return from Settings or Welcome, so the
        /// data references and CCUSet are refreshed every time.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Any exception in this block is caught and discarded, and the page stays shown.
            try
            {
                

                // Without a network the user is only told; the method goes on loading from the
                // local database.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    MessageBox.Show("Keine Netzerkverbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK);
                }


                // A reset on the settings page replaces the app's data object and its context.
                hmData = ((App)App.Current).HMData;
                // Taken from the new hmData so that queries and SubmitChanges use the current
                // context.
                hMDB = hmData.DataContext;

                //Check Device Data
                if (!hmData.CheckHasHMData()) this.NavigationService.Navigate(new Uri("/Welcome.xaml", UriKind.Relative));

                //Check CCU Setting
                if (hMDB.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
                    CCUSet = hMDB.HMCCUSettings.Single(t => t.ConfigID == "TEST");  
                                            
                // Only reached when no earlier step threw; an exception skips it.
                base.OnNavigatedTo(e);
            }
            catch (Exception e1)
            {
                // Reads the message and discards it; nothing is logged or shown.
                e1.Message.ToString();
            }
        }

        //Pivot Item wird geladen, welches?
        private void p_Main_LoadingPivotItem(object sender, PivotItemEventArgs e)
        {
            // Each Show method clears its panel before filling it, so loading an item again
            // rebuilds it rather than adding duplicates. At most one branch matches, since e.Item
            // is a single pivot item.
            if (e.Item == pi_Favorites) ShowFavorites();
            if (e.Item == pi_Rooms) ShowRooms();
            if (e.Item == pi_Functions) ShowFunctions();
            if (e.Item == pi_Variables) ShowVariables();
            if (e.Item == pi_Devices) ShowDevices();
        }

        //Page wird verlassen (Daten in Datenbank speichern)
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            //Zuletzt aufrufen
            base.OnNavigatedFrom(e);
            // Runs after base.OnNavigatedFrom; a failing submit is caught and dropped, so pending
            // changes stay unsaved without notice.
            try
            {
                // Writes all inserts, updates and deletes tracked by the context to the local
                // database.
                hMDB.SubmitChanges();
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }

        /// <summary>
        /// Räume anzeigen
        /// </summary>
        private void ShowRooms()
        {
            //StackPanel der Räume leeren
            sp_Rooms.Children.Clear();

            // An exception at any point ends the building of the room list; panels added up to
            // then stay on screen.
            try
            {
                //Raumnamen in einer Liste verwalten um Doppelte Nennung zu verhindern
                List<string> lRoomList = new List<string>();

                //Räume der Reihe nach durchgehen
                foreach (var t in hMDB.HMRoom.OrderBy(t => t.RoomName).ToList())
                {
                    //Wenn Listeneintrag noch nicht vorhanden ist
                    if (!lRoomList.Contains(t.RoomName))
                    {
                        //NeueItem erzeugen
                        var sp = new StackPanel { DataContext = t };

                        // HMRoom holds one row per room and device address, so several rows can
                        // share a RoomName; the name list keeps one header panel per room. Each
                        // panel's DataContext is its first row (a DeviceRoom), which
                        // AddHMItemsToList later reads.
                        var sName = new TextBlock
                        {
                            Style = Resources["GroupHeader"] as Style,
                            Text = t.RoomName
                        };

                        //Abhängig vom letzten Eintrag Margen ändern.
                        if (t == hMDB.HMRoom.First()) sName.Margin = new Thickness(0, 0, 0, 8);
                        else sName.Margin = new Thickness(0, 16, 0, 8);

                        //Raumname einfügen
                        sp.Children.Add(sName);
                        //In Liste am Ende einfügen
                        sp_Rooms.Children.Add(sp);
                        //Raumnamen in Roomliste mit einfügen
                        lRoomList.Add(t.RoomName);
                    }
                }

                //Alle Räume bestücken
                foreach (StackPanel panelItem in sp_Rooms.Children.Where(c => c is StackPanel))
                    AddHMItemsToList(panelItem);
            } catch (Exception e)
            {
                // The exception is swallowed; the pivot item keeps whatever was built before it.
                e.Message.ToString();
            }      
        }

        /// <summary>
        /// Favoriten anzeigen
        /// </summary>
        private void ShowFavorites()
        {
            // A failure anywhere in here is caught by the empty catch below, leaving the favorites
            // partly filled.
            try
            {
                //StackPanel der Favoriten leeren
                sp_Favorites.Children.Clear();

                //Device und Favoriten zusammenbringen
                var fqry = from aDevice in hMDB.HMDevices.Cast<Device>()
                    join f in hMDB.HMFavorite.Cast<Favorite>() on aDevice.Address equals f.Address
                    select aDevice;

                // The join yields one Device per matching Favorite row, so a device whose address
                // appears twice in HMFavorite is listed twice. Devices with a null or empty
                // DisplayName are dropped, and the rest are sorted by name.
                var devices = new ObservableCollection<Device>(fqry).Where(t => !String.IsNullOrEmpty(t.DisplayName)).OrderBy(t => t.DisplayName).ToList();

                // sType carries the Type of the last device from one AddDevice call to the next.
                string sType = "";

                // Each favorite gets its own StackPanel, so the separator logic in AddDevice works
                // per device.
                foreach (var t in devices)
                {
                    var sp = new StackPanel();

                    sType = AddDevice(sp, sType, t);

                    sp_Favorites.Children.Add(sp);
                }
            }
            catch { }
        }

        /// <summary>
        /// Funktionen anzeigen
        /// </summary>
        private void ShowFunctions()
        {
            //StackPanel der Funktionen leeren
            sp_Functions.Children.Clear();

            // Same scheme as ShowRooms: one header panel per distinct Function name, filled
            // afterwards.
            try
            {
                //Funktionennamen in einer Liste verwalten um Doppelte Nennung zu verhindern
                List<string> lFunctionList = new List<string>();

                //Funktionen der Reihe nach durchgehen
                foreach (var t in hMDB.HMFunction.OrderBy(t => t.Function).ToList())
                {
                    //Wenn Listeneintrag noch nicht vorhanden ist
                    if (!lFunctionList.Contains(t.Function))
                    {
                        //NeueItem erzeugen
                        var sp = new StackPanel { DataContext = t };

                        var sName = new TextBlock
                        {
                            Style = Resources["GroupHeader"] as Style,
                            Text = t.Function
                        };

                        //Funktionsname einfügen
                        sp.Children.Add(sName);
                        //In Liste am Ende einfügen
                        sp_Functions.Children.Add(sp);
                        //Funktionsnamen in Funktionsliste mit einfügen
                        lFunctionList.Add(t.Function);
                    }
                }

                //Alle Funktionen bestücken
                foreach (StackPanel panelItem in sp_Functions.Children.Where(c => c is StackPanel))
                {
                    // DataContext was set to the first HMFunction row of that name when the header
                    // panel was built.
                    string sFunction = ((DeviceFunction)(panelItem.DataContext)).Function;
                    // Collects the controls for this function; added below the header once all its
                    // devices are handled.
                    var sp1 = new StackPanel();

                    //Addressen sortieren
                    List<string> collection = (from t in hMDB.HMFunction
                                              where t.Function == sFunction
                                              select t.Address).ToList();

                    // Sorting the addresses first decides the order of devices that tie on both
                    // DisplayName and Type, since the OrderBy/ThenBy below is stable.
                    collection.Sort();
                    //Neue Liste mit Geräten erstellen
                    List<Device> lstDevices = new List<Device>();

                    //Sortierte Addressen durchgehen und Geräte hinzufügen
                    foreach (string sAddr in collection)
                    {
                        // Per-address guard: Single throws when no device or more than one device
                        // has the address, and that address is then skipped while the rest are
                        // still shown.
                        try
                        {
                            var device = hMDB.HMDevices.Single(t => t.Address == sAddr);
                            lstDevices.Add(device);
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                        }                        
                    }

                    // Starts empty for each function group.
                    string sType = "";

                    //Geräte anzeigen
                    foreach (var t in lstDevices.OrderBy(t => t.DisplayName).ThenBy(t => t.Type))
                    {
                        // Order is by DisplayName, then Type; for example devices "Lamp"/SWITCH
                        // and "Lamp"/DIMMER come out as DIMMER first, since "DIMMER" sorts before
                        // "SWITCH".
                        sType = AddDevice(sp1, sType, t);
                    }

                    panelItem.Children.Add(sp1);
                }

            }
            catch (Exception e)
            {
                // Swallowed; groups finished before the failure remain.
                e.Message.ToString();
            }
        }
        /// <summary>
        /// Variablen anzeigen
        /// </summary>
        private void ShowVariables()
        {
            // No try block here, so an exception from the query or a control leaves this method
            // and goes back to the pivot event handler.
            var variableCollection = new ObservableCollection<SystemVariable>(from oItem in hMDB.HMVariables.Cast<SystemVariable>() select oItem);

            //StackPanel der Variablen leeren
            spVars.Children.Clear();

            // Only variables with Visible set are shown, each followed by a separator, so the list
            // also ends with one.
            foreach (var t in variableCollection.Where(t=>t.Visible == true))
            {
                VariableControl vc = new VariableControl();
                vc.DataContext = t;
                spVars.Children.Add(vc);
                spVars.Children.Add(new HMSeparator());
            }
        }
        /// <summary>
        /// Geraete anzeigen
        /// </summary>
        private void ShowDevices()
        {
            // Unlike the other items, this one is bound through ItemsSource instead of building
            // child controls.
            try
            {
                //Devices in Collections schreiben
                var devCollection2 = new ObservableCollection<Device>(from oItem in hMDB.HMDevices.Cast<Device>() select oItem);


                //Devices filtern
                var devCollection = devCollection2.Where(t => !String.IsNullOrEmpty(t.DisplayName)).ToList();

                //Auszugebende TypGruppen ermitteln
                var deviceTypes = from dev in devCollection
                    group dev by dev.Type
                    into c
                    orderby c.Key
                    select new Group<Device>(c.Key, c);

                //Collection konfigurieren 
                var deviceTypesItems = deviceTypes.ToObservableCollection();

                //Für Longlistselektor setzen
                lls_Devices.ItemsSource = deviceTypesItems;

            }
            catch (Exception e)
            {
                // Swallowed; the selector keeps its previous ItemsSource.
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Geräte des Raumes hinzufügen
        /// </summary>
        /// <param name="spItem"></param>
        private void AddHMItemsToList(StackPanel spItem)
        {
            // Holds the device controls of this room; it is added under the room header at the
            // end.
            var spTemp = new StackPanel();
            // The DataContext is the DeviceRoom row assigned in ShowRooms, so this cast relies on
            // being called only with those panels.
            string sRoom = ((DeviceRoom)(spItem.DataContext)).RoomName;

            //Adressen der Geräte im Raum ermitteln
            var rq = (from t in hMDB.HMRoom
                      where t.RoomName == sRoom
                      select t.Address).ToList();

            // Address order decides between devices that tie on DisplayName and Type in the stable
            // sort below.
            rq.Sort();

            var lstDevices = new List<Device>();

            foreach (string sAddr in rq)
            {
                // Addresses with no device, or with more than one, make Single throw and are
                // skipped here, so one bad row does not empty the room.
                try
                {
                    var device = hMDB.HMDevices.Single(t => t.Address == sAddr);
                    lstDevices.Add(device);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }
            }

            // Restarts for each room.
            var sType = "";

            //Geräte anzeigen
            foreach (var t in lstDevices.OrderBy(t => t.DisplayName).ThenBy(t => t.Type))
            {
                sType = AddDevice(spTemp, sType, t);
            }

            // Runs even when the room has no displayable devices, which adds an empty panel under
            // the header.
            spItem.Children.Add(spTemp);
        }

        /// <summary>
        /// Device anzeigen
        /// </summary>
        /// <param name="sp1"></param>
        /// <param name="sType"></param>
        /// <param name="oDevice"></param>
        /// <returns></returns>
        private string AddDevice(StackPanel sp1, string sType, Device oDevice)
        {

            // Expects CCUSet to hold the settings row, since every branch reads CCUSet.CCU. The
            // branches are separate ifs, but each compares Type against a different literal, so at
            // most one adds a control.
            if (oDevice.Type == "SWITCH")
            {
                #region SWITCH
                SWITCH sw = new SWITCH();
                sw.Address = oDevice.Address;
                sw.DisplayName = oDevice.DisplayName;
                sw.HMDevice = oDevice;

                sw.CCUIP = CCUSet.CCU;

                // The port depends only on Bus: "RF" in any letter case, such as "rf", gives 2001;
                // any other value, including null, gives 2000. The same rule repeats in every
                // branch.
                if (string.Compare(oDevice.Bus, "RF", System.StringComparison.InvariantCultureIgnoreCase) == 0) sw.CCUPort = 2001;
                else sw.CCUPort = 2000;

                sp1.Children.Add(sw);
                #endregion
            }

            // The DIMMER control gets no HMDevice, unlike SWITCH above.
            if (oDevice.Type == "DIMMER")
            {
                #region Dimmer

                DIMMER di = new DIMMER();
                di.Address = oDevice.Address;
                di.DisplayName = oDevice.DisplayName;

                di.CCUIP = CCUSet.CCU;

                if (string.Compare(oDevice.Bus, "RF", System.StringComparison.InvariantCultureIgnoreCase) == 0) di.CCUPort = 2001;
                else di.CCUPort = 2000;

                sp1.Children.Add(di);

                #endregion
            }

            // SMOKE_DETECTOR and SMOKE_DETECTOR_TEAM both produce the same SmokeDetector control
            // with identical settings.
            if (oDevice.Type == "SMOKE_DETECTOR")
            {
                #region Rauchmelder
                SmokeDetector sd = new SmokeDetector();
                sd.Address = oDevice.Address;
                sd.DisplayName = oDevice.DisplayName;

                sd.CCUIP = CCUSet.CCU;

                if (string.Compare(oDevice.Bus, "RF", System.StringComparison.InvariantCultureIgnoreCase) == 0) sd.CCUPort = 2001;
                else sd.CCUPort = 2000;

                sp1.Children.Add(sd);
                #endregion
            }
            if (oDevice.Type == "SMOKE_DETECTOR_TEAM")
            {
                #region Rauchmelder
                SmokeDetector sd = new SmokeDetector();
                sd.Address = oDevice.Address;
                sd.DisplayName = oDevice.DisplayName;

                sd.CCUIP = CCUSet.CCU;

                if (string.Compare(oDevice.Bus, "RF", System.StringComparison.InvariantCultureIgnoreCase) == 0) sd.CCUPort = 2001;
                else sd.CCUPort = 2000;

                sp1.Children.Add(sd);
                #endregion
            }

            // Built with an object initializer; the port is set afterwards from Bus as in the
            // other branches.
            if (oDevice.Type == "WEATHER")
            {
                #region Wetter

                var we = new HMWeather
                {
                    Address = oDevice.Address,
                    DisplayName = oDevice.DisplayName,
                    HMDevice = oDevice,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) we.CCUPort = 2001;
                else we.CCUPort = 2000;

                sp1.Children.Add(we);

                #endregion
            }

            // Blind control; it receives the Device object like SWITCH and WEATHER.
            if (oDevice.Type == "BLIND")
            {
                #region Blind

                var blind = new BLIND
                {
                    Address = oDevice.Address,
                    DisplayName = oDevice.DisplayName,
                    HMDevice = oDevice,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) blind.CCUPort = 2001;
                else blind.CCUPort = 2000;

               

                sp1.Children.Add(blind);

                #endregion
            }

            // Push-button device; its label may carry a button caption after a colon.
            if (oDevice.Type == "KEY" )
            {
                #region BidCosRFKey

                var key = new HMKey
                {
                    Address = oDevice.Address,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) key.CCUPort = 2001;
                else key.CCUPort = 2000;

                // A name such as "Hall:Light" shows "Hall" as DisplayName and "Light" on the
                // button. With "a:b:c" only "a" and "b" are used, and a name without a colon goes
                // through unchanged with the button content left as it is.
                if (oDevice.DisplayName.Contains(':'))
                {
                    key.DisplayName = oDevice.DisplayName.Split(':')[0];
                    key._button.Content = oDevice.DisplayName.Split(':')[1];
                }
                else
                {
                    key.DisplayName = oDevice.DisplayName;
                }

                key.HMDevice = oDevice;

                sp1.Children.Add(key);

                #endregion
            }

            // The variable is named key here, but it holds an HMMDIR motion detector control.
            if (oDevice.Type == "MOTION_DETECTOR")
            {
                #region Bewegungsmelder
                var key = new HMMDIR
                {
                    Address = oDevice.Address,
                    DisplayName = oDevice.DisplayName,
                    HMDevice = oDevice,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) key.CCUPort = 2001;
                else key.CCUPort = 2000;

                sp1.Children.Add(key);

                #endregion
            }

            // Only INPUT_OUTPUT devices whose Direction is 2 are shown, as a SWITCH control; other
            // directions add nothing.
            if (oDevice.Type == "INPUT_OUTPUT")
            {
                #region interne Variablen
                if (oDevice.Direction == 2)
                {
                    SWITCH sw = new SWITCH();
                    sw.Address = oDevice.Address;
                    sw.DisplayName = oDevice.DisplayName;

                    sw.CCUIP = CCUSet.CCU;

                    if (string.Compare(oDevice.Bus, "RF", System.StringComparison.InvariantCultureIgnoreCase) == 0) sw.CCUPort = 2001;
                    else sw.CCUPort = 2000;
                    sp1.Children.Add(sw);
                }

                #endregion
            }

            // Window contact control; it gets address, name and CCU address but no HMDevice.
            if (oDevice.Type == "SHUTTER_CONTACT") //Fensterkontakt
            {
                #region BidCosRFKey

                var fks = new SHUTTERCONTACT
                {
                    Address = oDevice.Address,
                    DisplayName = oDevice.DisplayName,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) fks.CCUPort = 2001;
                else fks.CCUPort = 2000;                

                sp1.Children.Add(fks);

                #endregion
            }

            // Rotary handle control, set up like the window contact.
            if (oDevice.Type == "ROTARY_HANDLE_SENSOR") 
            {
                #region BidCosRFKey

                var rhs = new ROTARYHANDLE
                {
                    Address = oDevice.Address,
                    DisplayName = oDevice.DisplayName,
                    CCUIP = CCUSet.CCU
                };

                if (string.Compare(oDevice.Bus, "RF", StringComparison.InvariantCultureIgnoreCase) == 0) rhs.CCUPort = 2001;
                else rhs.CCUPort = 2000;

                sp1.Children.Add(rhs);

                #endregion
            }

            // A separator follows every device control, but none is added when the panel is empty
            // or already ends with one. So an unknown Type, which adds no control, does not create
            // a double separator.
            if (sp1.Children.Count > 0)
            {
                if (sp1.Children.Last().GetType() != typeof(HMSeparator))
                {
                    sp1.Children.Add(new HMSeparator());
                }                
            }

            // The returned value is the Type of the device just handled, which callers pass into
            // the next call.
            sType = oDevice.Type;
            return sType;
        }

        #region "Eventhandling"

        /// <summary>
        /// Raised by NotifyPropertyChanged for property names given by the caller.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise it reports the page as the sender.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// A named list used as one group of the device LongListSelector: Key is the Type name and
        /// the items are the devices of that type.
        /// </summary>
        public class Group<T> : ObservableCollection<T>
        {
            // Properties
            public String Key { get; set; }

            // Functions            
            public Group(String name, IEnumerable<T> items)
            {
                // The items are added one by one, so the group holds its own list, independent of
                // the grouping it came from.
                this.Key = name;
                foreach (T item in items)
                    this.Add(item);
            }

            // Overrides
            public override bool Equals(object obj)
            {
                // Equality depends only on Key, so two groups with the same type name are equal
                // whatever items they hold.
                Group<T> that = obj as Group<T>;

                // Key.Equals is called on this group's Key, so a group with a null Key throws here
                // instead of returning false.
                return (that != null) && (this.Key.Equals(that.Key));
            }
        }

        /// <summary>
        /// Application bar handler for the settings entry.
        /// </summary>
        private void abmiSettings_Click(object sender, EventArgs e)
        {
            // The relative URI targets Settings.xaml at the app root; coming back runs
            // OnNavigatedTo again.
            this.NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

       
    }
}
