/*
 * Lists the HomeMatic system variables marked visible on a single stack panel. The constructor
 * gets the shared HomeMaticData from the App, looks up the "TEST" CCU settings, and makes the page
 * its own binding source. Each navigation reloads all variables into HMVariables and rebuilds the
 * panel: one VariableControl bound to each visible variable, followed by a separator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace HomeWP
{
    public partial class Variables : PhoneApplicationPage, INotifyPropertyChanged
    {

        private CCUSettings CCUSet;
        /// <summary>
        /// Shared data object from the App; its DataContext supplies both the settings and the
        /// variables.
        /// </summary>
        HomeMaticData hmData;

        private ObservableCollection<SystemVariable> _hMVariables;
        public ObservableCollection<SystemVariable> HMVariables
        {
            get { return _hMVariables; }
            set
            {
                if (_hMVariables != value)
                {
                    _hMVariables = value;
                    NotifyPropertyChanged("HMVariables");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        public Variables()
        {
            InitializeComponent();
            hmData = ((App)Application.Current).HMData;
            
            //set only dummy Settings here. 
            if (hmData.DataContext.HMCCUSettings.Count(t => t.ConfigID == "TEST") > 0)
                this.CCUSet = hmData.DataContext.HMCCUSettings.Single(t => t.ConfigID == "TEST");

            DataContext = this;
        }


        /// <summary>
        /// Rebuilds the panel on every arrival, so changes to the stored variables show up on the
        /// next visit.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            var varItems = hmData.DataContext.HMVariables.Cast<SystemVariable>();
            this.HMVariables = new ObservableCollection<SystemVariable>(from oItem in varItems select oItem);
            this.spVars.Children.Clear();

            // Only variables with Visible true are shown, in stored order. Every one is followed
            // by a separator, so a non-empty panel always ends with a separator.
            foreach (var hmVar in HMVariables.Where(t => t.Visible == true).ToList())
            {
                var oControl = new VariableControl();
                oControl.DataContext = hmVar;
                
                this.spVars.Children.Add(oControl);
                this.spVars.Children.Add(new HMSeparator());
            }
        }
     
    }
}
