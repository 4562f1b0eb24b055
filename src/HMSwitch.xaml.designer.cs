#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class SWITCH {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock tb_Caption;
        
        internal Microsoft.Phone.Controls.ToggleSwitch toggleSwitch1;
        
        internal System.Windows.Controls.TextBlock ts_Content;
        
        internal Microsoft.Phone.Controls.MenuItem mi_Favorit;
        
        internal Microsoft.Phone.Controls.MenuItem mi_DelFavorit;
        
        internal Microsoft.Phone.Controls.MenuItem mi_Pin;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMSwitch.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.tb_Caption = ((System.Windows.Controls.TextBlock)(this.FindName("tb_Caption")));
            this.toggleSwitch1 = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("toggleSwitch1")));
            this.ts_Content = ((System.Windows.Controls.TextBlock)(this.FindName("ts_Content")));
            this.mi_Favorit = ((Microsoft.Phone.Controls.MenuItem)(this.FindName("mi_Favorit")));
            this.mi_DelFavorit = ((Microsoft.Phone.Controls.MenuItem)(this.FindName("mi_DelFavorit")));
            this.mi_Pin = ((Microsoft.Phone.Controls.MenuItem)(this.FindName("mi_Pin")));
        }
    }
}

#pragma warning restore 1591
