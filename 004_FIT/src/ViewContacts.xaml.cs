/*
 * Shows a contact list for the value of the page's name query parameter, with an AutoCompleteBox
 * for jumping to a contact and buttons for mailing or calling the selected one. Both item sources
 * come from Get_contacts using that same parameter. Picking a name in the box finds its position
 * in a third name list from Get_contacts and selects that position in listBoxContacts, so these
 * lists must share one order. Both back paths detach the item sources before leaving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.UserData;

namespace FIT
{
    public partial class ViewContacts : PhoneApplicationPage
    {
        public ViewContacts()
        {
            InitializeComponent();

            NavigationInTransition transitionIn = new NavigationInTransition();
            transitionIn.Forward = new SlideTransition { Mode = SlideTransitionMode.SlideUpFadeIn };
            TransitionService.SetNavigationInTransition(this, transitionIn);
        }
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The query string must contain name, or the indexer throws; the progress bar is
            // hidden only after both sources are set.
            Get_contacts currency = new Get_contacts();
            listBoxContacts.ItemsSource = currency.get_people(this.NavigationContext.QueryString["name"]);
            acBox.ItemsSource = currency.autocomplet(this.NavigationContext.QueryString["name"]);
            acBox.ItemFilter = SearchContacts;
            performanceProgressBarCustomized.Visibility = System.Windows.Visibility.Collapsed;
            
        }
        
        /// <summary>
        /// Item filter for the AutoCompleteBox: keeps an item when its Name contains the typed
        /// text, ignoring case, so typing ova matches any name containing Ova or OVA.
        /// </summary>
        private bool SearchContacts(string search, object value)
        {
            if (value != null)
            {
                Contacts_info model = value as Contacts_info;
                string name = model.Name;
                if (name.ToLower().Contains(search.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }


        private void EMailLink_Click(object sender, RoutedEventArgs e)
        {
            Contacts_info model = listBoxContacts.SelectedItem as Contacts_info;
            Get_contacts people = new Get_contacts();
            // Looks up the address by the selected contact's name and opens the system mail
            // composer with it as recipient.
            var emailComposeTask = new EmailComposeTask { To = people.get_email_one(model.Name) };
            emailComposeTask.Show();
        }

        private void PhoneLink_Click(object sender, RoutedEventArgs e)
        {
            // The prefix comes from whichever of the three radio buttons is checked, with later
            // checks overriding earlier ones; with none checked, the number is just the stored
            // one.
            string number = "";
            if (Phone1.IsChecked == true)
                number = "+420 12345";

            if (Phone2.IsChecked == true)
                number = "+420 23456";

            if (Phone3.IsChecked == true)
                number = "+420 34567";
            
            Contacts_info model = listBoxContacts.SelectedItem as Contacts_info;
            Get_contacts people = new Get_contacts();
            // The dialled number is the prefix followed directly by the contact's stored number,
            // and the contact's name is shown in the call prompt.
            var phone = new PhoneCallTask { PhoneNumber = (number + people.get_telefon(model.Name)), DisplayName = model.Name};
            phone.Show();
        }
        /// <summary>
        /// Ignores selection changes while the box is empty. The chosen name's position in
        /// get_name_autocomplet's list becomes the ListBox selection; a name not found leaves the
        /// index at 0, which selects the first contact.
        /// </summary>
        private void acBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (acBox.Text == "")
                return;

            Get_contacts lista = new Get_contacts();
            List<string> per = lista.get_name_autocomplet(this.NavigationContext.QueryString["name"]);
            int index = 0;
            for (int i = 0; i < per.Count; i++)
            {
                if (acBox.Text == per[i])
                {
                    index = i;
                    break;
                }
            }

            listBoxContacts.SelectedIndex = index;
            acBox.Text = "";
            listBoxContacts.Focus();
 
        }

        /// <summary>
        /// Detaches both item sources and forces a collection before going back, as OnBackKeyPress
        /// does for the hardware back key.
        /// </summary>
        private void back(object sender, EventArgs e)
        {
            acBox.ItemsSource = null;
            listBoxContacts.ItemsSource = null;
            GC.Collect();
            this.NavigationService.GoBack();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            acBox.ItemsSource = null;
            listBoxContacts.ItemsSource = null;
            GC.Collect();
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Shows the PhoneNumber element; checking any of the three phone buttons hides it again.
        /// </summary>
        private void phone_type(object sender, EventArgs e)
        {
            this.PhoneNumber.Visibility = System.Windows.Visibility.Visible;
        }

        private void Phone1_Checked(object sender, RoutedEventArgs e)
        {
            this.PhoneNumber.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Phone2_Checked(object sender, RoutedEventArgs e)
        {
            this.PhoneNumber.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Phone3_Checked(object sender, RoutedEventArgs e)
        {
            this.PhoneNumber.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
