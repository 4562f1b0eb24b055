// Stand-in for the phone's Silverlight core (System.Windows): only the members that the app and
// its XAML use. Nothing is drawn; the phone program prints the shown tree as text.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Loads the XAML embedded in the component's assembly under the path after ";component/".
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher { get; } = Dispatcher.Current;
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// Raised on this element alone with empty args. In Silverlight, ManipulationCompleted and
        /// LostFocus bubble up to the parents, and ManipulationCompletedEventArgs carries the
        /// manipulation's totals and velocities; this stub does neither.
        /// </summary>
        internal void RaiseManipulationCompleted()
        {
            if (ManipulationCompleted != null) ManipulationCompleted(this, new ManipulationCompletedEventArgs());
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus != null) LostFocus(this, new RoutedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> Names;
        internal object Menu;
        internal bool IsLoaded;

        public string Name { get; set; }

        public object DataContext { get; set; }

        public Thickness Margin { get; set; }

        public Style Style { get; set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public object FindName(string name)
        {
            object element = null;
            if (Names != null) Names.TryGetValue(name, out element);
            return element;
        }

        internal virtual void OnLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        internal void OnUnloaded()
        {
            if (Unloaded != null) Unloaded(this, new RoutedEventArgs());
        }
    }

    public enum Visibility { Visible, Collapsed }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class Style
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    /// <summary>
    /// Keeps its XAML; each item gets its own copy, with {Binding X} read from the item.
    /// </summary>
    public class DataTemplate
    {
        internal System.Xml.Linq.XElement Content;
        internal object Root;

        internal UIElement Create(object item)
        {
            return (UIElement)Xaml.Create(Content, Root, new Dictionary<string, object>(), item);
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    /// <summary>
    /// Prints "[caption] text" and answers OK at once.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Phone.Host.Print("[" + caption + "] " + messageBoxText.Replace("\r", "\n"));
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Input
{
    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }

        public Color Color { get; private set; }
    }

    /// <summary>
    /// Unlike Silverlight's Color, which has A, R, G and B as properties, this stub has plain
    /// fields and no alpha channel, so Colors.Red and Colors.Green match Silverlight only in R, G
    /// and B.
    /// </summary>
    public struct Color
    {
        public byte R, G, B;
    }

    public static class Colors
    {
        public static Color Red { get { return new Color { R = 255 }; } }
        public static Color Green { get { return new Color { G = 128 }; } }
    }
}

// Namespaces that the app's pages import but whose types they do not use.
namespace System.Windows.Ink { class Stroke { } }
namespace System.Windows.Media.Animation { class Storyboard { } }
namespace System.Windows.Documents { class Run { } }
namespace System.Windows.Controls.Primitives { class Popup { } }
