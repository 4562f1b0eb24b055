#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class VariableControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock _varName;
        
        internal System.Windows.Controls.TextBlock _varValue;
        
        internal System.Windows.Controls.TextBlock _varUnit;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMVariable.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this._varName = ((System.Windows.Controls.TextBlock)(this.FindName("_varName")));
            this._varValue = ((System.Windows.Controls.TextBlock)(this.FindName("_varValue")));
            this._varUnit = ((System.Windows.Controls.TextBlock)(this.FindName("_varUnit")));
        }
    }
}

#pragma warning restore 1591
