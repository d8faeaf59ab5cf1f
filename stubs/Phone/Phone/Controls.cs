// Stand-in for the phone's own controls (Microsoft.Phone.Controls): Pivot with its items and
// events, and LongListSelector; they hold their items and selection for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs(PivotItem item) { Item = item; }
        public PivotItem Item { get; private set; }
    }

    public partial class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public partial class Pivot : Selector
    {
        public Pivot()
        {
            Loaded += (s, e) => { if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0; };
        }

        public object Title { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
        public event EventHandler<PivotItemEventArgs> LoadedPivotItem;
        public event EventHandler<PivotItemEventArgs> LoadingPivotItem;
        public event EventHandler<PivotItemEventArgs> UnloadedPivotItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Events are raised only for items that are themselves PivotItem objects; a data item
            // from ItemsSource raises none here, whereas the phone's Pivot raises them with the
            // item's generated PivotItem container.
            foreach (var old in e.RemovedItems) if (old is PivotItem) UnloadedPivotItem?.Invoke(this, new PivotItemEventArgs((PivotItem)old));
            foreach (var now in e.AddedItems) if (now is PivotItem) LoadingPivotItem?.Invoke(this, new PivotItemEventArgs((PivotItem)now));
            base.OnSelectionChanged(e);
            foreach (var now in e.AddedItems) if (now is PivotItem) LoadedPivotItem?.Invoke(this, new PivotItemEventArgs((PivotItem)now));
        }
    }

    public partial class LongListSelector : ItemsControl
    {
        private object _selectedItem;
        public new IList ItemsSource { get { return (IList)base.ItemsSource; } set { base.ItemsSource = value; } }
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(value, _selectedItem)) return;
                var removed = _selectedItem;
                _selectedItem = value;
                SelectionChanged?.Invoke(this, SelectionChangedEventArgs.From(removed, value, this));
            }
        }

        internal override void OnItemsReloaded() { _selectedItem = null; }
    }
}
