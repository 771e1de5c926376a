// Stands in for Windows Phone's navigation, pages and app lifetime: the frame creates the class that a
// page's embedded XAML names, keeps the back stack and raises the events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        internal PhoneApplicationFrame Frame;

        public bool CanGoBack => Frame.CanGoBack;
        public bool Navigate(Uri source) => Frame.Navigate(source);
        public void RemoveBackEntry() => Frame.RemoveBackEntry();
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// Carries no Uri, NavigationMode or Content here, unlike the phone's NavigationEventArgs.
    /// </summary>
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        // The phone navigates the frame that the app made.
        internal static PhoneApplicationFrame Created;

        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        readonly NavigationService service = new NavigationService();

        public PhoneApplicationFrame()
        {
            service.Frame = Created = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack => backStack.Count > 0;
        public void GoBack() => Show(backStack.Pop());
        public void RemoveBackEntry() => backStack.Pop();

        // "/Page.xaml?a=b&c=d" opens a new page of the class that Page.xaml names.
        public bool Navigate(Uri source)
        {
            // Navigation completes inside this call, including OnNavigatedFrom, OnNavigatedTo and
            // Navigated. On the phone Navigate only starts it, and the page changes later.
            var parts = source.OriginalString.Split('?');
            var assembly = Application.Current.GetType().Assembly;
            var xaml = assembly.GetManifestResourceStream(parts[0].TrimStart('/'));
            if (xaml == null)
            {
                var failed = new NavigationFailedEventArgs { Exception = new InvalidOperationException("The app has no page " + source) };
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return false;
            }
            var type = assembly.GetType(XDocument.Load(xaml).Root.Attribute(global::Phone.Xaml.X + "Class").Value);
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            foreach (var pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
            {
                var item = pair.Split('=', 2);
                page.NavigationContext.QueryString[Uri.UnescapeDataString(item[0])] = Uri.UnescapeDataString(item[1]);
            }
            if (Content != null)
                backStack.Push((PhoneApplicationPage)Content);
            Show(page);
            return true;
        }

        void Show(PhoneApplicationPage page)
        {
            var e = new NavigationEventArgs();
            (Content as PhoneApplicationPage)?.OnNavigatedFrom(e);
            Content = page;
            page.NavigationService = service;
            page.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        // The console phone neither suspends nor resumes the app, so these are never raised.
#pragma warning disable CS0067
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore CS0067

        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    /// <summary>
    /// Only Disabled exists here; the phone's IdleDetectionMode also has Enabled.
    /// </summary>
    public enum IdleDetectionMode { Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }
}
