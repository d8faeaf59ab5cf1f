// Stand-in helper of the phone's element tree: parent links, walks over the shown elements,
// bindings refreshed and Loaded raised as an element joins a tree.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PhoneStandIn
{
    public static class Tree
    {
        public static void Attach(UIElement parent, UIElement child)
        {
            if (child == null) return;
            child.VisualParent = parent;
            FrameworkElement.RefreshBindings(child);
            var loaded = parent as FrameworkElement;
            if (loaded != null && loaded.IsLoaded)
                System.Windows.Threading.Dispatcher.Current.BeginInvoke(() =>
                {
                    if (child.VisualParent == parent)
                        foreach (var fe in SelfAndDescendants(child).OfType<FrameworkElement>().ToList()) fe.RaiseLoaded();
                });
        }

        public static void Detach(UIElement child)
        {
            if (child != null) child.VisualParent = null;
        }

        public static IEnumerable<UIElement> SelfAndDescendants(UIElement root)
        {
            yield return root;
            foreach (var d in Descendants(root)) yield return d;
        }

        public static IEnumerable<UIElement> Descendants(UIElement root)
        {
            foreach (var c in root.GetVisualChildren().ToList())
            {
                if (c == null) continue;
                yield return c;
                foreach (var d in Descendants(c)) yield return d;
            }
        }

        public static UIElement Root(UIElement e)
        {
            while (e.VisualParent != null) e = e.VisualParent;
            return e;
        }

        /// <summary>Shown: the element and every element above it are Visible (of a pivot, its selected item).</summary>
        public static bool IsShown(UIElement e)
        {
            for (; e != null; e = e.VisualParent)
                if (e.Visibility != Visibility.Visible || (e.VisualParent is Microsoft.Phone.Controls.Pivot && ((Microsoft.Phone.Controls.Pivot)e.VisualParent).SelectedItem != e)) return false;
            return true;
        }
    }
}
