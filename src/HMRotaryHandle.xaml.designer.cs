#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class ROTARYHANDLE {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.ToggleSwitch toggleSwitch1;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMRotaryHandle.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.toggleSwitch1 = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("toggleSwitch1")));
        }
    }
}

#pragma warning restore 1591
