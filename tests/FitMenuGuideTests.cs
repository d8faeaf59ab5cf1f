using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FIT;
using Microsoft.Phone.Scheduler;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    public class FitMenuGuideTests
    {
        /// <summary>
        /// Asserts the loading text shows first, then waits until the screen that WaitWhile returns
        /// no longer contains it.
        /// </summary>
        private static PhoneHost Started()
        {
            var host = Phone.Start("004_FIT");
            Assert.Contains("Načítání…", host.Screen());
            Assert.DoesNotContain("Načítání…", Phone.WaitWhile(host, "Načítání…"));
            return host;
        }

        private static string Menu(string screen)
        {
            // Keeps only the lines that start with "- ", drops that marker and trims the rest. For
            // example, "- Mapy " becomes "Mapy".
            return string.Join(",", screen.Split('\n').Where(l => l.StartsWith("- ")).Select(l => l.Substring(2).Trim()));
        }

        [Fact]
        public void StartCopiesTheDatabaseOnceAndListsTheMostOpenedFirst()
        {
            var host = Started();
            // On a fresh database no section has been opened yet, so this is the default order.
            Assert.Equal("Rozvrh,Kontakty,Aktuality,Menzy,Příručka,Mapy,Úkoly", Menu(host.Screen()));
            Assert.True(IsolatedStorageFile.GetUserStoreForApplication().FileExists("FIT/Database/AppData.sdf"));
            // The colour is changed in the stored database before the restart. Reading it back
            // afterwards shows whether start copied the database over again.
            new Get_TextStyle().update_color("#FFFF0000");
            host.Send("tap Mapy");
            // Close followed by start restarts the app. Mapy, opened once, now leads the menu.
            host.Send("close");
            Assert.Equal("Mapy,Rozvrh,Kontakty,Aktuality,Menzy,Příručka,Úkoly", Menu(host.Send("start")));
            // The changed database was kept, not copied over again.
            Assert.Equal("#FFFF0000", new Get_TextStyle().get_color());
        }

        [Fact]
        public void OpeningASectionCountsItAndGoesToItsPage()
        {
            var host = Started();
            Assert.Contains("/Maps/Maps.xaml", host.Send("tap Mapy"));
            // get_position keeps the default menu order, so Mapy's count is at index 5.
            Assert.Equal(1, new Get_HubTile().get_position()[5]);
            host.Send("back");
            Assert.Contains("/Reminder/ReminderFIT.xaml", host.Send("tap Úkoly"));
            // After Úkoly is opened, index 6 also holds 1. The counts stay in the default order,
            // not in the sorted menu order.
            Assert.Equal(new long[] { 0, 0, 0, 0, 0, 1, 1 }, new Get_HubTile().get_position());
        }

        [Fact]
        public void PinningMakesATileThatOpensTheSectionOnce()
        {
            var host = Started();
            // A reminder is scheduled so the pinned Úkoly tile shows a count of one on its back.
            ScheduledActionService.Add(new Reminder("zkouška") { Title = "Zkouška", Content = "Matematika", BeginTime = DateTime.Now.AddDays(1) });
            host.Send("hold Úkoly");
            Assert.Contains("start tile pinned: Úkoly FIT -> /Reminder/ReminderFIT.xaml?Title=Úkoly FIT; back: Úkoly / Naplánované připomínky; count 1", host.Send("tap Připnout na plochu"));
            host.Send("hold Úkoly");
            // Pinning the same section a second time is refused with a message.
            Assert.Contains("Tato položka již je připnutá na plochu!", host.Send("tap Připnout na plochu"));
            var tile = Microsoft.Phone.Shell.ShellTile.ActiveTiles.Last();
            // Navigating to the pinned tile's URI opens the reminders page, which lists the
            // scheduled reminder.
            host.Frame.Navigate(tile.NavigationUri);
            var screen = host.Send("wait 0");
            Assert.Contains("/Reminder/ReminderFIT.xaml", screen);
            Assert.Contains("Zkouška", screen);
            host.Send("back");
            host.Send("hold Kontakty");
            // The Kontakty tile has only the section name on its back and no count.
            Assert.Contains("start tile pinned: Kontakty FIT -> /Contacts/ContactList.xaml?Title=Kontakty FIT; back: Kontakty", host.Send("tap Připnout na plochu"));
        }

        [Fact]
        public void GuideShowsChaptersAndASubchapterInTheStoredStyle()
        {
            var host = Started();
            // The style is stored before the guide opens, so the guide pages pick it up.
            new Get_TextStyle().update_color("#FFFF0000");
            new Get_TextStyle().update_fontsize(30);
            var index = host.Send("tap Příručka");
            // Chapters are listed plainly and subchapters in parentheses. Carriage returns are
            // removed before comparing.
            Assert.Contains("Studium\n(Studijní plán)\n(Zkoušky)\nFakulta\n(Budovy)\n(Knihovna)", index.Replace("\r", ""));
            var screen = host.Send("tap Zkoušky");
            // {Red} is the article colour taken from the stored #FFFF0000, and the next line
            // checks the stored font size of 30.
            Assert.Contains("Na zkoušku se přihlas v informačním systému nejpozději den předem. {Red}", screen);
            Assert.Equal(30, ((TextBlock)host.Find("ArticleText")).FontSize);
            Assert.Contains("(Knihovna)", host.Send("back"));
        }

        [Fact]
        public void GuideAndTextStyleCallsReadAndWriteTheDatabase()
        {
            Started();
            var guide = new Get_Guide();
            // Sub-subchapter 1.2.1 gives its headings and texts in matching order.
            Assert.Equal(new[] { "Řádný termín", "Opravné termíny" }, guide.get_subsubchapter_capitol("1.2.1"));
            Assert.Equal(new[] { "První pokus o zkoušku.", "Při neúspěchu máš ještě dva opravné termíny." }, guide.get_subsubchapter_text("1.2.1"));
            Assert.Equal("1.2", guide.get_identification("Zkoušky"));
            // An unknown title gives an empty string, not null.
            Assert.Equal("", guide.get_identification("Nic"));
            var style = new Get_TextStyle();
            style.update_fontsize(25.5);
            style.update_color("#FF00FF00");
            // A fractional size survives the round trip through the database.
            Assert.Equal(25.5, style.get_fontsize());
            Assert.Equal("#FF00FF00", style.get_color());
        }

        [Fact]
        public void ClickMenuAddsToThePositionOfTheNextId()
        {
            var host = Started();
            ((MainPage)host.Page).click_menu(1, 5);
            ((MainPage)host.Page).click_menu(1, 2);
            // Both calls pass 1, and their amounts 5 and 2 add up to 7 at index 1 of the stored
            // counts.
            Assert.Equal(new long[] { 0, 7, 0, 0, 0, 0, 0 }, new Get_HubTile().get_position());
        }

        [Fact]
        public void TransitionFadesItsElementOut()
        {
            var host = Started();
            var element = new Grid();
            var done = false;
            var transition = new Transitions().GetTransition(element);
            transition.Completed += (s, e) => done = true;
            transition.Begin();
            // Right after Begin the element is still fully opaque. After "wait 10" it has faded to
            // 0 and Completed has been raised.
            Assert.Equal(1, element.Opacity);
            host.Send("wait 10");
            Assert.Equal(0, element.Opacity);
            Assert.True(done);
        }
    }
}
