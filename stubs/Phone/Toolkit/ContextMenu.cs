// Stand-in for the Windows Phone Toolkit's context menu (Microsoft.Phone.Controls): a menu that an
// element holds through ContextMenuService; the host's `hold` opens it as a popup, a tap on an
// item clicks it and closes the menu.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public static class ContextMenuService
    {
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(ContextMenu), typeof(ContextMenuService), null);
        public static ContextMenu GetContextMenu(DependencyObject element) { return (ContextMenu)element.GetValue(ContextMenuProperty); }
        public static void SetContextMenu(DependencyObject element, ContextMenu value) { element.SetValue(ContextMenuProperty, value); }
    }

    public partial class ContextMenu : ItemsControl
    {
        private Popup _popup;
        /// <summary>The element whose menu this is.</summary>
        public DependencyObject Owner { get; internal set; }
        public event RoutedEventHandler Opened;
        public event RoutedEventHandler Closed;

        public bool IsOpen
        {
            get { return _popup != null && _popup.IsOpen; }
            set
            {
                if (value == IsOpen) return;
                if (value)
                {
                    _popup = new Popup { Child = this };
                    _popup.IsOpen = true;
                    Opened?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
                }
                else
                {
                    _popup.IsOpen = false;
                    _popup.Child = null;
                    Closed?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
                }
            }
        }
    }

    public partial class MenuItem : ButtonBase
    {
        public object Header { get; set; }

        protected internal override void OnClick()
        {
            for (var p = VisualParent; p != null; p = p.VisualParent)
                if (p is ContextMenu) { ((ContextMenu)p).IsOpen = false; break; }
            base.OnClick();
        }
    }
}
