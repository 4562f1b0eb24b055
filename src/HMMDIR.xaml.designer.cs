#pragma warning disable 1591

namespace HomeWP {
    
    
    public partial class HMMDIR {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.CheckBox cB_Motion;
        
        internal System.Windows.Controls.TextBlock textBlock1;
        
        internal System.Windows.Controls.TextBlock tB_Brightness;
        
        internal System.Windows.Controls.TextBlock _dispName;
        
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
            global::System.Windows.Application.LoadComponent(this, new System.Uri("/WPMatic;component/HMMDIR.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.cB_Motion = ((System.Windows.Controls.CheckBox)(this.FindName("cB_Motion")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.tB_Brightness = ((System.Windows.Controls.TextBlock)(this.FindName("tB_Brightness")));
            this._dispName = ((System.Windows.Controls.TextBlock)(this.FindName("_dispName")));
        }
    }
}

#pragma warning restore 1591
