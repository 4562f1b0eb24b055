// Stand-in for the phone's Silverlight controls (System.Windows.Controls): only the members that
// the app and its XAML use.
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>
    /// These controls hold plain properties rather than Silverlight dependency properties, so
    /// nothing binds, styles or inherits values. A Slider's Value is not held within a Minimum and
    /// Maximum.
    /// </summary>
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;

        public Brush Foreground { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public Brush Foreground { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class CheckBox : ContentControl
    {
        public bool? IsChecked { get; set; }
    }

    public class ProgressBar : Control
    {
    }

    /// <summary>
    /// Raises ValueChanged whenever Value changes, set by code or by the user.
    /// </summary>
    public class Slider : Control
    {
        double value;

        public double Value
        {
            get { return value; }
            set
            {
                double old = this.value;
                if (old == value) return;
                this.value = value;
                if (ValueChanged != null) ValueChanged(this, new RoutedPropertyChangedEventArgs<double>(old, value));
            }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    }

    public class ItemsControl : Control
    {
        public List<object> Items { get; } = new List<object>();
    }
}
