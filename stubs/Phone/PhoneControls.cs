// Stand-in for the Windows Phone controls and toolkit (Microsoft.Phone.Controls, .Shell) and for
// page navigation (System.Windows.Navigation): only the members that the app and its XAML use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time. Navigate is queued as on the phone; the page class is the x:Class
    /// of the app's XAML at that path. Pages left forwards are kept for "back"; "back" on the first
    /// page leaves the app, which then shows nothing.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => Show((PhoneApplicationPage)Activator.CreateInstance(Xaml.PageType(Application.Current.GetType().Assembly, source)), true));
            return true;
        }

        internal void GoBack()
        {
            if (backStack.Count > 0) Show(backStack.Pop(), false);
            else if (Content != null)
            {
                ((PhoneApplicationPage)Content).OnNavigatedFrom(new NavigationEventArgs());
                Content = null;
            }
        }

        void Show(PhoneApplicationPage page, bool forward)
        {
            var current = Content as PhoneApplicationPage;
            if (current != null)
            {
                current.OnNavigatedFrom(new NavigationEventArgs());
                if (forward) backStack.Push(current);
            }
            page.NavigationService = new NavigationService(this);
            Content = page;
            page.OnNavigatedTo(new NavigationEventArgs());
        }
    }

    /// <summary>
    /// Raises LoadingPivotItem for its selected item when it is loaded and when the selection
    /// changes while it is shown.
    /// </summary>
    public class Pivot : ItemsControl
    {
        int selectedIndex;

        public object SelectedItem
        {
            get { return selectedIndex < Items.Count ? Items[selectedIndex] : null; }
            set
            {
                int index = Items.IndexOf(value);
                if (index < 0 || index == selectedIndex) return;
                selectedIndex = index;
                if (IsLoaded) OnLoadingPivotItem();
            }
        }

        public event EventHandler<PivotItemEventArgs> LoadingPivotItem;

        internal override void OnLoaded()
        {
            base.OnLoaded();
            OnLoadingPivotItem();
        }

        void OnLoadingPivotItem()
        {
            var item = SelectedItem as PivotItem;
            if (item != null && LoadingPivotItem != null) LoadingPivotItem(this, new PivotItemEventArgs(item));
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs(PivotItem item) { Item = item; }

        public PivotItem Item { get; private set; }
    }

    /// <summary>
    /// Fills its templates when ItemsSource is set: with grouping, a group header per group and an
    /// item per element of the group.
    /// </summary>
    public class LongListSelector : Control
    {
        IEnumerable itemsSource;
        internal readonly List<UIElement> Shown = new List<UIElement>();

        public bool IsGroupingEnabled { get; set; }

        public DataTemplate GroupHeaderTemplate { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Shown.Clear();
                if (value == null) return;
                foreach (object entry in value)
                {
                    if (!IsGroupingEnabled)
                    {
                        Shown.Add(ItemTemplate.Create(entry));
                        continue;
                    }
                    if (GroupHeaderTemplate != null) Shown.Add(GroupHeaderTemplate.Create(entry));
                    foreach (object item in (IEnumerable)entry) Shown.Add(ItemTemplate.Create(item));
                }
            }
        }
    }

    /// <summary>
    /// Raises Checked or Unchecked whenever IsChecked changes, set by code or by a tap.
    /// </summary>
    public class ToggleSwitch : ContentControl
    {
        bool? isChecked = false;

        public object Header { get; set; }

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                EventHandler<RoutedEventArgs> handler = value == true ? Checked : Unchecked;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }

        public event EventHandler<RoutedEventArgs> Checked;

        public event EventHandler<RoutedEventArgs> Unchecked;
    }

    public class ContextMenu : ItemsControl
    {
    }

    public static class ContextMenuService
    {
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            ((FrameworkElement)element).Menu = value;
        }
    }

    public class MenuItem : Control
    {
        public object Header { get; set; }

        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class PhoneTextBox : TextBox
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<object> MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source) { return frame.Navigate(source); }

        /// <summary>
        /// Queued as Navigate is.
        /// </summary>
        public void GoBack() { frame.Dispatcher.BeginInvoke(frame.GoBack); }
    }

    public class NavigationEventArgs : EventArgs
    {
    }
}
