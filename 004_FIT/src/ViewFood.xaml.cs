/*
 * Shows one canteen's menu for the id passed in the page's query string. On load it starts an
 * asynchronous WebClient download of that canteen's menu page and shows a progress bar;
 * get_Foods_Prices then parses the HTML with HtmlAgilityPack. If the first paragraph of the
 * content div says the canteen is closed or has not published its offer, an info panel replaces
 * the list, and the closed case adds opening hours from open_Day. Otherwise separate lists of
 * table cells give each dish's type, name and price, and a script block supplies its contents. The
 * result is a list of Foods items bound to listBoxFood, and leaving the page clears that binding
 * and forces a garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.ComponentModel;
using FIT.Database;

namespace FIT
{
    public partial class ViewFood : PhoneApplicationPage
    {
        public ViewFood()
        {
            InitializeComponent();

            // Only a forward transition is set; backward navigation into this page gets no
            // in-transition.
            NavigationInTransition navigationInTransition = new NavigationInTransition()
            {
                Forward = new SlideTransition
                {
                    Mode = SlideTransitionMode.SlideUpFadeIn,
                }
            };

            TransitionService.SetNavigationInTransition(this, navigationInTransition);
        }

        //rozbalí jídla ve všech jídelnách
        private void SetExpanded(bool expand)
        {

            // Items are the Foods objects bound in get_Foods_Prices; anything of another type
            // fails the cast and is skipped by the null check.
            foreach (var item in listBoxFood.Items)
            {
                var group = item as Foods;
                if (group != null)
                {
                    group.IsExpanded = expand;
                }

            }
        }

        //Načtení ze stanového webu menzu
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The download runs asynchronously, so the bar is shown while it is pending.
            // get_Foods_Prices hides it again on each of its paths.
            download_HTML();
            performanceProgressBarCustomized.Visibility = Visibility.Visible;
        }

        //Stáhnutí html z dané menzy podle id
        public void download_HTML()
        {
            // A new client is made for each call. Its completion handler is attached before
            // DownloadStringAsync, so the result reaches get_Foods_Prices.
            WebClient client = new WebClient();
            string newUrl = "";

            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(get_Foods_Prices);

            // The id query parameter must be present, because it is read without a check. The same
            // value later picks the opening hours in open_Day.
            newUrl = string.Format("http://www.canteen-menu.example/?p=menu&provoz={0}",
                        NavigationContext.QueryString["id"]
                    );
            client.DownloadStringAsync(new Uri(newUrl));            
        }

        //rozkouskování daných informací z html souboru
        private void get_Foods_Prices(object sender, DownloadStringCompletedEventArgs e)
        {
            // A failed download has no result: the error is shown in place of the menu.
            if (e.Error != null)
            {
                performanceProgressBarCustomized.Visibility = Visibility.Collapsed;
                Info.Visibility = Visibility.Visible;
                // The exception message becomes the info title, and the list stays without items.
                textblockTitle.Text = e.Error.Message;
                return;
            }

            HtmlDocument htmldoc = new HtmlDocument();
            htmldoc.LoadHtml(e.Result);

            //pokud je stravovací provoz uzavřen nebo zveřejní nabídku
            bool[] Closed = htmldoc.DocumentNode
                                   .Descendants("div")
                                   .FirstOrDefault(x => x.Id == "contentdiv")
                                   .Elements("p")
                                   .Select(x => x.InnerText == "Stravovací provoz je zavřený.").ToArray();

            // Each array holds one flag per <p> element directly inside the div with id
            // contentdiv, compared by exact InnerText. Only the first flag is tested below, so the
            // notice counts only when it is that first paragraph.
            bool[] NotPublished = htmldoc.DocumentNode
                                        .Descendants("div")
                                        .FirstOrDefault(x => x.Id == "contentdiv")
                                        .Elements("p")
                                        .Select(x => x.InnerText == "Stravovací provoz nezveřejnil aktuální nabídku.").ToArray();

            if (Closed[0] == true || NotPublished[0] == true)
            {
                //info
                listBoxFood.Visibility = Visibility.Collapsed;
                performanceProgressBarCustomized.Visibility = Visibility.Collapsed;
                Info.Visibility = Visibility.Visible;

                // The closed case also fills textblockText with hours; the not-published case sets
                // only the title.
                if (Closed[0] == true)
                {
                    textblockTitle.Text = "Stravovací provoz je zavřený.";
                    textblockText.Text = open_Day(NavigationContext.QueryString["id"]);
                }
                else
                    textblockTitle.Text = "Stravovací provoz nezveřejnil aktuální nabídku.";

                return;
            }

            // Typ, food and Price are separate scans of all td cells, joined only by position: the
            // i-th cell of each class is taken as the same dish. Typ and Price therefore need at
            // least as many entries as food. Typ keeps the first H, O or P in each levy cell, or
            // an empty match when there is none.
            List<Foods> List = new List<Foods>();

            //rozkouskování jídel, typu jídla a jejich ceny
            List<Match> Typ = htmldoc.DocumentNode.Descendants("td").
                                             Where(x => x.GetAttributeValue("class", "") == "levy").
                                             Select(x => Regex.Match(x.InnerText, "[HOP]")).
                                             ToList();

            // The class test is a regex match, so any class containing "levyjid fs" followed by
            // one more character passes, for example "levyjid fs1".
            List<string> food = htmldoc.DocumentNode.Descendants("td").
                                             Where(x => Regex.IsMatch(x.GetAttributeValue("class", ""), "levyjid fs.")).
                                             Select(x => x.InnerText).
                                             ToList();

            // [0-9]* is tried at the start of the cell text. "75 Kč" gives "75", while text that
            // starts with a space or another non-digit gives an empty match, because zero digits
            // already satisfy the pattern at index 0.
            List<Match> Price = htmldoc.DocumentNode.Descendants("td").
                                             Where(x => x.GetAttributeValue("class", "") == "pravy slcen1").
                                             Select(x => Regex.Match(x.InnerText, "[0-9]*")).
                                             ToList();

            //rozkouskování obsahu jídla
            for (int i = 0; i < food.Count; i++)
            {
                bool check_food = true;
                // The script entry is looked up by a 1-based key, so dish i = 0 matches a[1].
                int a = i + 1;
                string text = "";
                List<FoodContains> food_contains = new List<FoodContains>();

                //<script type ="text/javascript">
                string regex = string.Format("a\\[{0}\\].*\"", a.ToString());

                // The pattern runs over every script element, and each dish rescans all of them.
                // The greedy .* does not cross a newline, so a match runs to the last quote on
                // that line.
                Match[] Description = htmldoc.DocumentNode.
                                       Descendants("script").
                                       Select(x => Regex.Match(x.InnerText, regex)).ToArray();


                // Only the match from the second script element is used, so the page must contain
                // at least two scripts. An empty match there fails the <b> test and produces a
                // dish with null contents.
                string entry = Description[1].Value;
                //nalezení informací o jídle
                if (Regex.IsMatch(entry, "<b>") == true)
                {
                    //vytvoření uzpůsobení okna
                    string info = Regex.Replace(entry, "a\\[[0-9]+\\] = \"<b>", "");
                    // Order matters: <br/><br/> is replaced before the single <br/>, so a double
                    // break becomes one newline rather than two. Example: a[1] =
                    // "<b>Name</b>75<br/><br/>rice<br/>salt" becomes Name 75, rice, salt on
                    // separate lines once the quotes are stripped.
                    info = Regex.Replace(info, "</b>", " ");
                    info = Regex.Replace(info, "<br/><br/>", "\n");
                    info = Regex.Replace(info, "<br/>", "\n");
                    info = Regex.Replace(info, "\"", "");

                    //oddělení ceny
                    Match first_line = Regex.Match(info, ".*");
                    // first_line is the first line of info, up to the first newline. Removing it
                    // leaves text starting with "\n". For "Name 75\nrice\nsalt", text is
                    // "\nrice\nsalt" and the split gives "", "rice", "salt".
                    text = Regex.Replace(info, Regex.Escape(first_line.Value), "");

                    // The first line was removed wherever it occurred in info, not only at the
                    // start. The leading empty piece is kept, so on this path every Contains list
                    // begins with an empty Name.
                    List<string> name_food = text.Split('\n').ToList();

                    foreach (string find in name_food)
                    {
                        //nový prvek
                        food_contains.Add(new FoodContains
                        {
                            Name = find

                        });
                    }

                }
                else
                    check_food = false;

                //zařazení typu jídla
                string food_type = "";
                // Typ[i].ToString() is the matched letter. An empty match falls through to default
                // and leaves food_type as an empty string.
                switch (Typ[i].ToString())
                {
                    case "H":
                        food_type = "Hlavní jídlo";
                        break;
                    case "O":
                        food_type = "Ostatní";
                        break;
                    case "P":
                        food_type = "Polévka";
                        break;
                    default:
                        break;
                }

                //pokud jsem našel jídlo tak to zařadím s jeho obsahem
                if (check_food)
                    List.Add(new Foods
                    {
                        Name = food[i],
                        Price = Price[i].ToString(),
                        Contains = food_contains,
                        Type = food_type
                    });
                else
                    List.Add(new Foods
                     {
                        Name = food[i],
                        Price = Price[i].ToString(),
                        Contains = null,
                        Type = food_type
                     });
                
            }
            //vypnutí progress baru a zapnutí listu
            performanceProgressBarCustomized.Visibility = Visibility.Collapsed;
            // Bound only after the loop, so the list appears once, fully built; the progress bar
            // is hidden on this path as on the two early returns.
            listBoxFood.ItemsSource = List;
           
        }

        //má doba otevření a zavření jídelny
        private string open_Day(string id)
        {
            // An id not listed below leaves this empty, so only the heading line is returned.
            string StrLayout = "";

            switch (id)
            {
                case "18":
                    StrLayout = "PO-ČT: 10:00-21:00\nPÁ: 10:00-14:00\nSO-NE: zavřeno";
                    break;
                case "19":
                    StrLayout = "PO-ČT:  7:00-19:00\nPÁ:  7:00-10:00\n SO-NE: 7:00-14:00";
                    break;
                case "20":
                    StrLayout = "PO-ČT: 11:00-14:30\n             17:00-20:00\nPÁ: 11:00-14:00\nSO-NE: zavřeno";
                    break;
                case "21":
                    StrLayout = "PO-ČT: 10:30-14:30\nPÁ: 10:30-14:30\nSO-NE: zavřeno";
                    break;
                case "10":
                    StrLayout = "PO-ČT: 11:00-14:30\n             17:00-20:00\nPÁ: 11:00-14:30\nSO-NE: zavřeno";
                    break;
                case "11":
                    StrLayout = "PO-ČT: 11:00-19:00\nPÁ: 11:00-14:30\nSO-NE: zavřeno";
                    break;
                case "4":
                    StrLayout = "PO-ČT: 10:00-19:00\nPÁ: zavřeno\nSO-NE: zavřeno";
                    break;
                case "3":
                    StrLayout = "PO-ČT:  9:30-16:00\nPÁ:  9:30-13:00\nSO-NE: zavřeno";
                    break;
                case "16":
                    StrLayout = "PO-ČT: 11:00-14:00\nPÁ: 11:00-14:00\nSO-NE: zavřeno";
                    break;
                case "17":
                    StrLayout = "PO-ČT: 11:00-14:00\nPÁ: 11:00-14:00\nSO-NE: zavřeno";
                    break;
                case "15":
                    StrLayout = "PO-ČT:  7:30-15:00\nPÁ:  7:30-14:00\nSO-NE: zavřeno";
                    break;
                case "13":
                    StrLayout = "PO-ČT:  9:30-16:00\nPÁ:  9:00-14:00\nSO-NE: zavřeno";
                    break;
                case "12":
                    StrLayout = "PO-ČT: 10:30-14:00\nPÁ: 10:30-14:00\nSO-NE: zavřeno";
                    break;
                case "5":
                    StrLayout = "PO-ČT: 10:00-14:30\nPÁ: 10:00-14:30\nSO-NE: zavřeno";
                    break;
                case "6":
                    StrLayout = "PO-ČT: 11:00-22:00\nPÁ: 11:00-14:00\nSO-NE: zavřeno";
                    break;
                case "24":
                    StrLayout = "PO-ČT: 11:00-21:00\nPÁ: 11:00-14:00\nSO-NE: zavřeno";
                    break;
                case "25":
                    StrLayout = "PO-ČT:  7:30-15:30\nPÁ:  7:30-14:00\nSO-NE: zavřeno";
                    break;
            }

            //layout
            return string.Format("Doba provozů: \n {0}", StrLayout);
        }

        //uvolnění paměti po návratu zpět
        private void back(object sender, EventArgs e)
        {
            // Handles the page's own back control: it clears the binding and navigates back
            // itself, while OnBackKeyPress covers the hardware key.
            GC.Collect();
            listBoxFood.ItemsSource = null; 
            NavigationService.GoBack();
        }        

        //uvolnění paměti pokud je použito back tlačítko
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Setting ItemsSource to null drops the page's reference to the Foods list ahead of
            // GC.Collect. The base call keeps the normal back navigation unless e.Cancel is set.
            listBoxFood.ItemsSource = null; 
            GC.Collect();
            base.OnBackKeyPress(e);
        }        
    }
}
