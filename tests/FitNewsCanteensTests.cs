using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using FIT;
using Microsoft.Phone.Controls;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    /// <summary>FIT's news and canteens, read through the web stand-in server.</summary>
    public class FitNewsCanteensTests
    {
        /// <summary>
        /// Static, so every test shares one server and the one proxy address. It is reassigned when
        /// a test restarts the server.
        /// </summary>
        private static WebServer server = WebServer.Start();

        // .NET reads http_proxy once, at the first web request.
        static FitNewsCanteensTests() { Environment.SetEnvironmentVariable("http_proxy", server.Proxy); }

        private static PhoneHost Open(string section)
        {
            var host = Phone.Start("004_FIT");
            // Waits out the loading screen so the section name can be tapped.
            Phone.WaitWhile(host, "Načítání…");
            host.Send("tap " + section);
            return host;
        }

        private static PhoneHost Refreshed()
        {
            var host = Open("Aktuality");
            // Refresh shows [progress] while it downloads. Once that is gone, the feeds have been
            // stored and shown.
            host.Send("appbar Refresh");
            Phone.WaitWhile(host, "[progress]");
            return host;
        }

        [Fact]
        public void NothingStoredAsksToLoadFirst()
        {
            // Searches the host's log lines, joined into one string, for the message box raised
            // because no feed is stored yet.
            Assert.Contains("message box: Nejprve třeba nahrát informace pomocí tlačítka Reload!", string.Join("\n", Open("Aktuality").Log));
        }

        [Fact]
        public void RefreshShowsTheSixFeedsAndKeepsThemWhenTheDownloadFails()
        {
            var host = Open("Aktuality");
            var screen = host.Send("appbar Refresh");
            // Right after the command, progress is showing and the first news item is not listed
            // yet, so the download finishes later.
            Assert.Contains("[progress]", screen);
            Assert.DoesNotContain("- Den otevřených dveří", screen);
            screen = Phone.WaitWhile(host, "[progress]");
            Assert.DoesNotContain("[progress]", screen);
            Assert.Contains("- Den otevřených dveří | ", screen);
            // Pivots 1 to 5 each hold two items. With pivot 0 that makes the six feeds.
            foreach (var n in new[] { 1, 2, 3, 4, 5 })
                Assert.Equal(2, host.Send("pivot " + n).Split('\n').Count(l => l.StartsWith("- ")));

            // the server is gone: nothing downloads, the stored feeds stay
            int port = server.Port;
            // The port is kept so the server can come back at the address the proxy points to.
            server.Stop();
            host.Send("appbar Refresh");
            screen = Phone.WaitWhile(host, "[progress]");
            // The server is restarted before the assertion, so a failing check still leaves a
            // server for later tests.
            server = WebServer.Start(port);
            Assert.Contains("- Nová jídelna v areálu kolejí", screen);
        }

        [Fact]
        public void AnArticleShowsItsBodyAndLocksThePage()
        {
            var host = Refreshed();
            host.Send("pivot 4");
            // The article shows its title, date and body with no leftover "]]". It hides the app
            // bar and locks the pivot.
            var screen = host.Send("tap Ples studentů");
            Assert.Contains("Ples studentů\n12.01.2014 18:00:00\nSrdečně zveme na ples studentů", screen);
            Assert.DoesNotContain("]]", screen);
            Assert.DoesNotContain("[app bar]", screen);
            Assert.True(((LockablePivot)host.Page.FindName("Pivot")).IsLocked);

            // "zpět" closes the article, brings the app bar back and unlocks the pivot.
            screen = host.Send("tap zpět");
            Assert.Contains("- Ples studentů", screen);
            Assert.Contains("[app bar]", screen);
            Assert.False(((LockablePivot)host.Page.FindName("Pivot")).IsLocked);
        }

        [Fact]
        public void AFeedNotStoredIsNamedAndViewReloadsTheStoredOnes()
        {
            var host = Refreshed();
            // Finds the stored library feed file anywhere under the storage folder and deletes it.
            // Single fails if there is not exactly one such file.
            File.Delete(Directory.GetFiles(host.Storage, "Aktuality knihovny.xml", SearchOption.AllDirectories).Single());
            // Restarting makes the news page read the stored feeds again, with one of them now
            // missing.
            host.Send("start");
            Phone.WaitWhile(host, "Načítání…");
            var screen = host.Send("tap Aktuality");
            // The missing feed is named in a notice, and the feed header line shows it in
            // brackets.
            Assert.Contains("Aktuality knihovny neobsahuje žádne údaje", screen);
            Assert.Contains("FIT RSS: fakultní studijní [knihovna]", screen);

            host.Send("pivot 0");
            // "zobrazit RSS" reloads the stored feeds into the list.
            Assert.Contains("- Den otevřených dveří", host.Send("appbar zobrazit RSS"));
        }

        [Fact]
        public void ACanteenListsItsDishesAndExpandsOne()
        {
            var host = Open("Menzy");
            host.Send("tap Stravovací provoz 18");
            var screen = Phone.WaitWhile(host, "[progress]");
            // Each dish line shows its name, type and price. Tapping a dish expands it with its
            // contents.
            Assert.Contains("- Čočková polévka | Polévka 18\n", screen);
            Assert.Contains("- Kuřecí řízek, bramborová kaše | Hlavní jídlo 72\n", screen);
            Assert.Contains("- Palačinky s tvarohem | Ostatní 35\n", screen);
            Assert.Contains("> Čočková polévka | Polévka 18 | čočka | cibule | česnek", host.Send("tap Čočková polévka"));
        }

        [Theory]
        [InlineData("19", "Stravovací provoz je zavřený.\nDoba provozů: \n PO-ČT:  7:00-19:00")]
        [InlineData("20", "Stravovací provoz nezveřejnil aktuální nabídku.")]
        public void AClosedOrUnpublishedCanteenShowsItsNotice(string id, string notice)
        {
            var host = Open("Menzy");
            host.Send("tap Stravovací provoz " + id);
            // A closed canteen shows its opening hours, and one with no current menu shows a
            // notice instead of dishes.
            Assert.Contains(notice, Phone.WaitWhile(host, "[progress]"));
        }

        [Fact]
        public void AFailedDownloadShowsItsErrorAndHidesTheProgress()
        {
            var host = Open("Menzy");
            int port = server.Port;
            // The server is stopped before the tap, so the download fails. The connection error
            // appears, the progress clears and the app keeps running.
            server.Stop();
            host.Send("tap Stravovací provoz 18");
            var screen = Phone.WaitWhile(host, "[progress]");
            server = WebServer.Start(port);
            Assert.True(host.IsRunning);
            Assert.Contains("Connection refused", screen);
        }

        [Fact]
        public void EveryCharacterAbove127BecomesAnEntity()
        {
            // ConvertExtendedASCII is private and static, so it is called through reflection with
            // a null target.
            var convert = typeof(RssFIT).GetMethod("ConvertExtendedASCII", BindingFlags.NonPublic | BindingFlags.Static);
            // Č (268) and € (8364) become decimal entities, while ~ (126) and the tags stay as
            // they are.
            Assert.Equal("<p>&#268;aj &#8364;~</p>", convert.Invoke(null, new object[] { "<p>Čaj €~</p>" }));
        }

        [Fact]
        public void ADishGetsItsTypePriceAndContentsFromThePage()
        {
            var host = Open("Menzy");
            host.Send("tap Stravovací provoz 18");
            Phone.WaitWhile(host, "[progress]");
            // The canteen list's ItemsSource is a List of Foods, and index 1 is the main dish.
            var dish = ((List<Foods>)((ListBox)host.Page.FindName("listBoxFood")).ItemsSource)[1];
            Assert.Equal(("Hlavní jídlo", "72"), (dish.Type, dish.Price));
            // the first line (name and price) is cut off, leaving an empty first item
            Assert.Equal(new[] { "", "kuřecí maso", "strouhanka", "brambory", "mléko" }, dish.Contains.Select(c => c.Name));
        }
    }
}
