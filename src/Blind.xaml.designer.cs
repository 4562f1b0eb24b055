#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class BLIND {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock _dispName;
        
        internal System.Windows.Controls.TextBlock textBlock2;
        
        internal System.Windows.Controls.TextBlock tValue;
        
        internal System.Windows.Controls.Slider slider1;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/Blind.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this._dispName = ((System.Windows.Controls.TextBlock)(this.FindName("_dispName")));
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock2")));
            this.tValue = ((System.Windows.Controls.TextBlock)(this.FindName("tValue")));
            this.slider1 = ((System.Windows.Controls.Slider)(this.FindName("slider1")));
        }
    }
}

#pragma warning restore 1591
