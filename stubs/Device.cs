// Stands in for the phone that starts the app: it launches it, opens the manifest's start page, shows
// the page as text, taps and presses Back. Program runs it on the console.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Device
    {
        readonly List<UIElement> shown = new List<UIElement>();

        public Application App { get; private set; }
        public PhoneApplicationFrame Frame => PhoneApplicationFrame.Created;

        public static Device Start(Assembly assembly)
        {
            Clock.Clear();
            var device = new Device { App = (Application)Activator.CreateInstance(assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(Application)))) };
            var manifest = XDocument.Load(assembly.GetManifestResourceStream("WMAppManifest.xml"));
            var page = manifest.Descendants().Single(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
            device.Run(() =>
            {
                PhoneApplicationService.Current.OnLaunching();
                device.Frame.Navigate(new Uri("/" + page, UriKind.Relative));
            });
            return device;
        }

        /// <summary>
        /// Tap reaches only the tapped element here, while on the phone it is a routed event that
        /// bubbles up to parents. Click is raised directly on a Button.
        /// </summary>
        public void Tap(UIElement element) => Run(() =>
        {
            element.OnTap();
            (element as Button)?.OnClick();
        });

        public void Advance(TimeSpan time) => Run(() => Clock.Advance(time));

        // Presses Back: false when the app has closed.
        public bool Back()
        {
            var e = new CancelEventArgs();
            Run(() => ((PhoneApplicationPage)Frame.Content).OnBackKeyPress(e));
            if (e.Cancel)
                return true;
            if (Frame.CanGoBack)
            {
                Run(Frame.GoBack);
                return true;
            }
            Run(PhoneApplicationService.Current.OnClosing);
            return false;
        }

        // The current page: each visible element numbered, as Shown takes it.
        public string Screen()
        {
            shown.Clear();
            var text = new StringBuilder();
            Show((UIElement)Frame.Content, text);
            return text.ToString();
        }

        public UIElement Shown(int number) => number > 0 && number <= shown.Count ? shown[number - 1] : null;

        void Show(UIElement element, StringBuilder text)
        {
            if (element == null || element.Opacity <= 0)
                return;
            shown.Add(element);
            var picture = ((element as Border)?.Background ?? (element as Ellipse)?.Fill) as ImageBrush;
            var words = new[] { shown.Count + ".", element.GetType().Name, (element as FrameworkElement)?.Name, (element as TextBlock)?.Text,
                (element as ContentControl)?.Content as string, Path.GetFileName((picture?.ImageSource as BitmapImage)?.UriSource.OriginalString) };
            text.AppendLine(string.Join(" ", words.Where(w => !string.IsNullOrEmpty(w))));
            foreach (var child in (element as Panel)?.Children ?? new List<UIElement>())
                Show(child, text);
            Show((element as ContentControl)?.Content as UIElement, text);
        }

        void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An exception not marked Handled ends the console program. On the phone an
                // unhandled exception also closes the app.
                if (!App.Handle(e))
                    throw;
            }
        }
    }

    static class Program
    {
        // dotnet run --project stubs -- App.dll: a number taps that element, "back" presses Back.
        static int Main(string[] args)
        {
            try
            {
                var device = Device.Start(Assembly.LoadFrom(Path.GetFullPath(args[0])));
                var start = Clock.Now;
                var time = Stopwatch.StartNew();
                var input = Task.Run(Console.ReadLine);
                string screen = null;
                while (true)
                {
                    device.Advance(start + time.Elapsed - Clock.Now);
                    if (device.Screen() is var now && now != screen)
                        Console.WriteLine(screen = now);
                    if (!input.Wait(50))
                        continue;
                    var command = input.Result?.Trim();
                    input = Task.Run(Console.ReadLine);
                    if (command == null || command == "back" && !device.Back())
                        return 0;
                    if (int.TryParse(command, out var number) && device.Shown(number) is UIElement element)
                        device.Tap(element);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }
    }
}
