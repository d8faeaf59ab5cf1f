/*
 * Adds one timetable entry. The constructor sets a slide-up entry transition. The save handler
 * reads the chosen event type and week period from radio buttons and picks a per-day XML file from
 * the pivotid query value. It then checks that subject and room are filled in and rejects the
 * entry if its slots overlap any stored entry. The start slot comes from the listid query value
 * and the extra length from DurationPicker. Entries are loaded and saved through ScheduleFeed, and
 * the page navigates back after a successful save, while cancel navigates back without saving.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace FIT
{
    public partial class AddSchedule : PhoneApplicationPage
    {
        public AddSchedule()
        {
            InitializeComponent();

            // Nastavení přechodu při otevření stránky.
            SlideTransition s_transition = new SlideTransition();
            // The transition is set only on Forward, so it plays when this page is opened, not
            // when the user returns to it.
            s_transition.Mode = SlideTransitionMode.SlideUpFadeIn;
            NavigationInTransition n_transition = new NavigationInTransition();
            n_transition.Forward = s_transition;
            TransitionService.SetNavigationInTransition(this, n_transition);
        }

        //Stornování přidání položky rozvrhu.
        void ApplicationBarStorno(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        //Přidání položky rozvrhu.
        void ApplicationBarSave(object sender, EventArgs e)
        {
            ScheduleFeed schedul = new ScheduleFeed();
            // If no type radio button is checked this stays empty, and the entry is saved with an
            // empty type; time_period below behaves the same way.
            String type_event = "";
            if (typevent1.IsChecked == true)
            {
                type_event = "přednáška";

            }
            else if (typevent2.IsChecked == true)
            {
                type_event = "numerické cvičení"; 
            }
            else if (typevent3.IsChecked == true)
            {
                type_event = "počítačová laboratoř"; 
            }
            else if (typevent4.IsChecked == true)
            {
                type_event = "laboratoř"; 
            }
            else if (typevent5.IsChecked == true)
            {
                type_event = "zkouška"; 
            }

            String time_period = "";
            if (term1.IsChecked == true)
            {
                time_period = "sudý týden"; 
            }
            else if (term2.IsChecked == true)
            {
                time_period = "lichý týden"; 
            }
            else if (term3.IsChecked == true)
            {
                time_period = "týdny výuky";
            }
            else if (term4.IsChecked == true)
            {
                time_period = "všechny týdny"; 
            }
            else if (term5.IsChecked == true)
            {
                time_period = "jednou"; 
            }

            //Na základě pivotid se zjistí, za kterým dnem se má položka uložit.
            int id_path = System.Convert.ToInt32(NavigationContext.QueryString["pivotid"]);
            string file = "";
            // pivotid 0 to 4 maps to the Monday to Friday files; any other number leaves file
            // empty.
            switch (id_path)
            {
                case 0:
                    file = "Rozvrh-Pondeli.xml"; 
                    break;
                case 1:
                    file = "Rozvrh-Uteri.xml"; 
                    break;
                case 2:
                    file = "Rozvrh-Streda.xml"; 
                    break;
                case 3:
                    file = "Rozvrh-Ctvrtek.xml"; 
                    break;
                case 4:
                    file = "Rozvrh-Patek.xml"; 
                    break;
            }

            // These checks run after the query values are converted, so a non-numeric pivotid
            // throws before either message can appear.
            if (subjectTextBox.Text == "")
            {
                MessageBox.Show("Musí být zadán název předmětu!");
                return;
            }

            if (roomTextBox.Text == "")
            {
                MessageBox.Show("Musí být zadán název místnosti!");
                return;
            }

            //Načtení předchozích záznamů.
            List<ScheduleOne> one = new List<ScheduleOne>();
            // LoadFromIso is called here and again inside the branch. A null result means the day
            // has no stored list, and the else branch then starts a fresh list without any overlap
            // check.
            if (schedul.LoadFromIso(file) != null)
            {
                int overlap = 0;
                one = schedul.LoadFromIso(file);
                // The outer loop stops as soon as overlap is set; the break below only leaves the
                // j loop.
                for (int i = 0; i < one.Count && overlap == 0; i++)
                {
                    // j walks the new entry's slots from listid to listid plus the picker index
                    // inclusive, so index 0 means a single slot.
                    for (int j = System.Convert.ToInt32(NavigationContext.QueryString["listid"]); j <= (DurationPicker.SelectedIndex + System.Convert.ToInt32(NavigationContext.QueryString["listid"])); j++)
                    {
                        // l walks the stored entry's slots from id to id plus duration inclusive.
                        // Example: a stored entry with id 3 and duration 1 covers slots 3 and 4,
                        // so a new entry at listid 4 with index 0 meets j = l = 4 and is rejected,
                        // while listid 5 passes.
                        for (int k = System.Convert.ToInt32(one[i].id) + System.Convert.ToInt32(one[i].duration), l = System.Convert.ToInt32(one[i].id); l <= k; l++)
                        {
                            if (j == l)
                            {
                                MessageBox.Show("Události se časově překrývají!");
                                overlap = 1;
                            }
                        }
                        if(overlap == 1)
                        {
                            break;
                        }
                    }
                }

                //Pokud nebyl nalezen žádný překryv, záznam se uloží.
                if (overlap == 0)
                {
                    // duration keeps the picker index rather than a slot count, which is the form
                    // the overlap check above reads it in.
                    one.Add(new ScheduleOne
                    {
                        subject = subjectTextBox.Text,
                            room = roomTextBox.Text,
                            duration = DurationPicker.SelectedIndex.ToString(),
                            event_type = type_event,
                            term = time_period,
                            id = NavigationContext.QueryString["listid"]
                    });

                    //Uložení.
                    schedul.SaveToIso(one, file);

                    // Reached only without overlap; after an overlap message the page stays open
                    // with its input kept.
                    NavigationService.GoBack();
                }

            }
            else
            {
                one.Add(new ScheduleOne
                {
                    subject = subjectTextBox.Text,
                        room = roomTextBox.Text,
                        duration = DurationPicker.SelectedIndex.ToString(),
                        event_type = type_event,
                        term = time_period,
                        id = NavigationContext.QueryString["listid"]
                });

                schedul.SaveToIso(one, file);

                NavigationService.GoBack();
            }
        }


        private void titleTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Když je stisknuta klávesa Enter nastaví se focus na další prvek.
            if (e.Key == Key.Enter)
            {
                typevent1.Focus();
            }
        }

        private void contentTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Když je stisknuta klávesa Enter nastaví se focus na další prvek.
            if (e.Key == Key.Enter)
            {
                typevent1.Focus();
            }
        }
    }
}
