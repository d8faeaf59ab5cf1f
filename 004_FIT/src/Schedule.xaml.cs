/*
 * Builds a Monday-to-Friday timetable page: each day's events are read from their own stored XML
 * file, spread over fourteen one-hour rows starting at 7:00, and bound to that day's ListBox. Rows
 * are ScheduleFIT objects; an event spanning several hours fills several consecutive rows that all
 * carry its id, while free rows carry empty strings. The application bar handlers read the
 * selected row of the list on the current pivot page, then either open the add page with that
 * row's index or delete the selected event from the day's file and rebuild that day. Both back
 * paths detach all five lists before leaving.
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
using System.Windows.Media;
using System.Reflection;

namespace FIT
{
    public partial class Schedule : PhoneApplicationPage
    {
        /// <summary>
        /// Names of the public properties of System.Windows.Media.Colors in reflection order,
        /// filled once in the constructor; load_Schedule picks an event's colour name from it by
        /// slot index, so it must hold at least fourteen entries.
        /// </summary>
        private List<string> namecolor = new List<string>();

        /// <summary>
        /// Sets the rotate transitions used when the page is entered forward or backward, then
        /// fills namecolor before any load_Schedule call can index it.
        /// </summary>
        public Schedule()
        {
            InitializeComponent();
            NavigationInTransition transitionIn = new NavigationInTransition();
            transitionIn.Forward = new RotateTransition { Mode = RotateTransitionMode.In180Clockwise };
            transitionIn.Backward = new RotateTransition { Mode = RotateTransitionMode.In90Counterclockwise };
            TransitionService.SetNavigationInTransition(this, transitionIn);

            Type type = typeof(System.Windows.Media.Colors);
            PropertyInfo[] props = type.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                namecolor.Add(prop.Name);
            }
        }

        /// <summary>
        /// Rebuilds all five days on each Loaded event; every call binds only its own day's
        /// ListBox, so the order of the calls does not matter.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            load_Schedule("Rozvrh-Pondeli.xml");
            load_Schedule("Rozvrh-Uteri.xml");
            load_Schedule("Rozvrh-Streda.xml");
            load_Schedule("Rozvrh-Ctvrtek.xml");
            load_Schedule("Rozvrh-Patek.xml");
        }

        /// <summary>
        /// Turns one day's file into fourteen hourly rows and binds them to the ListBox chosen by
        /// the file name. Slot i is hour 7 + i, so time and i advance together: every emitted row
        /// increments time once, and inside a multi-hour block i is incremented once per extra row,
        /// leaving the loop's own i++ to step past the block.
        /// </summary>
        public void load_Schedule(string textfile)
        {
            ScheduleFeed schedule = new ScheduleFeed();
            List<ScheduleFIT> rows = new List<ScheduleFIT>();
            // Hour of the next row; it runs from 7 to 20 over fourteen rows, each labelled H:00 to
            // H:50.
            int time = 7;
            int count = -1;
            // Declared outside the slot loop; it is set only when an event matches a slot and is
            // reset to 0 after a multi-hour block is written.
            int duration = 0;
            
            List<ScheduleOne> listschedule = new List<ScheduleOne>();
            listschedule = schedule.LoadFromIso(textfile);
            if(listschedule != null)
                listschedule.OrderBy(x => x.id).ToList();

            // A null result from LoadFromIso is treated as zero events, so all fourteen slots
            // become free rows.
            if (listschedule == null)
                count = 0;
            else
                count = listschedule.Count;

            for (int i = 0; i < 14; i++)
            {
                // Defaults for a free slot: empty texts and id plus the fixed hex colour; being
                // declared inside the loop, they start fresh for every slot.
                string subject = "";
                string room = "";
                string event_type = "";
                string term = "";
                string id = "";
                string color = "#FF0C7BC1";

                // Scans every event for one whose numeric id equals the slot index, so an event's
                // id is its start slot; if several events share an id, the last one in the list
                // wins. An id that is not a number makes Convert.ToInt32 throw.
                for (int j = 0; j < count; j++)
                {
                    int event_slot = Convert.ToInt32(listschedule[j].id);
                    if (i == event_slot)
                    {
                        subject = listschedule[j].subject;
                        room = listschedule[j].room;
                        event_type = listschedule[j].event_type;
                        term = listschedule[j].term;
                        duration = Convert.ToInt32(listschedule[j].duration);
                        id = listschedule[j].id;
                        // The colour name is taken from namecolor by slot index, so an event's
                        // colour depends on the hour it starts, not on its subject.
                        color = namecolor[i];
                    }
                }
                // A positive duration marks an event longer than one hour, and slots is the number
                // of rows it occupies. Layouts exist for 2, 3 or 4 rows, with the event's fields
                // spread one or two per row. Example: id 3 with duration 1 gives slots 2, so rows
                // 10:00 (subject and room) and 11:00 (type and term) are written, i ends at 4, and
                // the loop resumes at slot 5.
                if (duration > 0)
                {
                    int slots = duration + 1;
                    if (slots == 4)
                    {
                        // Four-row layout: subject, room, type and term each get their own row,
                        // and all four rows keep the id and colour, so a selection on any of them
                        // identifies the event.
                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = subject, Room = "", Event_type = "", Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = room, Event_type = "", Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = "", Event_type = event_type, Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = "", Event_type = "", Term = term, Id = id, Color = color });
                        time++;
                    }
                    // slots is not changed by the block above, so only one of the three layouts
                    // runs per event.
                    if (slots == 3)
                    {
                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = subject, Room = "", Event_type = "", Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = room, Event_type = "", Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = "", Event_type = event_type, Term = term, Id = id, Color = color });
                        time++;
                    }
                    if (slots == 2)
                    {
                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = subject, Room = room, Event_type = "", Term = "", Id = id, Color = color });
                        time++;
                        i++;

                        rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = "", Room = "", Event_type = event_type, Term = term, Id = id, Color = color });
                        time++;
                    }
                    // Reset so the next slot is not treated as part of a multi-hour event unless
                    // its own event sets a duration again.
                    duration = 0;
                }
                else
                {
                    // Single-hour event or free slot: one row with all fields, where free rows
                    // keep the empty id and default colour.
                    rows.Add(new ScheduleFIT { StartTime = time + ":00", EndTime = time + ":50", Subject = subject, Room = room, Event_type = event_type, Term = term, Id = id, Color = color });
                    time++;
                }
            }

            // Binds a freshly built row list to the day named by the file, which is how
            // ApplicationBarCancel refreshes a day after deleting; a file name outside these five
            // leaves every list untouched.
            switch (textfile)
            {
                    case "Rozvrh-Pondeli.xml":
                        mondayList.ItemsSource = rows;
                    break;
                    case "Rozvrh-Uteri.xml":
                        tuesdayList.ItemsSource = rows;
                    break;

                    case "Rozvrh-Streda.xml":
                        wednesdayList.ItemsSource = rows;
                    break;

                    case "Rozvrh-Ctvrtek.xml":
                        thursdayList.ItemsSource = rows;
                    break;

                    case "Rozvrh-Patek.xml":
                        fridayList.ItemsSource = rows;
                    break;
            }
        }

        /// <summary>
        /// Pivot pages 0 to 4 are Monday to Friday. The selected row's index is the hour slot
        /// counted from 7:00, and it is passed to the add page only when that row is free.
        /// </summary>
        private void ApplicationBarAdd(object sender, EventArgs e)
        {
            int pivot = PivotSchedule.SelectedIndex;
            int index = 0;
            ScheduleFIT event1 = new ScheduleFIT();
            switch (pivot)
            {
                case 0:
                    index = mondayList.SelectedIndex;
                    event1 = mondayList.SelectedItem as ScheduleFIT;
                break;
                case 1:
                    index = tuesdayList.SelectedIndex;
                    event1 = tuesdayList.SelectedItem as ScheduleFIT;
                break;
                case 2:
                    index = wednesdayList.SelectedIndex;
                    event1 = wednesdayList.SelectedItem as ScheduleFIT;
                break;
                case 3:
                    index = thursdayList.SelectedIndex;
                    event1 = thursdayList.SelectedItem as ScheduleFIT;
                break;
                case 4:
                    index = fridayList.SelectedIndex;
                    event1 = fridayList.SelectedItem as ScheduleFIT;
                break;
            }

            // SelectedIndex is -1 when nothing in that day's list is selected; the message asks
            // the user to choose a time first.
            if (index == -1)
            {
                MessageBox.Show("Třeba zvolit čas pro danou událost!");
                return;
            }

            // A row is taken when it carries an event id, as all its rows do. Free rows hold empty
            // strings.
            if (event1.Id != "")
            {
                MessageBox.Show("V daném čase se již nachází událost!");
                return;
            }
            
            // The add page receives the row index as listid and the pivot page as pivotid.
            var url = string.Format("/Schedule/AddSchedule.xaml?listid={0}&pivotid={1}", index, PivotSchedule.SelectedIndex);
            this.NavigationService.Navigate(new Uri(url, UriKind.Relative));
        }

        /// <summary>
        /// Deletes the event under the selected row from the current day's file, then calls
        /// load_Schedule for that file so the ListBox is rebound to rows rebuilt without it. Every
        /// row of a multi-hour event carries the same id, so selecting any of its rows removes the
        /// whole event.
        /// </summary>
        private void ApplicationBarCancel(object sender, EventArgs e)
        {
            int pivot = PivotSchedule.SelectedIndex;
            int index = 0;
            ScheduleFeed schedule = new ScheduleFeed();
            ScheduleFIT event1 = new ScheduleFIT();
            switch (pivot)
            {
                case 0:
                    index = mondayList.SelectedIndex;
                    event1 = mondayList.SelectedItem as ScheduleFIT;
                    break;
                case 1:
                    index = tuesdayList.SelectedIndex;
                    event1 = tuesdayList.SelectedItem as ScheduleFIT;
                    break;
                case 2:
                    index = wednesdayList.SelectedIndex;
                    event1 = wednesdayList.SelectedItem as ScheduleFIT;
                    break;
                case 3:
                    index = thursdayList.SelectedIndex;
                    event1 = thursdayList.SelectedItem as ScheduleFIT;
                    break;
                case 4:
                    index = fridayList.SelectedIndex;
                    event1 = fridayList.SelectedItem as ScheduleFIT;
                    break;
            }

            // With no selection it shows a message asking which event to remove and leaves every
            // file untouched.
            if (index == -1)
            {
                MessageBox.Show("Třeba zvolit událost kterou chcete odstranit!");
                return;
            }


            switch (pivot)
            {
                case 0:
                    schedule.DeleteFromIso(event1.Id, "Rozvrh-Pondeli.xml");
                    load_Schedule("Rozvrh-Pondeli.xml");
                    break;
                case 1:
                    schedule.DeleteFromIso(event1.Id, "Rozvrh-Uteri.xml");
                    load_Schedule("Rozvrh-Uteri.xml");
                    break;
                case 2:
                    schedule.DeleteFromIso(event1.Id, "Rozvrh-Streda.xml");
                    load_Schedule("Rozvrh-Streda.xml");
                    break;
                case 3:
                    schedule.DeleteFromIso(event1.Id, "Rozvrh-Ctvrtek.xml");
                    load_Schedule("Rozvrh-Ctvrtek.xml");
                    break;
                case 4:
                    schedule.DeleteFromIso(event1.Id, "Rozvrh-Patek.xml");
                    load_Schedule("Rozvrh-Patek.xml");
                    break;
            }
        }


        /// <summary>
        /// Detaches the five row lists from their ListBoxes and forces a garbage collection before
        /// the default back-key handling runs.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {

            mondayList.ItemsSource = null;
            tuesdayList.ItemsSource = null;
            wednesdayList.ItemsSource = null;
            thursdayList.ItemsSource = null;
            fridayList.ItemsSource = null;
            GC.Collect();
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Application bar back action: the same cleanup as OnBackKeyPress, followed by an explicit
        /// back navigation.
        /// </summary>
        private void back(object sender, EventArgs e)
        {
            mondayList.ItemsSource = null;
            tuesdayList.ItemsSource = null;
            wednesdayList.ItemsSource = null;
            thursdayList.ItemsSource = null;
            fridayList.ItemsSource = null;
            GC.Collect();
            this.NavigationService.GoBack();
        }
    }

    /// <summary>
    /// One hourly row bound in a day's ListBox, with every value held as a string. StartTime and
    /// EndTime are H:00 and H:50 of the row's hour. Color is either the free-row hex value or a
    /// Colors property name. Id is empty for free rows. load_Schedule never sets Duration.
    /// </summary>
    public class ScheduleFIT
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string Subject { get; set; }
        public string Room { get; set; }
        public string Duration { get; set; }
        public string Event_type { get; set; }
        public string Term { get; set; }
        public string Id { get; set; }
        public string Color { get; set; }
    }
}
