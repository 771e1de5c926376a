// Stands in for Silverlight's XAML reader behind Application.LoadComponent: builds the tree by reflection.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;

namespace Phone
{
    static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The locator is "/Assembly;component/Path.xaml".
        internal static void Load(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            Build(XDocument.Load(assembly.GetManifestResourceStream(parts[1])).Root, component, component);
        }

        static object Build(XElement element, object target, object root)
        {
            // Element names are matched only against public types of the stubs assembly, ignoring
            // XML namespaces. Silverlight's reader maps each namespace to its assemblies.
            target ??= Activator.CreateInstance(typeof(Xaml).Assembly.GetTypes().First(t => t.IsPublic && t.Name == element.Name.LocalName));
            var type = target.GetType();
            // Attribute text goes straight to Convert. No type converters or markup extensions
            // such as StaticResource are applied, unlike Silverlight's reader.
            foreach (var attribute in element.Attributes())
            {
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)root).Names[attribute.Value] = target;
                    type.GetProperty("Name")?.SetValue(target, attribute.Value);
                }
                else if (attribute.Name.Namespace != XNamespace.None)
                    continue;
                else if (type.GetEvent(attribute.Name.LocalName) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, attribute.Value));
                else if (type.GetProperty(attribute.Name.LocalName) is PropertyInfo p && p.CanWrite)
                    p.SetValue(target, Convert(attribute.Value, p.PropertyType));
            }
            foreach (var child in element.Elements())
            {
                // <Owner.Property> holds the property's items; any other child is the content.
                var property = child.Name.LocalName.Split('.').ElementAtOrDefault(1);
                foreach (var item in property == null ? new[] { child } : child.Elements())
                    Add(target, property ?? new[] { "Children", "KeyFrames", "Content" }.First(n => type.GetProperty(n) != null), Build(item, null, root));
            }
            return target;
        }

        static void Add(object target, string property, object value)
        {
            var p = target.GetType().GetProperty(property);
            if (p.GetValue(target) is IList list)
                list.Add(value);
            else
                p.SetValue(target, value);
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
