// Stand-in for the phone's pages and navigation (System.Windows.Navigation, Microsoft.Phone.Controls):
// the frame finds a page by its XAML file's URI, keeps the back stack and raises the navigation
// events in the phone's order; navigation happens on the UI queue, as on the phone.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using PhoneStandIn;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh, Reset }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri, NavigationMode mode) { Content = content; Uri = uri; NavigationMode = mode; }
        public object Content { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode) { Uri = uri; NavigationMode = mode; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception ex) { Uri = uri; Exception = ex; }
        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class JournalEntry
    {
        internal Page Page;
        public Uri Source { get; internal set; }
    }

    public class NavigationContext
    {
        public NavigationContext(IDictionary<string, string> query) { QueryString = query; }
        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { _frame = frame; }
        public bool Navigate(Uri source) { return _frame.Navigate(source); }
        public void GoBack() { _frame.GoBack(); }
        public bool CanGoBack { get { return _frame.CanGoBack; } }
        public IEnumerable<JournalEntry> BackStack { get { return _frame.BackStack; } }
        public JournalEntry RemoveBackEntry() { return _frame.RemoveBackEntry(); }
        public Uri Source { get { return _frame.Source; } }
        public Uri CurrentSource { get { return _frame.CurrentSource; } }
        public event NavigatedEventHandler Navigated { add { _frame.Navigated += value; } remove { _frame.Navigated -= value; } }
    }
}

namespace System.Windows.Controls
{
    public partial class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        public string Title { get; set; }
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
        internal void RaiseNavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void RaiseNavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }
        internal void RaiseNavigatingFrom(NavigatingCancelEventArgs e) { OnNavigatingFrom(e); }
    }
}

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation { None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, PortraitDown = 9, LandscapeLeft = 18, LandscapeRight = 34 }
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }

    public partial class PhoneApplicationPage : Page
    {
        public PhoneApplicationPage() { State = new Dictionary<string, object>(); }
        public IApplicationBar ApplicationBar { get; set; }
        public IDictionary<string, object> State { get; private set; }
        public PageOrientation Orientation { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnBackKeyPress(CancelEventArgs e) { BackKeyPress?.Invoke(this, e); }
        internal void RaiseBackKeyPress(CancelEventArgs e) { OnBackKeyPress(e); }
    }

    public partial class PhoneApplicationFrame : ContentControl
    {
        /// <summary>The frame that the app made last: the one the host navigates.</summary>
        internal static PhoneApplicationFrame Last;
        internal readonly List<JournalEntry> Stack = new List<JournalEntry>();

        public PhoneApplicationFrame() { Last = this; }

        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;

        public Uri Source { get; set; }
        public Uri CurrentSource { get; private set; }
        public bool CanGoBack { get { return Stack.Count > 0; } }
        public IEnumerable<JournalEntry> BackStack { get { return Stack.AsEnumerable().Reverse(); } }
        /// <summary>
        /// Always PortraitUp in this stub, whereas the phone's frame reports the device's current
        /// orientation.
        /// </summary>
        public PageOrientation Orientation { get { return PageOrientation.PortraitUp; } }

        public JournalEntry RemoveBackEntry()
        {
            if (Stack.Count == 0) return null;
            var e = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            return e;
        }

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => NavigateNow(source));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack) throw new InvalidOperationException("No entries in back stack");
            Dispatcher.BeginInvoke(() =>
            {
                if (!CanGoBack) return;
                var entry = Stack[Stack.Count - 1];
                if (!Leave(entry.Source, NavigationMode.Back)) return;
                Stack.RemoveAt(Stack.Count - 1);
                Show(entry.Page, entry.Source, NavigationMode.Back);
            });
        }

        /// <summary>Makes the page of a URI and shows it, keeping the one shown now on the back stack.</summary>
        internal void NavigateNow(Uri source)
        {
            if (!Leave(source, NavigationMode.New)) return;
            Page page;
            try { page = (Page)Xaml.CreatePage(source.OriginalString); }
            catch (Exception ex)
            {
                if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                var failed = new NavigationFailedEventArgs(source, ex);
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled) throw ex;
                return;
            }
            var current = Content as Page;
            if (current != null) Stack.Add(new JournalEntry { Page = current, Source = CurrentSource });
            Show(page, source, NavigationMode.New);
        }

        private bool Leave(Uri to, NavigationMode mode)
        {
            var current = Content as Page;
            var navigating = new NavigatingCancelEventArgs(to, mode);
            Navigating?.Invoke(this, navigating);
            if (current != null) current.RaiseNavigatingFrom(navigating);
            if (navigating.Cancel) return false;
            if (current != null)
            {
                current.RaiseNavigatedFrom(new NavigationEventArgs(null, to, mode));
                foreach (var fe in Tree.SelfAndDescendants(current).OfType<FrameworkElement>()) fe.RaiseUnloaded();
            }
            return true;
        }

        private void Show(Page page, Uri source, NavigationMode mode)
        {
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(Query(source.OriginalString));
            Content = page;
            CurrentSource = Source = source;
            var e = new NavigationEventArgs(page, source, mode);
            Navigated?.Invoke(this, e);
            page.RaiseNavigatedTo(e);
            Dispatcher.BeginInvoke(() =>
            {
                if (Content == page) foreach (var fe in Tree.SelfAndDescendants(page).OfType<FrameworkElement>().ToList()) fe.RaiseLoaded();
            });
        }

        private static Dictionary<string, string> Query(string uri)
        {
            var q = new Dictionary<string, string>();
            int i = uri.IndexOf('?');
            if (i < 0) return q;
            foreach (var pair in uri.Substring(i + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) q[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return q;
        }
    }

}

