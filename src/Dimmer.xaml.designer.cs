#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class DIMMER {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock _dispName;
        
        internal System.Windows.Controls.TextBlock tValue;
        
        internal System.Windows.Controls.Button bt_off;
        
        internal System.Windows.Controls.Slider slider1;
        
        internal System.Windows.Controls.Button bt_On;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/Dimmer.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this._dispName = ((System.Windows.Controls.TextBlock)(this.FindName("_dispName")));
            this.tValue = ((System.Windows.Controls.TextBlock)(this.FindName("tValue")));
            this.bt_off = ((System.Windows.Controls.Button)(this.FindName("bt_off")));
            this.slider1 = ((System.Windows.Controls.Slider)(this.FindName("slider1")));
            this.bt_On = ((System.Windows.Controls.Button)(this.FindName("bt_On")));
        }
    }
}

#pragma warning restore 1591
