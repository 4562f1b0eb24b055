/*
 * Keeps a local database and two observable lists of devices and system variables in step with a
 * remote controller reached over XML-RPC and an HTTP script endpoint. Init opens the shared
 * HMDataContext and fills HMDevices and HMVariables from it. Load wipes the stored tables, ensures
 * a settings row and starts two listDevices calls, one per bus port. Each asynchronous stage
 * reports to AProccessHasFinished, which starts the next one: both device lists, then the device
 * script (rooms, functions, names), then the variables script, and finally LoadingFinished.
 * Failures raise LoadingError instead, and the nested client can also write a device's STATE
 * value.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Schema;
using System.Windows.Threading;

using CookComputing.XmlRpc;

namespace HomeWP
{
    /// <summary>
    /// Callers must run Init before any other member, because every database method uses the
    /// DataContext field that Init creates.
    /// </summary>
    public class HomeMaticData : INotifyPropertyChanged, IDisposable
    {
        #region XML/RPC
        /// <summary>
        /// The attribute gives the client a default endpoint; LoadFromURL replaces it through Url
        /// before any call is made.
        /// </summary>
        [XmlRpcUrl("http://192.168.2.15:2001")]
        class HomematicRpc : XmlRpcClientProtocol
        {
            public const string UrlCCU = "http://192.168.2.15:2001";

            #region ListDevices Abfragen

            /// <summary>
            /// XmlRpcBegin maps this Begin-style method to the remote "listDevices" call, and
            /// passing the current MethodBase lets the library read that attribute.
            /// </summary>
            [XmlRpcBegin("listDevices")]
            public IAsyncResult ListDevices(AsyncCallback acb)
            {
                // The handler is added before the call starts, so Finished is raised once the
                // response arrives.
                this.ResponseEvent += new XmlRpcResponseEventHandler(Homematic_ResponseEvent);
                return BeginInvoke(MethodBase.GetCurrentMethod(), new object[] {}, acb, null);
            }

            /// <summary>
            /// Reads the whole stream into one string; disposing the StreamReader also closes the
            /// stream, so callers can't use it afterwards.
            /// </summary>
            public string GetStringFromStream(Stream stream)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }

            void Homematic_ResponseEvent(object sender, XmlRpcResponseEventArgs args)
            {
                if (Finished != null)
                    Finished(sender, new EventArgs());
            }

            public event EventHandler Finished;
            #endregion
            #region ListDevices
            /// <summary>
            /// The cast needs the response to be an array of structs; anything else throws
            /// InvalidCastException, which LoadFromURL's outer catch turns into a LoadingError.
            /// </summary>
            [XmlRpcEndAttribute]
            public XmlRpcStruct[] EndListDevicesGet(IAsyncResult iasr)
            {
                XmlRpcStruct[] result = (XmlRpcStruct[])EndInvoke(iasr);
                return result;
            }
            #endregion


            #region Get-/Set-Value
            /// <summary>
            /// EndInvoke returns the raw decoded value and rethrows remote faults or transport
            /// errors here. SetValue also uses this to finish its setValue call.
            /// </summary>
            [XmlRpcEndAttribute]
            public Object EndGetValue(IAsyncResult iasr)
            {
                return EndInvoke(iasr);
            }

            /// <summary>
            /// Sends the device address and value key as the two parameters of the remote
            /// "getValue" call.
            /// </summary>
            [XmlRpcBegin("getValue")]
            internal IAsyncResult getValue(System.String address, System.String valueKey, AsyncCallback acb)
            {
                return BeginInvoke(MethodBase.GetCurrentMethod(), new Object[] { address, valueKey }, acb, null);
            }

            /// <summary>
            /// The value is boxed as a ValueType so the one method can send integers, booleans or
            /// doubles as the third "setValue" parameter.
            /// </summary>
            [XmlRpcBegin("setValue")]
            internal IAsyncResult setValue(System.String address, System.String valueKey, System.ValueType value, AsyncCallback acb)
            {
                return BeginInvoke(MethodBase.GetCurrentMethod(),
                new Object[] { address, valueKey, value }, acb, null);
            }

            /// <summary>
            /// Wertänderung für ein Homematic Geräte durchführen
            /// </summary>
            /// <param name="Address">Adresse des Gerätes</param>
            /// <param name="Value">Wert, 0 = Schalter aus, 1 = Schalter an</param>
            public void SetValue(string Address, System.ValueType Value)
            {
                // Always writes the "STATE" key. The completion runs on the UI thread; the result
                // is discarded, and a failed call is reported.
                this.setValue(Address, "STATE", Value, new AsyncCallback(delegate(IAsyncResult asr)
                {
                    ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(delegate()
                    {

                        try
                        {
                            Object result = EndGetValue(asr);
                        }
                        catch
                        {
                            MessageBox.Show("Keine HomeMatic Verbindung vorhanden!", "Verbindungsfehler", MessageBoxButton.OK);
                        }
                    });
                }));
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Script posted by LoadDevices. For each device it writes one line "address:name". Then,
        /// for each channel, it writes ":channelAddress;name;rooms;functions", where rooms and
        /// functions are names that each end in "!". oWeb_UploadStringCompleted relies on exactly
        /// this layout.
        /// </summary>
        const string HMQuery = "string s_device;" +
                              "string s_channel;" +
                              "object o_device;" +
                              "object o_channel;" +
                              "string s_temp;" +
                              "var rooms = \"\";" +
                              "var functions = \"\";" +
                              "string id;" +
                              "foreach(s_device, dom.GetObject(ID_DEVICES).EnumUsedIDs())" +
                              "{" +
                              "var o_device = dom.GetObject(s_device); " +
                              "WriteLine(o_device.Address()+\":\"+o_device.Name());" +
                              "foreach(s_channel, o_device.Channels().EnumUsedIDs())" +
                              "{" +
                              "o_channel = dom.GetObject(s_channel);" +
                              "s_temp = \":\" # o_channel.Address();" +
                              "rooms = \"\";" +
                              "foreach(id, o_channel.ChnRoom())" +
                              "{" +
                              "var room = dom.GetObject(id);" +
                              "rooms = rooms # room.Name() # \"!\";" +
                              "}" +
                              "functions = \"\";" +
                              "foreach(id, o_channel.ChnFunction())" +
                              "{" +
                              "var function = dom.GetObject(id);" +
                              "functions = functions # function.Name() # \"!\";" +
                              "}" +
                              "WriteLine(s_temp # \";\" # o_channel.Name() # \";\" # rooms  # \";\" # functions);" +
                              "}" +
                              "}";

        /// <summary>
        /// Script posted by LoadVariables. It writes one line per system variable with twelve
        /// '|'-separated fields, in the same order as the indexes 0–11 read in
        /// oGetVar_UploadStringCompleted.
        /// </summary>
        const string HMQueryVariables = "string svId;" +
                                       "foreach(svId, dom.GetObject(ID_SYSTEM_VARIABLES).EnumIDs()){" +
                                       "var oSV     = dom.GetObject(svId);" +
                                       "Write(oSV.ID());" +
                                       "Write(\"|\" #oSV.Timestamp().ToInteger());" +
                                       "Write(\"|\" #oSV.Name());" +
                                       "Write(\"|\" #oSV.Value());" +
                                       "Write(\"|\" #oSV.Type());" +
                                       "Write(\"|\" #oSV.ValueSubType());" +
                                       "Write(\"|\" #oSV.ValueUnit());" +
                                       "Write(\"|\" #oSV.ValueMin());" +
                                       "Write(\"|\" #oSV.ValueMax());" +
                                       "Write(\"|\" #oSV.Visible());" +
                                       "Write(\"|\" #oSV.DPArchive());" +
                                       "WriteLine(\"|\" #oSV.ValueList());" +
                                       "}";

        #region INotifyPropertyChanged:
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by the HMDevices and HMVariables setters only when a new collection instance is
        /// assigned. Changes inside a collection are reported by the collection itself.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Loading Finished
        private int RunProcessCnt = 0; 
        public delegate void LoadingFinishedDelegate();
        /// <summary>
        /// Raised from AProccessHasFinished once all four LoadProcesses stages are recorded.
        /// </summary>
        public event LoadingFinishedDelegate LoadingFinished;
        private void OnLoadingFinished()
        {
            if (LoadingFinished != null)
                LoadingFinished();
        }

        public delegate void LoadingErrorDelegate(object sender, EventArgs e);
        /// <summary>
        /// Handlers receive a LoadingErrorEventArgs typed as EventArgs, so they must cast e to read
        /// Message.
        /// </summary>
        public event LoadingErrorDelegate LoadingError;
        private void OnLoadingError(string aMessage)
        {
            if (LoadingError != null)
                LoadingError(this, new LoadingErrorEventArgs() { Message = aMessage });
        }
        
        public class LoadingErrorEventArgs : EventArgs
        {
            string _message;
            public string Message
            {
                get { return _message;}
                set { _message = value; }
            }
        }

        /// <summary>
        /// The stages of one Load run, in the order AProccessHasFinished starts them: the two
        /// listDevices stages (either may finish first), then LoadDevices, then LoadVariables.
        /// </summary>
        enum LoadProcesses { LoadWired, LoadRF, LoadDevices, LoadVariables };
        /// <summary>
        /// Records which stages finished in the current run. As a set, it counts a repeated stage
        /// only once, so a count of 4 means every stage is done.
        /// </summary>
        HashSet<LoadProcesses> LoadProcessesFinished = new HashSet<LoadProcesses>();
        
        private ObservableCollection<Device> _hMDevices;
        public ObservableCollection<Device> HMDevices
        {
            get { return _hMDevices; }
            // The comparison is by reference, so assigning a freshly built collection always
            // notifies, even when its contents are equal.
            set { if (_hMDevices != value) { _hMDevices = value; NotifyPropertyChanged("HMDevices"); } }
        }


        private ObservableCollection<SystemVariable> _hMVariables;
        public ObservableCollection<SystemVariable> HMVariables
        {
            get { return _hMVariables; }
            set { if (_hMVariables != value) { _hMVariables = value; NotifyPropertyChanged("HMVariables"); } }
        }
        #endregion

        /// <summary>
        /// Holds the most recently created client; each LoadFromURL call replaces it.
        /// </summary>
        HomematicRpc proxy;

        /// <summary>
        /// One long-lived context shared by all methods; it stays open until Dispose.
        /// </summary>
        public HMDataContext DataContext;

        /// <summary>
        /// Host used when Load creates the settings row, so it must be set before Load is called.
        /// </summary>
        public string CCUAddress;

        /// <summary>
        /// A short-lived context creates the database file if needed. Only then is the lasting
        /// context opened and both tables copied into new observable collections.
        /// </summary>
        public void Init()
        {
            using (var db = new HMDataContext(HMDataContext.DBConnectionString))
            {
                if (!db.DatabaseExists())
                {
                    db.CreateDatabase();
                }
            }
            DataContext = new HMDataContext(HMDataContext.DBConnectionString);
            HMDevices = new ObservableCollection<Device>(from oItem in ((IEnumerable<Device>)DataContext.HMDevices) select oItem);
            HMVariables = new ObservableCollection<SystemVariable>(from oItem in (IEnumerable<SystemVariable>)DataContext.HMVariables select oItem);
        }

        public bool CheckHasHMData()
        {
            // True when at least one room or device row is stored.
            return DataContext.HMRoom.Count() > 0 || DataContext.HMDevices.Count() > 0;
        }
        #region Favorit
        /// <summary>
        /// Inserts only when no favourite with this address exists, so repeated calls leave a
        /// single row.
        /// </summary>
        public void AddFavorit(string Address)
        {
            if (
                (
                    from t in DataContext.HMFavorite
                    where t.Address == Address
                    select t
                ).Count() == 0
            )
            {
                Favorite oFavor = new Favorite();
                oFavor.Address = Address;
                DataContext.HMFavorite.InsertOnSubmit(oFavor);
                DataContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Removes only the first matching row. If no row matches, nothing is submitted.
        /// </summary>
        public void DeleteFavorit(string Address)
        {
            if (
                (
                    from t in DataContext.HMFavorite
                    where t.Address == Address
                    select t
                ).Count() > 0
            )
            {
                DataContext.HMFavorite.DeleteOnSubmit(
                    (from t in DataContext.HMFavorite
                     where t.Address == Address
                     select t).First()
                 );
                DataContext.SubmitChanges();
            }
        }
        public bool IsFavorit(string Address)
        {
            return (
                    from t in DataContext.HMFavorite
                    where t.Address == Address
                    select t
                ).Count() > 0;
        }
        #endregion
        #region LoadFromURL
        /// <summary>
        /// Requests one bus's device descriptions from aUrl. On success it stores each new address
        /// as a Device tagged with Bus "Wired" or "RF" by Process, then reports the stage. On
        /// failure it raises LoadingError and the stage is never marked, so the chain stops.
        /// </summary>
        void LoadFromURL(LoadProcesses Process, CCUSettings CCUConf, string aUrl)
        {
            proxy = new HomematicRpc();
            // Define a URL at runtime.
            proxy.Url = aUrl;

            // Invoke the remote method.
            proxy.ListDevices(delegate(IAsyncResult asr)
            {
                ((App)Application.Current).RootFrame.Dispatcher.BeginInvoke(delegate()
                {
                    // Any exception from the response, including a missing TYPE or ADDRESS entry
                    // whose null value has ToString called on it, aborts the whole list.
                    try
                    {
                        // Process the response here.
                        XmlRpcStruct[] result = proxy.EndListDevicesGet(asr);
                        foreach (XmlRpcStruct oDeviceDescription in result)
                        {
                            Device oResult = new Device();

                            if (Process == LoadProcesses.LoadWired)
                            {
                                oResult.Bus = "Wired";
                            }
                            else
                            {
                                oResult.Bus = "RF";
                            }

                            string type = oDeviceDescription["TYPE"].ToString();

                            oResult.Address = oDeviceDescription["ADDRESS"].ToString();

                            try
                            {
                                // If CHILDREN is not a string array, the as-cast yields null and
                                // the foreach throws. The empty catch then skips only the
                                // children.
                                if (oDeviceDescription.ContainsKey("CHILDREN"))
                                {
                                    string[] ListOfChildAdr = oDeviceDescription["CHILDREN"] as string[];
                                    foreach (string childadr in ListOfChildAdr)
                                    {
                                        Children child = new Children();
                                        child.ParentAddress = oResult.Address;
                                        child.ChildAddress = childadr;
                                        oResult.Childrens.Add(child);
                                    }
                                }
                            }
                            catch { }

                            // The as-cast leaves Direction null when the value is not a boxed int.
                            if (oDeviceDescription.ContainsKey("DIRECTION")) oResult.Direction = (oDeviceDescription["DIRECTION"] as Nullable<int>);
                            if (oDeviceDescription.ContainsKey("FIRMWARE")) oResult.Firmware = oDeviceDescription["FIRMWARE"].ToString();

                            if (oDeviceDescription.ContainsKey("PARENT")) oResult.Parent = oDeviceDescription["PARENT"].ToString();
                            if (oDeviceDescription.ContainsKey("PARENT_TYPE")) oResult.ParentType = oDeviceDescription["PARENT_TYPE"].ToString();
                            if (oDeviceDescription.ContainsKey("TYPE")) oResult.Type = oDeviceDescription["TYPE"].ToString();

                            try
                            {
                                oResult.Modified = System.DateTime.Now;
                                // Load has just cleared HMDevices, so a duplicate here comes only
                                // from this refresh. For example, an address returned by both
                                // buses keeps the Bus of whichever list was processed first; for
                                // the second one only Modified is updated.
                                if (HMDevices.Count(t => t.Address == oResult.Address) == 0)
                                {
                                    HMDevices.Add(oResult);
                                    DataContext.HMDevices.InsertOnSubmit(oResult);
                                    DataContext.SubmitChanges();
                                }
                                else
                                {
                                    HMDevices.Single(t => t.Address == oResult.Address).Modified = System.DateTime.Now;
                                    DataContext.SubmitChanges();
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        // Reached only after every description was processed; a failure in one
                        // device's save is swallowed above and does not stop the stage.
                        AProccessHasFinished(Process);
                    }
                    catch
                    {
                        string sMessage = "Die Homematic-Zentrale (CCU) ist nicht erreichbar... !\r(Hinweis: Port 2000,2001 und 8181 werden benötigt).";
                        OnLoadingError(sMessage);
                    }
                });
            });
        }
        #endregion
        #region Datenbank updaten
        public void Load()
        {
            // Clearing the set lets a second Load run restart the stage chain from the beginning.
            if(LoadProcessesFinished.Count > 0) LoadProcessesFinished.Clear();
            
            // The first SubmitChanges flushes pending edits. Then every row of each table,
            // including all settings, is queued for deletion, and the second SubmitChanges commits
            // them together.
            if (DataContext.DatabaseExists())
            {
                //pending changes
                DataContext.SubmitChanges();

                foreach (DeviceFunction oFunction in DataContext.HMFunction.ToList()) DataContext.HMFunction.DeleteOnSubmit(oFunction);
                foreach (Children oChild in DataContext.HMChildren.ToList()) DataContext.HMChildren.DeleteOnSubmit(oChild);
                foreach (DeviceRoom oRoom in DataContext.HMRoom.ToList()) DataContext.HMRoom.DeleteOnSubmit(oRoom);
                foreach (ParamSet oParamSet in DataContext.HMParamSet.ToList()) DataContext.HMParamSet.DeleteOnSubmit(oParamSet);
                foreach (SystemVariable oVariable in DataContext.HMVariables.ToList()) DataContext.HMVariables.DeleteOnSubmit(oVariable);
                foreach (Device oDevice in DataContext.HMDevices.ToList()) DataContext.HMDevices.DeleteOnSubmit(oDevice);

                //Alte Einstellungen löschen
                DataContext.HMCCUSettings.DeleteAllOnSubmit(DataContext.HMCCUSettings.ToList());

                //pending changes
                DataContext.SubmitChanges();

                // The lists that decide whether a device or variable is new start empty as well.
                HMDevices.Clear();
                HMVariables.Clear();
            }

            // Creates the schema when the database file is missing, so the settings query below
            // has a table to read.
            if (!DataContext.DatabaseExists())
            {
                DataContext.CreateDatabase();
                DataContext.SubmitChanges();
            }

            // Because the block above deleted all settings, this row is normally rebuilt on every
            // Load from the current CCUAddress, with Port 2000.
            if (DataContext.HMCCUSettings.Count(t => t.ConfigID == "TEST") == 0)
            {
                CCUSettings oSettingsToSave = new CCUSettings();
                oSettingsToSave.ConfigID = "TEST";
                oSettingsToSave.CCU = this.CCUAddress;
                oSettingsToSave.Port = 2000;
                oSettingsToSave.Modified = System.DateTime.Now;
                DataContext.HMCCUSettings.InsertOnSubmit(oSettingsToSave);
                DataContext.SubmitChanges();
            }

            // Single expects exactly one "TEST" row, which the previous step guarantees.
            CCUSettings oSettings = DataContext.HMCCUSettings.Single(t => t.ConfigID == "TEST");

            // RF is read from Port + 1 (2001 with the default) and Wired from Port (2000). Both
            // requests run at once, and their completions may arrive in either order.
            LoadFromURL(LoadProcesses.LoadRF, oSettings, "http://" + oSettings.CCU + ":" + (oSettings.Port + 1).ToString());
            LoadFromURL(LoadProcesses.LoadWired, oSettings, "http://" + oSettings.CCU + ":" + oSettings.Port.ToString());
        }
        
        /// <summary>
        /// Handles the HMQuery output. It applies channel rooms and functions and sets each stored
        /// device's DisplayName, then marks the LoadDevices stage whether or not the request
        /// failed.
        /// </summary>
        void oWeb_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            try
            {
                // Splitting on both CR and LF with RemoveEmptyEntries turns CRLF endings into
                // single lines without blanks.
                var results = e.Result.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in results)
                {
                    try
                    {
                        bool isChannel = false;
                        string AddressChannel = "";
                        string afterDouble = "";

                        string sAddress = "";

                        List<string> RecRooms = new List<string>();
                        List<string> RecFunctions = new List<string>();

                        // Lines starting with ':' are channel lines. All other lines are device
                        // lines "address:name", so "ABC:Lamp" gives sAddress "ABC" and
                        // AddressChannel "Lamp".
                        if (item.StartsWith(":")) isChannel = true;

                        if (!isChannel)
                        {
                            // A device line without ':' throws IndexOutOfRange here, and the
                            // per-line catch skips it.
                            AddressChannel = item.Split(':')[1];
                            sAddress = item.Split(':')[0];
                        }
                        else
                        {
                            // For ":ABC:1;Lamp;Kitchen!;Light!" this takes the name field "Lamp";
                            // with more colons, only the text before the first one is kept.
                            AddressChannel = item.Split(';')[1].Split(':')[0];
                            try
                            {
                                // When the name holds two or more colons, its second segment is
                                // kept as a suffix unless it is a number. "Lamp:x:1" gives "x",
                                // while "Lamp:2:1" gives null.
                                string[] testdouble = item.Split(';')[1].Split(':');
                                if (testdouble.Length > 2)
                                {
                                    afterDouble = testdouble[1];
                                    int iParsed = 0;
                                    if (Int32.TryParse(afterDouble, out iParsed))
                                        afterDouble = null;
                                }
                            }
                            catch { }

                            // Rebuilds the channel address from the first two colon parts. In the
                            // example above this gives "ABC:1".
                            sAddress = item.Split(':')[1] + ":" + item.Split(':')[2].Split(';')[0];

                            // Room names each end in '!', so the split leaves a trailing empty
                            // entry, which the IsNullOrEmpty test skips. RecRooms removes
                            // duplicates within this line only.
                            string Raumstring = item.Split(';')[2];
                            foreach (string sRoom in Raumstring.Split('!'))
                            {

                                if (!RecRooms.Contains(sRoom) & !string.IsNullOrEmpty(sRoom))
                                {
                                    RecRooms.Add(sRoom);
                                    DeviceRoom oRoomToSave = new DeviceRoom();
                                    oRoomToSave.Address = sAddress;
                                    oRoomToSave.RoomName = sRoom;
                                    oRoomToSave.Modified = System.DateTime.Now;
                                    try
                                    {
                                        DataContext.HMRoom.InsertOnSubmit(oRoomToSave);
                                        // Each room is submitted on its own so that one failed
                                        // insert, swallowed below, does not block the others.
                                        DataContext.SubmitChanges(System.Data.Linq.ConflictMode.FailOnFirstConflict);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            // Functions are handled like rooms, from the fourth ';' field.
                            string Functionstring = item.Split(';')[3];
                            foreach (string sFunction in Functionstring.Split('!'))
                            {
                                string fixedFunction = sFunction.Replace("Verschlu�", "Verschluss");
                                if (!RecFunctions.Contains(fixedFunction) & !string.IsNullOrEmpty(fixedFunction))
                                {
                                    RecFunctions.Add(fixedFunction);
                                    DeviceFunction oFunctionToSave = new DeviceFunction();
                                    oFunctionToSave.Address = sAddress;
                                    oFunctionToSave.Function = fixedFunction;
                                    oFunctionToSave.Modified = System.DateTime.Now;
                                    try
                                    {
                                        DataContext.HMFunction.InsertOnSubmit(oFunctionToSave);
                                        DataContext.SubmitChanges(System.Data.Linq.ConflictMode.FailOnFirstConflict);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }

                        // Only addresses already stored by the listDevices stages get a display
                        // name; lines for unknown addresses change nothing.
                        if (DataContext.HMDevices.Count(t => t.Address == sAddress) > 0)
                        {
                            Device HMDevice = DataContext.HMDevices.Single(t => t.Address == sAddress);
                            AddressChannel = AddressChannel.Replace('�', 'ü');
                            // A null or empty suffix uses the plain name; otherwise the name
                            // becomes "Lamp:x" for the earlier example.
                            if (String.IsNullOrEmpty(afterDouble))
                            {
                                HMDevice.DisplayName = AddressChannel;

                            }
                            else
                            {
                                HMDevice.DisplayName = AddressChannel + ":" + afterDouble;
                            }
                            try
                            {
                                DataContext.SubmitChanges(System.Data.Linq.ConflictMode.FailOnFirstConflict);
                            }
                            catch { }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
                //Liste füllen
                HMDevices = DataContext.HMDevices.ToObservableCollection();
            }
            catch
            {
                string sMessage = "Die Homematic-Zentrale (CCU) ist nicht erreichbar... !\r(Hinweis: Port 2000,2001 und 8181 werden benötigt).";
                OnLoadingError(sMessage);
            }
            // Called outside the try, so the variables stage still starts after a failed device
            // request.
            AProccessHasFinished(LoadProcesses.LoadDevices);
        }

        /// <summary>
        /// Records a stage and starts the next one. The else belongs to the inner if, so after RF
        /// and Wired the first call starts LoadDevices, and the next call starts LoadVariables.
        /// Trace: {RF} starts nothing; {RF, Wired} starts LoadDevices; adding LoadDevices starts
        /// LoadVariables; adding LoadVariables makes the count 4 and raises LoadingFinished.
        /// </summary>
        void AProccessHasFinished(LoadProcesses proccess)
        {
            LoadProcessesFinished.Add(proccess);
            if (LoadProcessesFinished.Contains(LoadProcesses.LoadRF) && LoadProcessesFinished.Contains(LoadProcesses.LoadWired))
                if (!LoadProcessesFinished.Contains(LoadProcesses.LoadDevices))
                    LoadDevices();
                else if (!LoadProcessesFinished.Contains(LoadProcesses.LoadVariables))
                    LoadVariables();
            if (LoadProcessesFinished.Count() == 4) OnLoadingFinished();
        }

        #region Lade Devices / SYSTEM VARIABLEN
        /// <summary>
        /// Posts HMQuery as the request body to port 8181 on the stored host;
        /// oWeb_UploadStringCompleted handles the reply.
        /// </summary>
        private void LoadDevices()
        {
            WebClient oWeb = new WebClient();
            oWeb.UploadStringCompleted += new UploadStringCompletedEventHandler(oWeb_UploadStringCompleted);
            oWeb.UploadStringAsync(new Uri("http://" + DataContext.HMCCUSettings.Single(t => t.ConfigID == "TEST").CCU + ":8181/Test.exe"), "POST", HMQuery);
        }

        /// <summary>
        /// Public, so it can also be called outside a Load run. Variables then already in
        /// HMVariables are updated in place by ID instead of being inserted again.
        /// </summary>
        public void LoadVariables()
        {
            WebClient oGetVar = new WebClient();
            oGetVar.UploadStringCompleted += new UploadStringCompletedEventHandler(oGetVar_UploadStringCompleted);
            oGetVar.UploadStringAsync(new Uri("http://" + DataContext.HMCCUSettings.Single(t => t.ConfigID == "TEST").CCU + ":8181/Test.exe"), "POST", HMQueryVariables);
        }

        /// <summary>
        /// Parses the HMQueryVariables output. Each line creates or updates one SystemVariable and
        /// is saved on its own; a malformed line is skipped by the inner catch.
        /// </summary>
        void oGetVar_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            try
            {
                var results = e.Result.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in results)
                {
                    try
                    {
                        // Any line containing the response's XML marker is skipped, along with
                        // whatever values share that line.
                        if (item.IndexOf("<xml><exec>") >= 0)
                            continue;

                        string[] SingleValues = item.Split(new char[] { '|' });

                        int ID = Int32.Parse(SingleValues[0]);
                        SystemVariable hmVariable = null;
                        bool New = true;

                        // Existing entries are matched by ID in the in-memory list, not the
                        // database; after Load cleared HMVariables, every ID counts as new.
                        if (HMVariables.Count(t => t.ID == ID) != 0)
                        {
                            hmVariable = HMVariables.Single(t => t.ID == ID);
                            New = false;
                        }

                        if (New)
                        {
                            hmVariable = new SystemVariable();

                            hmVariable.ID = ID;
                        }

                        // Field 1 is seconds since 1970-01-01. For example, 3600 gives 1970-01-01
                        // 01:00.
                        hmVariable.Timestamp = new DateTime(1970, 1, 1).AddSeconds(Int32.Parse(SingleValues[1]));
                        // One extra hour is added whenever the current local time is not in
                        // daylight saving time, whatever the timestamp's own date.
                        if (!DateTime.Now.IsDaylightSavingTime()) hmVariable.Timestamp += new TimeSpan(1, 0, 0);
                        hmVariable.Name = SingleValues[2];
                        hmVariable.Value = SingleValues[3];
                        hmVariable.ValueType = Int32.Parse(SingleValues[4]);
                        hmVariable.Subtype = Int32.Parse(SingleValues[5]);

                        string sUnit = SingleValues[6];

                        hmVariable.Unit = sUnit.Replace('�', '°');

                        hmVariable.Min = SingleValues[7];
                        hmVariable.Max = SingleValues[8];
                        // Boolean.Parse accepts only "true" or "false" (any case); other text
                        // throws, and the line is skipped.
                        hmVariable.Visible = Boolean.Parse(SingleValues[9]);
                        hmVariable.Logged = Boolean.Parse(SingleValues[10]);
                        hmVariable.ValueList = SingleValues[11];

                        // Only new objects are queued for insert. Changes to existing ones are
                        // tracked by the context and saved by the same SubmitChanges.
                        if (New)
                        {
                            DataContext.HMVariables.InsertOnSubmit(hmVariable);
                        }
                        DataContext.SubmitChanges();
                    }
                    catch (System.Exception)
                    {
                    }
                }

                HMVariables = DataContext.HMVariables.ToObservableCollection();

                // This sits inside the outer try, so the variables stage is marked finished only
                // when the whole response was processed; a failed request ends in LoadingError.
                AProccessHasFinished(LoadProcesses.LoadVariables);
            }
            catch
            {
                string sMessage = "Die Homematic-Zentrale (CCU) ist nicht erreichbar... !\r(Hinweis: Port 2000,2001 und 8181 werden benötigt).";
                OnLoadingError(sMessage);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Disposes the shared context. Afterwards no other member may be used until Init runs
        /// again.
        /// </summary>
        public void Dispose()
        {
            DataContext.Dispose();
        }
    }
}
