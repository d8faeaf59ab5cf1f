/*
 * Browses two folder trees, internal storage under the public data folder and the D: drive, each
 * in its own pivot item with its own root and current folder, and lets the user select, copy, cut,
 * paste, delete and open entries. The pivot handler sets isInternalStorageManageMode, and the back
 * key, reload, root setting, copy, cut and paste use that flag to pick the internal or external
 * folder pair. Taps store selected entries in selectedFiles as "dir/<path>" or "file/<path>"
 * strings, copy and cut snapshot them into copyFiles, and paste later splits them again and acts
 * on the current folder. ReloadList lists the current folder through NativeFileSystem, wraps each
 * entry in VisualFileInfo for the list and clears the selection, so each navigation or change
 * drops what was selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media;
using FileSystemAPIs;
using System.IO;
using System.ComponentModel;
using System.Windows.Media.Effects;
using Windows.System;
using Windows.Storage;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone;
using BackgroundWebServer;

namespace FileExplorer
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// ReloadList treats a null result from GetFiles as a failure and then reads the error code
        /// from GetError.
        /// </summary>
        private NativeFileSystem nativeFileSystem = new NativeFileSystem();
        /// <summary>
        /// Folder paths here are kept ending in a backslash, because names are appended directly
        /// (currentDir + vfile.Name) and the back key goes up a level by cutting at the last two
        /// backslashes.
        /// </summary>
        private string rootDirectory = "C:\\Data\\Users\\PUBLIC\\"; 
        /// <summary>
        /// Compared with rootDirectory by plain string equality in OnBackKeyPress to choose between
        /// asking to exit and going up a level.
        /// </summary>
        private string currentDir = "C:\\Data\\Users\\PUBLIC\\";
        private string rootDirectoryExt = "D:\\";
        /// <summary>
        /// Current folder of the external pivot, kept apart from currentDir so each pivot stays
        /// where the user left it.
        /// </summary>
        private string currentDirExt = "D:\\";
        /// <summary>
        /// Set by pivotControl_LoadedPivotItem: true while the internal pivot item is loaded, false
        /// for any other item.
        /// </summary>
        bool isInternalStorageManageMode = true;

        // Keeps track of the selections
        private List<string> selectedFiles = new List<string>();
        /// <summary>
        /// Clipboard for paste, in the same "kind/path" format as selectedFiles; it is a separate
        /// list because ReloadList clears selectedFiles, and the user must be able to move to the
        /// target folder before pasting.
        /// </summary>
        private List<string> copyFiles = new List<string>();
        /// <summary>
        /// Records the folder that was current when copy or cut was chosen.
        /// </summary>
        private string copyOriginDir = string.Empty;
        /// <summary>
        /// True when copyFiles came from cut, so paste deletes each source after copying it; copy
        /// sets it back to false.
        /// </summary>
        bool cut = false;
        /// <summary>
        /// The highlighted row panels, added and removed together with their selectedFiles entries,
        /// so ReloadList can give them back the normal background.
        /// </summary>
        private List<StackPanel> selectedstackPanels = new List<StackPanel>();

        //Paste App Bar Menu Item
        private ApplicationBarMenuItem pasteItem =
            new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarButtonText_Paste);

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // Built after InitializeComponent so the page exists before its ApplicationBar is
            // replaced.
            BuildLocalizedApplicationBar();
            var webServer = new WebServerAgent();
            // With both idle detection modes disabled, the app keeps running under the lock screen
            // and the screen does not lock by itself.
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        }

        //When the page navigates to
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Relisting on each arrival, including a return from an app opened by the launcher,
            // shows changes made while the page was away.
            ReloadList();
        }

        //When the back key is pressed
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // At the root of the shown pivot the back key asks to exit; below it, the key moves up
            // one folder.
            if (isInternalStorageManageMode)
            {
                if (currentDir == rootDirectory)
                {
                    if (MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_ExitConfirm,
                    FileExplorer.Resources.AppResources.APPMSG_Confirm_Caption,
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        // Cancelling keeps the app open; on OK the event is left alone and the
                        // back navigation goes ahead.
                        e.Cancel = true;
                    }
                }
                else
                {
                    // Example: "C:\Data\Users\PUBLIC\Music\" loses its trailing backslash to give
                    // "C:\Data\Users\PUBLIC\Music", then is cut after the previous backslash to
                    // give "C:\Data\Users\PUBLIC\".
                    currentDir = currentDir.Substring(0, currentDir.LastIndexOf('\\'));
                    currentDir = currentDir.Substring(0, currentDir.LastIndexOf('\\')+1);
                    // Cancelling the back navigation keeps the user on the page, now showing the
                    // parent folder.
                    e.Cancel = true;
                    ReloadList();
                }
            }
            else
            {
                if (currentDirExt == rootDirectoryExt)
                {
                    if (MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_ExitConfirm,
                    FileExplorer.Resources.AppResources.APPMSG_Confirm_Caption,
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    // Same two cuts as for the internal folder, so "D:\Photos\" becomes "D:\".
                    currentDirExt = currentDirExt.Substring(0, currentDirExt.LastIndexOf('\\'));
                    currentDirExt = currentDirExt.Substring(0, currentDirExt.LastIndexOf('\\') + 1);
                    e.Cancel = true;
                    ReloadList();
                }
            }

            base.OnBackKeyPress(e);
        }

        //Reloads the ListBox with the files
        private void ReloadList()
        {
            // Selections hold full paths built from the folder shown, so they are dropped on every
            // reload; highlighted rows first get the normal background back.
            selectedFiles.Clear();
            foreach(var e in selectedstackPanels)
            {
                e.Background = Application.Current.Resources["PhoneBackgroundBrush"] as Brush;
            }
            selectedstackPanels.Clear();
            if (isInternalStorageManageMode)
            {
                // Appending '*' to a folder path that ends in a backslash makes a pattern that
                // matches all entries in that folder.
                var files = nativeFileSystem.GetFiles(currentDir + '*', true);

                //If there are no files, display a message
                if (files == null)
                {
                    uint error = nativeFileSystem.GetError();

                    //Skip displaying error message if the function handled it itself.
                    if (error != 0)
                    {
                        MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + error.ToString());
                    }
                    // An empty array lets the rest of the method run and show an empty list
                    // instead of keeping the old one.
                    files = new FileSystemAPIs.FileInfo[0];
                }

                List<VisualFileInfo> vFiles = new List<VisualFileInfo>();
                //Make sure to remove the current and root directory indicators (they would cause problems if showed)
                foreach (var f in files)
                {
                    // GetFiles returns the "." and ".." entries too; tapping them would append
                    // them to the current path.
                    if (f.Name != "." && f.Name != "..")
                    {
                        vFiles.Add(new VisualFileInfo(f));
                    }
                }
                // A new list is bound on each reload, so the control redraws from scratch.
                internalStorageList.ItemsSource = vFiles;
                internalFilePath.Text = currentDir;
            }
            else
            {
                // Same steps as the internal branch, against the external folder, list and path
                // label.
                var filesExt = nativeFileSystem.GetFiles(currentDirExt + '*', true);
                //If there are no files, display a message
                if (filesExt == null)
                {
                    uint error = nativeFileSystem.GetError();

                    //Skip displaying error message if the function handled it itself.
                    if (error != 0)
                    {
                        MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + error.ToString());
                    }
                    filesExt = new FileSystemAPIs.FileInfo[0];
                }

                List<VisualFileInfo> vFiles = new List<VisualFileInfo>();
                //Make sure to remove the current and root directory indicators (they would cause problems if showed)
                foreach (var f in filesExt)
                {
                    if (f.Name != "." && f.Name != "..")
                    {
                        vFiles.Add(new VisualFileInfo(f));
                    }
                }
                externalStorageList.ItemsSource = vFiles;
                externalFilePath.Text = currentDirExt;
            }
        }
        

        private void LongListSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        //Builds the localized applicationbar
        private void BuildLocalizedApplicationBar()
        {
            // Set the page's ApplicationBar to a new instance of ApplicationBar.
            ApplicationBar = new ApplicationBar();

            // Create a new refresh button and set the text value of the button.
            ApplicationBarIconButton refreshButton =
                new ApplicationBarIconButton(new Uri("/Assets/Toolkit.Content/sync.png", UriKind.Relative));
            refreshButton.Text = FileExplorer.Resources.AppResources.AppBarButtonText_Refresh;
            // Refresh only relists the folder, which also clears the selection.
            refreshButton.Click += appBarButton_Click;

            //Delete button
            ApplicationBarIconButton deleteButton =
                new ApplicationBarIconButton(new Uri("/Assets/Toolkit.Content/delete.png", UriKind.Relative));
            deleteButton.Text = FileExplorer.Resources.AppResources.AppBarButtonText_Delete;
            deleteButton.Click += deleteButton_Click;

            ApplicationBar.Buttons.Add(refreshButton);
            ApplicationBar.Buttons.Add(deleteButton);

            // Create a new menu item with the localized string from AppResources.
            ApplicationBarMenuItem copyItem =
                new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarButtonText_Copy);
            ApplicationBarMenuItem cutItem =
                new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarButtonText_Cut);
            ApplicationBarMenuItem exitItem =
                new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarButtonText_Exit);
            ApplicationBarMenuItem setrootItem =
                new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarButtonText_SetRootFolder);
            ApplicationBarMenuItem aboutItem =
                new ApplicationBarMenuItem(FileExplorer.Resources.AppResources.AppBarMenuItem_About);
            // Add a click handler for the new menu item
            copyItem.Click += copyItem_Click;
            // The paste item is a field, not a local, so copy, cut and paste can switch its
            // IsEnabled later.
            pasteItem.Click += pasteItem_Click;
            cutItem.Click += cutItem_Click;
            exitItem.Click += exitItem_Click;
            setrootItem.Click += setrootItem_Click;
            aboutItem.Click += aboutItem_Click;
            // Paste is initially disabled. It's enabled by cut/copy.
            pasteItem.IsEnabled = false;

            // The menu shows the items in the order they are added here.
            ApplicationBar.MenuItems.Add(copyItem);
            ApplicationBar.MenuItems.Add(cutItem);
            ApplicationBar.MenuItems.Add(pasteItem);
            ApplicationBar.MenuItems.Add(setrootItem);
            ApplicationBar.MenuItems.Add(aboutItem);
            ApplicationBar.MenuItems.Add(exitItem);
        }

        private void aboutItem_Click(object sender, EventArgs e)
        {
            MessagePrompt messagePrompt = new MessagePrompt();
            messagePrompt.Title = FileExplorer.Resources.AppResources.AboutContentTitle;
            
            TextBlock textBlock = new TextBlock();
            textBlock.TextWrapping = TextWrapping.Wrap;
            // Wrapping is turned on so long about text fits the prompt width.
            textBlock.Text = FileExplorer.Resources.AppResources.AboutContent;
            messagePrompt.Body = textBlock;

            messagePrompt.Show();
        }

        private void setrootItem_Click(object sender, EventArgs e)
        {
            // The prompt returns at once; the entered path arrives later in ip_Completed.
            InputPrompt ip = new InputPrompt();
            ip.Title = FileExplorer.Resources.AppResources.EditRootFolderTitle;
            ip.Message = FileExplorer.Resources.AppResources.EditRootFolder;
            ip.IsSubmitOnEnterKey = true;
            // Completed fires when the prompt closes, and ip_Completed reads the typed text from
            // e.Result.
            ip.Completed += ip_Completed;

            ip.Show();
        }

        void ip_Completed(object sender, Coding4Fun.Phone.Controls.PopUpEventArgs<string, Coding4Fun.Phone.Controls.PopUpResult> e)
        {
            var path = e.Result;

            // Empty input leaves both the root and the current folder unchanged.
            if (path == null || path == String.Empty)
            {
                MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_No_Path_Entered);
                return;
            }
            // A trailing backslash is added so name appending and back-key trimming work, for
            // example "D:\Music" becomes "D:\Music\".
            if (!path.EndsWith("\\"))
            {
                path = path + '\\';
            }
            // Only the pivot on screen gets the new root, and its current folder jumps there so
            // the back key stops at the new root.
            if (isInternalStorageManageMode)
            {
                rootDirectory = path;
                currentDir = rootDirectory;
                ReloadList();
                return;
            }
            else
            {
                rootDirectoryExt = path;
                currentDirExt = rootDirectoryExt;
                ReloadList();
                return;
            }
        }

        private void exitItem_Click(object sender, EventArgs e)
        {
            // Ends the app at once, without the exit confirmation used by the back key.
            Application.Current.Terminate();
        }
        
        // Handler for cut menu item
        private void cutItem_Click(object sender, EventArgs e)
        {
            // The clipboard is emptied before the selection check, so a cut with nothing selected
            // still drops earlier contents.
            copyFiles.Clear();
            if (selectedFiles.Count == 0)
            {
                MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_No_Selection);
                return;
            }
            cut = true;
            if (isInternalStorageManageMode)
            {
                copyOriginDir = currentDir;
            }
            else
            {
                copyOriginDir = currentDirExt;
            }
            // Entries are copied, not referenced, so the clipboard survives ReloadList clearing
            // selectedFiles.
            foreach (var file in selectedFiles)
            {
                copyFiles.Add(file);
            }
            pasteItem.IsEnabled = true;
        }

        // Handler for paste menu item
        private void pasteItem_Click(object sender, EventArgs e)
        {
            try
            {
                string[] pathpart;
                string name;
                // Cut moves entries (copy then delete); copy only duplicates them into the current
                // folder of the shown pivot.
                if (cut)
                {
                    // Each moved entry leaves the list and the flag is cleared only when all are
                    // moved, so if a move fails partway, a second paste moves the rest.
                    foreach (var file in copyFiles.ToList())
                    {
                        // Each entry has the form "dir/<full path>" or "file/<full path>", as
                        // built in the tap handlers. The path may hold slashes too, so only the
                        // first slash separates the kind from the path.
                        pathpart = file.Split(new[] { '/' }, 2);
                        if (pathpart[0] == "dir")
                        {
                            if (isInternalStorageManageMode)
                            {
                                // The source is deleted only after CopyDirectory returns, so an
                                // exception from it, such as the paste-into-itself check, leaves
                                // the source and its clipboard entry in place.
                                CopyDirectory(pathpart[1], currentDir);
                                DeleteDirectory(pathpart[1]);
                            }
                            else
                            {
                                CopyDirectory(pathpart[1], currentDirExt);
                                DeleteDirectory(pathpart[1]);
                            }
                        }
                        else
                        {
                            // Example: pathpart[1] "C:\Data\Users\PUBLIC\a.txt" gives name
                            // "a.txt", which is appended to the target folder.
                            name = pathpart[1].Substring(pathpart[1].LastIndexOf("\\") + 1);
                            if (isInternalStorageManageMode)
                            {
                                // Passing true lets the copy replace a file of the same name in
                                // the target folder.
                                File.Copy(pathpart[1], currentDir + name, true);
                                File.Delete(pathpart[1]);
                            }
                            else
                            {
                                File.Copy(pathpart[1], currentDirExt + name, true);
                                File.Delete(pathpart[1]);
                            }
                        }
                        // Removing while looping works because the loop walks the ToList copy, not
                        // copyFiles itself.
                        copyFiles.Remove(file);
                    }
                    // Once every source is gone there is nothing left to paste, so paste is
                    // disabled.
                    cut = false;
                    pasteItem.IsEnabled = false;
                    copyFiles.Clear();
                }
                else
                {
                    // The copy branch keeps copyFiles and leaves paste enabled, so the same
                    // entries can be pasted again into other folders.
                    foreach (var file in copyFiles)
                    {
                        pathpart = file.Split(new[] { '/' }, 2);
                        if (pathpart[0] == "dir")
                        {
                            if (isInternalStorageManageMode)
                            {
                                CopyDirectory(pathpart[1], currentDir);
                            }
                            else
                            {
                                CopyDirectory(pathpart[1], currentDirExt);
                            }
                        }
                        else
                        if (isInternalStorageManageMode)
                        {
                            // The target name is taken the same way as in the cut branch, from the
                            // text after the last backslash.
                            File.Copy(pathpart[1], currentDir + pathpart[1].Substring(pathpart[1].LastIndexOf("\\") + 1), true);
                        }
                        else
                        {
                            File.Copy(pathpart[1], currentDirExt + pathpart[1].Substring(pathpart[1].LastIndexOf("\\") + 1), true);
                        }
                    }
                }
                // Relisting shows the pasted entries and also clears the selection.
                ReloadList();

            }
            catch (Exception ex)
            {
                // An exception stops the loop, and entries pasted before it stay in place.
                MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + ex.Message);
            }
        }

        //Copies a directory from A to B
        private void CopyDirectory(string srcdir, string desdir)
        {
            // Source paths come from the tap handlers without a trailing backslash, so the text
            // after the last backslash is the folder name, for example "Music" from
            // "C:\Data\Users\PUBLIC\Music".
            string foldername = srcdir.Substring(srcdir.LastIndexOf("\\") + 1);
            string destfolderdir = desdir + "\\" + foldername;
            // A destination that already ends in a backslash (a current folder) is joined
            // directly, while recursive calls pass destfolderdir without one and get the "\\"
            // added above; "D:\" plus "Music" gives "D:\Music".
            if (desdir.LastIndexOf("\\") == (desdir.Length - 1))
            {
                destfolderdir = desdir + foldername;
            }
            // A folder pasted into itself or one of its own subfolders would copy each copied
            // level again, and a cut would then delete its own copy.
            if ((desdir.TrimEnd('\\') + "\\").StartsWith(srcdir + "\\"))
            {
                // Example: srcdir "C:\A" with desdir "C:\A\B\" gives "C:\A\B\", which starts with
                // "C:\A\", so this throws before anything is made; "C:\AB\" does not match because
                // of the added backslash.
                throw new IOException(FileExplorer.Resources.AppResources.APPMSG_Paste_Into_Subfolder);
            }
            // GetFileSystemEntries returns full paths of files and subfolders, which the loop
            // tells apart with Directory.Exists.
            string[] filenames = Directory.GetFileSystemEntries(srcdir);
            // The destination folder is made before any file goes in, so an empty source folder
            // is copied too.
            if (!Directory.Exists(destfolderdir))
            {
                Directory.CreateDirectory(destfolderdir);
            }

            foreach (string file in filenames)// Read files & directory list under source folder
            {
                if (Directory.Exists(file))
                {
                    // Passing destfolderdir as the new destination makes the recursion make the
                    // subfolder under it by its own name.
                    CopyDirectory(file, destfolderdir);
                }
                else
                {
                    // destfolderdir has no trailing backslash, so the file name is joined with
                    // exactly one.
                    string name = file.Substring(file.LastIndexOf("\\") + 1);
                    name = destfolderdir + "\\" + name;
                    // Passing true overwrites a file of the same name left from an earlier paste.
                    File.Copy(file, name, true);
                }
            }
        }

        // Handler for copy menu item
        private void copyItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Copy mirrors cut except that it clears the cut flag, so paste leaves the sources
                // in place.
                copyFiles.Clear();
                if (selectedFiles.Count == 0)
                {
                    MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_No_Selection);
                    return;
                }
                cut = false;
                //Save the original path
                if (isInternalStorageManageMode)
                {
                    copyOriginDir = currentDir;
                }
                else
                {
                    copyOriginDir = currentDirExt;
                }
                // Store the file paths
                foreach (var file in selectedFiles)
                {
                    copyFiles.Add(file);
                }

                // Enable paste
                pasteItem.IsEnabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + ex.Message);
            }

        }

        // Handler for delete button
        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedFiles.Count == 0)
                {
                    MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_No_Selection);
                    return;
                }

                // Each confirmation line is the text after the last backslash, which also drops
                // the "dir/" or "file/" prefix, for example "dir/C:\Data\Users\PUBLIC\Music" gives
                // "Music".
                string filenames = String.Empty;
                foreach (var file in selectedFiles)
                {
                    filenames += file.Substring(file.LastIndexOf('\\') + 1) + '\n';
                }
                if (MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Confirm_Delete + filenames, FileExplorer.Resources.AppResources.APPMSG_Confirm_Caption,
                    MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    string[] pathpart;
                    foreach (var file in selectedFiles)
                    {
                        // The limit of 2 splits only at the first slash, after the kind marker, as
                        // in paste.
                        pathpart = file.Split(new[] { '/' }, 2);
                        if (pathpart[0] == "dir")
                        {
                            DeleteDirectory(pathpart[1]);
                        }
                        else
                        {
                            // Files are deleted through NativeFileSystem, while folders go through
                            // the recursive DeleteDirectory.
                            nativeFileSystem.DeleteFile(pathpart[1]);
                        }
                    }
                }

                //Finally, reload the files
                ReloadList();
            }
            catch (Exception ex)
            {
                // An exception stops the loop, leaving earlier deletions done and skipping the
                // reload.
                MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + ex.Message);
            }
        }

        // Deletes a directory by deleting its files and subdirectories
        private void DeleteDirectory(string dir)
        {
            // A trailing backslash is needed for the '*' pattern and for joining child names
            // below.
            if (!dir.EndsWith("\\"))
            {
                dir = dir + '\\';
            }
            var files = nativeFileSystem.GetFiles(dir + '*', true);
            // A null listing or one of two entries goes straight to removing the folder; otherwise
            // the loop below skips "." and ".." by name.
            if (files == null || files.Length == 2)
            {
                // The folder itself is removed by its path without the trailing backslash, for
                // example "C:\A\" gives "C:\A".
                NativeFileSystem.DeleteDirectory(dir.Remove(dir.Length - 1));
                return;
            }
            foreach (var f in files)
            {
                if (f.Name == "." || f.Name == "..")
                    continue;
                if (f.Attributes.HasFlag(FileSystemAPIs.FileAttributes.Directory))
                {
                    // Subfolders are emptied and removed depth-first, so each folder is empty by
                    // the time its own removal runs.
                    DeleteDirectory(dir + f.Name);
                }
                else
                {
                    nativeFileSystem.DeleteFile(dir + f.Name);
                }
            }
            // Reached after all children are gone; the parent folder goes last.
            NativeFileSystem.DeleteDirectory(dir.Remove(dir.Length - 1));
        }
        


        // Handler for refresh button
        private void appBarButton_Click(object sender, EventArgs e)
        {
            //Reflesh
            ReloadList();
        }

        private void pivotControl_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            // Only the item named internalFileBrowser selects internal mode; any other pivot item
            // selects the external tree.
            if (((PivotItem)e.Item).Name == "internalFileBrowser")
            {
                isInternalStorageManageMode = true;
            }
            else
            {
                isInternalStorageManageMode = false;
            }
            // Relisting after the switch shows the newly active tree and clears a selection made
            // in the other one.
            ReloadList();
        }

        //Wraps a file entry for display in the list
        public class VisualFileInfo
        {
            /// <summary>
            /// Tap and double-tap handlers read this from each row's Tag to get the entry name and
            /// whether it is a folder.
            /// </summary>
            public Info info { get; set; }
            public class Info
            {
                public string Name;
                public bool isDirectory;
                public Info(string Name, bool isDirectory)
                {
                    this.Name = Name;
                    this.isDirectory = isDirectory;
                }
            }

            public string Name { get; set; }
            public string Size { get; set; }
            public bool isDirectory = false;
            public VisualFileInfo(FileSystemAPIs.FileInfo fi)
            {
                Name = fi.Name;
                if (!fi.Attributes.HasFlag(FileSystemAPIs.FileAttributes.Directory))
                {
                    // Bytes divided by 1048576 with two decimals, for example 1572864 bytes gives
                    // "1.50 MB"; files under about 5 KB show "0.00 MB".
                    Size = (fi.Size / 1048576.0).ToString("0.00") + " MB";
                    isDirectory = false;
                    info = new Info(this.Name, false);
                }
                else
                {
                    // Folders show a localized folder label in the size column instead of a size.
                    Size = FileExplorer.Resources.AppResources.APPITEM_FOLDER;
                    this.isDirectory = true;
                    info = new Info(this.Name, true);
                }
            }
            
        }

        private async void StackPanel_DoubleTap_1(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The _1 handlers build paths from currentDir, the internal tree; the _2 handlers use
            // currentDirExt.
            var vfile = (sender as StackPanel).Tag as VisualFileInfo.Info;
            if (vfile.isDirectory)
            {
                // Going into a folder appends its name and a backslash, for example
                // "C:\Data\Users\PUBLIC\" plus "Music" gives "C:\Data\Users\PUBLIC\Music\".
                currentDir = currentDir + vfile.Name + "\\";
                ReloadList();
                return;
            }
            else
            {
                // The name is lowercased first, so ".XAP" is caught too.
                if (vfile.Name.ToLower().EndsWith(".xap"))
                {
                    MessageBox.Show(FileExplorer.Resources.AppResources.XapNotSupported);
                }
                else
                {
                    // Opening goes through the system file launcher. If the path cannot be
                    // resolved or no app handles the type, the error is shown.
                    try
                    {
                        var file = await Windows.Storage.StorageFile.GetFileFromPathAsync(currentDir + vfile.Name);
                        await Windows.System.Launcher.LaunchFileAsync(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + ex.Message);
                    }
                    ReloadList();
                    return;
                }
            }
        }

        private void StackPanel_Tap_1(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var sp = sender as StackPanel;
            var vfile = sp.Tag as VisualFileInfo.Info;
            // The same "dir/" or "file/" plus full path key is used for lookup, add and remove, so
            // a second tap on a row undoes the first.
            if (!selectedFiles.Contains((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDir + vfile.Name))
            {
                // The accent brush marks a selected row; ReloadList and the else branch restore
                // the background brush.
                sp.Background = Application.Current.Resources["PhoneAccentBrush"] as Brush;
                selectedFiles.Add((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDir + vfile.Name);
                selectedstackPanels.Add(sp);
            }
            else
            {
                sp.Background = Application.Current.Resources["PhoneBackgroundBrush"] as Brush;
                selectedFiles.Remove((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDir + vfile.Name);
                selectedstackPanels.Remove(sp);
            }
        }



        private async void StackPanel_DoubleTap_2(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var vfile = (sender as StackPanel).Tag as VisualFileInfo.Info;
            if (vfile.isDirectory)
            {
                // Same descent as the internal double tap, appending to the external folder path.
                currentDirExt = currentDirExt + vfile.Name + "\\";
                ReloadList();
                return;
            }
            else
            {
                if (vfile.Name.ToLower().EndsWith(".xap"))
                {
                    MessageBox.Show(FileExplorer.Resources.AppResources.XapNotSupported);
                }
                else
                {
                    try
                    {
                        var file = await Windows.Storage.StorageFile.GetFileFromPathAsync(currentDirExt + vfile.Name);
                        await Windows.System.Launcher.LaunchFileAsync(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(FileExplorer.Resources.AppResources.APPMSG_Error + ex.Message);
                    }
                }
                ReloadList();
            }
        }

        private void StackPanel_Tap_2(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var sp = sender as StackPanel;
            var vfile = sp.Tag as VisualFileInfo.Info;
            // Same toggle as StackPanel_Tap_1, but the key is built from the external folder path.
            if (!selectedFiles.Contains((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDirExt + vfile.Name))
            {
                sp.Background = Application.Current.Resources["PhoneAccentBrush"] as Brush;
                selectedFiles.Add((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDirExt + vfile.Name);
                selectedstackPanels.Add(sp);
            }
            else
            {
                sp.Background = Application.Current.Resources["PhoneBackgroundBrush"] as Brush;
                selectedFiles.Remove((vfile.isDirectory == true ? "dir" : "file") + '/' + currentDirExt + vfile.Name);
                selectedstackPanels.Remove(sp);
            }
        }

        private void CopyFileToCurrent()
        {

        }
    }
}
