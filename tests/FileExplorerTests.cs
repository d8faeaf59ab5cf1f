using System.IO;
using System.Linq;
using PhoneStandIn;
using Xunit;

namespace Tests
{
    public class FileExplorerTests
    {
        /// <summary>
        /// Set by Start. xUnit builds a new class instance for every test, so each test has its own
        /// host and its own storage tree.
        /// </summary>
        private PhoneHost host;
        /// <summary>
        /// Storage folders standing for C:\Data\Users\PUBLIC\ and D:\. They end in a slash so names
        /// can be appended directly, and they hold a value only after Start has run.
        /// </summary>
        private string c, d;

        /// <summary>Starts the app on C:\Data\Users\PUBLIC\ {big.bin, Music\{song.mp3, Rock\r.mp3}} and D:\ {Docs\, card.txt}.</summary>
        private string Start()
        {
            host = Phone.Start("003_FileExplorer");
            c = host.Storage + "/C/Data/Users/PUBLIC/";
            d = host.Storage + "/D/";
            Directory.CreateDirectory(c + "Music/Rock");
            Directory.CreateDirectory(d + "Docs");
            // 1572864 is 1.5 × 1048576, so the listing shows 1.50 MB. The one-byte files written
            // below round down to 0.00 MB.
            File.WriteAllBytes(c + "big.bin", new byte[1572864]);
            File.WriteAllText(c + "Music/song.mp3", "s");
            File.WriteAllText(c + "Music/Rock/r.mp3", "r");
            File.WriteAllText(d + "card.txt", "c");
            // The tree is written after the app has started, so Start returns the screen from an
            // app bar refresh, which lists it.
            return host.Send("appbar refresh");
        }

        [Fact]
        public void BrowsesInternalStorage()
        {
            var screen = Start();
            // Entries are ordered by name without putting folders first: big.bin comes before
            // Music, and later Rock comes before song.mp3.
            Assert.Contains("C:\\Data\\Users\\PUBLIC\\\n- big.bin | 1.50 MB\n- Music | Folder", screen);
            Assert.Contains("- Rock | Folder\n- song.mp3 | 0.00 MB", host.Send("doubletap Music"));
            Assert.Contains("- big.bin", host.Send("back"));
            // The queued cancel answers the exit confirmation raised by the next back at the root,
            // so the app keeps running. The back after that has no queued answer and the app
            // exits.
            host.Send("answer cancel");
            Assert.Contains("[Confirm] Do you want to exit? (ok/cancel) -> cancel", host.Send("back"));
            Assert.True(host.IsRunning);
            host.Send("back");
            Assert.False(host.IsRunning);
        }

        [Fact]
        public void BrowsesTheMemoryCard()
        {
            Start();
            // Pivot 1 is the memory card page, which starts at D:\.
            Assert.Contains("D:\\\n- card.txt | 0.00 MB\n- Docs | Folder", host.Send("pivot 1"));
            // An empty folder shows only its path, followed directly by the app bar.
            Assert.Contains("D:\\Docs\\\n[app bar]", host.Send("doubletap Docs"));
            Assert.Contains("- card.txt", host.Send("back"));
        }

        [Fact]
        public void CopiesAndCutsFilesAndFolders()
        {
            // Paste starts disabled. Copy with nothing selected only reports that nothing is
            // selected.
            Assert.Contains("(paste - disabled)", Start());
            Assert.Contains("Nothing is selected.", host.Send("appbar copy"));
            host.Send("tap Music");
            // A selected entry is marked {accent}. Both Music and big.bin are selected before the
            // copy.
            Assert.Contains("- big.bin {accent}", host.Send("tap big.bin"));
            Assert.Contains("(paste)", host.Send("appbar copy"));
            host.Send("pivot 1");
            host.Send("doubletap Docs");
            // Pasting into D:\Docs copies both selections, including Music's whole subtree. The
            // assertion below shows the copy also leaves the C originals in place.
            Assert.Contains("- big.bin | 1.50 MB\n- Music | Folder", host.Send("appbar paste"));
            Assert.True(File.Exists(d + "Docs/Music/Rock/r.mp3") && File.Exists(c + "Music/Rock/r.mp3"));

            // Back goes from Docs up to D:\. card.txt is then cut there and pasted on the C page.
            host.Send("back");
            host.Send("tap card.txt");
            host.Send("appbar cut");
            host.Send("pivot 0");
            Assert.Contains("- card.txt", host.Send("appbar paste"));
            // A cut removes the source after the paste and empties the clipboard, so paste is
            // disabled again.
            Assert.False(File.Exists(d + "card.txt"));
            Assert.Contains("(paste - disabled)", host.Screen());
        }

