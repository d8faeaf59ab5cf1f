// Stand-in for the phone's display: the texts of the shown elements in order, one line for a row
// of a grid or a horizontal panel, list items through their templates, colours that stand out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace PhoneStandIn
{
    public static class Screens
    {
        /// <summary>The text by which the host finds an element (`tap X`).</summary>
        public static string OwnText(UIElement e)
        {
            if (e is TextBlock) return ((TextBlock)e).Text;
            if (e is ButtonBase && ((ButtonBase)e).Label != null) return ((ButtonBase)e).Label;
            var header = e.GetType().GetProperty("Header");
            if (header != null && header.GetValue(e) is string) return (string)header.GetValue(e);
            if (e is ContentControl && ((ContentControl)e).Content is string) return (string)((ContentControl)e).Content;
            return null;
        }

        /// <summary>
        /// Gives text lines in place of pixels, ignoring sizes and positions. For example, a Grid
        /// row holding a TextBlock "Name" and a TextBox named box reading "x", both in the usual
        /// theme colours, renders as the one line "Name [box: x]".
        /// </summary>
        public static List<string> Render(UIElement e)
        {
            var lines = new List<string>();
            if (e == null || e.Visibility != Visibility.Visible || e.Opacity <= 0) return lines;
            var custom = e as IScreenText;
            if (custom != null) { lines.AddRange(custom.ScreenLines()); return lines; }
            if (e is TextBlock)
            {
                var t = (TextBlock)e;
                if (t.Text.Length > 0) lines.Add(t.Text + Colour(t.Foreground, true));
                return lines;
            }
            if (e is TextBox)
            {
                var t = (TextBox)e;
                lines.Add("[" + (t.Name != null ? t.Name + ": " : "") + t.Text + "]");
                return lines;
            }
            if (e is ButtonBase)
            {
                var b = (ButtonBase)e;
                var inner = b.Label ?? OwnText(b) ?? string.Join(" ", b.GetVisualChildren().SelectMany(Render));
                var t = b as ToggleButton;
                string mark = t == null ? "" : t is RadioButton ? (t.IsChecked == true ? "(•) " : "( ) ") : (t.IsChecked == true ? "[x] " : "[ ] ");
                lines.Add(t != null ? mark + inner : "(" + inner + (b.IsEnabled ? "" : " - disabled") + ")" + Colour(b.Background, false) + Colour(b.Foreground, true));
                return lines;
            }
            if (e is Pivot)
            {
                var p = (Pivot)e;
                var items = p.Items.OfType<PivotItem>().ToList();
                lines.Add((p.Title is string ? p.Title + ": " : "") + string.Join(" ", items.Select((i, n) => n == p.SelectedIndex ? "[" + i.Header + "]" : Convert.ToString(i.Header))));
                if (p.SelectedIndex >= 0 && p.SelectedIndex < items.Count) lines.AddRange(Render(items[p.SelectedIndex]));
                return lines;
            }
            if (e is ItemsControl)
            {
                var list = (ItemsControl)e;
                var sel = list as Selector;
                var selected = sel != null ? sel.SelectedIndex : -1;
                var containers = list.Containers();
                for (int i = 0; i < containers.Count; i++)
                {
                    var text = string.Join(" | ", Render(containers[i]));
                    if (text.Length > 0) lines.Add((i == selected ? "> " : "- ") + text);
                }
                return lines;
            }
            var children = e.GetVisualChildren().ToList();
            var grid = e as Grid;
            var stack = e as StackPanel;
            if (grid != null && (grid.RowDefinitions.Count > 0 || grid.ColumnDefinitions.Count > 0))
                foreach (var row in children.GroupBy(c => (int)c.GetValue(Grid.RowProperty)).OrderBy(g => g.Key))
                    lines.AddRange(Join(row.OrderBy(c => (int)c.GetValue(Grid.ColumnProperty))));
            else if (stack != null && stack.Orientation == Orientation.Horizontal) lines.AddRange(Join(children));
            else foreach (var c in children) lines.AddRange(Render(c));
            var bg = e.GetType().GetProperty("Background");
            var colour = bg == null ? "" : Colour(bg.GetValue(e) as Brush, false);
            if (colour.Length > 0 && lines.Count > 0) lines[0] += colour;
            return lines;
        }

        /// <summary>Elements side by side: one line when each shows one line at most.</summary>
        private static IEnumerable<string> Join(IEnumerable<UIElement> row)
        {
            var parts = row.Select(Render).Where(l => l.Count > 0).ToList();
            if (parts.All(p => p.Count == 1)) return parts.Count == 0 ? new string[0] : new[] { string.Join(" ", parts.Select(p => p[0])) };
            return parts.SelectMany(p => p);
        }

        /// <summary>" {accent}" for a colour that stands out from the page; "" for the usual ones.</summary>
        private static string Colour(Brush b, bool foreground)
        {
            var sc = b as SolidColorBrush;
            if (sc == null || sc.Color.A == 0) return "";
            var name = Theme.NameOf(b);
            if (name == "PhoneBackgroundBrush" || (foreground && name == "PhoneForegroundBrush")) return "";
            // A theme brush is shown by its key less "Phone" and "Brush": PhoneAccentBrush has 16
            // letters, so Substring(5, 6) gives " {accent}".
            if (name != null) return " {" + name.Substring(5, name.Length - 10).ToLowerInvariant() + "}";
            var named = typeof(Colors).GetProperties().FirstOrDefault(p => ((Color)p.GetValue(null)).Equals(sc.Color));
            return " {" + (named != null ? named.Name : sc.Color.ToString()) + "}";
        }
    }

    /// <summary>A stand-in control that tells the host itself what it shows.</summary>
    public interface IScreenText
    {
        IEnumerable<string> ScreenLines();
    }
}
