using System.Windows;
using Microsoft.Phone.Controls;

namespace HomeWP
{
    /// <summary>
    /// The start: the phone creates the app, then opens the page named in WMAppManifest.xml in
    /// RootFrame. Pages and controls reach HMData through (App)Application.Current.
    /// </summary>
    public class App : Application
    {
        public HomeMaticData HMData { get; set; }

        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            HMData = new HomeMaticData();
            HMData.Init();
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
