// Stand-in for the phone's XAML parser: builds the elements of the app's embedded XAML.
// Elements are created by XML namespace and name; x:Name and Name go into the root's names; an
// attribute names an event (hooked to the root's method of that name) or a property; {Binding X}
// is read only when a DataTemplate is filled for an item, other markup extensions and attributes
// with no such member are passed over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    static class Xaml
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public static XElement Read(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null) throw new ArgumentException("Keine Ressource " + path + " in " + assembly.GetName().Name);
                return XElement.Load(stream);
            }
        }

        public static Type PageType(Assembly assembly, Uri source)
        {
            string path = source.OriginalString.TrimStart('/').Split('?')[0];
            return assembly.GetType((string)Read(assembly, path).Attribute(X + "Class"), true);
        }

        /// <summary>
        /// Loads "/Assembly;component/Path" into the component: the root's attributes go on the
        /// component and its child becomes its content.
        /// </summary>
        public static void Load(object component, Uri uri)
        {
            string path = uri.OriginalString;
            path = path.Substring(path.IndexOf(";component/", StringComparison.Ordinal) + ";component/".Length);
            var names = new Dictionary<string, object>();
            Fill(component, Read(component.GetType().Assembly, path), component, names, null);
            ((FrameworkElement)component).Names = names;
        }

        public static object Create(XElement element, object root, Dictionary<string, object> names, object item)
        {
            object created = Activator.CreateInstance(Resolve(element.Name, root, true));
            if (item != null && created is FrameworkElement) ((FrameworkElement)created).DataContext = item;
            Fill(created, element, root, names, item);
            return created;
        }

        static Type Resolve(XName name, object root, bool required)
        {
            string ns = name.NamespaceName;
            string[] spaces = ns == Presentation
                ? new[] { "System.Windows.Controls", "System.Windows" }
                : new[] { ns.Replace("clr-namespace:", "").Split(';')[0] };
            foreach (Assembly assembly in new[] { typeof(Xaml).Assembly, root.GetType().Assembly })
                foreach (string space in spaces)
                {
                    Type type = assembly.GetType(space + "." + name.LocalName);
                    if (type != null) return type;
                }
            if (required) throw new InvalidOperationException("Unbekanntes XAML-Element " + name);
            return null;
        }

        static void Fill(object target, XElement element, object root, Dictionary<string, object> names, object item)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string value = attribute.Value;
                if (attribute.Name == X + "Name" || attribute.Name == "Name")
                {
                    names[value] = target;
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = value;
                    continue;
                }
                // Attached properties written as attributes are dropped here. A prefixed one stops
                // at this check; an unprefixed one such as Grid.Row="1" finds no event or property
                // below. Silverlight's parser calls the owner's static Set method for both.
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None) continue;
                EventInfo handler = type.GetEvent(attribute.Name.LocalName);
                if (handler != null)
                {
                    MethodInfo method = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                    continue;
                }
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite) continue;
                // A binding is read once, when a DataTemplate builds an item's copy, and is
                // dropped outside a template. Silverlight instead binds to the inherited
                // DataContext and follows later changes.
                if (value.StartsWith("{Binding ", StringComparison.Ordinal))
                {
                    if (item == null) continue;
                    object bound = item.GetType().GetProperty(value.Substring(9).TrimEnd('}').Trim()).GetValue(item);
                    property.SetValue(target, property.PropertyType == typeof(string) && bound != null ? bound.ToString() : bound);
                }
                else if (!value.StartsWith("{", StringComparison.Ordinal))
                    property.SetValue(target, Convert(value, property.PropertyType));
            }

            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot < 0)
                {
                    Add(target, Create(child, root, names, item));
                    continue;
                }
                string propertyName = local.Substring(dot + 1);
                Type owner = Resolve(XName.Get(local.Substring(0, dot), child.Name.NamespaceName), root, false);
                if (owner != null && !owner.IsInstanceOfType(target))
                {
                    // An attached property: the owner's static Set method takes the element.
                    MethodInfo setter = owner.GetMethod("Set" + propertyName, BindingFlags.Public | BindingFlags.Static);
                    if (setter != null) setter.Invoke(null, new[] { target, Create(child.Elements().First(), root, names, item) });
                    continue;
                }
                PropertyInfo property = type.GetProperty(propertyName);
                if (property == null) continue;
                if (property.PropertyType == typeof(DataTemplate))
                {
                    property.SetValue(target, new DataTemplate { Content = child.Elements().First().Elements().First(), Root = root });
                    continue;
                }
                object current = property.GetValue(target);
                if (current is IDictionary)
                    foreach (XElement entry in child.Elements())
                        ((IDictionary)current)[(string)entry.Attribute(X + "Key")] = Create(entry, root, names, item);
                else if (current is IList)
                    foreach (XElement entry in child.Elements()) ((IList)current).Add(Create(entry, root, names, item));
                else
                    property.SetValue(target, Create(child.Elements().First(), root, names, item));
            }
        }

        static void Add(object parent, object child)
        {
            // Children go only into a Panel's Children, an ItemsControl's Items or a
            // ContentControl's Content. Other parents, such as a Border, throw, where Silverlight
            // uses the type's content property.
            if (parent is Panel) ((Panel)parent).Children.Add((UIElement)child);
            else if (parent is ItemsControl) ((ItemsControl)parent).Items.Add(child);
            else if (parent is ContentControl) ((ContentControl)parent).Content = child;
            else throw new InvalidOperationException(parent.GetType().Name + " nimmt kein " + child.GetType().Name + " auf");
        }

        static object Convert(string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(Thickness))
            {
                double[] sides = value.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                if (sides.Length == 1) return new Thickness(sides[0], sides[0], sides[0], sides[0]);
                if (sides.Length == 2) return new Thickness(sides[0], sides[1], sides[0], sides[1]);
                return new Thickness(sides[0], sides[1], sides[2], sides[3]);
            }
            // Apart from enums and Thickness, text is converted only by Convert.ChangeType. A
            // value that Silverlight converts with a type converter, such as a colour name for a
            // Brush, throws InvalidCastException here.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