namespace Microsoft.Phone.Shell
{
    public enum ApplicationBarMode { Default, Minimized }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        bool IsMenuEnabled { get; set; }
        double Opacity { get; set; }
        ApplicationBarMode Mode { get; set; }
        System.Collections.IList Buttons { get; }
        System.Collections.IList MenuItems { get; }
    }

    public interface IApplicationBarMenuItem
    {
        string Text { get; set; }
        bool IsEnabled { get; set; }
        event EventHandler Click;
    }

    public interface IApplicationBarIconButton : IApplicationBarMenuItem
    {
        Uri IconUri { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        public ApplicationBar() { Buttons = new List<object>(); MenuItems = new List<object>(); IsVisible = true; IsMenuEnabled = true; Opacity = 1; }
        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public double Opacity { get; set; }
        public ApplicationBarMode Mode { get; set; }
        public System.Collections.IList Buttons { get; private set; }
        public System.Collections.IList MenuItems { get; private set; }
    }

    public class ApplicationBarMenuItem : IApplicationBarMenuItem
    {
        public ApplicationBarMenuItem() { IsEnabled = true; }
        public ApplicationBarMenuItem(string text) : this() { Text = text; }
        public string Text { get; set; }
        public bool IsEnabled { get; set; }
        public event EventHandler Click;
        internal void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem, IApplicationBarIconButton
    {
        public ApplicationBarIconButton() { }
        public ApplicationBarIconButton(Uri iconUri) { IconUri = iconUri; }
        public Uri IconUri { get; set; }
    }

    public enum IdleDetectionMode { Enabled, Disabled }
    public enum StartupMode { Launch, Activate }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { public bool IsApplicationInstancePreserved { get; set; } }
    public class DeactivatedEventArgs : EventArgs { }

    public partial class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; State = new Dictionary<string, object>(); }
        public static PhoneApplicationService Current { get; private set; }
        public IDictionary<string, object> State { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }
        /// <summary>
        /// Always Launch in this stub, whereas the phone reports Activate when the app is resumed
        /// after being deactivated.
        /// </summary>
        public StartupMode StartupMode { get { return StartupMode.Launch; } }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        internal void RaiseLaunching() { Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void RaiseClosing() { Closing?.Invoke(this, new ClosingEventArgs()); }
    }

    public class ProgressIndicator : DependencyObject
    {
        public bool IsVisible { get; set; }
        public bool IsIndeterminate { get; set; }
        public string Text { get; set; }
        public double Value { get; set; }
    }

    public static partial class SystemTray
    {
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), null);
        public static readonly DependencyProperty ProgressIndicatorProperty = DependencyProperty.RegisterAttached("ProgressIndicator", typeof(ProgressIndicator), typeof(SystemTray), null);
        public static bool IsVisible { get; set; }
        public static ProgressIndicator ProgressIndicator { get; set; }
        public static void SetIsVisible(DependencyObject element, bool isVisible) { element.SetValue(IsVisibleProperty, isVisible); }
        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator) { element.SetValue(ProgressIndicatorProperty, progressIndicator); }
        public static ProgressIndicator GetProgressIndicator(DependencyObject element) { return (ProgressIndicator)element.GetValue(ProgressIndicatorProperty); }
    }
}
