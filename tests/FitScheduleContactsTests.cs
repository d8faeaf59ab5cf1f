using System.Linq;
using System.Windows.Controls;
using FIT;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    public class FitScheduleContactsTests
    {
        private const string Monday = "Rozvrh-Pondeli.xml";

        /// <summary>FIT with these events stored for Monday, at the menu (after the splash for a job).</summary>
        private static PhoneHost Start(bool job, params ScheduleOne[] monday)
        {
            var host = Phone.Start("004_FIT");
            if (monday.Length > 0) new ScheduleFeed().SaveToIso(monday.ToList(), Monday);
            if (job) host.Send("wait 3500");
            return host;
        }

        private static ScheduleOne Event(string id, string duration)
        {
            return new ScheduleOne { subject = "Matematika", room = "A101", duration = duration, event_type = "přednáška", term = "sudý týden", id = id };
        }

        /// <summary>On the schedule: the row, add, the subject, room and duration, save.</summary>
        private static string Add(PhoneHost host, string row, string duration, string subject = "Fyzika", string room = "B2")
        {
            host.Send("tap " + row);
            host.Send("appbar přidat");
            host.Send("type subjectTextBox " + subject);
            host.Send("type roomTextBox " + room);
            host.Send("tap " + duration);
            return host.Send("appbar uložit");
        }

        private static ListBox List(PhoneHost host, string name) { return (ListBox)host.Page.FindName(name); }

        [Fact]
        public void S1_FiveDaysOf14RowsWithTheStoredEventSpreadInItsColour()
        {
            var host = Start(true);
            new ScheduleFeed().SaveToIso(new[] { Event("2", "3") }.ToList(), "Rozvrh-Uteri.xml");
            host.Send("tap Rozvrh");
            var screen = host.Send("pivot 1");
            Assert.Contains("ROZVRH: Pondělí [Úterý] Středa Čtvrtek Pátek", screen);
            Assert.Contains("- 7:00 – 7:50 {#FF0C7BC1}\n- 8:00", screen.Replace("\r", ""));
            Assert.Contains("- 9:00 – 9:50 Matematika {Brown}", screen);
            Assert.Contains("- 10:00 – 10:50 A101 {Brown}", screen);
            Assert.Contains("- 11:00 – 11:50 přednáška {Brown}", screen);
            Assert.Contains("- 12:00 – 12:50 sudý týden {Brown}", screen);
            Assert.Contains("- 20:00 – 20:50 {#FF0C7BC1}", screen);
            foreach (var day in new[] { "mondayList", "tuesdayList", "wednesdayList", "thursdayList", "fridayList" })
                Assert.Equal(14, List(host, day).Items.Count);
        }

        [Fact]
        public void S2_AddChecksTheRowAndTheFieldsThenShowsTheEvent()
        {
            var host = Start(true, Event("4", "1"));
            host.Send("tap Rozvrh");
            Assert.Contains("Třeba zvolit čas pro danou událost!", host.Send("appbar přidat"));
            host.Send("tap 11:00");
            Assert.Contains("V daném čase se již nachází událost!", host.Send("appbar přidat"));
            Assert.Contains("/Schedule/Schedule.xaml ==", host.Screen());

            host.Send("tap 9:00");
            Assert.Contains("AddSchedule.xaml?listid=2&pivotid=0", host.Send("appbar přidat"));
            Assert.Contains("Musí být zadán název předmětu!", host.Send("appbar uložit"));
            host.Send("type subjectTextBox Fyzika");
            Assert.Contains("Musí být zadán název místnosti!", host.Send("appbar uložit"));
            host.Send("type roomTextBox B2");
            host.Send("tap laboratoř");
            host.Send("tap jednou");
            host.Send("tap 3 hodiny");
            Assert.Contains("Události se časově překrývají!", host.Send("appbar uložit"));
            Assert.Single(new ScheduleFeed().LoadFromIso(Monday));

            host.Send("tap 2 hodiny");
            var screen = host.Send("appbar uložit");
            Assert.Contains("- 9:00 – 9:50 Fyzika B2 {Brown}", screen);
            Assert.Contains("- 10:00 – 10:50 laboratoř jednou {Brown}", screen);
            Assert.Contains("- 11:00 – 11:50 Matematika A101 {DarkGray}", screen);
        }

        [Fact]
        public void S3_CancelOnAnyRowRemovesTheWholeEvent()
        {
            var host = Start(true, Event("2", "2"), Event("6", "0"));
            host.Send("tap Rozvrh");
            host.Send("tap 10:00");
            var screen = host.Send("appbar zrušit");
            Assert.Contains("- 9:00 – 9:50 {#FF0C7BC1}", screen);
            Assert.Contains("- 11:00 – 11:50 {#FF0C7BC1}", screen);
            Assert.Contains("- 13:00 – 13:50 Matematika A101 přednáška sudý týden", screen);
            Assert.Equal("6", new ScheduleFeed().LoadFromIso(Monday).Single().id);
        }

        [Fact]
        public void C1_AGroupListsItsContacts()
        {
            var host = Start(true);
            var screen = host.Send("tap Kontakty");
            Assert.Contains("- Děkanát\n- Studijní oddělení", screen.Replace("\r", ""));
            screen = host.Send("tap Děkanát");
            Assert.Contains("ViewContacts.xaml?name=Děkanát", screen);
            Assert.Contains("- Jana Nováková | A101 | - (novakova@fit.example.cz) | (1101)", screen);
            Assert.Contains("- Petr Svoboda | A102 | - (svoboda@fit.example.cz) | (1102)", screen);
            Assert.DoesNotContain("Eva", screen);
            Assert.All(List(host, "listBoxContacts").Items.Cast<Contacts_info>(), c => Assert.NotNull(c.Image));
        }

        [Fact]
        public void C2_SearchOffersMatchesInAnyCaseAndSelectsTheChosenContact()
        {
            var host = Start(true);
            host.Send("tap Kontakty");
            host.Send("tap Děkanát");
            var screen = host.Send("type acBox SVOB");
            Assert.Contains("[acBox: SVOB]\n- Petr Svoboda\n", screen.Replace("\r", ""));
            Assert.DoesNotContain("- Jana Nováková\n", screen.Replace("\r", ""));
            screen = host.Send("tap Petr Svoboda");
            Assert.Contains("[acBox: ]", screen);
            Assert.Contains("> Petr Svoboda | A102", screen);
        }

        [Fact]
        public void C3_EmailAndCallTheSelectedContactWithOrWithoutAPrefix()
        {
            var host = Start(true);
            host.Send("tap Kontakty");
            host.Send("tap Děkanát");
            host.Send("tap Jana Nováková");
            Assert.Contains("novakova@fit.example.cz", host.Send("tap novakova@fit.example.cz"));
            Assert.Contains("Jana Nováková 1101", host.Send("tap 1101"));
            Assert.Contains("( ) +420 23456", host.Send("appbar předvolba"));
            Assert.DoesNotContain("+420 23456", host.Send("tap +420 23456"));
            Assert.Contains("Jana Nováková +420 234561101", host.Send("tap 1101"));
        }

        [Theory]
        [InlineData("8:00", "3 hodiny", false)]
        [InlineData("8:00", "4 hodiny", true)]
        [InlineData("10:00", "1 hodina", false)]
        [InlineData("10:00", "2 hodiny", true)]
        [InlineData("13:00", "1 hodina", false)]
        public void OverlapIsAnySharedSlotOfTheStoredEvent(string row, string duration, bool overlaps)
        {
            // The stored event takes the slots 4 and 5 (11:00 to 12:50).
            var host = Start(false, Event("4", "1"));
            host.Send("tap Rozvrh");
            var screen = Add(host, row, duration);
            Assert.Equal(overlaps, screen.Contains("Události se časově překrývají!"));
            Assert.Equal(overlaps ? 1 : 2, new ScheduleFeed().LoadFromIso(Monday).Count);
        }

        [Theory]
        [InlineData("0", "Matematika A101 přednáška sudý týden")]
        [InlineData("1", "Matematika A101|přednáška sudý týden")]
        [InlineData("2", "Matematika|A101|přednáška sudý týden")]
        [InlineData("3", "Matematika|A101|přednáška|sudý týden")]
        public void AnEventTakesDurationPlusOneRows(string duration, string rows)
        {
            var host = Start(false, Event("1", duration));
            host.Send("tap Rozvrh");
            var items = List(host, "mondayList").Items.Cast<ScheduleFIT>().ToList();
            int n = rows.Split('|').Length;
            Assert.Equal(14, items.Count);
            Assert.Equal("", items[0].Id + items[n + 1].Id);
            Assert.All(items.Skip(1).Take(n), r => Assert.Equal("1", r.Id));
            Assert.Equal(rows, string.Join("|", items.Skip(1).Take(n).Select(r => string.Join(" ", new[] { r.Subject, r.Room, r.Event_type, r.Term }.Where(s => s != "")))));
            Assert.Equal("8:00", items[1].StartTime);
            Assert.Equal(7 + n + 1 + ":00", items[n + 1].StartTime);
        }

        [Fact]
        public void DeleteRemovesOnlyTheEventWithThatId()
        {
            Start(false, Event("1", "0"), Event("3", "2"));
            var feed = new ScheduleFeed();
            feed.DeleteFromIso("1", Monday);
            Assert.Equal("3", feed.LoadFromIso(Monday).Single().id);
            feed.DeleteFromIso("5", Monday);
            Assert.Single(feed.LoadFromIso(Monday));
            feed.DeleteFromIso("3", "Rozvrh-Patek.xml");
            Assert.Null(feed.LoadFromIso("Rozvrh-Patek.xml"));
        }
    }
}
