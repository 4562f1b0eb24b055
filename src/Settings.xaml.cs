/*
 * Settings page for entering the CCU address, loading HomeMatic devices and resetting the local
 * database. Loading goes through the shared HomeMaticData object: the click handler subscribes to
 * its finish and error events and starts Load, and the IsLoading setter switches controls and the
 * wait indicator until one of those events arrives. The address is read from and written back to
 * the settings row whose ConfigID is "TEST".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Net.NetworkInformation;

namespace HomeWP
{
    public partial class SettingsPage : PhoneApplicationPage
    {

        /// <summary>
        /// Both fields are read at construction; a reset replaces them, and the app's HMData, with
        /// the new data object and its context.
        /// </summary>
        HomeMaticData hmData = ((App)Application.Current).HMData;
        HMDataContext hMDB = ((App)Application.Current).HMData.DataContext;
        
        public SettingsPage()
        {
            InitializeComponent();

            // Starts idle, which also enables the reset button only if devices are already stored.
            IsLoading = false;
            
        }

        public bool IsLoading
        {
            set
            {
                bt_loadDevices.IsEnabled = !value;
                TB_CCUAddress.IsEnabled = !value;
                // Reset is offered only when idle and at least one device exists; for example,
                // value false with zero devices leaves it disabled.
                bt_resetDB.IsEnabled = (!value) && (hmData.DataContext.HMDevices.Count() > 0);
                
                pgLoading.Visibility = value ? Visibility.Visible : System.Windows.Visibility.Collapsed;
                tB_PleaseWait.Visibility = value ? Visibility.Visible : System.Windows.Visibility.Collapsed;
                tbPlaseWaitSndLine.Visibility = value ? Visibility.Visible : System.Windows.Visibility.Collapsed;
                tbInfo.Visibility = (!value) ? Visibility.Visible : System.Windows.Visibility.Collapsed;
            }

        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                ShowDBInfo();


                // Checking the count first keeps Single from throwing when no row exists; more
                // than one matching row would still throw and land in the catch.
                if (hMDB.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
                {
                    var ccuSettings = hMDB.HMCCUSettings.Single<CCUSettings>(t => t.ConfigID == "TEST");

                    if (String.IsNullOrEmpty(ccuSettings.CCU))
                    {
                        TB_CCUAddress.IsEnabled = true;
                    }
                    else
                    {
                        TB_CCUAddress.Text = ccuSettings.CCU;
                    }

                }
                
                base.OnNavigatedTo(e);
            }
            catch (Exception ex)
            { ex.Message.ToString(); }
        }


        private void ShowDBInfo()
        {
            // With no devices the counts are replaced by a fixed message, even if rooms or
            // functions are stored; otherwise the text reads, for example, "3 Geräte, 2 Räume, 5
            // Funktionen".
            if (hmData.DataContext.HMDevices.Count() > 0)
                tbInfo.Text = string.Format("{0} Geräte, {1} Räume, {2} Funktionen", hmData.DataContext.HMDevices.Count(), hmData.DataContext.HMRoom.Count(), hmData.DataContext.HMFunction.Count());
            else
                tbInfo.Text = "Keine Homematic Geräte geladen!";
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            try
            {
                // Persists pending changes to the data context whenever the user leaves the page.
                hMDB.SubmitChanges();
            }
            catch (Exception ex) { ex.Message.ToString(); }
        }

        private void bt_loadDevices_Click(object sender, RoutedEventArgs e)
        {
            // Without a network the click only shows a message and leaves the controls untouched.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                MessageBox.Show("Keine Netzerkverbindung vorhanden... !" , "Verbindungsfehler", MessageBoxButton.OK);
                return;
            }

            IsLoading = true;
            try
            {
                // Removing before adding keeps one subscription per handler across repeated
                // clicks, so each event is handled once.
                hmData.LoadingFinished -= new HomeMaticData.LoadingFinishedDelegate(hmData_LoadingFinished);
                hmData.LoadingError -= new HomeMaticData.LoadingErrorDelegate(hmData_LoadingError);
                hmData.LoadingFinished += new HomeMaticData.LoadingFinishedDelegate(hmData_LoadingFinished);
                hmData.LoadingError += new HomeMaticData.LoadingErrorDelegate(hmData_LoadingError);


                // The address is taken from the text box at click time; the results arrive later
                // through the two events.
                hmData.CCUAddress = TB_CCUAddress.Text;
                hmData.Load();
            }
            catch
            {
                IsLoading = false;

                MessageBox.Show("Die Homematic-Zentrale (CCU) ist nicht erreichbar!", "Verbindungsfehler", MessageBoxButton.OK);
            }

        }

        void hmData_LoadingError(object sender, EventArgs e)
        {
            IsLoading = false;

            // The cast assumes the error event passes LoadingErrorEventArgs; any other type throws
            // InvalidCastException.
            HomeMaticData.LoadingErrorEventArgs ex = (HomeWP.HomeMaticData.LoadingErrorEventArgs)e;
            MessageBox.Show(ex.Message, "Verbindungsfehler", MessageBoxButton.OK);

        }

        void hmData_LoadingFinished()
        {
            IsLoading = false;

            ShowDBInfo();
        }

        private void bt_resetDB_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The current data object is disposed before the database is deleted through a
                // separate, short-lived context.
                hmData.Dispose();

                using (HMDataContext store = new HMDataContext(HMDataContext.DBConnectionString))
                {
                    if (store.DatabaseExists())
                    {
                        try
                        {
                            // A failed deletion only shows a message; the method still goes on to
                            // create and publish a new data object.
                            store.DeleteDatabase();
                        }
                        catch
                        {
                            System.Windows.MessageBox.Show("Die Datenbank kann momentan nicht zurückgesetzt werden. \rBitte schliessen Sie die Applikation und versuchen Sie es erneut.", "Fehler", MessageBoxButton.OK);
                        }
                    }
                }

                // Init runs on the new instance before it is published to the app, and hMDB is
                // repointed so later settings lookups use the new context.
                hmData = new HomeMaticData();
                hmData.Init();
                ((App)Application.Current).HMData = hmData;
                hMDB = hmData.DataContext;

                ShowDBInfo();

                this.DataContext = this;
            }
            catch
            {
                System.Windows.MessageBox.Show("Die Datenbank kann momentan nicht zurückgesetzt werden. \rBitte schliessen Sie die Applikation und versuchen Sie es erneut.", "Fehler", MessageBoxButton.OK);
            }
        }

        private void TB_CCUAddress_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writes the address into the "TEST" row only when it changed, submitting at once;
                // without that row nothing is stored.
                if (hMDB.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
                {
                    var ccuSettings = hMDB.HMCCUSettings.Single<CCUSettings>(t => t.ConfigID == "TEST");

                    if (ccuSettings.CCU != TB_CCUAddress.Text)
                    {
                        ccuSettings.CCU = TB_CCUAddress.Text;
                        hMDB.SubmitChanges();
                    }
                }
            }
            catch (Exception ex)
            { System.Windows.MessageBox.Show(ex.Message, "Exception", MessageBoxButton.OK); }
        }

        
    }
}