        [Fact]
        public void DeletesAfterConfirmation()
        {
            Start();
            host.Send("tap Music");
            host.Send("answer cancel");
            // The dialog lists the selected names. The queued cancel leaves Music on disk.
            Assert.Contains("Delete these items?\nMusic\n", host.Send("appbar delete"));
            Assert.True(Directory.Exists(c + "Music"));
            host.Send("tap Music");
            host.Send("tap big.bin");
            // No answer is queued this time, so the delete goes ahead and removes the folder, its
            // contents and the file.
            Assert.DoesNotContain("- Music", host.Send("appbar delete"));
            Assert.False(Directory.Exists(c + "Music") || File.Exists(c + "big.bin"));
        }

        [Fact]
        public void SetsTheRootFolder()
        {
            Start();
            // Confirming with no path typed shows an error and does not change the root.
            Assert.Contains("No path was entered.", Send("appbar set root folder", "tap ok"));
            // The text box is named "Root folder". The typed folder becomes the shown path, with a
            // trailing backslash added.
            var screen = Send("appbar set root folder", "type Root folder C:\\Data\\Users\\PUBLIC\\Music", "tap ok");
            Assert.Contains("C:\\Data\\Users\\PUBLIC\\Music\\\n- Rock", screen);
            // Back at the new root asks to exit instead of climbing up to PUBLIC, so the typed
            // folder acts as the top.
            Assert.Contains("Do you want to exit?", host.Send("back"));
        }

        [Fact]
        public void OpensFilesButNotXap()
        {
            Start();
            File.WriteAllText(d + "game.xap", "x");
            // Ordinary files are handed to the launcher with their full Windows path.
            Assert.Contains("* launcher: opens C:\\Data\\Users\\PUBLIC\\big.bin", host.Send("doubletap big.bin"));
            host.Send("pivot 1");
            Assert.Contains("XAP packages can't be opened here.", host.Send("doubletap game.xap"));
            // card.txt is removed outside the app while it is still listed. Opening it shows the
            // error in a message box and does not stop the app.
            File.Delete(d + "card.txt");
            Assert.Contains("message box: Error: The file was not found.", host.Send("doubletap card.txt"));
            Assert.True(host.IsRunning);
        }

        [Fact]
        public void RefreshesShowsAboutAndExits()
        {
            Start();
            File.WriteAllText(c + "new.txt", "n");
            // A refresh picks up files created outside the app.
            Assert.Contains("- new.txt", host.Send("appbar refresh"));
            Assert.Contains("[popup]\n  FileExplorer\n  A file manager", host.Send("appbar about"));
            Assert.DoesNotContain("[popup]", host.Send("tap ok"));
            // Exit from the app bar terminates the app without the confirmation that back raises.
            Assert.Contains("app: terminated", host.Send("appbar exit"));
            Assert.False(host.IsRunning);
        }

        [Fact]
        public void AFolderThatCannotBeListedShowsTheError()
        {
            Start();
            // A missing folder still becomes the current path. It shows an empty list, and the
            // error text appears in a message box.
            var screen = Send("appbar set root folder", "type Root folder C:\\Nowhere", "tap ok");
            Assert.Contains("C:\\Nowhere\\\n[app bar]", screen);
            Assert.Contains("message box: Error: 3", screen);
        }

