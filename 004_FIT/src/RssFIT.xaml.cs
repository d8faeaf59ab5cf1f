using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System. Threading;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace FIT
{
    public partial class RssFIT : PhoneApplicationPage
    {
          
        /// <summary>
        /// The worker is replaced on each refresh and is only used to delay the reload from
        /// storage.
        /// </summary>
        BackgroundWorker backroungWorker;  
        
        public RssFIT()
        {
            InitializeComponent();

            NavigationInTransition navigationTransition = new NavigationInTransition();
            // The page rotates in only on forward navigation. Backward arrival uses the default
            // transition.
            navigationTransition.Forward = new RotateTransition { Mode = RotateTransitionMode.In180Clockwise};
            
            TransitionService.SetNavigationInTransition(this, navigationTransition);
   
            // načtení RSS zdrojů z IsolatedStorage
            RssFeeds feed = new RssFeeds();

            // pokus o načtení RSS faklutních aktualit
            Boolean FitRss = feed.LoadFromIso("Fakultní aktuality");
            // The same RssFeeds instance is reused for all six loads. Each list takes feed.Sources
            // right after its own LoadFromIso call, so the order of load and assignment must stay
            // paired.
            lstDetailsFaculty.ItemsSource = feed.Sources;

            // pokus o načtení RSS studijních aktualit
            Boolean StudyRss = feed.LoadFromIso("Studijní aktuality");
            lstDetailsStudy.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit knihovny
            Boolean LibraryRss = feed.LoadFromIso("Aktuality knihovny");
            lstDetailsLibrary.ItemsSource = feed.Sources;

            // pokus o načtení RSS zahraničních aktualit
            Boolean ForeignRss = feed.LoadFromIso("Zahraniční aktuality");
            lstDetailsForeign.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit VALLAVIA
            Boolean VallaviaRss = feed.LoadFromIso("Aktuality VALLAVIA");
            lstDetailsVALLAVIA.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit KAM
            Boolean KamRss = feed.LoadFromIso("Aktuality KAM");
            lstDetailsKAM.ItemsSource = feed.Sources;



   
            // není načtený žádný RSS zdroj
            if (FitRss == false && StudyRss == false && LibraryRss == false && ForeignRss == false && VallaviaRss == false && KamRss == false)
            {
                // This return skips the per-feed checks, so no pivot page is preselected.
                MessageBox.Show("Nejprve třeba nahrát informace pomocí tlačítka Reload!");
                return;
            }
            // je načtený FIT RSS soubor
            if (FitRss == true)
            {

            }
            // není načtený RSS soubor FIT
            else
            {
                // v komponentě lstDetailsFaculty vložíme prázdné pole
                lstDetailsFaculty.ItemsSource = "";
                // Each check returns after the first empty feed. Only that feed gets a message and
                // has its pivot page selected. Later empty feeds keep their list source and show
                // no message until this one loads.
                errorMessage("Fakultní aktuality");
                // Pivot indices follow the PivotItem order in the XAML: 0 fakultní, 1 studijní, 2
                // knihovna, 3 zahraniční, 4 VALLAVIA, 5 KAM. Reordering the pages requires
                // changing these numbers.
                Pivot.SelectedIndex = 0;
                return;
            }



            // je načtený RSS soubor Study
            if (StudyRss == true)
            {

            }
            // není načtený RSS soubor Study
            else
            {
                // v komponentě lstDetailsStudy vložíme prázdné pole
                lstDetailsStudy.ItemsSource = "";

                errorMessage("Studijní aktuality");

                Pivot.SelectedIndex = 1;
                return;
            }




            // je načtený RSS soubor Library
            if (LibraryRss == true)
            {
            }
            // není načtený RSS soubor Library
            else
            {
                // v komponentě lstDetailsLibrary vložíme prázdné pole
                lstDetailsLibrary.ItemsSource = "";

                errorMessage("Aktuality knihovny");

                Pivot.SelectedIndex = 2;
                return;
            }





            // je načtený RSS soubor Foreign
            if (ForeignRss == true)
            {
            }
            // není načtený RSS soubor Foreign
            else
            {
                // v komponentě lstDetailsForeign vložíme prázdné pole
                lstDetailsForeign.ItemsSource = "";

                errorMessage("Zahraniční aktuality");

                Pivot.SelectedIndex = 3;
                return;
            }





            // je načtený RSS soubor VALLAVIA
            if (VallaviaRss == true)
            {
            }
            // není načtený RSS soubor VALLAVIA
            else
            {
                // v komponentě lstDetailsVALLAVIA vložíme prázdné pole
                lstDetailsVALLAVIA.ItemsSource = "";

                errorMessage("Aktuality VALLAVIA");

                Pivot.SelectedIndex = 4;
                return;
            }



            // je načtený RSS soubor KaM
            if (KamRss == true)
            {
            }
            // není načtený RSS soubor KaM
            else
            {
                // v komponentě lstDetailsKAM vložíme prázdné pole
                lstDetailsKAM.ItemsSource = "";

                errorMessage("Aktuality KAM");

                Pivot.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Turns every character above 127 into a decimal numeric HTML entity so that
        /// NavigateToString receives pure ASCII. For example, "č" (code 269) becomes "&amp;#269;",
        /// while "a" stays "a". Input must not be null, because ToCharArray is called on it. The
        /// result is built by repeated string concatenation, so the cost grows with the square of
        /// the description length.
        /// </summary>
        private static string ConvertExtendedASCII(string HTML)
        {
            string r = "";
            char[] entities = HTML.ToCharArray();
            foreach (char item in entities)
            {
                // 127 is the last 7-bit ASCII code. Everything above it, including Czech letters,
                // is escaped.
                if (Convert.ToInt32(item) > 127)
                {
                    r = r + "&#" + Convert.ToInt32(item) + ";";
                }
                else
                {
                    r = r + item;
                }
            }
            return r;
        }

        void errorMessage(string rssfile)
        {
            // The feed name passed in is shown to the user as is, so it should be the display
            // name.
            MessageBox.Show(rssfile + " neobsahuje žádne údaje. Třeba reloadnout!");
        }

        private void UpdateRss_Click(object sender, EventArgs e)
        {
            update();

        }

        private void update()
        {
            // Without a network the stored feeds stay on screen, and only a toast is shown.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                SolidColorBrush backgroundcolor = new SolidColorBrush(Colors.LightGray);
                SolidColorBrush foregroundcolor = new SolidColorBrush(Colors.Red);


                Coding4Fun.Phone.Controls.ToastPrompt toast = new Coding4Fun.Phone.Controls.ToastPrompt
                {
                    Background = backgroundcolor,
                    Foreground = foregroundcolor,
                    Title = "FIT RSS",
                    Message = "Pro aktualizaci RSS je třeba být připojen k internetu!",
                    FontSize = 40,
                     TextOrientation = System.Windows.Controls.Orientation.Vertical,
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    ImageSource = new BitmapImage(new Uri("/Images/plugnet.png", UriKind.Relative)),
                };

                toast.Show();
            }
            else
            {
                // The lists are emptied before the reload so that they show nothing while the
                // progress bar is visible. The completion handler refills them from storage.
                lstDetailsFaculty.ItemsSource = null;
                lstDetailsForeign.ItemsSource = null;
                lstDetailsKAM.ItemsSource = null;
                lstDetailsLibrary.ItemsSource = null;
                lstDetailsStudy.ItemsSource = null;
                lstDetailsVALLAVIA.ItemsSource = null;
                progress.Visibility = Visibility.Visible;
                RssFeeds feed = new RssFeeds();
                // Three calls cover all six feeds. The file names later read with LoadFromIso must
                // match what these methods write.
                feed.LoadFromUrlFIT();
                feed.LoadFromUrl_VALLAVIA();
                feed.LoadFromUrl_KAM();





                // A new worker is created on every refresh. The handlers attached in
                // RunBackgroundWorker therefore run once per worker, not once per tap.
                backroungWorker = new BackgroundWorker();
                RunBackgroundWorker();
            }
        }

        void RunBackgroundWorker() 
        {
            backroungWorker.DoWork += (s, args) =>
            {

                // The refresh waits a fixed five seconds and then reads whatever is in isolated
                // storage. The LoadFromUrl calls above are not awaited here, so any feed still
                // downloading after five seconds shows its previously stored content until the
                // next "zobrazit RSS" or reload.
                Thread.Sleep(5000);
            };
            backroungWorker.RunWorkerCompleted += (s, args) =>
            {
                // RunWorkerCompleted is raised on the UI thread when the worker was started from
                // it. BeginInvoke queues the list updates behind pending UI work either way.
                Dispatcher.BeginInvoke(() =>
                {
                    RssFeeds feed = new RssFeeds();

                    // pokus o načtení RSS faklutních aktualit
                    Boolean FitRss = feed.LoadFromIso("Fakultní aktuality");
                    lstDetailsFaculty.ItemsSource = feed.Sources;
                    // pokus o načtení RSS studijních aktualit
                    Boolean StudyRss = feed.LoadFromIso("Studijní aktuality");
                    lstDetailsStudy.ItemsSource = feed.Sources;

                    // pokus o načtení RSS aktualit knihovny
                    Boolean LibraryRss = feed.LoadFromIso("Aktuality knihovny");
                    lstDetailsLibrary.ItemsSource = feed.Sources;

                    // pokus o načtení RSS zahraničních aktualit
                    Boolean ForeignRss = feed.LoadFromIso("Zahraniční aktuality");
                    lstDetailsForeign.ItemsSource = feed.Sources;

                    // pokus o načtení RSS aktualit VALLAVIA
                    Boolean VallaviaRss = feed.LoadFromIso("Aktuality VALLAVIA");
                    lstDetailsVALLAVIA.ItemsSource = feed.Sources;

                    // pokus o načtení RSS aktualit KAM
                    Boolean KamRss = feed.LoadFromIso("Aktuality KAM");
                    lstDetailsKAM.ItemsSource = feed.Sources;



                    // není načtený žádný RSS zdroj
                    if (FitRss == false && StudyRss == false && LibraryRss == false && ForeignRss == false && VallaviaRss == false && KamRss == false)
                    {
                        // Unlike the constructor, this handler does not point to an individual
                        // empty feed. It only reports the case where all six are empty.
                        MessageBox.Show("Nejprve třeba nahrát informace pomocí tlačítka Refresh!");
                    }

                    // The progress bar is hidden only after all six lists have been reassigned.
                    progress.Visibility = Visibility.Collapsed;
                });
            };
            //execute background thread 
            //this is useful operation we want to perform in background. 
            //this asynchronously calls DoWork method 
            backroungWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Reloads all six lists from isolated storage without touching the network.
        /// </summary>
        private void ViewRss_Click(object sender, EventArgs e)
        {
            RssFeeds feed = new RssFeeds();

            // pokus o načtení RSS faklutních aktualit
            Boolean FitRss = feed.LoadFromIso("Fakultní aktuality");
            lstDetailsFaculty.ItemsSource = feed.Sources;
            // pokus o načtení RSS studijních aktualit
            Boolean StudyRss = feed.LoadFromIso("Studijní aktuality");
            lstDetailsStudy.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit knihovny
            Boolean LibraryRss = feed.LoadFromIso("Aktuality knihovny");
            lstDetailsLibrary.ItemsSource = feed.Sources;

            // pokus o načtení RSS zahraničních aktualit
            Boolean ForeignRss = feed.LoadFromIso("Zahraniční aktuality");
            lstDetailsForeign.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit VALLAVIA
            Boolean VallaviaRss = feed.LoadFromIso("Aktuality VALLAVIA");
            lstDetailsVALLAVIA.ItemsSource = feed.Sources;

            // pokus o načtení RSS aktualit KAM
            Boolean KamRss = feed.LoadFromIso("Aktuality KAM");
            lstDetailsKAM.ItemsSource = feed.Sources;



            // není načtený žádný RSS zdroj
            if (FitRss == false && StudyRss == false && LibraryRss == false && ForeignRss == false && VallaviaRss == false && KamRss == false)
            {
                MessageBox.Show("Nejprve třeba nahrát informace pomocí tlačítka Refresh!");
                return;
            }
        }

        /////////  FACULTY 
        private void lstDetails_SelectionChanged_Faculty(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 in the back handler raises SelectionChanged again. This
            // guard stops that second call from opening a detail with no item.
            if (lstDetailsFaculty.SelectedIndex == -1)
            {
                return;
            }
           
                // SelectedItem is assumed to be an RssFeed. Any other item type makes the 'as'
                // cast yield null and throws here.
                TitleArticleFaculty.Text = (lstDetailsFaculty.SelectedItem as RssFeed).Title;
                // The date is formatted with the Czech culture for the detail header. The list
                // template binds FeedDate without a culture.
                DateArticleFaculty.Text = (lstDetailsFaculty.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));
                DetailsArticleFaculty.NavigateToString(ConvertExtendedASCII((lstDetailsFaculty.SelectedItem as RssFeed).Description));

                RssDetailFaculty.Visibility = System.Windows.Visibility.Collapsed;
                NewsDetailFaculty.Visibility = System.Windows.Visibility.Visible;

                // hide the application bar and make the pivot control unselectable
                ApplicationBar.IsVisible = false;
                // Locking the pivot stops swiping to another feed while an article is open. The
                // matching back button must unlock it, or the page stays on this feed.
                Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_Faculty(object sender, RoutedEventArgs e)
        {
            TitleArticleFaculty.Text = "";
            DateArticleFaculty.Text = "";
            // Navigating to an empty string clears the previous article so that it does not flash
            // when the next one opens.
            DetailsArticleFaculty.NavigateToString("");

            RssDetailFaculty.Visibility = System.Windows.Visibility.Visible;
            NewsDetailFaculty.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

            // Clearing the selection lets the same article be tapped again. Otherwise
            // SelectionChanged would not fire for an item that is already selected.
            lstDetailsFaculty.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }

        /////////// STUDY

        private void lstDetails_SelectionChanged_Study(object sender, SelectionChangedEventArgs e)
        {
            if (lstDetailsStudy.SelectedIndex == -1)
            {
                return;
            }

            TitleArticleStudy.Text = (lstDetailsStudy.SelectedItem as RssFeed).Title;
            DateArticleStudy.Text = (lstDetailsStudy.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));
            DetailsArticleStudy.NavigateToString(ConvertExtendedASCII((lstDetailsStudy.SelectedItem as RssFeed).Description));

            RssDetailStudy.Visibility = System.Windows.Visibility.Collapsed;
            NewsDetailStudy.Visibility = System.Windows.Visibility.Visible;

            // hide the application bar and make the pivot control unselectable
            ApplicationBar.IsVisible = false;
            Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_Study(object sender, RoutedEventArgs e)
        {
            TitleArticleStudy.Text = "";
            DateArticleStudy.Text = "";
            DetailsArticleStudy.NavigateToString("");

            RssDetailStudy.Visibility = System.Windows.Visibility.Visible;
            NewsDetailStudy.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

            lstDetailsStudy.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }

        /////////////// LIBRARY

        private void lstDetails_SelectionChanged_Library(object sender, SelectionChangedEventArgs e)
        {
            if (lstDetailsLibrary.SelectedIndex == -1)
            {
                return;
            }

            TitleArticleLibrary.Text = (lstDetailsLibrary.SelectedItem as RssFeed).Title;
            DateArticleLibrary.Text = (lstDetailsLibrary.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));
            DetailsArticleLibrary.NavigateToString(ConvertExtendedASCII((lstDetailsLibrary.SelectedItem as RssFeed).Description));

            RssDetailLibrary.Visibility = System.Windows.Visibility.Collapsed;
            NewsDetailLibrary.Visibility = System.Windows.Visibility.Visible;

            // hide the application bar and make the pivot control unselectable
            ApplicationBar.IsVisible = false;
            Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_Library(object sender, RoutedEventArgs e)
        {
            TitleArticleLibrary.Text = "";
            DateArticleLibrary.Text = "";
            DetailsArticleLibrary.NavigateToString("");

            RssDetailLibrary.Visibility = System.Windows.Visibility.Visible;
            NewsDetailLibrary.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

                        lstDetailsLibrary.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }
        ///////////////// FOREIGN 
        private void lstDetails_SelectionChanged_Foreign(object sender, SelectionChangedEventArgs e)
        {
            if (lstDetailsForeign.SelectedIndex == -1)
            {
                return;
            }

            TitleArticleForeign.Text = (lstDetailsForeign.SelectedItem as RssFeed).Title;
            DateArticleForeign.Text = (lstDetailsForeign.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));
            DetailsArticleForeign.NavigateToString(ConvertExtendedASCII((lstDetailsForeign.SelectedItem as RssFeed).Description));

            RssDetailForeign.Visibility = System.Windows.Visibility.Collapsed;
            NewsDetailForeign.Visibility = System.Windows.Visibility.Visible;

            // hide the application bar and make the pivot control unselectable
            ApplicationBar.IsVisible = false;
            Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_Foreign(object sender, RoutedEventArgs e)
        {
            TitleArticleForeign.Text = "";
            DateArticleForeign.Text = "";
            DetailsArticleForeign.NavigateToString("");

            RssDetailForeign.Visibility = System.Windows.Visibility.Visible;
            NewsDetailForeign.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

            lstDetailsForeign.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }

        ///////////////// VALLAVIA 
        private void lstDetails_SelectionChanged_VALLAVIA(object sender, SelectionChangedEventArgs e)
        {
            if (lstDetailsVALLAVIA.SelectedIndex == -1)
            {
                return;
            }

            TitleArticleVALLAVIA.Text = (lstDetailsVALLAVIA.SelectedItem as RssFeed).Title;
            DateArticleVALLAVIA.Text = (lstDetailsVALLAVIA.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));

            // ořezání podivných tagů v RSS z VALLAVIA aktualit
            string description = (lstDetailsVALLAVIA.SelectedItem as RssFeed).Description;

            // In the regex, each '.' matches any single character. So "<!.CDATA." matches the
            // "<![CDATA[" opener, whatever the bracket characters are. The wrapper element and its
            // namespace attribute must appear exactly as written, or nothing is removed.
            string text = Regex.Replace(description, "<content:encoded xmlns:content=\"http://purl.org/rss/1.0/modules/content/\"><!.CDATA.", "");
            // A ']' outside a character class is literal in .NET regex, so this strips the closing
            // "]]></content:encoded>" as plain text.
            text = Regex.Replace(text, "]]></content:encoded>", "");

            DetailsArticleVALLAVIA.NavigateToString(ConvertExtendedASCII(text));

            RssDetailVALLAVIA.Visibility = System.Windows.Visibility.Collapsed;
            NewsDetailVALLAVIA.Visibility = System.Windows.Visibility.Visible;

            // hide the application bar and make the pivot control unselectable
            ApplicationBar.IsVisible = false;
            Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_VALLAVIA(object sender, RoutedEventArgs e)
        {
            TitleArticleVALLAVIA.Text = "";
            DateArticleVALLAVIA.Text = "";
            DetailsArticleVALLAVIA.NavigateToString("");

            RssDetailVALLAVIA.Visibility = System.Windows.Visibility.Visible;
            NewsDetailVALLAVIA.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

            lstDetailsVALLAVIA.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }


        ///////////////// KAM 
        private void lstDetails_SelectionChanged_KAM(object sender, SelectionChangedEventArgs e)
        {
            if (lstDetailsKAM.SelectedIndex == -1)
            {
                return;
            }

            TitleArticleKAM.Text = (lstDetailsKAM.SelectedItem as RssFeed).Title;
            DateArticleKAM.Text = (lstDetailsKAM.SelectedItem as RssFeed).FeedDate.ToString(new System.Globalization.CultureInfo("cs-CZ"));
            DetailsArticleKAM.NavigateToString(ConvertExtendedASCII((lstDetailsKAM.SelectedItem as RssFeed).Description));

            RssDetailKAM.Visibility = System.Windows.Visibility.Collapsed;
            NewsDetailKAM.Visibility = System.Windows.Visibility.Visible;

            // hide the application bar and make the pivot control unselectable
            ApplicationBar.IsVisible = false;
            Pivot.IsLocked = true;
        }

        private void btnBackRss_Click_KAM(object sender, RoutedEventArgs e)
        {
            TitleArticleKAM.Text = "";
            DateArticleKAM.Text = "";
            DetailsArticleKAM.NavigateToString("");

            RssDetailKAM.Visibility = System.Windows.Visibility.Visible;
            NewsDetailKAM.Visibility = System.Windows.Visibility.Collapsed;

            // show the application bar and make the pivot control selectable
            ApplicationBar.IsVisible = true;
            Pivot.IsLocked = false;

            lstDetailsKAM.SelectedIndex = -1; // It is for clearing previously highlighted  item
        }







        /// <summary>
        /// The application bar back button releases the list sources and the browser resources,
        /// then navigates back. OnBackKeyPress does the same for the hardware back key, so the two
        /// must be kept in step.
        /// </summary>
        private void back(object sender, System.EventArgs e)
        {
            // odstraneni odkazu s velkeho RSS na pole na tomto ListBoxu
            this.lstDetailsFaculty.ItemsSource = null;
            this.lstDetailsForeign.ItemsSource = null;
            this.lstDetailsKAM.ItemsSource = null;
            this.lstDetailsLibrary.ItemsSource = null;
            this.lstDetailsStudy.ItemsSource = null;
            this.lstDetailsVALLAVIA.ItemsSource = null;

            // vymazání resources WebBrowseru
            DetailsArticleFaculty.Resources = null;
            DetailsArticleForeign.Resources = null;
            DetailsArticleKAM.Resources = null;
            DetailsArticleLibrary.Resources = null;
            DetailsArticleStudy.Resources = null;
            DetailsArticleVALLAVIA.Resources = null;

            // A collection is forced after the references to the feed lists are dropped so that
            // the memory is reclaimed before leaving the page.
            GC.Collect();
            NavigationService.GoBack();
        }



        /// <summary>
        /// Cleanup runs before base.OnBackKeyPress. If a handler cancelled the back navigation, the
        /// lists would already be empty.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // odstraneni odkazu s velkeho RSS na pole na tomto ListBoxu
            this.lstDetailsFaculty.ItemsSource = null;
            this.lstDetailsForeign.ItemsSource = null;
            this.lstDetailsKAM.ItemsSource = null;
            this.lstDetailsLibrary.ItemsSource = null;
            this.lstDetailsStudy.ItemsSource = null;
            this.lstDetailsVALLAVIA.ItemsSource = null;

            // vymazání resources WebBrowseru
            DetailsArticleFaculty.Resources = null;
            DetailsArticleForeign.Resources = null;
            DetailsArticleKAM.Resources = null;
            DetailsArticleLibrary.Resources = null;
            DetailsArticleStudy.Resources = null;
            DetailsArticleVALLAVIA.Resources = null;


            GC.Collect();
            base.OnBackKeyPress(e);
        }



    }
}
