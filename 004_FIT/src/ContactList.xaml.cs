using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using MyNamespace;

namespace FIT
{
    /// <summary>
    /// Seznam skupin kontaktů z databáze; zvolená skupina otevře své kontakty.
    /// </summary>
    public partial class ContactList : PhoneApplicationPage
    {
        public ContactList()
        {
            InitializeComponent();

            // Nastavení přechodu při otevření stránky.
            NavigationInTransition transitionIn = new NavigationInTransition();
            transitionIn.Forward = new SlideTransition { Mode = SlideTransitionMode.SlideUpFadeIn };
            TransitionService.SetNavigationInTransition(this, transitionIn);
        }

        //Načtení skupin kontaktů, každá skupina jednou.
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            using (AppDataContext myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                groupList.ItemsSource = myDB.Contacts.Select(d => d.Group).Distinct().ToList();
            }
        }

        //Otevření kontaktů zvolené skupiny.
        private void groupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (groupList.SelectedIndex == -1)
                return;

            NavigationService.Navigate(new Uri("/Contacts/ViewContacts.xaml?name=" + groupList.SelectedItem, UriKind.Relative));
        }
    }
}
