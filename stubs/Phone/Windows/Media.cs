// Stand-in for Silverlight's media, input and markup types (System.Windows.Media, .Input,
// .Markup): colours and brushes with their values, transforms, images, storyboards and the input
// events' arguments. Nothing is drawn or animated on screen; a storyboard sets its end values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }

        public static Color Parse(string s)
        {
            if (s.StartsWith("#"))
            {
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber);
                if (s.Length <= 7) v |= 0xFF000000;
                return FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            var p = typeof(Colors).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (p == null) throw new FormatException("Unknown colour " + s);
            return (Color)p.GetValue(null);
        }
    }

    public static partial class Colors
    {
        private static Color C(uint v) { return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v); }
        public static Color Black { get { return C(0xFF000000); } }
        public static Color Blue { get { return C(0xFF0000FF); } }
        public static Color Brown { get { return C(0xFFA52A2A); } }
        public static Color Cyan { get { return C(0xFF00FFFF); } }
        public static Color DarkGray { get { return C(0xFFA9A9A9); } }
        public static Color Gray { get { return C(0xFF808080); } }
        public static Color Green { get { return C(0xFF008000); } }
        public static Color LightGray { get { return C(0xFFD3D3D3); } }
        public static Color Magenta { get { return C(0xFFFF00FF); } }
        public static Color Orange { get { return C(0xFFFFA500); } }
        public static Color Purple { get { return C(0xFF800080); } }
        public static Color Red { get { return C(0xFFFF0000); } }
        public static Color Transparent { get { return C(0x00FFFFFF); } }
        public static Color White { get { return C(0xFFFFFFFF); } }
        public static Color Yellow { get { return C(0xFFFFFF00); } }
    }

    public class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Transform Transform { get; set; }
    }

    public partial class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public static SolidColorBrush Parse(string s) { return new SolidColorBrush(Color.Parse(s)); }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class FontFamily
    {
        public FontFamily(string source) { Source = source; }
        public string Source { get; private set; }
    }

    public struct FontWeight
    {
        internal int Weight;
        /// <summary>
        /// Only "Bold" maps to 700; every other name, SemiBold or Light included, gives 400 here,
        /// while Silverlight's FontWeights keep their own weights.
        /// </summary>
        public static FontWeight Parse(string s) { return new FontWeight { Weight = s == "Bold" ? 700 : 400 }; }
    }

    public class Transform : DependencyObject { }
    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{

    public class BitmapSource : ImageSource
    {
        /// <summary>The image's bytes, as they were given.</summary>
        internal byte[] Data;
        /// <summary>
        /// Only copies the stream's bytes into Data, unlike Silverlight, which decodes the image;
        /// no pixel size becomes known, and a stream that is not an image is stored all the same.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            var m = new MemoryStream();
            streamSource.CopyTo(m);
            Data = m.ToArray();
        }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; private set; }
        public static Duration Parse(string s) { return new Duration(TimeSpan.Parse(s, CultureInfo.InvariantCulture)); }
        public static implicit operator Duration(TimeSpan t) { return new Duration(t); }
    }

    public struct RepeatBehavior { }

    public enum FillBehavior { HoldEnd, Stop }

    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public TimeSpan? BeginTime { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }
        public FillBehavior FillBehavior { get; set; }
        public event EventHandler Completed;
        internal void RaiseCompleted() { Completed?.Invoke(this, EventArgs.Empty); }
        /// <summary>Sets what the animation leaves when it ends.</summary>
        internal virtual void Finish(DependencyObject storyboardTarget) { }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }

        internal override void Finish(DependencyObject storyboardTarget)
        {
            // Only the attached Target is read, here or from the storyboard; TargetName is never
            // resolved, so a name-based target is left unchanged, unlike Silverlight.
            var target = Storyboard.GetTarget(this) ?? storyboardTarget;
            var path = Storyboard.GetTargetProperty(this);
            // With no To, nothing is set and From is never used, whereas Silverlight animates
            // toward the base value.
            if (target == null || path == null || To == null) return;
            var name = path.Path.Trim('(', ')');
            name = name.Substring(name.LastIndexOf('.') + 1);
            var p = target.GetType().GetProperty(name);
            if (p != null && p.CanWrite) p.SetValue(target, To.Value);
        }
    }

    public partial class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.RegisterAttached("Target", typeof(DependencyObject), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);

        public Storyboard() { Children = new List<Timeline>(); }
        public List<Timeline> Children { get; private set; }

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.SetValue(TargetProperty, target); }
        public static DependencyObject GetTarget(Timeline timeline) { return (DependencyObject)timeline.GetValue(TargetProperty); }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.SetValue(TargetPropertyProperty, path); }
        public static PropertyPath GetTargetProperty(Timeline element) { return (PropertyPath)element.GetValue(TargetPropertyProperty); }

        /// <summary>Plays the storyboard: its animations set their end values when its time has passed.</summary>
        public void Begin()
        {
            // The wait is the longest Duration of the storyboard and its children; BeginTime and
            // RepeatBehavior are ignored here, unlike Silverlight.
            long ms = (long)Math.Max(Duration.TimeSpan.TotalMilliseconds, Children.Count == 0 ? 0 : Children.Max(c => c.Duration.TimeSpan.TotalMilliseconds));
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(Math.Max(1, ms)) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                if (_stopped) return;
                foreach (var c in Children) { c.Finish(GetTarget(this)); c.RaiseCompleted(); }
                RaiseCompleted();
            };
            _stopped = false;
            timer.Start();
        }

        private bool _stopped;
        /// <summary>
        /// Stop only cancels a pending finish, while Silverlight's Stop returns animated properties
        /// to their base values.
        /// </summary>
        public void Stop() { _stopped = true; }
        /// <summary>
        /// Pause and Resume do nothing here, so a paused storyboard still finishes when its timer
        /// fires.
        /// </summary>
        public void Pause() { }
        public void Resume() { }
    }
}

