/*
 * Loads its XAML layout in the constructor and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace HomeWP.Controls
{
    public partial class HMControl : UserControl
    {
        public HMControl()
        {
            InitializeComponent();
        }
    }
}
