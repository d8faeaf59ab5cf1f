/*
 * Builds the app's start menu of tiles and sends taps on it to the matching pages. The constructor
 * saves the database to isolated storage and covers the page with a splash popup that a background
 * worker closes after three seconds. It then fills menuList from Get_HubTile, sorted by descending
 * Position. Tapping an entry raises its stored position by one through click_menu and then
 * navigates by title. The context menu pins an entry as a Start tile through CreateLiveTile, which
 * reads titles and back texts from Get_HubTile by the zero-based index derived from IdHubTile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;
using FIT.Database;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Shell;
using System.Collections;
using System.Net.NetworkInformation;
using System.Threading;
using System.ComponentModel;
using Microsoft.Phone.Scheduler;

namespace FIT
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Runs only the splash delay. The constructor creates it before RunBackgroundWorker
        /// attaches the handlers.
        /// </summary>
        private BackgroundWorker backroungWorker;
        /// <summary>
        /// Holds the splash screen as a field so the worker's completion handler can close this
        /// same popup.
        /// </summary>
        private Popup myPopup;
        public MainPage()
        {
            InitializeComponent();

            NavigationInTransition navigationInTransition = new NavigationInTransition()
            {
                Backward = new SlideTransition
                {
                    Mode = SlideTransitionMode.SlideDownFadeIn,
                },
                Forward = new SlideTransition
                {
                    Mode = SlideTransitionMode.SlideUpFadeIn,
                }
            };
            
            TransitionService.SetNavigationInTransition(this, navigationInTransition);

            //uloží databázy do isolatedStorage
            IsoStorage database = new IsoStorage();
            // Called first, ahead of the tile query further down, which reads from the database.
            database.SaveDatabase();
            
            //otevření okna v momentě než je db v isolatedStorage
            myPopup = new Popup();
            // The popup opens at once and stays open until RunBackgroundWorker's completion
            // handler closes it; that close waits only on the fixed delay, not on SaveDatabase.
            myPopup.IsOpen = true;
            myPopup.Child = new SplashScreen();

            //spuštění čekání než je db v isolated storage a poté vypnutí okna
            backroungWorker = new BackgroundWorker();
            // Returns while the worker sleeps, so the menu below is filled behind the open splash.
            RunBackgroundWorker();

            Get_HubTile ht = new Get_HubTile();
            // Each tap in menuList_SelectionChanged raises a tile's position by one. The list is
            // sorted by position, highest first, only here in the constructor, so a new count
            // changes the order the next time the page is built.
            List<TileItem> t_list= ht.get_tiles();

            //vypsání všech tiles
            menuList.ItemsSource = t_list.OrderByDescending(x => x.Position).ToList();
        }

        //zpoždění než se vypne popup okno
        private void RunBackgroundWorker()
        {
            // The only work is a three-second sleep on a worker thread, so the UI thread stays
            // free while the splash shows.
            backroungWorker.DoWork += (s, args) =>
            {
                Thread.Sleep(3000);
            };

            backroungWorker.RunWorkerCompleted += (s, args) =>
            {
                // The popup is a UI element, so closing it is queued through the page Dispatcher
                // to run on the UI thread.
                this.Dispatcher.BeginInvoke(() =>
                    myPopup.IsOpen = false
                );
                
            };

            // Both handlers are attached above, before the worker starts, so the completion event
            // is not missed.
            backroungWorker.RunWorkerAsync();
        }       

        //vytvoření aktivní dlaždice pro aplikaci
        private void CreateLiveTile(int index)
        {
            //inicializace pro získání informací z databáze
            Get_HubTile ht = new Get_HubTile();
            // Both lists are read with the same zero-based index, which comes from IdHubTile - 1
            // in MenuItem_Click. Their order must therefore follow the tile ids.
            List<string> list_content = ht.get_message();
            List<string> list_header = ht.get_tile();

            // Only the number of scheduled notifications is used, and only for the tasks tile,
            // where it becomes the tile's count.
            IEnumerable<ScheduledNotification> reminder = ScheduledActionService.GetActions<ScheduledNotification>();
            
            //obrázek co se zobrazuje na dlaždici
            string img = "";
            // A header not listed here leaves img empty. The creation switch below then matches no
            // case either, so nothing is pinned and no message appears.
            switch (list_header[index].Trim())
            {
                case "Rozvrh":
                    img = "Images/Tile/schedule.png";
                    break;
                case "Kontakty":
                    img = "Images/Tile/contacts.png";
                    break;
                case "Aktuality":
                    img = "Images/Tile/rss.png";
                    break;
                case "Menzy":
                    img = "Images/Tile/canteen.png";
                    break;
                case "Příručka":
                    img = "Images/Tile/guide.png";
                    break;
                case "Mapy":
                    img = "Images/Tile/maps.png";
                    break;
                case "Úkoly":
                    img = "Images/Tile/reminder.png";
                    break;
            }
            
            StandardTileData LiveTile;

            // Only the tasks tile sets Count. BackTitle keeps the untrimmed header, while Title
            // uses the trimmed header plus the " FIT" suffix.
            if (list_header[index].Trim() == "Úkoly")
                LiveTile = new StandardTileData
                {
                    //tiles image
                    BackgroundImage = new Uri(img, UriKind.Relative),
                    //dlaždice nadpís
                    Title = list_header[index].Trim() + " FIT",

                    /* back tiles */
                    //nadpís back
                    BackTitle = list_header[index],
                    //obsah back
                    BackContent = list_content[index],
                    //počet připomenotí
                    Count = reminder.Count()

                };
            else
                LiveTile = new StandardTileData
                {
                    //tiles image
                    BackgroundImage = new Uri(img, UriKind.Relative),
                    //dlaždice nadpís
                    Title = list_header[index].Trim() + " FIT",

                    /* back tiles */
                    //nadpís back
                    BackTitle = list_header[index],
                    //obsah back
                    BackContent = list_content[index]

                };

            //hledání jestli se již dlaždice nenachází na ploše
            var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().
                                                            Contains("Title=" + LiveTile.Title));

            //pokud se tam nenajde tak se přidá
            if (tile == null)
            {
                // Every created URI carries ?Title= plus the tile title, which is exactly what the
                // lookup above searches for. Example: header "Mapy" gives Title "Mapy FIT" and URI
                // /Maps/Maps.xaml?Title=Mapy FIT, so pinning Mapy a second time finds it and shows
                // the already-pinned message.
                try
                {
                    switch (LiveTile.Title.Trim())
                    {
                        case "Rozvrh FIT":
                            ShellTile.Create(new Uri("/Schedule/Schedule.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Kontakty FIT":
                            ShellTile.Create(new Uri("/Contacts/ContactList.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Aktuality FIT":
                            ShellTile.Create(new Uri("/Rss/RssFIT.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Menzy FIT":
                            ShellTile.Create(new Uri("/Canteen/Canteen.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Příručka FIT":
                            ShellTile.Create(new Uri("/Guide/GuideFIT.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Mapy FIT":
                            ShellTile.Create(new Uri("/Maps/Maps.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                        case "Úkoly FIT":
                            ShellTile.Create(new Uri("/Reminder/ReminderFIT.xaml?Title=" + LiveTile.Title, UriKind.Relative), LiveTile);
                            break;
                    }

                }
                catch (Exception)
                {
                    // Any exception thrown by ShellTile.Create ends here with a cannot-pin message
                    // and does not leave the page.
                    MessageBox.Show("Tato položka se nedá připnout!");
                }
            }
            else
            {
                MessageBox.Show("Tato položka již je připnutá na plochu!");
            }

        }
        
        //připnutí dlaždice ze seznamu
        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The context MenuItem's DataContext is the bound TileItem; its ListBoxItem container
            // carries the same entry. IdHubTile starts at 1, so id 3 becomes index 2 for
            // CreateLiveTile.
            ListBoxItem item_s = menuList.ItemContainerGenerator.
                ContainerFromItem((sender as MenuItem).DataContext) as ListBoxItem;

            TileItem item = item_s.DataContext as TileItem;
            CreateLiveTile(item.IdHubTile - 1);
        }
        
        //zvýšení pozice dlaždice o daný počet 
        public void click_menu(int idHubtile, long position)
        {
            List<long> l_position = null;
            Get_HubTile database = new Get_HubTile();

            // idHubtile is zero-based here: it indexes get_position, and adding 1 turns it back
            // into the database id. Example: the tile with IdHubTile 3 arrives as 2; if
            // l_position[2] is 5, update_position(3, 6) is stored.
            l_position = database.get_position();

            //přičtení pozice
            long pos = l_position[idHubtile] + position;
            database.update_position(idHubtile + 1, pos);
        }

        //zvolení dlaždice z list boxu
        private void menuList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 further down raises this event again, and this return
            // ends that second call. Clearing the selection also lets the same entry be tapped
            // twice in a row.
            if (menuList.SelectedIndex == -1)
                return;

            //převod do třídy s hodnotou dlaždice
            TileItem item = (sender as ListBox).SelectedItem as TileItem;
            int index = item.IdHubTile - 1;

           
            //+1 pozice
            click_menu(index, 1);
            // Runs before navigation; a title that matches no case below still gets its position
            // raised but navigates nowhere.
            menuList.SelectedIndex = -1;

            //navigace
            switch (item.Title.Trim())
            {
                case "Rozvrh":
                    NavigationService.Navigate(new Uri("/Schedule/Schedule.xaml", UriKind.Relative));
                    break;

                case "Kontakty":
                    NavigationService.Navigate(new Uri("/Contacts/ContactList.xaml", UriKind.Relative));
                    break;

                case "Aktuality":
                    NavigationService.Navigate(new Uri("/Rss/RssFIT.xaml", UriKind.Relative));
                    break;

                case "Menzy":
                    NavigationService.Navigate(new Uri("/Canteen/Canteen.xaml", UriKind.Relative));
                    break;

                case "Příručka":
                    NavigationService.Navigate(new Uri("/Guide/GuideFIT.xaml", UriKind.Relative));
                    break;

                case "Mapy":
                    NavigationService.Navigate(new Uri("/Maps/Maps.xaml", UriKind.Relative));
                    break;

                case "Úkoly":
                    NavigationService.Navigate(new Uri("/Reminder/ReminderFIT.xaml", UriKind.Relative));
                    break;
            }           
            
        }
    }
}
