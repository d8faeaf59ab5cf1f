// Stand-in for the phone itself, as a console host and a C# API for the tests: it starts a part
// (reads its WMAppManifest.xml, creates its App, raises Launching, navigates to the start page),
// runs the commands a person gives the phone, and prints the screen after each.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    public partial class PhoneHost
    {
        private int _logShown;

        /// <summary>A command that the host can't carry out (nothing of that name is shown …).</summary>
        public class CommandException : ArgumentException
        {
            public CommandException(string message) : base(message) { }
        }

        public string PartFolder { get; private set; }
        public string Storage { get; private set; }
        public string Title { get; private set; }
        public Assembly Assembly { get; private set; }
        public Application App { get { return Application.Current; } }
        public PhoneApplicationFrame Frame { get; private set; }
        public PhoneApplicationPage Page { get { return Frame == null ? null : Frame.Content as PhoneApplicationPage; } }
        /// <summary>What the phone showed beside the app since the start: tasks, message boxes, …</summary>
        public List<string> Log { get { return HostLog.Lines; } }

        /// <summary>The phone's storage root: PHONE_STORAGE, or .phone in the home folder.</summary>
        public static string DefaultStorage()
        {
            var root = Environment.GetEnvironmentVariable("PHONE_STORAGE");
            return string.IsNullOrEmpty(root) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phone") : root;
        }

        /// <summary>Finds a part's folder (001_Emoji …) above the working folder or the program's.</summary>
        public static string FindPart(string part)
        {
            if (Directory.Exists(part) && Directory.GetFiles(part, "*.csproj").Length > 0) return Path.GetFullPath(part);
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, part))) return Path.Combine(d.FullName, part);
            throw new DirectoryNotFoundException("No part " + part);
        }

        /// <summary>Starts a part on the phone, with its storage under the given root (PHONE_STORAGE when null).</summary>
        public static PhoneHost Start(string part, string storage = null)
        {
            var host = new PhoneHost { PartFolder = FindPart(part), Storage = Path.GetFullPath(storage ?? DefaultStorage()) };
            Environment.SetEnvironmentVariable("PHONE_STORAGE", host.Storage);
            HostLog.Lines.Clear();
            // A new phone: no pinned tiles, nothing scheduled.
            Microsoft.Phone.Shell.ShellTile.Tiles.Clear();
            Microsoft.Phone.Scheduler.ScheduledActionService.Actions.Clear();
            host.Launch();
            return host;
        }

        private void Launch()
        {
            // Each app has its own isolated storage under the phone's storage root.
            var iso = Path.Combine(Storage, "apps", Path.GetFileName(PartFolder));
            Directory.CreateDirectory(iso);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", iso);
            // The BCL keeps the first isolated-storage root it finds; forget it, so this start gets its own.
            typeof(System.IO.IsolatedStorage.IsolatedStorageFile).Assembly.GetType("System.IO.IsolatedStorage.Helper")
                ?.GetField("s_userRootDirectory", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
            Dispatcher.Reset();
            Dispatcher.Unhandled = ex =>
            {
                // Once the app has ended, an exception from its leftover work is only logged; on
                // the phone no code of an ended app runs.
                if (Application.Current == null || Application.Current.Ended) HostLog.Write("error: " + ex);
                else Application.Current.RaiseUnhandled(ex);
            };
            Popup.Open.Clear();
            MessageBox.NextAnswer = MessageBoxResult.OK;
            Control.Focused = null;
            Chooser.Pending = null;
            Application.Current = null;
            PhoneApplicationFrame.Last = null;
            Package.Folder = Path.Combine(PartFolder, "src");
            Assembly = Assembly.Load(Path.GetFileNameWithoutExtension(Directory.GetFiles(PartFolder, "*.csproj")[0]));
            var manifest = Path.Combine(Package.Folder, "WMAppManifest.xml");
            var appType = Assembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t));
            if (!File.Exists(manifest) || appType == null) { StartAgent(); return; }
            var xml = XDocument.Load(manifest);
            var appEl = xml.Descendants().First(e => e.Name.LocalName == "App");
            Title = (string)appEl.Attribute("Title");
            var startPage = (string)xml.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            Dispatcher.Run(() => Activator.CreateInstance(appType));
            Frame = PhoneApplicationFrame.Last;
            Dispatcher.Run(() => { foreach (var s in Services()) s.RaiseLaunching(); });
            if (Frame != null) Frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
            Dispatcher.Current.Pump();
        }

        private IEnumerable<PhoneApplicationService> Services()
        {
            return Application.Current == null ? Enumerable.Empty<PhoneApplicationService>() : Application.Current.ApplicationLifetimeObjects.OfType<PhoneApplicationService>();
        }

        public bool IsRunning { get { return Application.Current != null && !Application.Current.Ended; } }

        /// <summary>Runs one command (see the README) and gives the screen after it.</summary>
        public string Send(string command)
        {
            Dispatcher.Current.Attach();
            command = command.Trim();
            var sp = command.IndexOf(' ');
            var verb = sp < 0 ? command : command.Substring(0, sp);
            var rest = sp < 0 ? "" : command.Substring(sp + 1);
            Dispatcher.Run(() => Do(verb, rest));
            Dispatcher.Current.Pump();
            return Screen();
        }

        private void Do(string verb, string rest)
        {
            if (Agent != null) { AgentCommand(verb); return; }
            if (!IsRunning && verb != "start") throw new CommandException("The app is not running: `start` starts it again");
            switch (verb)
            {
                case "tap": Tap(Find(rest)); break;
                case "doubletap": Bubble(Find(rest), e => e.RaiseDoubleTap(new GestureEventArgs { OriginalSource = e })); break;
                case "hold": Hold(Find(rest)); break;
                case "type":
                    {
                        var target = FindTyped(ref rest);
                        TypeInto(target, rest);
                        break;
                    }
                case "select":
                    {
                        int sp = rest.LastIndexOf(' ');
                        Select(Find(rest.Substring(0, sp)), int.Parse(rest.Substring(sp + 1)));
                        break;
                    }
                // The pivot moves to the page at the given index at once, with no swipe gesture as
                // on the phone.
                case "pivot": Select(Shown().First(e => e is Pivot), int.Parse(rest)); break;
                case "appbar":
                    {
                        var bar = Page == null ? null : Page.ApplicationBar;
                        var item = bar == null ? null : bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()).FirstOrDefault(i => i.Text == rest);
                        if (item == null) throw new CommandException("No app bar item " + rest);
                        if (item.IsEnabled) item.PerformClick();
                        break;
                    }
                case "answer": MessageBox.NextAnswer = rest == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK; break;
                case "choose":
                    {
                        var c = Chooser.Pending;
                        Chooser.Pending = null;
                        if (c != null) c(rest);
                        break;
                    }
                case "back": Back(); break;
                case "wait": Dispatcher.Current.Wait(int.Parse(rest)); break;
                case "close": Close(); break;
                case "start": HostLog.Write("app: started again"); Launch(); break;
                default: throw new CommandException("Unknown command " + verb);
            }
        }

        private void Back()
        {
            var open = Popup.Open.LastOrDefault();
            var e = new CancelEventArgs();
            if (Page != null) Page.RaiseBackKeyPress(e);
            if (e.Cancel) return;
            if (open != null && Popup.Open.Contains(open)) { open.IsOpen = false; return; }
            if (Frame != null && Frame.CanGoBack) Frame.GoBack();
            else Close();
        }

        private void Close()
        {
            foreach (var s in Services()) s.RaiseClosing();
            // Closing only marks the app ended, and its objects stay alive. So the screen can
            // still show it as not running and `start` can launch it again, while on the phone the
            // app's process ends.
            if (Application.Current != null) Application.Current.Ended = true;
            HostLog.Write("app: closed");
        }

        /// <summary>The shown elements: the open popups (newest first), then the page.</summary>
        private IEnumerable<UIElement> Shown()
        {
            var roots = Popup.Open.AsEnumerable().Reverse().Select(p => (UIElement)p).ToList();
            if (Page != null) roots.Add(Page);
            // Elements with Opacity 0 count as hidden here, so commands can't find them, while on
            // the phone they still take taps.
            foreach (var r in roots)
                foreach (var e in Tree.SelfAndDescendants(r))
                    if (Tree.IsShown(e) && e.Opacity > 0) yield return e;
        }

        /// <summary>The element named X, or the first shown one whose text is X.</summary>
        public UIElement Find(string x)
        {
            var all = Shown().ToList();
            return all.OfType<FrameworkElement>().FirstOrDefault(e => e.Name == x)
                ?? all.FirstOrDefault(e => Screens.OwnText(e) == x)
                ?? throw new CommandException("Nothing shown is named or reads " + x);
        }

        /// <summary>For `type X TEXT`: the longest prefix of the words that names a shown element.</summary>
        private UIElement FindTyped(ref string rest)
        {
            var words = rest.Split(' ');
            for (int n = words.Length - 1; n >= 1; n--)
            {
                var x = string.Join(" ", words.Take(n));
                UIElement e = null;
                try { e = Find(x); } catch (ArgumentException) { }
                if (e == null) continue;
                rest = string.Join(" ", words.Skip(n));
                if (e.GetType().GetProperty("Text") != null && !(e is TextBlock)) return e;
                // A label or a prompt's title: the first text box after it.
                return Shown().SkipWhile(s => s != e).FirstOrDefault(s => s is TextBox) ?? e;
            }
            var only = words.Length == 1 ? Shown().FirstOrDefault(s => s is TextBox) : null;
            if (only == null) throw new CommandException("Nothing to type into: " + rest);
            return only;
        }

        private static void TypeInto(UIElement target, string text)
        {
            var c = target as Control;
            if (c != null) c.Focus();
            var box = target as TextBox;
            if (box != null)
            {
                // The whole text goes in at once with the caret at its end, and no key events are
                // raised; on the phone each keystroke is a key event of its own.
                box.Text = text;
                box.Select(text.Length, 0);
                return;
            }
            var p = target.GetType().GetProperty("Text");
            p.SetValue(target, text);
        }

        private static void Select(UIElement target, int index)
        {
            var p = target.GetType().GetProperty("SelectedIndex");
            if (p != null && p.CanWrite) { p.SetValue(target, index); return; }
            var items = target is ItemsControl ? ((ItemsControl)target).Items : (System.Collections.IEnumerable)target.GetType().GetProperty("ItemsSource").GetValue(target);
            target.GetType().GetProperty("SelectedItem").SetValue(target, items.Cast<object>().ElementAt(index));
        }

        private static void Bubble(UIElement from, Action<UIElement> raise)
        {
            for (var e = from; e != null; e = e.VisualParent) raise(e);
        }

        private void Tap(UIElement target)
        {
            var down = new MouseButtonEventArgs { OriginalSource = target };
            // The tap goes to the element found by name or text with no hit testing, so an element
            // covered by another one still gets it, unlike on the phone.
            for (var e = target; e != null && !down.Handled; e = e.VisualParent) e.RaiseMouseDown(down);
            var up = new MouseButtonEventArgs { OriginalSource = target };
            for (var e = target; e != null && !up.Handled; e = e.VisualParent) e.RaiseMouseUp(up);
            // A list selects the item whose element was tapped.
            for (var e = target; e != null && e.VisualParent != null; e = e.VisualParent)
            {
                var list = e.VisualParent as ItemsControl;
                if (list == null) continue;
                int i = list.Containers().IndexOf(e);
                if (i >= 0)
                {
                    if (list is Selector || list.GetType().GetProperty("SelectedItem") != null) Select(list, i);
                    break;
                }
            }
            var control = target as Control ?? Ancestors(target).OfType<TextBox>().FirstOrDefault();
            if (control != null) control.Focus();
            var button = Ancestors(target).OfType<ButtonBase>().FirstOrDefault();
            if (button != null && button.IsEnabled) button.OnClick();
            var tap = new GestureEventArgs { OriginalSource = target };
            for (var e = target; e != null && !tap.Handled; e = e.VisualParent) e.RaiseTap(tap);
        }

        private void Hold(UIElement target)
        {
            var hold = new GestureEventArgs { OriginalSource = target };
            for (var e = target; e != null && !hold.Handled; e = e.VisualParent) e.RaiseHold(hold);
            foreach (var e in Ancestors(target))
            {
                var menu = ContextMenuService.GetContextMenu(e);
                if (menu == null) continue;
                menu.Owner = e;
                menu.DataContext = ((FrameworkElement)e).DataContext;
                menu.IsOpen = true;
                break;
            }
        }

        private static IEnumerable<UIElement> Ancestors(UIElement e)
        {
            for (; e != null; e = e.VisualParent) yield return e;
        }

        /// <summary>What the phone shows now, as text.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            if (Agent == null)
            {
                sb.AppendLine("== " + Title + (Frame != null && Frame.CurrentSource != null ? " : " + Frame.CurrentSource.OriginalString : "") + (IsRunning ? "" : " (not running)") + " ==");
                if (Page != null && IsRunning)
                {
                    var progress = SystemTray.GetProgressIndicator(Page) ?? SystemTray.ProgressIndicator;
                    if (progress != null && progress.IsVisible) sb.AppendLine("[progress] " + progress.Text);
                    foreach (var line in Screens.Render(Page)) sb.AppendLine(line);
                    var bar = Page.ApplicationBar;
                    if (bar != null && bar.IsVisible)
                    {
                        Func<object, string> item = o => { var i = (ApplicationBarMenuItem)o; return "(" + i.Text + (i.IsEnabled ? "" : " - disabled") + ")"; };
                        sb.AppendLine("[app bar] " + string.Join(" ", bar.Buttons.Cast<object>().Select(item))
                            + (bar.MenuItems.Count > 0 ? " | menu: " + string.Join(" ", bar.MenuItems.Cast<object>().Select(item)) : ""));
                    }
                    foreach (var p in Popup.Open.ToList())
                    {
                        sb.AppendLine("[popup]");
                        foreach (var line in Screens.Render(p)) sb.AppendLine("  " + line);
                    }
                }
            }
            lock (HostLog.Lines)
            {
                for (; _logShown < HostLog.Lines.Count; _logShown++) sb.AppendLine("* " + HostLog.Lines[_logShown]);
                if (_logShown > HostLog.Lines.Count) _logShown = HostLog.Lines.Count;
            }
            return sb.ToString();
        }
    }
}
