#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class HMWeather {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock _dispName;
        
        internal System.Windows.Controls.TextBlock _temp;
        
        internal System.Windows.Controls.TextBlock _hum;
        
        internal System.Windows.Controls.TextBlock _tb1;
        
        internal System.Windows.Controls.TextBlock _tb1value;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMWeather.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this._dispName = ((System.Windows.Controls.TextBlock)(this.FindName("_dispName")));
            this._temp = ((System.Windows.Controls.TextBlock)(this.FindName("_temp")));
            this._hum = ((System.Windows.Controls.TextBlock)(this.FindName("_hum")));
            this._tb1 = ((System.Windows.Controls.TextBlock)(this.FindName("_tb1")));
            this._tb1value = ((System.Windows.Controls.TextBlock)(this.FindName("_tb1value")));
        }
    }
}

#pragma warning restore 1591