        [Fact]
        public void CopyIntoAnExistingFolderMergesAndOverwrites()
        {
            Start();
            // D:\Music already holds a different song.mp3 and an extra other.mp3. The paste
            // merges: the copy overwrites song.mp3 with "s", keeps other.mp3 and adds Rock.
            Directory.CreateDirectory(d + "Music");
            File.WriteAllText(d + "Music/song.mp3", "old");
            File.WriteAllText(d + "Music/other.mp3", "o");
            Send("tap Music", "appbar copy", "pivot 1", "appbar paste");
            Assert.Equal("s", File.ReadAllText(d + "Music/song.mp3"));
            Assert.True(File.Exists(d + "Music/other.mp3") && File.Exists(d + "Music/Rock/r.mp3"));
        }

        [Fact]
        public void AFolderIsNotPastedIntoItselfOrItsSubfolder()
        {
            Start();
            // Music is copied, then pasted from inside Music\Rock. The paste is refused, and Rock
            // still holds only r.mp3.
            Assert.Contains("Error: The destination folder is a subfolder of the source folder.", Send("tap Music", "appbar copy", "doubletap Music", "doubletap Rock", "appbar paste"));
            Assert.Equal(new[] { c + "Music/Rock/r.mp3" }, Directory.GetFileSystemEntries(c + "Music/Rock"));
            // Pasting into Music itself is refused in the same way.
            Assert.Contains("Error: The destination folder", Send("back", "appbar paste"));
            // A cut of Music pasted into Music is refused too, and Music keeps its contents.
            Assert.Contains("Error: The destination folder", Send("back", "tap Music", "appbar cut", "doubletap Music", "appbar paste"));
            // GetFileSystemEntries does not promise an order, so the entries are sorted before
            // comparing.
            Assert.Equal(new[] { c + "Music/Rock", c + "Music/song.mp3" }, Directory.GetFileSystemEntries(c + "Music").OrderBy(e => e));
        }

        [Fact]
        public void ARootTypedWithSlashesKeepsWholePaths()
        {
            Start();
            // The root is typed with forward slashes and no trailing separator. Copy and delete
            // must still build whole paths from it.
            Send("appbar set root folder", "type Root folder C:/Data/Users/PUBLIC", "tap ok");
            Send("tap Music", "appbar copy", "pivot 1", "appbar paste");
            Assert.True(File.Exists(d + "Music/Rock/r.mp3"));
            // Deleting Rock from inside Music removes only Rock. Its sibling and the file at the
            // root stay.
            Send("pivot 0", "doubletap Music", "tap Rock", "appbar delete");
            Assert.False(Directory.Exists(c + "Music/Rock"));
            Assert.True(File.Exists(c + "Music/song.mp3") && File.Exists(c + "big.bin"));
        }

        [Fact]
        public void DeleteRemovesNestedAndEmptyFolders()
        {
            Start();
            // An empty folder and a deeper nested one are added, so the delete must clear every
            // level before it can remove Music.
            Directory.CreateDirectory(c + "Music/Empty");
            Directory.CreateDirectory(c + "Music/Rock/Deep");
            File.WriteAllText(c + "Music/Rock/Deep/x", "x");
            Send("tap Music", "appbar delete");
            Assert.False(Directory.Exists(c + "Music"));
        }

        [Fact]
        public void AFailedCutKeepsTheOriginals()
        {
            Start();
            // A file named Music on D stands where the folder copy would go, so the cut paste
            // fails.
            File.WriteAllText(d + "Music", "a file where the folder would go");
            var screen = Send("tap Music", "tap big.bin", "appbar cut", "pivot 1", "appbar paste");
            Assert.Contains("message box: Error: ", screen);
            // After the failed cut, both sources are still in place and big.bin did not arrive on
            // D.
            Assert.True(File.Exists(c + "Music/Rock/r.mp3") && File.Exists(c + "big.bin"));
            Assert.False(File.Exists(d + "big.bin"));
        }

        /// <summary>
        /// Sends the commands in order and joins every returned screen. An assertion can then match
        /// text shown at any step, such as a message box raised midway.
        /// </summary>
        private string Send(params string[] commands)
        {
            var screens = "";
            foreach (var command in commands) screens += host.Send(command);
            return screens;
        }
    }
}
