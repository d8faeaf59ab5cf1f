/*
 * Lists the canteens under fixed ids and opens the chosen one's menu page, passing its id in the
 * query string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace FIT
{
    public partial class Canteen : PhoneApplicationPage
    {
        public Canteen()
        {
            InitializeComponent();

            TransitionService.SetNavigationInTransition(this, new NavigationInTransition { Forward = new SlideTransition { Mode = SlideTransitionMode.SlideUpFadeIn } });

            //stravovací provozy podle id, jejichž dobu otevření zná ViewFood.open_Day
            Dictionary<string, string> canteens = new Dictionary<string, string>();
            // The ids are not consecutive; each becomes a key mapped to a label, so the list items
            // are KeyValuePair<string, string> values.
            foreach (string id in new[] { "3", "4", "5", "6", "10", "11", "12", "13", "15", "16", "17", "18", "19", "20", "21", "24", "25" })
                canteens.Add(id, "Stravovací provoz " + id);
            canteenList.ItemsSource = canteens;
        }

        //otevření nabídky vybraného provozu
        private void canteenList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises SelectionChanged again, and this guard
            // makes that second call do nothing.
            if (canteenList.SelectedIndex == -1)
                return;

            string id = ((KeyValuePair<string, string>)canteenList.SelectedItem).Key;
            // zrušení výběru, aby šel provoz po návratu otevřít znovu
            canteenList.SelectedIndex = -1;
            // For example, choosing id 10 navigates to /Canteen/ViewFood.xaml?id=10.
            NavigationService.Navigate(new Uri("/Canteen/ViewFood.xaml?id=" + id, UriKind.Relative));
        }
    }
}
