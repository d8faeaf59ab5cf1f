// Stand-in for the Windows Phone Toolkit's ExpanderView (Microsoft.Phone.Controls): a header (made
// from HeaderTemplate) over its items, which it shows only while expanded; a tap on the header
// expands or collapses it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class ExpanderView : ItemsControl, IScreenText
    {
        private object _headerValue;
        private UIElement _header;

        public ExpanderView()
        {
            Tap += (s, e) =>
            {
                if (e.OriginalSource == this || Tree.SelfAndDescendants(HeaderElement()).Contains(e.OriginalSource)) IsExpanded = !IsExpanded;
            };
        }

        public object Header { get { return _headerValue; } set { if (!Equals(value, _headerValue)) { _headerValue = value; _header = null; } } }
        public DataTemplate HeaderTemplate { get; set; }
        /// <summary>
        /// IsExpanded is a plain property in this stub, so changing it raises no Expanded or
        /// Collapsed event and updates no binding, unlike the toolkit's dependency property.
        /// </summary>
        public bool IsExpanded { get; set; }

        private UIElement HeaderElement()
        {
            if (_header == null)
            {
                var made = Header as UIElement ?? (HeaderTemplate != null ? HeaderTemplate.LoadContent() as FrameworkElement : new TextBlock { Text = Convert.ToString(Header) });
                if (!(Header is UIElement)) ((FrameworkElement)made).DataContext = Header;
                Tree.Attach(this, made);
                _header = made;
            }
            return _header;
        }

        protected internal override IEnumerable<UIElement> GetVisualChildren()
        {
            return new[] { HeaderElement() }.Concat(IsExpanded ? Containers() : Enumerable.Empty<UIElement>());
        }

        public IEnumerable<string> ScreenLines() { return GetVisualChildren().SelectMany(Screens.Render); }
    }
}
