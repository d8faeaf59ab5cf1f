/*
 * One page serves two views. Without a capitol query value, it builds the chapter index with
 * subchapter buttons, and only once. With a value, it shows that subchapter's text in the stored
 * color and font size. Each button opens this same page again with its own title, so every opened
 * subchapter adds one page to the back stack.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace FIT
{
    /// <summary>
    /// Příručka: kapitoly s jejich pododdíly; pododdíl otevře svůj text v uloženém stylu.
    /// </summary>
    public partial class GuideFIT : PhoneApplicationPage
    {
        public GuideFIT()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            Get_Guide guide = new Get_Guide();
            string capitol;

            //zobrazení textu pododdílu
            if (NavigationContext.QueryString.TryGetValue("capitol", out capitol))
            {
                Get_TextStyle style = new Get_TextStyle();
                // The color must be a leading character plus eight hex digits; e.g. #FF0000FF
                // gives alpha 255, red 0, green 0, blue 255.
                string color = style.get_color();
                ArticleTitle.Text = capitol;
                ArticleText.Text = guide.get_text(capitol);
                // Barva je uložena jako #AARRGGBB.
                ArticleText.Foreground = new SolidColorBrush(Color.FromArgb(
                    byte.Parse(color.Substring(1, 2), NumberStyles.HexNumber), byte.Parse(color.Substring(3, 2), NumberStyles.HexNumber),
                    byte.Parse(color.Substring(5, 2), NumberStyles.HexNumber), byte.Parse(color.Substring(7, 2), NumberStyles.HexNumber)));
                ArticleText.FontSize = style.get_fontsize();
                Index.Visibility = Visibility.Collapsed;
                Article.Visibility = Visibility.Visible;
                return;
            }

            //rozcestník se sestaví jen jednou, při návratu zpět už stojí
            if (Index.Children.Count > 0)
                return;

            List<string> capitols = guide.get_capitol_list();
            List<List<ExpandInfo_Guide>> subchapters = guide.get_subchapter();
            // capitols[i] and subchapters[i] are paired by position, so subchapters needs at least
            // as many entries, in the same order.
            for (int i = 0; i < capitols.Count; i++)
            {
                Index.Children.Add(new TextBlock { Text = capitols[i], Style = (Style)Application.Current.Resources["PhoneTextLargeStyle"] });
                foreach (ExpandInfo_Guide sub in subchapters[i])
                {
                    Button open = new Button { Content = sub.Subchapter };
                    // The title is read back from the clicked button and escaped, so spaces or &
                    // in it reach QueryString unchanged.
                    open.Click += (s, args) => NavigationService.Navigate(new Uri("/Guide/GuideFIT.xaml?capitol=" +
                        Uri.EscapeDataString((string)((Button)s).Content), UriKind.Relative));
                    Index.Children.Add(open);
                }
            }
        }
    }
}
