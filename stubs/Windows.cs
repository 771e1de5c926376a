// Stands in for Windows Phone's Silverlight application, elements, controls and brushes: they hold
// state and raise events; nothing is drawn.
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Media;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) => Phone.Xaml.Load(component, resourceLocator);

        // Raises UnhandledException and tells whether a handler handled it.
        internal bool Handle(Exception exception)
        {
            var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class UIElement
    {
        public double Opacity { get; set; } = 1;
        public event EventHandler<Input.GestureEventArgs> Tap;

        internal void OnTap() => Tap?.Invoke(this, new Input.GestureEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal int Column;

        public string Name { get; set; }
        /// <summary>
        /// Width and Height default to 0 here. In Silverlight they default to NaN, meaning
        /// automatic size.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public List<object> Resources { get; } = new List<object>();

        public object FindName(string name) => Names.GetValueOrDefault(name);
    }

    public class RoutedEventArgs : EventArgs { }

    public struct Thickness
    {
        /// <summary>
        /// The argument is dropped, so this Thickness keeps no lengths. Silverlight's sets all four
        /// sides to it.
        /// </summary>
        public Thickness(double uniformLength) { }
    }

    public enum HorizontalAlignment { Stretch }

    public enum VerticalAlignment { Stretch }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class StackPanel : Panel { }

    public class Canvas : Panel { }

    public class Grid : Panel
    {
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetColumn(FrameworkElement element, int value) => element.Column = value;
        public static int GetColumn(FrameworkElement element) => element.Column;
    }

    public class ColumnDefinition { }

    public class Border : FrameworkElement
    {
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public Brush Background { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Media
{
    public class Brush { }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// The color is ignored, so this brush keeps no Color, unlike Silverlight's.
        /// </summary>
        public SolidColorBrush(Color color) { }
    }

    public struct Color { }

    public static class Colors
    {
        /// <summary>
        /// Black is default(Color) here, not the phone's opaque black.
        /// </summary>
        public static Color Black { get; }
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; }
    }

    public enum Stretch { UniformToFill }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }
}
