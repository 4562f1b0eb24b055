#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class SettingsPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock textBlock1;
        
        internal Microsoft.Phone.Controls.PhoneTextBox TB_CCUAddress;
        
        internal System.Windows.Controls.TextBlock tbInfo;
        
        internal System.Windows.Controls.Button bt_loadDevices;
        
        internal System.Windows.Controls.Button bt_resetDB;
        
        internal System.Windows.Controls.ProgressBar pgLoading;
        
        internal System.Windows.Controls.TextBlock tB_PleaseWait;
        
        internal System.Windows.Controls.TextBlock tbPlaseWaitSndLine;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTextBox1;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/Settings.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.TB_CCUAddress = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("TB_CCUAddress")));
            this.tbInfo = ((System.Windows.Controls.TextBlock)(this.FindName("tbInfo")));
            this.bt_loadDevices = ((System.Windows.Controls.Button)(this.FindName("bt_loadDevices")));
            this.bt_resetDB = ((System.Windows.Controls.Button)(this.FindName("bt_resetDB")));
            this.pgLoading = ((System.Windows.Controls.ProgressBar)(this.FindName("pgLoading")));
            this.tB_PleaseWait = ((System.Windows.Controls.TextBlock)(this.FindName("tB_PleaseWait")));
            this.tbPlaseWaitSndLine = ((System.Windows.Controls.TextBlock)(this.FindName("tbPlaseWaitSndLine")));
            this.phoneTextBox1 = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTextBox1")));
        }
    }
}

#pragma warning restore 1591
