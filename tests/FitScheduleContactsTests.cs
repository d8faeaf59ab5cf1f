/*
 * Tests FIT's timetable (Rozvrh) and contacts pages. Start stores Monday events through
 * ScheduleFeed before waiting out the loading screen, so the timetable reads them when it opens.
 * Event builds a fixed Matematika event with a given id and duration, and Add fills in and saves
 * the add form. Ids name rows: each day lists 14 rows from 7:00 to 20:00, id n is the row at
 * 7+n:00, and an event with duration n takes n+1 rows starting at its id. The contact tests open a
 * group, search it and start email or call tasks.
 */
using System.Linq;
using System.Windows.Controls;
using FIT;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    public class FitScheduleContactsTests
    {
        /// <summary>
        /// Monday's storage file. The day file names are written without diacritics.
        /// </summary>
        private const string Monday = "Rozvrh-Pondeli.xml";

        /// <summary>FIT with these events stored for Monday, at the menu after the splash.</summary>
        private static PhoneHost Start(params ScheduleOne[] monday)
        {
            var host = Phone.Start("004_FIT");
            // Only written when events are given. With none, Monday has no stored file.
            if (monday.Length > 0) new ScheduleFeed().SaveToIso(monday.ToList(), Monday);
            Phone.WaitWhile(host, "Načítání…");
            return host;
        }

        private static ScheduleOne Event(string id, string duration)
        {
            // Every field is filled, so each one shows up when the event is spread over its rows.
            return new ScheduleOne { subject = "Matematika", room = "A101", duration = duration, event_type = "přednáška", term = "sudý týden", id = id };
        }

        /// <summary>On the schedule: the row, add, the subject, room and duration, save.</summary>
        private static string Add(PhoneHost host, string row, string duration)
        {
            host.Send("tap " + row);
            host.Send("appbar přidat");
            host.Send("type subjectTextBox Fyzika");
            host.Send("type roomTextBox B2");
            // The duration is chosen by its label. "n hodiny" takes n rows, so it is stored as
            // duration n−1.
            host.Send("tap " + duration);
            return host.Send("appbar uložit");
        }

        /// <summary>
        /// Looks up a named ListBox on the current page.
        /// </summary>
        private static ListBox List(PhoneHost host, string name) { return (ListBox)host.Page.FindName(name); }

        [Fact]
        public void FiveDaysOf14RowsWithTheStoredEventSpreadInItsColour()
        {
            var host = Start();
            // Tuesday gets id 2 with duration 3, which takes the four rows from 9:00 to 12:00.
            new ScheduleFeed().SaveToIso(new[] { Event("2", "3") }.ToList(), "Rozvrh-Uteri.xml");
            host.Send("tap Rozvrh");
            var screen = host.Send("pivot 1");
            Assert.Contains("ROZVRH: Pondělí [Úterý] Středa Čtvrtek Pátek", screen);
            // Empty rows show the default colour. Carriage returns are removed before comparing.
            Assert.Contains("- 7:00 – 7:50 {#FF0C7BC1}\n- 8:00", screen.Replace("\r", ""));
            // Across four rows the fields appear one per row: subject, room, type, term.
            Assert.Contains("- 9:00 – 9:50 Matematika {Brown}", screen);
            Assert.Contains("- 10:00 – 10:50 A101 {Brown}", screen);
            Assert.Contains("- 11:00 – 11:50 přednáška {Brown}", screen);
            Assert.Contains("- 12:00 – 12:50 sudý týden {Brown}", screen);
            Assert.Contains("- 20:00 – 20:50 {#FF0C7BC1}", screen);
            foreach (var day in new[] { "mondayList", "tuesdayList", "wednesdayList", "thursdayList", "fridayList" })
                Assert.Equal(14, List(host, day).Items.Count);
        }

        [Fact]
        public void AddChecksTheRowAndTheFieldsThenShowsTheEvent()
        {
            // The stored event, id 4 with duration 1, holds 11:00 and 12:00.
            var host = Start(Event("4", "1"));
            host.Send("tap Rozvrh");
            // Add with no row selected is refused.
            Assert.Contains("Třeba zvolit čas pro danou událost!", host.Send("appbar přidat"));
            host.Send("tap 11:00");
            // 11:00 is taken, so add is refused and the app stays on the schedule page.
            Assert.Contains("V daném čase se již nachází událost!", host.Send("appbar přidat"));
            Assert.Contains("/Schedule/Schedule.xaml ==", host.Screen());

            host.Send("tap 9:00");
            // 9:00 is id 2. The add page gets that row and the pivot index, 0 for Monday.
            Assert.Contains("AddSchedule.xaml?listid=2&pivotid=0", host.Send("appbar přidat"));
            // Subject and room are required, and they are checked in that order.
            Assert.Contains("Musí být zadán název předmětu!", host.Send("appbar uložit"));
            host.Send("type subjectTextBox Fyzika");
            Assert.Contains("Musí být zadán název místnosti!", host.Send("appbar uložit"));
            host.Send("type roomTextBox B2");
            host.Send("tap laboratoř");
            host.Send("tap jednou");
            host.Send("tap 3 hodiny");
            // Three hours from 9:00 would reach 11:00, so the save is refused and Monday still
            // holds only the stored event.
            Assert.Contains("Události se časově překrývají!", host.Send("appbar uložit"));
            Assert.Single(new ScheduleFeed().LoadFromIso(Monday));

            // Two hours from 9:00 end at 10:00, so the save goes through. The new event's fields
            // split over its two rows.
            host.Send("tap 2 hodiny");
            var screen = host.Send("appbar uložit");
            Assert.Contains("- 9:00 – 9:50 Fyzika B2 {Brown}", screen);
            Assert.Contains("- 10:00 – 10:50 laboratoř jednou {Brown}", screen);
            Assert.Contains("- 11:00 – 11:50 Matematika A101 {DarkGray}", screen);
        }

        [Fact]
        public void CancelOnAnyRowRemovesTheWholeEvent()
        {
            // Id 2 with duration 2 covers 9:00 to 11:00. Id 6 with duration 0 is the single row at
            // 13:00.
            var host = Start(Event("2", "2"), Event("6", "0"));
            host.Send("tap Rozvrh");
            host.Send("tap 10:00");
            // Cancel on the middle row clears all three rows of that event. It removes only id 2
            // from the file.
            var screen = host.Send("appbar zrušit");
            Assert.Contains("- 9:00 – 9:50 {#FF0C7BC1}", screen);
            Assert.Contains("- 11:00 – 11:50 {#FF0C7BC1}", screen);
            Assert.Contains("- 13:00 – 13:50 Matematika A101 přednáška sudý týden", screen);
            Assert.Equal("6", new ScheduleFeed().LoadFromIso(Monday).Single().id);
        }

        [Fact]
        public void AGroupListsItsContacts()
        {
            var host = Start();
            var screen = host.Send("tap Kontakty");
            // Groups are listed first. Carriage returns are removed before comparing.
            Assert.Contains("- Děkanát\n- Studijní oddělení", screen.Replace("\r", ""));
            screen = host.Send("tap Děkanát");
            Assert.Contains("ViewContacts.xaml?name=Děkanát", screen);
            // The group lists its own contacts by name and room. A name from another group does
            // not appear.
            Assert.Contains("- Jana Nováková | A101\n", screen.Replace("\r", ""));
            // Tapping a room expands that contact, with the email and extension in parentheses.
            Assert.Contains("> Petr Svoboda | A102 | (svoboda@fit.example.cz) | (1102)", host.Send("tap A102"));
            Assert.DoesNotContain("Eva", screen);
            // Every bound Contacts_info has its image set.
            Assert.All(List(host, "listBoxContacts").Items.Cast<Contacts_info>(), c => Assert.NotNull(c.Image));
        }

        [Fact]
        public void SearchOffersMatchesInAnyCaseAndSelectsTheChosenContact()
        {
            var host = Start();
            host.Send("tap Kontakty");
            host.Send("tap Děkanát");
            // The search ignores case, so "SVOB" offers only the one matching contact.
            var screen = host.Send("type acBox SVOB");
            Assert.Contains("[acBox: SVOB]\n- Petr Svoboda\n", screen.Replace("\r", ""));
            Assert.DoesNotContain("- Jana Nováková\n", screen.Replace("\r", ""));
            // Choosing the suggestion clears the box and expands that contact.
            screen = host.Send("tap Petr Svoboda");
            Assert.Contains("[acBox: ]", screen);
            Assert.Contains("> Petr Svoboda | A102", screen);
        }

        [Fact]
        public void EmailAndCallTheSelectedContactWithOrWithoutAPrefix()
        {
            var host = Start();
            host.Send("tap Kontakty");
            host.Send("tap Děkanát");
            host.Send("tap Jana Nováková");
            host.Send("tap A101");
            // Tapping the email or the extension starts the matching phone task with the selected
            // contact's details.
            Assert.Contains("EmailComposeTask To=novakova@fit.example.cz", host.Send("tap novakova@fit.example.cz"));
            Assert.Contains("PhoneCallTask PhoneNumber=1101 DisplayName=Jana Nováková", host.Send("tap 1101"));
            // "předvolba" offers a prefix. Once it is tapped, it is no longer shown.
            Assert.Contains("( ) +420 23456", host.Send("appbar předvolba"));
            Assert.DoesNotContain("+420 23456", host.Send("tap +420 23456"));
            // The chosen prefix is put directly in front of the extension for later calls.
            Assert.Contains("PhoneNumber=+420 234561101 DisplayName=Jana Nováková", host.Send("tap 1101"));
        }

        [Fact]
        public void OverlapIsAnySharedSlotOfAStoredEvent()
        {
            // The stored event takes the slots 4 and 5 (11:00 to 12:50).
            var host = Start(Event("4", "1"));
            host.Send("tap Rozvrh");
            const string overlap = "Události se časově překrývají!";
            // From 10:00, two hours would take 10:00 and 11:00, sharing 11:00 with the stored
            // event.
            Assert.Contains(overlap, Add(host, "10:00", "2 hodiny"));
            host.Send("tap 1 hodina");
            // One hour takes only 10:00, so it saves.
            Assert.DoesNotContain(overlap, host.Send("appbar uložit"));
            // 13:00 for one hour shares no slot with the stored event.
            Assert.DoesNotContain(overlap, Add(host, "13:00", "1 hodina"));
            // 8:00 for three hours meets the new event at 10:00; for two hours it ends before.
            Assert.Contains(overlap, Add(host, "8:00", "3 hodiny"));
            host.Send("tap 2 hodiny");
            // Two hours from 8:00 end at 9:00, so the save returns to the schedule.
            Assert.Contains("/Schedule/Schedule.xaml ==", host.Send("appbar uložit"));
            // The stored ids are the starting rows of the saved events: 8:00, 10:00, the stored
            // 11:00 and 13:00.
            Assert.Equal(new[] { "1", "3", "4", "6" }, new ScheduleFeed().LoadFromIso(Monday).Select(x => x.id).OrderBy(x => x));
        }

        [Fact]
        public void AnEventTakesDurationPlusOneRows()
        {
            var host = Phone.Start("004_FIT");
            var days = new[] { "Pondeli", "Uteri", "Streda", "Ctvrtek" };
            // Monday to Thursday each get an event at id 1, with durations 0 to 3.
            for (int d = 0; d < 4; d++) new ScheduleFeed().SaveToIso(new[] { Event("1", d.ToString()) }.ToList(), "Rozvrh-" + days[d] + ".xml");
            Phone.WaitWhile(host, "Načítání…");
            host.Send("tap Rozvrh");
            // The expected layout for each duration, with rows joined by "|" and empty fields left
            // out.
            var rows = new[] { "Matematika A101 přednáška sudý týden", "Matematika A101|přednáška sudý týden", "Matematika|A101|přednáška sudý týden", "Matematika|A101|přednáška|sudý týden" };
            var lists = new[] { "mondayList", "tuesdayList", "wednesdayList", "thursdayList" };
            for (int d = 0; d < 4; d++)
            {
                var items = List(host, lists[d]).Items.Cast<ScheduleFIT>().ToList();
                // Rows 1 to d+1, from 8:00 onward, belong to the event.
                var taken = items.Skip(1).Take(d + 1).ToList();
                Assert.Equal(14, items.Count);
                // The 7:00 row and the row right after the event stay empty.
                Assert.Equal("", items[0].Id + items[d + 2].Id);
                Assert.All(taken, r => Assert.Equal("1", r.Id));
                Assert.Equal(rows[d], string.Join("|", taken.Select(r => string.Join(" ", new[] { r.Subject, r.Room, r.Event_type, r.Term }.Where(x => x != "")))));
                // The first free row starts at 9+d:00, for example 11:00 for Wednesday's duration
                // 2.
                Assert.Equal(9 + d + ":00", items[d + 2].StartTime);
            }
        }

        [Fact]
        public void DeleteRemovesOnlyTheEventWithThatId()
        {
            Start(Event("1", "0"), Event("3", "2"));
            var feed = new ScheduleFeed();
            // Deleting by id removes only that event.
            feed.DeleteFromIso("1", Monday);
            Assert.Equal("3", feed.LoadFromIso(Monday).Single().id);
            // An unknown id changes nothing.
            feed.DeleteFromIso("5", Monday);
            Assert.Single(feed.LoadFromIso(Monday));
            // A day file that was never written stays absent, so LoadFromIso gives null.
            feed.DeleteFromIso("3", "Rozvrh-Patek.xml");
            Assert.Null(feed.LoadFromIso("Rozvrh-Patek.xml"));
        }
    }
}
