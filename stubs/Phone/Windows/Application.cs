// Stand-in for Silverlight's application object (System.Windows): resources, the root visual,
// LoadComponent through the stand-in's XAML reader, the package's files, unhandled exceptions,
// and the message box that the console host shows and answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;
using PhoneStandIn;

namespace System.Windows
{
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
        public System.Windows.Interop.Content Content { get; } = new System.Windows.Interop.Content();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public partial class Application
    {
        private UIElement _rootVisual;

        public Application()
        {
            Current = this;
            Resources = new ResourceDictionary();
            foreach (var kv in Theme.Resources) Resources[kv.Key] = kv.Value;
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; internal set; }
        public ResourceDictionary Resources { get; set; }
        public List<object> ApplicationLifetimeObjects { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get { return _rootVisual; } set { _rootVisual = value; } }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Set when the app ended itself (Terminate) or an exception ended it.</summary>
        internal bool Ended;

        public void Terminate() { Ended = true; HostLog.Write("app: terminated"); }

        /// <summary>Raises UnhandledException; an exception that no handler marks handled ends the app.</summary>
        internal bool RaiseUnhandled(Exception ex)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, e);
            if (!e.Handled) { Ended = true; HostLog.Write("app: ended by unhandled " + ex.GetType().Name + ": " + ex.Message); }
            return e.Handled;
        }

        /// <summary>Applies a XAML file of the component's assembly to the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator.OriginalString, component.GetType().Assembly);
        }

        /// <summary>A file of the app's package (Content), or an embedded resource (Resource).</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = uriResource.OriginalString;
            var file = Package.File(path);
            if (File.Exists(file)) return new StreamResourceInfo(File.OpenRead(file), null);
            var s = Xaml.FindResource(path, Current == null ? null : Current.GetType().Assembly);
            return s == null ? null : new StreamResourceInfo(s, null);
        }
    }

    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>The host shows the box and answers it with what `answer` set (OK when nothing was set).</summary>
    public static class MessageBox
    {
        /// <summary>The answer for the next box; the host's `answer` sets it.</summary>
        internal static MessageBoxResult NextAnswer = MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText) { return Show(messageBoxText, "", MessageBoxButton.OK); }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            var answer = button == MessageBoxButton.OK ? MessageBoxResult.OK : NextAnswer;
            NextAnswer = MessageBoxResult.OK;
            HostLog.Write("message box: " + (string.IsNullOrEmpty(caption) ? "" : "[" + caption + "] ") + messageBoxText
                + (button == MessageBoxButton.OKCancel ? " (ok/cancel)" : " (ok)") + " -> " + (answer == MessageBoxResult.OK ? "ok" : "cancel"));
            return answer;
        }
    }

    public static class Clipboard
    {
        private static string _text = "";
        public static void SetText(string text) { _text = text; HostLog.Write("clipboard: " + text); }
    }

    public partial class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType) { Stream = stream; ContentType = contentType; }
        public Stream Stream { get; private set; }
        public string ContentType { get; private set; }
    }
}

namespace System.Windows.Interop
{
    /// <summary>The screen: a phone's 480 × 800 in portrait.</summary>
    public class Content
    {
        public double ActualWidth { get { return 480; } }
        public double ActualHeight { get { return 800; } }
    }
}

namespace PhoneStandIn
{
    /// <summary>The app's package: the part's src folder, which the host sets at its start.</summary>
    public static class Package
    {
        public static string Folder { get; set; }

        public static string File(string path)
        {
            path = path.Replace('\\', '/').TrimStart('/');
            return Path.Combine(Folder ?? ".", path);
        }
    }
}
