using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Net.NetworkInformation;

namespace HomeWP
{
    public partial class WelcomePage : PhoneApplicationPage
    {
        public WelcomePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The settings page is where the first load of devices happens.
        /// </summary>
        private void bt_Start_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // With data already stored, the welcome page is skipped: it goes back to the main page
            // that sent the user here, so Back there leaves the app.
            if (((App)Application.Current).HMData.CheckHasHMData())
                NavigationService.GoBack();
        }

    }
}
