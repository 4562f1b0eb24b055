#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class MainPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.Pivot p_Main;
        
        internal Microsoft.Phone.Controls.PivotItem pi_Favorites;
        
        internal System.Windows.Controls.StackPanel sp_Favorites;
        
        internal Microsoft.Phone.Controls.PivotItem pi_Rooms;
        
        internal System.Windows.Controls.StackPanel sp_Rooms;
        
        internal Microsoft.Phone.Controls.PivotItem pi_Functions;
        
        internal System.Windows.Controls.StackPanel sp_Functions;
        
        internal Microsoft.Phone.Controls.PivotItem pi_Variables;
        
        internal System.Windows.Controls.StackPanel spVars;
        
        internal Microsoft.Phone.Controls.PivotItem pi_Devices;
        
        internal Microsoft.Phone.Controls.LongListSelector lls_Devices;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.p_Main = ((Microsoft.Phone.Controls.Pivot)(this.FindName("p_Main")));
            this.pi_Favorites = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("pi_Favorites")));
            this.sp_Favorites = ((System.Windows.Controls.StackPanel)(this.FindName("sp_Favorites")));
            this.pi_Rooms = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("pi_Rooms")));
            this.sp_Rooms = ((System.Windows.Controls.StackPanel)(this.FindName("sp_Rooms")));
            this.pi_Functions = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("pi_Functions")));
            this.sp_Functions = ((System.Windows.Controls.StackPanel)(this.FindName("sp_Functions")));
            this.pi_Variables = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("pi_Variables")));
            this.spVars = ((System.Windows.Controls.StackPanel)(this.FindName("spVars")));
            this.pi_Devices = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("pi_Devices")));
            this.lls_Devices = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("lls_Devices")));
        }
    }
}

#pragma warning restore 1591
