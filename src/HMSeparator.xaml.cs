using System.Windows.Controls;

namespace HomeWP
{
    /// <summary>
    /// The plain line that the pages put after each device control.
    /// </summary>
    public partial class HMSeparator : UserControl
    {
        public HMSeparator()
        {
            InitializeComponent();
        }
    }
}
