// Stand-in for Silverlight's controls (System.Windows.Controls): panels, text, buttons, lists,
// templates and popups, holding their state and raising their events; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using PhoneStandIn;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }
    public enum SelectionMode { Single, Multiple, Extended }

    /// <summary>A collection of child elements that keeps their parent link.</summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement _owner;
        public UIElementCollection(UIElement owner) { _owner = owner; }
        protected override void InsertItem(int index, UIElement item) { base.InsertItem(index, item); Tree.Attach(_owner, item); }
        protected override void SetItem(int index, UIElement item) { Tree.Detach(this[index]); base.SetItem(index, item); Tree.Attach(_owner, item); }
        protected override void RemoveItem(int index) { Tree.Detach(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var e in this) Tree.Detach(e); base.ClearItems(); }
    }

    public partial class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        protected internal override IEnumerable<UIElement> GetVisualChildren() { return Children; }
    }

    public struct GridLength
    {
        public GridLength(double value) { Value = value; }
        public double Value { get; set; }
        public static GridLength Auto { get { return new GridLength(double.NaN); } }
        public static GridLength Parse(string s)
        {
            if (s == "Auto") return Auto;
            // Star and pixel sizes are not told apart here: "2*" and "2" both give a Value of 2,
            // and "*" gives 1, while Silverlight's GridLength also keeps a GridUnitType.
            s = s.TrimEnd('*');
            return new GridLength(s.Length == 0 ? 1 : double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class RowDefinition : DependencyObject { public GridLength Height { get; set; } }
    public class ColumnDefinition : DependencyObject { public GridLength Width { get; set; } }

    public partial class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty RowSpanProperty = DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(Grid), null);

        public Grid() { RowDefinitions = new List<RowDefinition>(); ColumnDefinitions = new List<ColumnDefinition>(); }
        public List<RowDefinition> RowDefinitions { get; private set; }
        public List<ColumnDefinition> ColumnDefinitions { get; private set; }

        public static void SetRow(FrameworkElement e, int v) { e.SetValue(RowProperty, v); }
        public static void SetColumn(FrameworkElement e, int v) { e.SetValue(ColumnProperty, v); }
        public static void SetRowSpan(FrameworkElement e, int v) { e.SetValue(RowSpanProperty, v); }
        public static void SetColumnSpan(FrameworkElement e, int v) { e.SetValue(ColumnSpanProperty, v); }
    }

    public partial class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public partial class Border : FrameworkElement
    {
        private UIElement _child;
        public UIElement Child { get { return _child; } set { Tree.Detach(_child); _child = value; Tree.Attach(this, value); } }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        protected internal override IEnumerable<UIElement> GetVisualChildren() { return _child == null ? Enumerable.Empty<UIElement>() : new[] { _child }; }
    }

    public partial class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(""));
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value ?? ""); } }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 20;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Thickness Padding { get; set; }
    }

    public enum TextTrimming { None, WordEllipsis }

    public partial class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));
        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public double FontSize { get; set; } = 20;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }
        public VerticalAlignment VerticalContentAlignment { get; set; }
        protected object DefaultStyleKey { get; set; }

        /// <summary>The control that has the focus, if any.</summary>
        internal static Control Focused;

        /// <summary>
        /// Focus in this stub always succeeds and ignores IsEnabled, while Silverlight returns
        /// false for a control that cannot take focus, such as a disabled one.
        /// </summary>
        public bool Focus()
        {
            if (Focused == this) return true;
            var old = Focused;
            Focused = this;
            if (old != null) old.RaiseLostFocus();
            RaiseGotFocus();
            return true;
        }
    }

    public partial class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), null);
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set
            {
                Tree.Detach(GetValue(ContentProperty) as UIElement);
                SetValue(ContentProperty, value);
                Tree.Attach(this, value as UIElement);
                _templated = null;
            }
        }
        /// <summary>
        /// Changing ContentTemplate does not drop a copy already built here; only setting Content
        /// makes GetVisualChildren build a new one, while Silverlight applies the new template.
        /// </summary>
        public DataTemplate ContentTemplate { get; set; }
        private UIElement _templated;

        protected internal override IEnumerable<UIElement> GetVisualChildren()
        {
            var c = Content;
            if (c is UIElement) return new[] { (UIElement)c };
            if (c != null && ContentTemplate != null)
            {
                if (_templated == null) { _templated = ContentTemplate.LoadContent() as UIElement; Tree.Attach(this, _templated); ((FrameworkElement)_templated).DataContext = c; }
                return new[] { _templated };
            }
            // Content that is neither an element nor templated shows nothing in this stub, while
            // Silverlight shows its text through a default presenter.
            return Enumerable.Empty<UIElement>();
        }
    }

    public partial class UserControl : ContentControl { }

    public partial class ScrollViewer : ContentControl
    {
        public double VerticalOffset { get; private set; }
        /// <summary>
        /// The offset is stored as given, with no clamping, while Silverlight's ScrollViewer keeps
        /// it between zero and ScrollableHeight.
        /// </summary>
        public void ScrollToVerticalOffset(double offset) { VerticalOffset = offset; }
    }

    public partial class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
        /// <summary>
        /// ClickMode is only stored, so every mode behaves the same when the host calls OnClick.
        /// </summary>
        public ClickMode ClickMode { get; set; }
        /// <summary>What the button reads on screen: its text content.</summary>
        protected internal virtual string Label { get { return Content as string; } }
        /// <summary>What a press does: the host calls this when the button is tapped.</summary>
        protected internal virtual void OnClick() { Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
    }

    public enum ClickMode { Release, Press, Hover }

    public partial class Button : ButtonBase { }

    public partial class HyperlinkButton : ButtonBase
    {
        public string TargetName { get; set; }
    }

    public partial class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false));
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set
            {
                if (Equals(IsChecked, value)) return;
                SetValue(IsCheckedProperty, value);
                var args = new RoutedEventArgs { OriginalSource = this };
                // Setting null raises Unchecked in this stub, while Silverlight's ToggleButton
                // raises Indeterminate for null.
                if (value == true) { Checked?.Invoke(this, args); OnChecked(); }
                else Unchecked?.Invoke(this, args);
            }
        }
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
        internal virtual void OnChecked() { }
        protected internal override void OnClick() { OnToggle(); base.OnClick(); }
        protected virtual void OnToggle() { IsChecked = IsChecked != true; }
    }

    public partial class CheckBox : ToggleButton { }

    public partial class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }
        protected override void OnToggle() { IsChecked = true; }

        internal override void OnChecked()
        {
            // Unchecks the other buttons of the group: same GroupName, or with none, the same panel.
            UIElement scope = GroupName == null ? VisualParent : Tree.Root(this);
            if (scope == null) return;
            foreach (var r in Tree.Descendants(scope).OfType<RadioButton>())
                if (r != this && r.GroupName == GroupName && (GroupName != null || r.VisualParent == VisualParent)) r.IsChecked = false;
        }
    }

    public partial class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(""));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                value = value ?? "";
                if (value == Text) return;
                SetValue(TextProperty, value);
                // As on the phone, new text puts the caret back at the start.
                Select(0, 0);
                TextChanged?.Invoke(this, new TextChangedEventArgs { OriginalSource = this });
            }
        }
        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }
        /// <summary>
        /// Select only stores the two numbers and raises no SelectionChanged, while Silverlight's
        /// TextBox raises SelectionChanged when the selection moves.
        /// </summary>
        public void Select(int start, int length) { SelectionStart = start; SelectionLength = length; }
        public bool AcceptsReturn { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public InputScope InputScope { get; set; }
        public event TextChangedEventHandler TextChanged;
        public event RoutedEventHandler SelectionChanged;
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);
    public class TextChangedEventArgs : RoutedEventArgs { }

    public partial class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    /// <summary>Holds the XAML of a template; each LoadContent builds a new copy.</summary>
    public partial class FrameworkTemplate : DependencyObject
    {
        internal Func<object> Factory;
        public DependencyObject LoadContent() { return Factory == null ? null : (DependencyObject)Factory(); }
    }

    public partial class DataTemplate : FrameworkTemplate
    {
        public object DataType { get; set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems) { RemovedItems = removedItems; AddedItems = addedItems; }
        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }

        /// <summary>The change from one selected item (or none) to another.</summary>
        internal static SelectionChangedEventArgs From(object removed, object added, object source)
        {
            return new SelectionChangedEventArgs(removed == null ? new List<object>() : new List<object> { removed },
                added == null ? new List<object>() : new List<object> { added }) { OriginalSource = source };
        }
    }

    public class ItemCollection : ObservableCollection<object> { }

    public class ItemContainerGenerator
    {
        private readonly ItemsControl _owner;
        internal ItemContainerGenerator(ItemsControl owner) { _owner = owner; }
        public DependencyObject ContainerFromItem(object item)
        {
            int i = _owner.Items.IndexOf(item);
            return i < 0 ? null : ContainerFromIndex(i);
        }
        public DependencyObject ContainerFromIndex(int index)
        {
            var c = _owner.Containers();
            return index >= 0 && index < c.Count ? c[index] : null;
        }
    }

    public partial class ItemsControl : Control
    {
        private IEnumerable _itemsSource;
        private List<UIElement> _containers;
        private DataTemplate _itemTemplate;

        public ItemsControl()
        {
            Items = new ItemCollection();
            Items.CollectionChanged += (s, e) => OnItemsChanged(e);
            ItemContainerGenerator = new ItemContainerGenerator(this);
        }

        public ItemCollection Items { get; private set; }
        public ItemContainerGenerator ItemContainerGenerator { get; private set; }
        public DataTemplate ItemTemplate { get { return _itemTemplate; } set { _itemTemplate = value; Regenerate(); } }
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Items here is a full copy of the source, rebuilt by Reload on every change the source
        /// reports, and it stays writable; Silverlight makes Items read-only while ItemsSource is
        /// set and throws if Items was not empty.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var old = _itemsSource as INotifyCollectionChanged;
                if (old != null) old.CollectionChanged -= SourceChanged;
                _itemsSource = value;
                var now = value as INotifyCollectionChanged;
                if (now != null) now.CollectionChanged += SourceChanged;
                Reload();
            }
        }

        private void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) { Reload(); }

        private void Reload()
        {
            _reloading = true;
            Items.Clear();
            if (_itemsSource != null) foreach (var i in _itemsSource) Items.Add(i);
            _reloading = false;
            Regenerate();
            OnItemsReloaded();
        }

        private bool _reloading;
        internal virtual void OnItemsReloaded() { }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_reloading) Regenerate();
        }

        private void Regenerate()
        {
            if (_containers != null) foreach (var c in _containers) Tree.Detach(c);
            _containers = null;
        }

        /// <summary>The element shown for each item, made from ItemTemplate when it isn't one.</summary>
        internal List<UIElement> Containers()
        {
            if (_containers == null)
            {
                _containers = new List<UIElement>();
                foreach (var item in Items)
                {
                    var c = GetContainerForItem(item);
                    Tree.Attach(this, c);
                    _containers.Add(c);
                }
            }
            return _containers;
        }

        /// <summary>The element made from the item template for an item.</summary>
        protected UIElement FromTemplate(object item)
        {
            if (item is UIElement) return (UIElement)item;
            FrameworkElement e = ItemTemplate != null ? ItemTemplate.LoadContent() as FrameworkElement : null;
            if (e == null)
            {
                // DisplayMemberPath is looked up as a single public property name, so a dotted
                // path finds nothing and the item itself is shown, while Silverlight follows the
                // whole path.
                var p = DisplayMemberPath == null || item == null ? null : item.GetType().GetProperty(DisplayMemberPath);
                e = new TextBlock { Text = Convert.ToString(p != null ? p.GetValue(item) : item) };
            }
            e.DataContext = item;
            return e;
        }

        protected virtual UIElement GetContainerForItem(object item) { return FromTemplate(item); }

        protected internal override IEnumerable<UIElement> GetVisualChildren() { return Containers(); }
    }

    public partial class ListBoxItem : ContentControl
    {
    }

    public partial class Selector : ItemsControl
    {
        private int _selectedIndex = -1;
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex) return;
                var removed = SelectedItem;
                _selectedIndex = value;
                OnSelectionChanged(SelectionChangedEventArgs.From(removed, SelectedItem, this));
            }
        }

        public object SelectedItem
        {
            get { return _selectedIndex >= 0 && _selectedIndex < Items.Count ? Items[_selectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e) { SelectionChanged?.Invoke(this, e); }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // An insert or removal before the selected item leaves the index unchanged, so
            // SelectedItem can become a different item; Silverlight's Selector keeps the same item
            // selected. A reload always clears the selection, because its Clear arrives as a
            // Reset.
            if (_selectedIndex >= Items.Count || e.Action == NotifyCollectionChangedAction.Reset) SelectedIndex = -1;
        }
    }

    public partial class ListBox : Selector
    {
        /// <summary>
        /// SelectionMode is only stored; one item at most is ever selected, whatever its value.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }

        protected override UIElement GetContainerForItem(object item)
        {
            if (item is ListBoxItem) return (ListBoxItem)item;
            return new ListBoxItem { Content = FromTemplate(item), DataContext = item };
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>A popup: while open, the host shows its child over the page.</summary>
    public partial class Popup : FrameworkElement
    {
        /// <summary>The popups that are open now, oldest first.</summary>
        internal static readonly List<Popup> Open = new List<Popup>();
        private UIElement _child;
        private bool _isOpen;

        public UIElement Child { get { return _child; } set { Tree.Detach(_child); _child = value; Tree.Attach(this, value); } }
        public double VerticalOffset { get; set; }
        public event EventHandler Opened;
        public event EventHandler Closed;

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (value == _isOpen) return;
                _isOpen = value;
                if (value)
                {
                    Open.Add(this);
                    foreach (var fe in Tree.SelfAndDescendants(this).OfType<FrameworkElement>()) fe.RaiseLoaded();
                    Opened?.Invoke(this, EventArgs.Empty);
                }
                else { Open.Remove(this); Closed?.Invoke(this, EventArgs.Empty); }
            }
        }

        protected internal override IEnumerable<UIElement> GetVisualChildren() { return _child == null ? Enumerable.Empty<UIElement>() : new[] { _child }; }
    }

}
