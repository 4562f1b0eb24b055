namespace HomeWP
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using System.Data.Linq;
    using System.Windows.Threading;
    using System.IO.IsolatedStorage;

    public partial class VariableControl : UserControl
    {
        // The datacontext of HomeWP.
        private HMDataContext hMDB;
        // Configured CCU-Settings
        CCUSettings CCUSet;
        // Our timer to update Variables
        DispatcherTimer dt;
        public VariableControl()
        {
            // Get the DataContext.
            hMDB = ((App)App.Current).HMData.DataContext;
            // Initialize Timer
            dt = new DispatcherTimer();
            this.InitializeComponent();
            dt.Interval = new TimeSpan(0, 0, 10);
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();
            // Single throws if more than one row has ConfigID "TEST"; with none, CCUSet stays
            // null.
            if (hMDB.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
            {
                CCUSet = hMDB.HMCCUSettings.Single(t => t.ConfigID == "TEST");
            }
        }

        private string ccuip;

        private int ccuport;

        private SystemVariable hmVar;

        /// <summary>
        /// The IP Address for the CCU, specified by the user.
        /// </summary>
        public string CCUIP
        {
            get
            {
                return this.ccuip;
            }

            set
            {
                this.ccuip = value;
            }
        }

        /// <summary>
        /// The port of the CCU used for Network-IO.
        /// </summary>
        public int CCUPort
        {
            get
            {
                return this.ccuport;
            }

            set
            {
                this.ccuport = value;
            }
        }

        public SystemVariable HMVar
        {
            get
            {
                return this.hmVar;
            }

            set
            {
                this.hmVar = value;
            }
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Ref Local Variable to DataContext
            HMVar = this.DataContext as SystemVariable;
            // The control expects a SystemVariable as its DataContext; anything else makes HMVar
            // null and the next line throws.
            this._varName.Text = HMVar.Name;
            // Value and unit are joined with no separator, so "21.5" and "°C" give "21.5°C";
            // _varUnit receives the timestamp.
            this._varValue.Text = HMVar.Value + HMVar.Unit;
            this._varUnit.Text = HMVar.Timestamp.ToString();
            // The updates run while the control is shown.
            dt.Start();
        }

        private void LayoutRoot_Unloaded(object sender, RoutedEventArgs e)
        {
            dt.Stop();
        }

        /// <summary>
        /// Handles Tick-Event of the DispatcherTimer to update the values of variables.
        /// </summary>
        void dt_Tick(object sender, EventArgs e)
        {
            // Stopping here and restarting after the work puts the next check ten seconds after
            // this one ends. If Single throws because no row has this ID, Start is never reached
            // and updates stop.
            dt.Stop();
            // Check Datetime
            if (HMVar.Timestamp != hMDB.HMVariables.Single(t => t.ID == HMVar.ID).Timestamp)
            {
                // Restore Variable-Info out of the database.
                HMVar = hMDB.HMVariables.Single(t => t.ID == HMVar.ID);
                // Write off Informations.
                this._varName.Text = HMVar.Name;
                this._varValue.Text = HMVar.Value + HMVar.Unit;
                this._varUnit.Text = HMVar.Timestamp.ToString();
            }
            dt.Start();
        }
    }
}
