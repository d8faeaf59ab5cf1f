/*
 * Drives the emoji app through the phone host's text commands and then checks the printed screen
 * and the controls; the commands tap cells, type into boxes, pick app bar items, and close and
 * restart the app. The favourites counter and the Settings helper are also tested directly. Values
 * kept in IsolatedStorageSettings outlive a close and start, and the favourites and launch-count
 * tests rely on that.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using Emoji;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    public class EmojiTests
    {
        private static PhoneHost Start() { return Phone.Start("001_Emoji"); }

        /// <summary>The emoji that grid cell i shows now (the app decodes its own table).</summary>
        private static string Cell(PhoneHost h, int i) { return ((TextBlock)((Grid)h.Find("Emojis")).Children[i]).Text; }

        private static TextBox Box(PhoneHost h, string name) { return (TextBox)h.Find(name); }

        /// <summary>
        /// Each tap is meant to count as one use of that emoji for the favourites.
        /// </summary>
        private static void Use(PhoneHost h, string emoji, int times)
        {
            for (int i = 0; i < times; i++) h.Send("tap " + emoji);
        }

        [Fact]
        public void StartShowsPageOneThePageButtonsAndTheCount()
        {
            var h = Start();
            var screen = h.Screen();
            // The grid holds 50 cells printed as five rows of ten; row 1, for example, must print
            // cells 10 to 19 joined by spaces and ending in a newline.
            for (int row = 0; row < 5; row++)
                Assert.Contains(string.Join(" ", Enumerable.Range(row * 10, 10).Select(i => Cell(h, i))) + "\n", screen);
            Assert.All(Enumerable.Range(0, 50), i => Assert.NotEqual("", Cell(h, i)));
            Assert.Contains("(F) (1) {accent} (2) (3) (4) (5) (6) (7)\n", screen);
            Assert.Contains("Count: 0", screen);
        }

        [Fact]
        public void EmojiGoInAtTheCaretAndBackDeletes()
        {
            var h = Start();
            string a = Cell(h, 0), b = Cell(h, 1);
            h.Send("tap " + a);
            Assert.Equal(a, Box(h, "Body").Text);
            h.Send("type Body hi");
            // Putting the caret after the first character makes the next emoji, the space and the
            // newline go in between h and i rather than at the end.
            Box(h, "Body").Select(1, 0);
            h.Send("tap " + b);
            h.Send("tap " + a);
            h.Send("tap _");
            var screen = h.Send("tap ↵");
            var text = "h" + b + a + " \ni";
            Assert.Equal(text, Box(h, "Body").Text);
            // Count is compared with string.Length, which counts UTF-16 units, so an emoji outside
            // the basic plane counts as two.
            Assert.Contains("Count: " + text.Length, screen);
            h.Send("tap <");
            h.Send("tap <");
            Assert.Contains("Count: " + (text.Length - 3), h.Send("tap <"));
            // With b selected, back must remove the whole selection rather than a single
            // character.
            Box(h, "Body").Select(1, b.Length);
            h.Send("tap <");
            Assert.Equal("h" + a, Box(h, "Body").Text);
            h.Send("tap <");
            Assert.Equal("h", Box(h, "Body").Text);
        }

        [Fact]
        public void PagesAndTheFavouritesPage()
        {
            var h = Start();
            string first = Cell(h, 0);
            Assert.Contains("(1) (2) {accent}", h.Send("tap 2"));
            Assert.NotEqual(first, Cell(h, 0));
            h.Send("tap 7");
            // The last page is only partly filled: cells 0 to 43 hold emoji and cell 44 is empty.
            Assert.NotEqual("", Cell(h, 43));
            Assert.Equal("", Cell(h, 44));
            Assert.Contains("Your favorites will start appearing here", h.Send("tap F"));
            h.Send("tap 1");
            string a = Cell(h, 0), b = Cell(h, 1);
            Use(h, b, 1);
            Use(h, a, 2);
            Use(h, b, 2);
            var screen = h.Send("tap F");
            Assert.DoesNotContain("Your favorites", screen);
            // b was used three times and a twice, so b comes first; cell 2 stays empty because no
            // other emoji reached two uses.
            Assert.Equal(new[] { b, a, "" }, new[] { Cell(h, 0), Cell(h, 1), Cell(h, 2) });
        }

        [Fact]
        public void FavouritesLastAndClear()
        {
            var h = Start();
            string a = Cell(h, 0);
            Use(h, a, 2);
            h.Send("close");
            // After a restart with favourites saved, the app opens on F, so the accent mark
            // follows (F).
            Assert.Contains("(F) {accent} (1) (2)", h.Send("start"));
            Assert.Equal(a, Cell(h, 0));
            Assert.Contains("Your favorites will start", h.Send("appbar clear favorites"));
            Assert.Equal("", Cell(h, 0));
            h.Send("close");
            Assert.Contains("(F) (1) {accent}", h.Send("start"));
            // Showing F saves them too: a start with no close finds them.
            Use(h, a, 2);
            h.Send("tap F");
            Assert.Contains("(F) {accent}", h.Send("start"));
        }

        [Fact]
        public void ChosenNumbersAreAppendedToTo()
        {
            var h = Start();
            Assert.Contains("* task: PhoneNumberChooserTask", h.Send("tap +"));
            h.Send("choose 5550101");
            h.Send("tap +");
            // Each chosen number is appended to To followed by "; ", so two choices give both
            // numbers in the order chosen.
            Assert.Contains("[To: 5550101; 5550202; ]", h.Send("choose 5550202"));
        }

        [Fact]
        public void SendCopyClearAndHideKeyboard()
        {
            var h = Start();
            h.Send("type To 555");
            h.Send("type Body hello");
            Assert.Contains("* task: SmsComposeTask To=555 Body=hello", h.Send("appbar send"));
            Assert.Contains("* clipboard: hello", h.Send("appbar copy"));
            bool lost = false;
            // The handler is hooked before hiding the keyboard so that it records whether Body
            // lost focus.
            Box(h, "Body").LostFocus += (s, e) => lost = true;
            h.Send("appbar hide keyboard");
            Assert.True(lost);
            var screen = h.Send("appbar clear");
            Assert.Contains("[Body: ]", screen);
            Assert.Contains("Count: 0", screen);
        }

        [Fact]
        public void RateFeedbackShareAndStorePages()
        {
            var h = Start();
            Assert.Contains("* task: MarketplaceReviewTask", h.Send("appbar rate"));
            Assert.True(IsolatedStorageSettings.ApplicationSettings.Contains("Rating_MsgPrompt"));
            Assert.Contains("* task: EmailComposeTask To=support@apps.example Subject=Feedback about Emoji v1.0 Body=\n\n\nStandIn ", h.Send("appbar send feedback"));
            Assert.Contains("* task: ShareLinkTask LinkUri=http://windowsphone.com/s?appid=FREE_APP_ID Message=Check out the app Emoji for WP7", h.Send("appbar share app"));
            // Each menu item's text maps to the id its MarketplaceDetailTask must name, with
            // _APP_ID appended.
            var ids = new Dictionary<string, string> { { "colorify", "COLORIFY" }, { "flashlight", "FLASHLIGHT" }, { "about", "FREE" }, { "remove ads", "PRO" } };
            foreach (var id in ids)
                Assert.Contains("* task: MarketplaceDetailTask ContentType=Applications ContentIdentifier=" + id.Value + "_APP_ID", h.Send("appbar " + id.Key));
        }

        [Fact]
        public void TheAdShowsAndTheRatingPromptComesAtTheFifthLaunch()
        {
            var h = Start();
            // Launches one to four show the ad and no popup; each close and start counts one more
            // launch, so the loop ends on the fifth.
            for (int launch = 1; launch < 5; launch++)
            {
                Assert.Contains("[ad]", h.Screen());
                Assert.DoesNotContain("[popup]", h.Screen());
                h.Send("close");
                h.Send("start");
            }
            Assert.Contains("Would you like to rate and review this app now?", h.Screen());
            Assert.Equal(5, IsolatedStorageSettings.ApplicationSettings["Rating_numAppLaunches"]);
            Assert.DoesNotContain("[popup]", h.Send("tap No"));
        }

        [Fact]
        public void ACrashAsksToReportItAndTheAppStays()
        {
            var h = Start();
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => throw new System.InvalidOperationException("boom"));
            // Running the queued action makes the app catch its exception and offer to report it
            // instead of ending; the host's answer shown after the arrow is ok.
            var screen = h.Send("wait 0");
            Assert.Contains("Do you want to report it? (ok/cancel) -> ok", screen);
            Assert.Contains("App version: v1.0\nDevice: StandIn ", screen);
            Assert.Contains("Error information: boom", screen);
            Assert.True(h.IsRunning);
            h.Send("answer cancel");
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => throw new System.InvalidOperationException("again"));
            Assert.DoesNotContain("EmailComposeTask", h.Send("wait 0"));
        }

        [Fact]
        public void AFailedNavigationGoesBackToTheMainPageAndAFailingMainPageIsReported()
        {
            var h = Start();
            // Navigating to a page that does not exist must be handled without an error report, by
            // returning to the main page.
            h.Frame.Navigate(new System.Uri("/Missing.xaml", System.UriKind.Relative));
            var screen = h.Send("wait 0");
            Assert.DoesNotContain("unexpected error", screen);
            Assert.Equal("/MainPage.xaml", h.Frame.CurrentSource.OriginalString);
            // Damaged favourites make the main page itself fail: reported once, not retried for ever.
            h.Send("close");
            // Saved favourites are name,count pairs, as b,2,a,1, shows further down; here x stands
            // where a count belongs.
            Settings.SetValue("EMO_FAVORS_KEY", "a,x,");
            Assert.Contains("Do you want to report it?", h.Send("start"));
        }

        [Fact]
        public void FavouritesAreTheEmojiUsedTwiceOrMoreMostUsedFirst()
        {
            var f = new Favorities();
            int changes = 0;
            f.ListChangedEvent += (s, e) => changes++;
            // a is used once, b twice and c three times, so only c and b qualify, c first. The
            // test expects one change event per use at two or more: b's second, and c's second and
            // third.
            foreach (var e in new[] { "a", "b", "c", "b", "c", "c" }) f.EmoUsed(e);
            Assert.Equal(new[] { "c", "b" }, f.GetFreqUseds());
            Assert.Equal(3, changes);
        }

        [Fact]
        public void SavedFavouritesReadBack()
        {
            Start();
            var f = new Favorities();
            foreach (var e in new[] { "a", "b", "b" }) f.EmoUsed(e);
            f.SaveFavorities();
            // Saved as name,count pairs, most used first, each value followed by a comma.
            Assert.Equal("b,2,a,1,", Settings.GetValue("EMO_FAVORS_KEY", ""));
            var g = new Favorities();
            g.LoadFavorities();
            // The loaded count of a is 1, so one more use brings it to two, and it joins the
            // favourites after b.
            g.EmoUsed("a");
            Assert.Equal(new[] { "b", "a" }, g.GetFreqUseds());
        }

        [Fact]
        public void RatingAndAdPromptThresholds()
        {
            var h = Start();
            var rating = new List<int>();
            var ads = new List<int>();
            // Start already counted launch 1, so each PerformCheck call stands for the next
            // launch, from 2 to 140. A prompt that appears is recorded and dismissed with No, so
            // the next check sees a screen without it.
            for (int launch = 2; launch <= 140; launch++)
            {
                Settings.PerformCheck(new AdControl(), new ApplicationBar());
                var screen = h.Screen();
                if (screen.Contains("rate and review")) rating.Add(launch);
                else if (screen.Contains("clicking ads")) ads.Add(launch);
                else continue;
                h.Send("tap No");
            }
            // Rating prompts come at 5, then at doubling counts up to 80, then at 130; ad prompts
            // come every 15 launches.
            Assert.Equal(new[] { 5, 10, 20, 40, 80, 130 }, rating);
            Assert.Equal(new[] { 15, 30, 45, 60, 75, 90, 105, 120, 135 }, ads);
        }

        [Fact]
        public void APaidProHidesTheAdAndItsMenuItem()
        {
            Settings.APP_TITLE = "Emoji Pro";
            LicenseInformation.Trial = false;
            try
            {
                var screen = Start().Screen();
                Assert.DoesNotContain("[ad]", screen);
                Assert.DoesNotContain("(remove ads)", screen);
                // With the trial flag set again, a new start shows the ad even under the Pro
                // title.
                LicenseInformation.Trial = true;
                Assert.Contains("[ad]", Start().Screen());
            }
            finally
            {
                // Both values are static, so they are set back here for the other tests.
                Settings.APP_TITLE = "";
                LicenseInformation.Trial = true;
            }
        }
    }
}
