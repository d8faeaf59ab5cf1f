// Stand-in for Silverlight's element tree (System.Windows): UIElement, FrameworkElement, their
// events, bindings and name scopes. Elements are not drawn; the console host prints their texts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum FlowDirection { LeftToRight, RightToLeft }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static Thickness Parse(string s)
        {
            var p = s.Split(',', ' ').Where(x => x.Length > 0).Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return p.Length == 1 ? new Thickness(p[0]) : p.Length == 2 ? new Thickness(p[0], p[1], p[0], p[1]) : new Thickness(p[0], p[1], p[2], p[3]);
        }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniform) { TopLeft = TopRight = BottomRight = BottomLeft = uniform; }
        public double TopLeft, TopRight, BottomRight, BottomLeft;
        /// <summary>
        /// Only the first of the comma-separated values is used: "2,4,6,8" gives 2 at every corner
        /// here, while Silverlight takes four corners.
        /// </summary>
        public static CornerRadius Parse(string s) { return new CornerRadius(double.Parse(s.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public partial class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        public Visibility Visibility { get { return (Visibility)GetValue(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }
        public double Opacity { get { return (double)GetValue(OpacityProperty); } set { SetValue(OpacityProperty, value); } }
        public Transform RenderTransform { get; set; }
        public Projection Projection { get; set; }
        public CacheMode CacheMode { get; set; }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<GestureEventArgs> Hold;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;

        /// <summary>The element's parent in the tree (or the popup that holds it).</summary>
        internal UIElement VisualParent;
        internal override DependencyObject InheritanceParent { get { return VisualParent; } }

        /// <summary>The elements shown inside this one, in order.</summary>
        protected internal virtual IEnumerable<UIElement> GetVisualChildren() { return Enumerable.Empty<UIElement>(); }

        internal void RaiseTap(GestureEventArgs e) { Tap?.Invoke(this, e); }
        internal void RaiseDoubleTap(GestureEventArgs e) { DoubleTap?.Invoke(this, e); }
        internal void RaiseHold(GestureEventArgs e) { Hold?.Invoke(this, e); }
        internal void RaiseMouseDown(MouseButtonEventArgs e) { MouseLeftButtonDown?.Invoke(this, e); }
        internal void RaiseMouseUp(MouseButtonEventArgs e) { MouseLeftButtonUp?.Invoke(this, e); }
        internal void RaiseGotFocus() { GotFocus?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
        internal void RaiseLostFocus() { LostFocus?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
    }

    public partial class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), new PropertyMetadata(null));
        static FrameworkElement() { DataContextProperty.Inherits = true; }

        private Style _style;
        private ResourceDictionary _resources;
        internal Dictionary<string, object> NameScope;
        internal List<KeyValuePair<PropertyInfo, Binding>> Bindings;
        internal bool IsLoaded;

        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataContext { get { return GetValue(DataContextProperty); } set { SetValue(DataContextProperty, value); } }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        /// <summary>
        /// No layout runs: ActualWidth is Width, or 480 when unset, and ActualHeight is Height, or
        /// 800; in Silverlight both come from layout.
        /// </summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? 480 : Width; } }
        public double ActualHeight { get { return double.IsNaN(Height) ? 800 : Height; } }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public FlowDirection FlowDirection { get; set; }
        public XmlLanguage Language { get; set; }
        public DependencyObject Parent { get { return VisualParent; } }

        public ResourceDictionary Resources
        {
            get { return _resources ?? (_resources = new ResourceDictionary()); }
            set { _resources = value; }
        }

        public Style Style
        {
            get { return _style; }
            // The setters are applied at once, BasedOn first; TargetType is never checked here,
            // while Silverlight rejects a style whose TargetType does not match the element.
            set { _style = value; if (value != null) value.ApplyTo(this); }
        }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        internal void RaiseLoaded()
        {
            if (IsLoaded) return;
            IsLoaded = true;
            Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal void RaiseUnloaded()
        {
            if (!IsLoaded) return;
            IsLoaded = false;
            Unloaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        /// <summary>Finds a named element in this element's name scope (or below it).</summary>
        public object FindName(string name)
        {
            for (UIElement e = this; e != null; e = e.VisualParent)
            {
                var fe = e as FrameworkElement;
                object found;
                if (fe != null && fe.NameScope != null && fe.NameScope.TryGetValue(name, out found)) return found;
            }
            // When no name scope up the parent chain has the name, the first descendant with that
            // Name is returned; Silverlight's FindName looks only in name scopes.
            return PhoneStandIn.Tree.Descendants(this).OfType<FrameworkElement>().FirstOrDefault(x => x.Name == name);
        }

        internal void AddBinding(PropertyInfo prop, Binding binding)
        {
            if (Bindings == null) Bindings = new List<KeyValuePair<PropertyInfo, Binding>>();
            Bindings.Add(new KeyValuePair<PropertyInfo, Binding>(prop, binding));
            binding.Apply(this, prop);
        }

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty) RefreshBindings(this);
        }

        /// <summary>Evaluates again the bindings of an element and the elements below it.</summary>
        internal static void RefreshBindings(UIElement root)
        {
            foreach (var fe in PhoneStandIn.Tree.SelfAndDescendants(root).OfType<FrameworkElement>().ToList())
                if (fe.Bindings != null)
                    foreach (var b in fe.Bindings) b.Value.Apply(fe, b.Key);
        }
    }

    public class Style
    {
        public Style() { Setters = new List<Setter>(); }
        public Style(Type targetType) : this() { TargetType = targetType; }
        public Type TargetType { get; set; }
        public Style BasedOn { get; set; }
        public List<Setter> Setters { get; private set; }

        internal void ApplyTo(FrameworkElement e)
        {
            if (BasedOn != null) BasedOn.ApplyTo(e);
            foreach (var s in Setters)
            {
                var p = e.GetType().GetProperty(s.PropertyName);
                if (p != null && p.CanWrite) p.SetValue(e, PhoneStandIn.Xaml.Convert(s.Value, p.PropertyType));
            }
        }
    }

    public class Setter
    {
        public string PropertyName { get; set; }
        public object Value { get; set; }
        public string Property { get { return PropertyName; } set { PropertyName = value; } }
    }

    public partial class ResourceDictionary : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
        public bool Contains(object key) { return ContainsKey(key); }
    }

    public class Projection : DependencyObject { }
    public class CacheMode : DependencyObject { }
}

namespace System.Windows.Data
{
    public enum BindingMode { OneWay, OneTime, TwoWay }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }

    /// <summary>A one-way binding from the DataContext (or Source) along a dotted path.</summary>
    public class Binding
    {
        public Binding() { }
        public Binding(string path) { Path = new PropertyPath(path); }
        public PropertyPath Path { get; set; }
        public object Source { get; set; }
        /// <summary>
        /// Mode is never read, so every binding is one-way here and TwoWay never writes back to the
        /// source, unlike Silverlight.
        /// </summary>
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public string ElementName { get; set; }

        internal void Apply(FrameworkElement target, PropertyInfo prop)
        {
            object value = Source ?? target.DataContext;
            if (ElementName != null) value = target.FindName(ElementName);
            bool sourceGiven = Source != null || ElementName != null;
            if (value == null && !sourceGiven) return;
            if (Path != null && Path.Path.Length > 0 && Path.Path != ".")
                foreach (var part in Path.Path.Split('.'))
                {
                    if (value == null) break;
                    var watched = value as INotifyPropertyChanged;
                    if (watched != null) Watch(watched, target, prop);
                    var p = value.GetType().GetProperty(part);
                    value = p == null ? null : p.GetValue(value);
                }
            if (Converter != null) value = Converter.Convert(value, prop.PropertyType, ConverterParameter, System.Globalization.CultureInfo.CurrentCulture);
            if (StringFormat != null) value = string.Format("{0:" + StringFormat + "}", value);
            prop.SetValue(target, PhoneStandIn.Xaml.Convert(value, prop.PropertyType));
        }

        private readonly HashSet<object> _watched = new HashSet<object>();

        private void Watch(INotifyPropertyChanged source, FrameworkElement target, PropertyInfo prop)
        {
            if (!_watched.Add(source)) return;
            source.PropertyChanged += (s, e) => Apply(target, prop);
        }
    }
}
