// Stand-in for the Windows Phone Toolkit's controls that FIT's schedule and contacts use
// (Microsoft.Phone.Controls): AutoCompleteBox offers the items that its ItemFilter keeps for the
// typed text, and a tap on an offer (or the host's `select`) picks one; ListPicker keeps a
// selected item, the first one to begin with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);

    public partial class AutoCompleteBox : Control, IScreenText
    {
        /// <summary>The drop-down: the offers for the text typed.</summary>
        private readonly ListBox _offers = new ListBox();
        private IEnumerable _itemsSource;
        private string _text = "";
        private object _selectedItem;

        public AutoCompleteBox()
        {
            Tree.Attach(this, _offers);
            _offers.SelectionChanged += (s, e) => { if (_offers.SelectedItem != null) SelectedItem = _offers.SelectedItem; };
        }

        public IEnumerable ItemsSource { get { return _itemsSource; } set { _itemsSource = value; Offer(true); } }
        public AutoCompleteFilterPredicate<object> ItemFilter { get; set; }
        /// <summary>The item's property that gives its text.</summary>
        public string ValueMemberPath { get { return _offers.DisplayMemberPath; } set { _offers.DisplayMemberPath = value; } }
        public event SelectionChangedEventHandler SelectionChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                if (_selectedItem != null && TextOf(_selectedItem) != _text) SelectedItem = null;
                Offer(true);
            }
        }

        /// <summary>The picked item: its text becomes the box's text and the drop-down closes.</summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(value, _selectedItem)) return;
                var removed = _selectedItem;
                _selectedItem = value;
                if (value != null) { _text = TextOf(value); Offer(false); }
                SelectionChanged?.Invoke(this, SelectionChangedEventArgs.From(removed, value, this));
            }
        }

        private string TextOf(object item)
        {
            var p = ValueMemberPath == null ? null : item.GetType().GetProperty(ValueMemberPath);
            return Convert.ToString(p != null ? p.GetValue(item) : item);
        }

        private void Offer(bool open)
        {
            _offers.ItemsSource = open && _text.Length > 0 && _itemsSource != null
                ? _itemsSource.Cast<object>().Where(i => ItemFilter == null || ItemFilter(_text, i)).ToList() : null;
        }

        protected internal override IEnumerable<UIElement> GetVisualChildren() { return new[] { _offers }; }

        public IEnumerable<string> ScreenLines()
        {
            return new[] { "[" + (Name != null ? Name + ": " : "") + _text + "]" }.Concat(Screens.Render(_offers));
        }
    }

    public partial class ListPicker : Selector
    {
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
        }
    }
}
