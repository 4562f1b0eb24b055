// Stand-in for the phone itself: loads the app, creates its Application subclass, opens the page
// of its manifest and runs the UI thread. Commands (from standard input, or from the tests through
// Do) read and drive the shown page; nothing is drawn, the screen is printed as a numbered tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    /// <summary>
    /// All app code runs on one UI thread. Start creates the Application subclass and navigates to
    /// the manifest's page. Each command from Do waits until the queue has settled before it reads
    /// or changes the page. Unlike the phone, there is no layout, rendering or touch input: a tap
    /// calls the handler directly, and Loaded and Unloaded come from comparing the visible element
    /// tree after every work item.
    /// </summary>
    public sealed class Host
    {
        static Host current;
        readonly TextWriter output;
        readonly Dispatcher dispatcher = new Dispatcher();
        readonly HashSet<FrameworkElement> loaded = new HashSet<FrameworkElement>();

        Host(TextWriter output) { this.output = output; }

        public static Host Start(Assembly app, TextWriter output)
        {
            var host = current = new Host(TextWriter.Synchronized(output));
            Dispatcher.Current = host.dispatcher;
            host.dispatcher.AfterEach = host.RaiseLoaded;
            host.dispatcher.Failed = e => Print("!! " + (e is TargetInvocationException ? e.InnerException : e));
            new Thread(host.dispatcher.Run) { IsBackground = true, Name = "UI" }.Start();
            host.Invoke(() =>
            {
                Activator.CreateInstance(app.GetTypes().Single(t => t.IsSubclassOf(typeof(Application))));
                string page = (string)Xaml.Read(app, "Properties/WMAppManifest.xml").Descendants("DefaultTask").Single().Attribute("NavigationPage");
                Frame.Navigate(new Uri("/" + page, UriKind.Relative));
                return "";
            });
            return host;
        }

        internal static void Print(string text) { current.output.WriteLine(text); }

        static PhoneApplicationFrame Frame { get { return (PhoneApplicationFrame)Application.Current.RootVisual; } }

        /// <summary>
        /// Runs one command and returns what it prints: show, tap N|NAME, type N|NAME TEXT,
        /// slide N|NAME VALUE, pivot N|NAME, open /X.xaml, back, wait MS, quit.
        /// </summary>
        public string Do(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "": return "";
                case "wait": Thread.Sleep(int.Parse(rest)); return "";
                case "quit": dispatcher.Stop(); return "";
                default: return Invoke(() => Run(words[0], rest));
            }
        }

        /// <summary>
        /// Runs the work on the UI thread once the work queued before it, and the work that this
        /// queues in turn, is done, as a user acts on the settled screen.
        /// </summary>
        string Invoke(Func<string> work)
        {
            string result = null;
            int waits = 0;
            using (var done = new ManualResetEventSlim())
            {
                Action step = null;
                step = () =>
                {
                    if (dispatcher.Pending > 0 && waits++ < 100)
                    {
                        dispatcher.BeginInvoke(step);
                        return;
                    }
                    try { result = work(); }
                    catch (Exception e) { result = "? " + e.Message; }
                    finally { done.Set(); }
                };
                dispatcher.BeginInvoke(step);
                return done.Wait(10000) ? result : "? Die Oberfläche antwortet nicht.";
            }
        }

        string Run(string verb, string rest)
        {
            string[] args = rest.Split(new[] { ' ' }, 2);
            switch (verb)
            {
                case "show": return Show();
                case "open": Frame.Navigate(new Uri(rest, UriKind.Relative)); return "";
                case "back": Frame.GoBack(); return "";
                case "tap": return Tap(Find(rest).Element);
                case "type":
                    var box = (TextBox)Find(args[0]).Element;
                    box.Text = args.Length > 1 ? args[1] : "";
                    // Only LostFocus follows the new text. No TextChanged is raised and no keys
                    // are pressed, as they would be on the phone.
                    box.RaiseLostFocus();
                    return "";
                case "slide":
                    List<Entry> shown = Entries();
                    int index = shown.IndexOf(Find(args[0], shown));
                    ((Slider)shown[index].Element).Value = double.Parse(args[1], CultureInfo.InvariantCulture);
                    foreach (Entry entry in Ancestors(shown, index)) ((UIElement)entry.Element).RaiseManipulationCompleted();
                    return "";
                case "pivot":
                    shown = Entries();
                    index = shown.IndexOf(Find(rest, shown));
                    Ancestors(shown, index).Select(e => e.Element).OfType<Pivot>().First().SelectedItem = shown[index].Element;
                    return "";
                default: return "? Unbekannter Befehl: " + verb;
            }
        }

        static string Tap(object element)
        {
            var control = element as Control;
            if (control != null && !control.IsEnabled) return "? deaktiviert";
            // A CheckBox is not tappable here, though on the phone a tap toggles it. A
            // ToggleSwitch only flips between checked and unchecked, never to null.
            if (element is Button) ((Button)element).RaiseClick();
            else if (element is ToggleSwitch) ((ToggleSwitch)element).IsChecked = ((ToggleSwitch)element).IsChecked != true;
            else if (element is MenuItem) ((MenuItem)element).RaiseClick();
            else if (element is ApplicationBarMenuItem) ((ApplicationBarMenuItem)element).RaiseClick();
            else return "? nicht antippbar";
            return "";
        }

        sealed class Entry
        {
            public object Element;
            public int Depth;
        }

        Entry Find(string target) { return Find(target, Entries()); }

        static Entry Find(string target, List<Entry> shown)
        {
            int number;
            Entry found = int.TryParse(target, out number)
                ? shown.ElementAtOrDefault(number - 1)
                : shown.FirstOrDefault(e => e.Element is FrameworkElement && ((FrameworkElement)e.Element).Name == target);
            if (found == null) throw new ArgumentException("Kein Element " + target);
            return found;
        }

        /// <summary>
        /// The element at index and the elements that hold it, innermost first.
        /// </summary>
        static IEnumerable<Entry> Ancestors(List<Entry> shown, int index)
        {
            for (int depth = shown[index].Depth; index >= 0; index--)
                if (shown[index].Depth <= depth)
                {
                    depth = shown[index].Depth - 1;
                    yield return shown[index];
                }
        }

        /// <summary>
        /// What the page shows, in order: pivot items with only the selected one's content, the
        /// context menus' items, then the app bar's menu items.
        /// </summary>
        static List<Entry> Entries()
        {
            var shown = new List<Entry>();
            var page = (PhoneApplicationPage)Frame.Content;
            if (page == null) return shown;
            Walk(page, 0, shown, true);
            if (page.ApplicationBar != null)
                shown.AddRange(page.ApplicationBar.MenuItems.Select(i => new Entry { Element = i }));
            return shown;
        }

        static void Walk(object element, int depth, List<Entry> shown, bool all)
        {
            var ui = element as UIElement;
            if (ui != null && ui.Visibility == Visibility.Collapsed) return;
            shown.Add(new Entry { Element = element, Depth = depth });
            var pivot = element as Pivot;
            IEnumerable<object> children =
                element is Panel ? ((Panel)element).Children
                : element is ToggleSwitch ? new[] { ((ToggleSwitch)element).Header, ((ToggleSwitch)element).Content }.OfType<UIElement>()
                : element is ContentControl ? new[] { ((ContentControl)element).Content }.OfType<UIElement>()
                : element is LongListSelector ? ((LongListSelector)element).Shown
                : pivot != null ? pivot.Items
                : Enumerable.Empty<object>();
            foreach (object child in children.ToList())
                if (pivot == null || child == pivot.SelectedItem) Walk(child, depth + 1, shown, all);
                else if (all) shown.Add(new Entry { Element = child, Depth = depth + 1 });
            var fe = element as FrameworkElement;
            // Context menu items are listed and tappable as if every menu were open, with no hold
            // gesture needed. The same holds for the app bar menu items that Entries appends.
            if (all && fe != null && fe.Menu != null)
                foreach (object item in ((ContextMenu)fe.Menu).Items) Walk(item, depth + 1, shown, all);
        }

        /// <summary>
        /// Raises Loaded on the elements that have come into the shown tree since the last work
        /// item, again each time they come back, and Unloaded on those that have left it; their
        /// handlers may add more.
        /// </summary>
        void RaiseLoaded()
        {
            for (int round = 0; round < 20; round++)
            {
                var shown = new List<Entry>();
                if (Application.Current != null && Application.Current.RootVisual != null) Walk(Application.Current.RootVisual, 0, shown, false);
                var elements = shown.Select(e => e.Element).OfType<FrameworkElement>().ToList();
                foreach (FrameworkElement gone in loaded.Except(elements).ToList())
                {
                    loaded.Remove(gone);
                    gone.IsLoaded = false;
                    dispatcher.Guard(gone.OnUnloaded);
                }
                var fresh = elements.Where(e => !loaded.Contains(e)).ToList();
                if (fresh.Count == 0) return;
                foreach (FrameworkElement element in fresh)
                {
                    loaded.Add(element);
                    element.IsLoaded = true;
                    dispatcher.Guard(element.OnLoaded);
                }
            }
        }

        static string Show()
        {
            var text = new StringBuilder();
            List<Entry> shown = Entries();
            var selected = shown.Select(e => e.Element).OfType<Pivot>().Select(p => p.SelectedItem).ToList();
            for (int i = 0; i < shown.Count; i++)
                text.AppendLine(string.Format("{0,3} {1}{2}", i + 1, new string(' ', 2 * shown[i].Depth), Describe(shown[i].Element, selected)));
            return text.ToString().TrimEnd();
        }

        static string Describe(object element, List<object> selected)
        {
            var parts = new List<string> { element.GetType().Name };
            var fe = element as FrameworkElement;
            if (fe != null && !string.IsNullOrEmpty(fe.Name)) parts.Add(fe.Name);
            object text = element is TextBlock ? ((TextBlock)element).Text
                : element is TextBox ? ((TextBox)element).Text
                : element is PivotItem ? ((PivotItem)element).Header
                : element is MenuItem ? ((MenuItem)element).Header
                : element is ApplicationBarMenuItem ? ((ApplicationBarMenuItem)element).Text
                : element is ContentControl ? ((ContentControl)element).Content
                : null;
            if (element is ToggleSwitch && ((ToggleSwitch)element).Header is string) parts.Add("\"" + ((ToggleSwitch)element).Header + "\"");
            if (text is string) parts.Add("\"" + text + "\"");
            if (element is ToggleSwitch) parts.Add(((ToggleSwitch)element).IsChecked == true ? "on" : "off");
            if (element is CheckBox) parts.Add(((CheckBox)element).IsChecked == true ? "on" : "off");
            if (element is Slider) parts.Add("= " + ((Slider)element).Value.ToString(CultureInfo.InvariantCulture));
            if (element is PivotItem && selected.Contains(element)) parts.Add("(selected)");
            if (element is MenuItem || element is ApplicationBarMenuItem) parts.Add("(menu)");
            if (element is Control && !((Control)element).IsEnabled) parts.Add("(disabled)");
            return string.Join(" ", parts);
        }
    }

    static class Program
    {
        /// <summary>
        /// Phone APP.dll: runs the app and reads one command a line from standard input.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Aufruf: Phone <Pfad zu WPMatic.dll>");
                return 2;
            }
            Host host = Host.Start(Assembly.LoadFrom(Path.GetFullPath(args[0])), Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string answer = host.Do(line);
                if (answer.Length > 0) Console.WriteLine(answer);
                if (line.Trim() == "quit") break;
            }
            return 0;
        }
    }
}
