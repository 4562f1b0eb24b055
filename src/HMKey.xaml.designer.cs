#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class HMKey {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock _dispName;
        
        internal System.Windows.Controls.Button _button;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMKey.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this._dispName = ((System.Windows.Controls.TextBlock)(this.FindName("_dispName")));
            this._button = ((System.Windows.Controls.Button)(this.FindName("_button")));
        }
    }
}

#pragma warning restore 1591