namespace System.Windows
{
    public partial class PropertyPath
    {
        public PropertyPath(string path, params object[] pathParameters)
        {
            Path = path;
            if (pathParameters != null && pathParameters.Length > 0 && pathParameters[0] is DependencyProperty)
                Path = ((DependencyProperty)pathParameters[0]).Name;
        }
        public PropertyPath(object parameter) { Path = parameter is DependencyProperty ? ((DependencyProperty)parameter).Name : Convert.ToString(parameter); }
        public string Path { get; private set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
        /// <summary>
        /// Always returns (0,0) in this stub, unlike Silverlight, which gives the touch position.
        /// </summary>
        public Point GetPosition(UIElement relativeTo) { return new Point(); }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        public Point GetPosition(UIElement relativeTo) { return new Point(); }
    }

    public class MouseButtonEventArgs : MouseEventArgs { public bool Handled { get; set; } }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public enum Key
    {
        None, Back, Tab, Enter, Shift, Ctrl, Alt, CapsLock, Escape, Space, PageUp, PageDown, End, Home,
        Left, Up, Right, Down, Insert, Delete,
        D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Unknown
    }

    public enum InputScopeNameValue
    {
        Default, Url, EmailSmtpAddress, Number, TelephoneNumber, Text, Chat, Search, NameOrPhoneNumber, EmailNameOrAddress, Maps
    }

    public class InputScopeName : DependencyObject
    {
        public InputScopeName() { }
        public InputScopeName(InputScopeNameValue nameValue) { NameValue = nameValue; }
        public InputScopeNameValue NameValue { get; set; }
    }

    public class InputScope : DependencyObject
    {
        public InputScope() { Names = new List<InputScopeName>(); }
        public System.Collections.IList Names { get; private set; }
        public static InputScope Parse(string s)
        {
            var i = new InputScope();
            i.Names.Add(new InputScopeName((InputScopeNameValue)Enum.Parse(typeof(InputScopeNameValue), s)));
            return i;
        }
    }
}

namespace System.Windows.Markup
{
    public class XmlLanguage
    {
        private XmlLanguage(string tag) { IetfLanguageTag = tag; }
        public string IetfLanguageTag { get; private set; }
        public static XmlLanguage GetLanguage(string ietfLanguageTag) { return new XmlLanguage(ietfLanguageTag); }
    }
}
