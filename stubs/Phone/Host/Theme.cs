// Stand-in for the phone's theme resources (the dark theme with the blue accent): brushes,
// colours, font families, font sizes and text styles that {StaticResource} and the app's code read.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PhoneStandIn
{
    public static class Theme
    {
        public static readonly Dictionary<string, object> Resources = Make();

        private static Dictionary<string, object> Make()
        {
            var r = new Dictionary<string, object>();
            var colors = new Dictionary<string, string>
            {
                { "Accent", "#FF1BA1E2" }, { "Foreground", "#FFFFFFFF" }, { "Background", "#FF000000" },
                { "ContrastForeground", "#FF000000" }, { "ContrastBackground", "#FFFFFFFF" }, { "Subtle", "#99FFFFFF" },
                { "Disabled", "#66FFFFFF" }, { "Chrome", "#FF1F1F1F" }, { "Border", "#BFFFFFFF" }, { "Inactive", "#33FFFFFF" },
                { "TextBox", "#BFFFFFFF" }, { "TextBoxForeground", "#FF000000" }, { "Semitransparent", "#AA000000" }
            };
            foreach (var c in colors)
            {
                r["Phone" + c.Key + "Color"] = Color.Parse(c.Value);
                r["Phone" + c.Key + "Brush"] = new SolidColorBrush(Color.Parse(c.Value));
            }
            foreach (var f in new[] { "Normal", "Light", "SemiLight", "SemiBold" })
                r["PhoneFontFamily" + f] = new FontFamily("Segoe WP " + f);
            var sizes = new Dictionary<string, double>
            {
                { "Small", 18.667 }, { "Normal", 20 }, { "Medium", 22.667 }, { "MediumLarge", 25.333 },
                { "Large", 32 }, { "ExtraLarge", 42.667 }, { "ExtraExtraLarge", 72 }, { "Huge", 186.667 }
            };
            foreach (var s in sizes) r["PhoneFontSize" + s.Key] = s.Value;
            // Each text style here is an empty Style, so text using PhoneTextNormalStyle and the
            // others takes no font, size or colour from it, unlike the phone's theme, whose styles
            // set these.
            foreach (var s in new[] { "Normal", "Subtle", "Title1", "Title2", "Title3", "Large", "ExtraLarge", "GroupHeader", "Small", "Contrast", "Accent" })
                r["PhoneText" + s + "Style"] = new Style();
            r["PhoneHorizontalMargin"] = new Thickness(12, 0, 12, 0);
            r["PhoneMargin"] = new Thickness(12);
            return r;
        }

        /// <summary>The theme key of a brush of a theme colour ("PhoneAccentBrush"), or null.</summary>
        public static string NameOf(Brush b)
        {
            var sc = b as SolidColorBrush;
            if (sc == null) return null;
            foreach (var kv in Resources)
                if (kv.Key.EndsWith("Brush") && ((SolidColorBrush)kv.Value).Color.Equals(sc.Color)) return kv.Key;
            return null;
        }
    }
}
