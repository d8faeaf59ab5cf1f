/*
 * Drives the process viewer page through a host that starts it by name and exchanges text commands
 * for screen text, checking the loading flow, tap results, app-bar pop-ups and the page's private
 * formatting helpers. Most tests first wait for the background load to finish, since a tap during
 * loading only brings a wait toast. Private members of MainPage are reached by reflection: the
 * process-id field is read from the live page, and the static converters are invoked with no
 * target. Several tests rely on the list items and the pid list sharing one index, which the last
 * test checks directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using PhoneStandIn;
using Process.Viewer.WP8;
using Xunit;

namespace Tests
{
    public class ProcessViewerTests
    {
        /// <summary>
        /// Static and Instance are both set so that one flag set serves the instance field read in
        /// Pids and the static methods invoked in Call.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        private static PhoneHost Loaded()
        {
            // The page is started by name and returned only after the progress marker is gone, so
            // callers can tap or read the list at once.
            var host = Phone.Start("006_ProcessViewerWP8");
            Load(host);
            return host;
        }

        /// <summary>Waits until the list has loaded (the worker may take a while on a busy machine).</summary>
        private static string Load(PhoneHost host)
        {
            // The screen text returned once the progress marker is gone is passed back, so a
            // caller can assert on the loaded screen without asking for it again.
            return Phone.WaitWhile(host, "[progress]");
        }

        /// <summary>
        /// The field is read from the live page instance, so the returned list is the page's own
        /// pid list, in the same order as the list box items.
        /// </summary>
        private static IList<uint> Pids(PhoneHost host) { return (IList<uint>)typeof(MainPage).GetField("ListProcessId", Private).GetValue(host.Page); }
        private static ListBox List(PhoneHost host) { return (ListBox)host.Page.FindName("ListProcess"); }
        /// <summary>
        /// Invoke gets a null target, so this works only for static methods; the single argument is
        /// boxed into the object array, and the result is cast to string.
        /// </summary>
        private static string Call(string method, object arg) { return (string)typeof(MainPage).GetMethod(method, Private).Invoke(null, new[] { arg }); }

        [Fact]
        public void StartLoadsTheListInTheBackground()
        {
            var host = Phone.Start("006_ProcessViewerWP8");
            var screen = host.Screen();
            Assert.Contains("[progress]", screen);
            Assert.Contains("PROCESS VIEWER\n", screen);
            Assert.Contains("(update - disabled)", screen);
            // The item count is read only after loading, because the title shows that count padded
            // to two digits, so 7 items give "PROCESS VIEWER - 07".
            screen = Load(host);
            int n = List(host).Items.Count;
            Assert.Contains("PROCESS VIEWER - " + n.ToString("00"), screen);
            Assert.Contains("- " + Path.GetFileName(Environment.ProcessPath) + " (", screen);
            Assert.Contains("[app bar] (update) |", screen);
            Assert.Contains("process list loaded", screen);
            Assert.DoesNotContain("[progress]", screen);
        }

        [Fact]
        public void TapShowsTheProcessDetails()
        {
            var host = Loaded();
            // The index of this test's own PID in the pid list is the list box index to tap, which
            // holds only while both lists are paired.
            host.Send("select ListProcess " + Pids(host).IndexOf((uint)Environment.ProcessId));
            var box = host.Log.Last();
            Assert.StartsWith("message box: [" + Path.GetFileNameWithoutExtension(Environment.ProcessPath) + "]", box);
            Assert.Contains("PID (Process ID): " + Environment.ProcessId, box);
            Assert.Contains("Path: " + Environment.ProcessPath, box);
            Assert.Contains("Priority Class: ", box);
            Assert.Contains("PROCESS ENABLED PRIVILEGES:", box);
        }

        [Fact]
        public void TapWhileLoadingShowsTheWaitToast()
        {
            // The list may load before the tap lands; the tap is tried on a few fresh starts.
            bool toast = false;
            // Send returns the screen text, and the loop stops on the first start that shows the
            // toast, trying at most 20 fresh starts.
            for (int i = 0; i < 20 && !toast; i++)
                toast = Phone.Start("006_ProcessViewerWP8").Send("select ListProcess 0").Contains("wait for the process list to load");
            Assert.True(toast);
        }

        [Fact]
        public void TapOnAnEndedProcessShowsTheError()
        {
            var sleep = System.Diagnostics.Process.Start("sleep", "60");
            var host = Loaded();
            int i = Pids(host).IndexOf((uint)sleep.Id);
            Assert.StartsWith("sleep (", (string)List(host).Items[i]);
            // The process is killed and waited on after the list is loaded, so its item is still
            // listed but its details can no longer be read when it is tapped.
            sleep.Kill();
            sleep.WaitForExit();
            host.Send("select ListProcess " + i);
            Assert.Equal("message box: [ERROR!] An error occurred while trying to obtain the process information! (ok) -> ok", host.Log.Last());
        }

        [Fact]
        public void UpdateReloadsTheList()
        {
            var host = Loaded();
            var screen = host.Send("appbar update");
            Assert.Contains("[progress]", screen);
            Assert.Contains("(update - disabled)", screen);
            // The list is emptied as soon as update is sent, before the reload has refilled it.
            Assert.Empty(List(host).Items);
            screen = Load(host);
            Assert.Contains("- " + Path.GetFileName(Environment.ProcessPath) + " (", screen);
            Assert.Contains("[app bar] (update) |", screen);
        }

        [Fact]
        public void SystemInformationShowsTheMachine()
        {
            var screen = Loaded().Send("appbar system information...");
            // Only text from the last pop-up marker on is checked, so earlier screen content
            // cannot satisfy the asserts.
            var prompt = screen.Substring(screen.LastIndexOf("[popup]"));
            Assert.Contains("  " + Environment.MachineName + "\n", prompt);
            Assert.Contains("CPU Core: " + Environment.ProcessorCount, prompt);
            Assert.Contains("App Available: 150 MB", prompt);
            Assert.Matches(@"System uptime: \d+d \d\d:\d\d:\d\d", prompt);
        }

        [Fact]
        public void HardwareInformationShowsCpuMemoryAndScreen()
        {
            var screen = Loaded().Send("appbar hardware information...");
            var prompt = screen.Substring(screen.LastIndexOf("[popup]"));
            Assert.Contains("Core: " + Environment.ProcessorCount, prompt);
            Assert.Matches(@"\d \w?B RAM", prompt);
            Assert.Contains(" FREE SPACE", prompt);
            Assert.Contains("Support: Unknown", prompt);
            Assert.Contains("Resolution: 800 × 480", prompt);
        }

        [Fact]
        public void AboutShowsTheAboutText()
        {
            var host = Loaded();
            host.Send("appbar about...");
            Assert.StartsWith("message box: [about] Process Viewer", host.Log.Last());
        }

        /// <summary>
        /// Values up to 1024 stay in bytes; 1536 is 1.5 KB; 3 &lt;&lt; 39 is 1.5 × 2^40, so 1.5 TB;
        /// 1 &lt;&lt; 51 is 2 × 2^50, so 2 PB; and ulong.MaxValue, just under 2^64, is shown as 16
        /// EB.
        /// </summary>
        [Theory]
        [InlineData(0UL, "0 B")]
        [InlineData(1024UL, "1024 B")]
        [InlineData(1536UL, "1.5 KB")]
        [InlineData(3UL << 39, "1.5 TB")]
        [InlineData(1UL << 51, "2 PB")]
        [InlineData(ulong.MaxValue, "16 EB")]
        public void ByteSizesTakeTheirUnit(ulong bytes, string text) { Assert.Equal(text, Call("FormatByteSizeToStr", bytes)); }

        [Fact]
        public void NamesOfPrioritiesElevationAndFeatureLevels()
        {
            // Each Windows priority-class value maps to its name, and an unknown value such as 0
            // gives "N/A".
            var pri = new[] { 0x100, 0x80, 0x8000, 0x20, 0x4000, 0x40, 0 }.Select(p => Call("ConvertPriClassToStrName", p));
            Assert.Equal(new[] { "Realtime", "High", "Abovenormal", "Normal", "Belownormal", "Idle", "N/A" }, pri);
            Assert.Equal(new[] { "Very Low", "Low", "Normal", "High", "N/A" }, new[] { 0, 1, 2, 3, 4 }.Select(p => Call("ConvertIoPriClassToStrName", p)));
            Assert.Equal(new[] { "N/A", "Default", "Full", "Limited", "N/A" }, new[] { 0, 1, 2, 3, 4 }.Select(p => Call("ConvertElevationTypeToStrName", p)));
            // The level's hex digits give the version, so 0xB100 is 11_1 and 0xC000 is 12_0; 0 is
            // not a known level.
            Assert.Equal("DirectX 9 (D3D_FEATURE_LEVEL_9_3)", Call("ConvertD3DFeatureLevelToStr", 0x9300));
            Assert.Equal("DirectX 11.1 (D3D_FEATURE_LEVEL_11_1)", Call("ConvertD3DFeatureLevelToStr", 0xB100));
            Assert.Equal("DirectX 12.0 (D3D_FEATURE_LEVEL_12_0)", Call("ConvertD3DFeatureLevelToStr", 0xC000));
            Assert.Equal("Unknown", Call("ConvertD3DFeatureLevelToStr", 0));
        }

        [Fact]
        public void ListAndPidListStayPaired()
        {
            var host = Loaded();
            // The check runs after a reload as well as the first load, so both fills must keep
            // items and pids paired, with each PID appearing only once.
            host.Send("appbar update");
            Load(host);
            var pids = Pids(host);
            var items = List(host).Items;
            Assert.Equal(items.Count, pids.Count);
            Assert.Equal(pids.Count, pids.Distinct().Count());
            int me = pids.IndexOf((uint)Environment.ProcessId);
            Assert.StartsWith(Path.GetFileName(Environment.ProcessPath) + " (", (string)items[me]);
        }
    }
}
