// Stands in for Windows Phone's Silverlight runtime (System.Windows): the application and the element
// base classes that the app uses. They hold state and raise events; nothing is drawn.
using System.Collections.Generic;
using System.Windows.Interop;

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
