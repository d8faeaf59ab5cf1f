/*
 * Lists the processes running on the phone and shows details about them, the system and the
 * hardware in pop-up dialogs. The constructor builds the application bar and then starts a
 * background thread that walks processes through Win32ProcessEnum and Win32ProcessUtils. For each
 * process the thread appends its PID to ListProcessId and, through the Dispatcher, a name and
 * memory line to ListProcess, in the same order. The StartUpdateList flag and the disabled refresh
 * button mark the time while that thread runs. Selecting an entry maps its index back to a PID and
 * reopens that process to format its details, while the menu items summarise the system and
 * hardware from Win32SystemUtils and DeviceStatus.
 */
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.IO;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using System.Threading;

using Process.Viewer.WP8.Resources;
using Win32ProcessWrapper_RT;

namespace Process.Viewer.WP8
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Built once by BuildLocalizedApplicationBar; the refresh button is the only button added,
        /// so code elsewhere reaches it as Buttons[0].
        /// </summary>
        ApplicationBar MainPageAppBar = new ApplicationBar();
        /// <summary>
        /// Set true when a refresh starts and false at the end of the worker thread; while true,
        /// taps on the list show a wait toast instead of details.
        /// </summary>
        bool StartUpdateList;
        /// <summary>
        /// Parallel to ListProcess.Items: entry i holds the PID of list item i, because both are
        /// appended for the same processes in the same order.
        /// </summary>
        IList<uint> ListProcessId = new List<uint>();

        // Constructor
        public MainPage()
        {
            // InitializeComponent must come first so ListProcess and MainTitle exist before
            // UpdateProcessList clears them.
            InitializeComponent();
            // Must run before UpdateProcessList, which disables Buttons[0] and would find no
            // button otherwise.
            BuildLocalizedApplicationBar();
            UpdateProcessList();
            this.ApplicationBar = MainPageAppBar;
        }

        // BUILD APPBAR
        private void BuildLocalizedApplicationBar()
        {
            // The icon path is relative to the app package; the button's text comes from localized
            // resources.
            ApplicationBarIconButton UpdateAppBarButton = new ApplicationBarIconButton(new Uri("/Assets/AppBar/btn.refresh.png", UriKind.Relative));
            UpdateAppBarButton.Text = AppResources.AppBarButtonUpdate;
            UpdateAppBarButton.Click += new EventHandler(AppBar_Refresh_Click);
            MainPageAppBar.Buttons.Add(UpdateAppBarButton);
            ApplicationBarMenuItem AppBarMenu_SysInfo = new ApplicationBarMenuItem(AppResources.AppBarMenuSysInfo);
            AppBarMenu_SysInfo.Click += new EventHandler(AppBar_SysInfo_Click);
            ApplicationBarMenuItem AppBarMenu_Hardware = new ApplicationBarMenuItem(AppResources.AppBarMenuHardInfo);
            AppBarMenu_Hardware.Click += new EventHandler(AppBar_HardInfo_Click);
            ApplicationBarMenuItem AppBarMenu_About = new ApplicationBarMenuItem(AppResources.AppBarMenuAbout);
            AppBarMenu_About.Click += new EventHandler(AppBar_About_Click);
            MainPageAppBar.MenuItems.Add(AppBarMenu_SysInfo);
            MainPageAppBar.MenuItems.Add(AppBarMenu_Hardware);
            MainPageAppBar.MenuItems.Add(AppBarMenu_About);
            // The bar is partly transparent and starts minimized, showing only its ellipsis until
            // expanded.
            MainPageAppBar.Opacity = 0.7;
            MainPageAppBar.Mode = ApplicationBarMode.Minimized;
        }

        // CONVERT BYTE TO NORMAL SIZE
        static string FormatByteSizeToStr(ulong ByteLength)
        {
            // Index into this array is the number of times the value was divided by 1024.
            string[] DataTypeArray = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            double ConvertCmd = ByteLength;
            int DataType = 0;
            // Strictly greater, so exactly 1024 stays as "1024 B" while 1536 becomes 1.5 with
            // DataType 1, giving "1.5 KB".
            while (ConvertCmd > 1024)
            {
                ConvertCmd /= 1024;
                DataType++;
            }
            // The ".##" format prints no leading zero and no trailing zeros, so 2048 bytes gives
            // "2" and zero gives an empty string.
            string FormatToStr = ConvertCmd.ToString(".##");
            // An empty formatted value, which happens for a zero input, is replaced by "0", giving
            // "0 B".
            string Result = (FormatToStr.Length > 0 ? FormatToStr : "0") + " " + DataTypeArray[DataType];
            return Result;
        }

        // CONVERT PRIORITY CLASS NAME
        static string ConvertPriClassToStrName(Int32 PriClass)
        {
            // Matches the priority class value reported for a process against the constants named
            // beside each case; any other value yields "N/A".
            switch(PriClass)
            {
                case 0x100: // REALTIME_PRIORITY_CLASS
                    return AppResources.ProcessPriClassRealtime;
                case 0x80: // HIGH_PRIORITY_CLASS
                    return AppResources.ProcessPriClassHigh;
                case 0x8000: // ABOVE_NORMAL_PRIORITY_CLASS
                    return AppResources.ProcessPriClassAboveNor;
                case 0x20: // NORMAL_PRIORITY_CLASS
                    return AppResources.ProcessPriClassNormal;
                case 0x4000: // BELOW_NORMAL_PRIORITY_CLASS
                    return AppResources.ProcessPriClassBelowNor;
                case 0x40: // IDLE_PRIORITY_CLASS
                    return AppResources.ProcessPriClassLow;
                default:
                    return "N/A";
            }
        }

         // CONVERT IO PRIORITY CLASS NAME
        static string ConvertIoPriClassToStrName(Int32 IoPriClass)
        {
            // Maps IO priority levels 0 to 3 to localized names in rising order; values outside
            // that range yield "N/A".
            switch (IoPriClass)
            {
                case 0:
                    return AppResources.IoPriClassVeryLow;
                case 1:
                    return AppResources.IoPriClassLow;
                case 2:
                    return AppResources.IoPriClassNormal;
                case 3:
                    return AppResources.IoPriClassHigh;
                default:
                    return "N/A";
            }
        }

        // CONVERT TOKEN ELEVATION NAME
        static string ConvertElevationTypeToStrName(Int32 ElevationType)
        {
            // Elevation types 1 to 3 map to localized names; 0 or any other value yields "N/A".
            switch (ElevationType)
            {
                case 1: // TokenElevationTypeDefault
                    return AppResources.TokenElevationTypeDefault;
                case 2: // TokenElevationTypeFull
                    return AppResources.TokenElevationTypeFull;
                case 3: // TokenElevationTypeLimited
                    return AppResources.TokenElevationTypeLimited;
                default:
                    return "N/A";
            }
        }

        // CONVERT DX FEATURE LEVEL
        static string ConvertD3DFeatureLevelToStr(Int32 FeatureLevel)
        {
            // Each case pairs a feature-level code with the label in its own string; codes not
            // listed here give "Unknown".
            switch (FeatureLevel)
            {
                case 0x9100:
                    return "DirectX 9 (D3D_FEATURE_LEVEL_9_1)";
                case 0x9200:
                    return "DirectX 9 (D3D_FEATURE_LEVEL_9_2)";
                case 0x9300:
                    return "DirectX 9 (D3D_FEATURE_LEVEL_9_3)";
                case 0xA000:
                    return "DirectX 10.0 (D3D_FEATURE_LEVEL_10_0)";
                case 0xA100:
                    return "DirectX 10.1 (D3D_FEATURE_LEVEL_10_1)";
                case 0xB000:
                    return "DirectX 11.0 (D3D_FEATURE_LEVEL_11_0)";
                case 0xB100:
                    return "DirectX 11.1 (D3D_FEATURE_LEVEL_11_1)";
                case 0xB200:
                    return "DirectX 11.2 (D3D_FEATURE_LEVEL_11_2)";
                case 0xc000:
                    return "DirectX 12.0 (D3D_FEATURE_LEVEL_12_0)";
                default:
                    return "Unknown";
            }
        }

        // GET ALL PROCESSES
        private void UpdateProcessList()
        {
            // Raised before the thread starts so a selection made during the refresh is turned
            // into a wait toast.
            StartUpdateList = true;
            ((ApplicationBarIconButton)MainPageAppBar.Buttons[0]).IsEnabled = false;
            SystemTray.SetProgressIndicator(this, new ProgressIndicator
            {
                IsVisible = true,
                IsIndeterminate = true
            });
            // Both lists are emptied together on the UI thread so their indexes stay paired when
            // the worker refills them.
            ListProcessId.Clear();
            ListProcess.Items.Clear();
            // Enumeration runs off the UI thread; the worker posts every UI change back through
            // the Dispatcher.
            Thread UpdateListThread = new Thread(UpdateProcessListThread);
            UpdateListThread.Start();
        }

        // GET ALL PROCESSES (THREAD)
        private void UpdateProcessListThread()
        {
            // Each Next call advances to one process and exposes its ProcessId; the loop ends when
            // Next returns false.
            Win32ProcessEnum ProcessEnum = new Win32ProcessEnum(true);
            while (ProcessEnum.Next())
            {
                // Processes that cannot be opened are skipped entirely and never reach either
                // list.
                Win32ProcessUtils ProcessUtils = new Win32ProcessUtils(ProcessEnum.ProcessId);
                if (ProcessUtils.Open())
                {
                    uint MemUsage, PageFileUsage;
                    // Processes with an empty Win32 path are left out of the list, though their
                    // handle is still closed below.
                    string ExeNamePath = ProcessUtils.GetWin32Path();
                    UInt32 ProcessId = ProcessUtils.ProcessId, WorkingSetSize = 0;
                    ProcessUtils.GetMemInfo(out MemUsage, out PageFileUsage, out WorkingSetSize);
                    if (ExeNamePath.Length > 0)
                    {
                        // Added on the worker thread, before the matching UI item is queued, so
                        // the index pairing holds once the queue drains.
                        ListProcessId.Add(ProcessId);
                        // UI controls may only be touched on the UI thread, so the item and title
                        // update are queued there.
                        Dispatcher.BeginInvoke(() => {
                            ListProcess.Items.Add(Path.GetFileName(ExeNamePath) + " (" + FormatByteSizeToStr(MemUsage) + ")");
                            // The count is padded to two digits: 7 items show as "07", 12 as "12".
                            MainTitle.Text = AppResources.ApplicationTitle + " - " + (ListProcess.Items.Count > 9 ? ListProcess.Items.Count.ToString() : "0" + ListProcess.Items.Count.ToString());
                        });
                    }
                    // The handle is closed and the wrapper disposed only for processes whose Open
                    // succeeded.
                    ProcessUtils.Close();
                    ProcessUtils.Dispose();
                }
            }
            // Queued after every item added by the loop, so the indicator is removed and the toast
            // appears only once the list is filled.
            Dispatcher.BeginInvoke(() =>
            {
                SystemTray.SetProgressIndicator(this, null);
                ((ApplicationBarIconButton)MainPageAppBar.Buttons[0]).IsEnabled = true;
                var ToastPopUp = new ToastPrompt();
                ToastPopUp.Message = AppResources.ToastProcListLoaded;
                ToastPopUp.Show();
            });
            // Cleared on the worker thread immediately after queueing the final UI work.
            StartUpdateList = false;
        }

        // APPBAR EVENT
        private void AppBar_Refresh_Click(object sender, EventArgs e)
        {
            UpdateProcessList();
        }

        /// <summary>
        /// Builds a system summary in a MessagePrompt; each numbered argument fills the
        /// same-numbered placeholder of the localized SystemInformation format string.
        /// </summary>
        private void AppBar_SysInfo_Click(object sender, EventArgs e)
        {
            /* OS INFORMATION CLASS */
            Win32SystemUtils SystemUtils = new Win32SystemUtils();
            UInt32 OsVersionMajor, OsVersionMinor, OsBuildNumber;
            SystemUtils.GetNtVersion(out OsVersionMajor, out OsVersionMinor, out OsBuildNumber);
            // Joins major, minor and build with dots, e.g. 8, 10 and 12345 give "8.10.12345".
            string OsFriendlyVersion = string.Format("{0}.{1}.{2}", OsVersionMajor, OsVersionMinor, OsBuildNumber);
            /* */
            uint ProcessorCore, ChargePercent, MemLoad;
            UInt64 TotalRam_ull, AvailRam_ull, TotalPageFile_ull, TotalAvailPageFile_ull;
            UInt32 SystemUptimeDays, SystemUptimeHour, SystemUptimeMin, SystemUptimeSec;
            /* GET SYSTEM INFORMATION */
            SystemUtils.GetSysPowerInfo(out ChargePercent, out ProcessorCore);
            SystemUtils.GetSysMemoryInfo(out MemLoad, out TotalRam_ull, out TotalPageFile_ull, out AvailRam_ull, out TotalAvailPageFile_ull);
            // Outputs come back seconds first and days last; argument 16 reorders them, so 2 days
            // 3 h 4 min 5 s shows as "2d 03:04:05".
            SystemUtils.GetTickAsDHMS(out SystemUptimeSec, out SystemUptimeMin, out SystemUptimeHour, out SystemUptimeDays);
            /* */
            MessagePrompt SysInfo = new MessagePrompt();
            SysInfo.Title = SystemUtils.GetComputerName();
            SysInfo.Message = string.Format(AppResources.SystemInformation,
                /* 0 */ DeviceStatus.DeviceManufacturer + " " + SystemUtils.GetPhoneModelName(),
                /* 1 */ DeviceStatus.DeviceName,
                /* 2 */ DeviceStatus.DeviceManufacturer,
                /* 3 */ SystemUtils.GetMobileOperator(),
                /* 4 */ Environment.OSVersion.Version.ToString(),
                /* 5 */ DeviceStatus.DeviceHardwareVersion,
                /* 6 */ DeviceStatus.DeviceFirmwareVersion,
                /* 7 */ OsFriendlyVersion,
                /* 8 */ Environment.Version.ToString(),
                /* 9 */ ProcessorCore.ToString(),
                /* 10 */ MemLoad.ToString(),
                /* 11 */ FormatByteSizeToStr(TotalRam_ull),
                /* 12 */ FormatByteSizeToStr(AvailRam_ull),
                /* 13 */ FormatByteSizeToStr(TotalPageFile_ull),
                /* 14 */ FormatByteSizeToStr(TotalAvailPageFile_ull),
                /* 15 */ FormatByteSizeToStr((ulong)DeviceStatus.ApplicationMemoryUsageLimit),
                /* 16 */ String.Format("{0}d {1:00}:{2:00}:{3:00}", SystemUptimeDays, SystemUptimeHour, SystemUptimeMin, SystemUptimeSec));
            // Shown without waiting, so the handler returns while the prompt stays open.
            SysInfo.Show();
        }

        private void AppBar_HardInfo_Click(object sender, EventArgs e)
        {
            // Gathers CPU, memory, storage, GPU and screen data into the localized
            // HardwareInformation format string.
            Win32SystemUtils SystemUtils = new Win32SystemUtils();
            uint L1Cache_u, L2Cache_u, GpuMemRam_u, GpuMemRamShared_u, MemLoad;
            SystemUtils.GetCpuL1L2Cache(out L1Cache_u, out L2Cache_u);
            UInt64 TotalRam_ull, AvailRam_ull, TotalPageFile_ull, TotalAvailPageFile_ull;
            /* GET SYSTEM INFORMATION */
            SystemUtils.GetSysMemoryInfo(out MemLoad, out TotalRam_ull, out TotalPageFile_ull, out AvailRam_ull, out TotalAvailPageFile_ull);
            // Returns the GPU name and fills dedicated and shared GPU memory sizes in bytes.
            String GetGpuInfo = SystemUtils.GetGpuNameAndMemoryInfo(out GpuMemRam_u, out GpuMemRamShared_u);
            // A dedicated size of zero is reported as "Shared Only" rather than "0 B".
            String GetGpuMemInfo = GpuMemRam_u == 0 ? "Shared Only" : FormatByteSizeToStr(GpuMemRam_u);
            // The store is released when the handler ends.
            using IsolatedStorageFile Store = IsolatedStorageFile.GetUserStoreForApplication();
            /* */
            string HardwareInfo = string.Format(AppResources.HardwareInformation, SystemUtils.GetCpuName(), SystemUtils.GetCpuSpeedMhz() + " MHz (~" + (SystemUtils.GetCpuSpeedMhz() / 1000D).ToString("#.#") + " Ghz)", 
            SystemUtils.GetCpuCoreNum().ToString(),
            FormatByteSizeToStr(L1Cache_u), FormatByteSizeToStr(L2Cache_u), 
            FormatByteSizeToStr(TotalRam_ull),
            FormatByteSizeToStr((ulong)Store.AvailableFreeSpace),
            GetGpuInfo, GetGpuMemInfo, FormatByteSizeToStr(GpuMemRamShared_u), ConvertD3DFeatureLevelToStr((Int32)SystemUtils.GetGpuDxFeatureLevel()), new Content().ActualHeight.ToString() + " × " + new Content().ActualWidth.ToString());
            // The title pairs the manufacturer with the phone model, the way the system summary
            // labels the device.
            MessagePrompt SysInfo = new MessagePrompt();
            SysInfo.Title = DeviceStatus.DeviceManufacturer + " " + SystemUtils.GetPhoneModelName();
            SysInfo.Message = HardwareInfo;
            SysInfo.Show();
        }

        private void AppBar_About_Click(object sender, EventArgs e)
        {
            // A plain modal box with fixed text from resources and an OK button.
            MessageBox.Show(AppResources.AboutInformation, "about", MessageBoxButton.OK);
        }

        /// <summary>
        /// Fires on any selection change; while a refresh runs it only shows a wait toast.
        /// </summary>
        private void ListProcess_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (StartUpdateList)
            {
                var ToastPopUp = new ToastPrompt();
                ToastPopUp.Message = AppResources.ToastWaitForProcList;
                ToastPopUp.Show();
            }
            else
            {
                // The selected index picks the PID from the parallel list filled by the worker
                // thread.
                uint pid = ListProcessId[ListProcess.SelectedIndex];
                Win32ProcessUtils Handle = new Win32ProcessUtils(pid);
                // The token is opened only when the process opened, because && stops at the first
                // false.
                if (Handle.Open() && Handle.OpenToken())
                {
                    /* GET PARENT IMAGE NAME */
                    Win32ProcessUtils PpidHandle = new Win32ProcessUtils(Handle.GetParentPID());
                    // The parent image path is read for the name shown next to the parent PID.
                    PpidHandle.Open();
                    string PPidFileName = PpidHandle.GetImagePath();
                    PpidHandle.Close();
                    PpidHandle.Dispose();
                    /* GET PROCESS INFORMATION */
                    UInt32 MemUsage, PageFileUsage, WorkingSetSize;
                    UInt64 IoReadBytesCount, IoWriteBytesCount, IoOtherBytesCount;
                    // Privilege names arrive separated by "|"; each is put on its own indented
                    // line, so "A|B" becomes a newline, " A", a newline, " B".
                    string EnabledPrivs = Environment.NewLine + " " + Handle.GetAllPrivNames().Replace("|", Environment.NewLine + " ");
                    UInt32 YearBoot, MonthBoot, DayBoot, HourBoot, MinuteBoot, SecondBoot;
                    Handle.GetStartTime(out YearBoot, out MonthBoot, out DayBoot, out HourBoot, out MinuteBoot, out SecondBoot);
                    // Pads the start time to a four-digit year and two-digit other fields.
                    string TimeBoot = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", YearBoot, MonthBoot, DayBoot, HourBoot, MinuteBoot, SecondBoot);
                    Handle.GetMemInfo(out MemUsage, out PageFileUsage, out WorkingSetSize);
                    Handle.GetIoBytes(out IoReadBytesCount, out IoWriteBytesCount, out IoOtherBytesCount);
                    // Arguments fill the numbered placeholders of the localized ProcessInformation
                    // format; PID 4 as parent is labelled as the kernel, the PEB address prints as
                    // uppercase hex without a prefix, and CPU time is added to a zero DateTime and
                    // printed as HH:mm:ss, so 3,723,000 ms shows as "01:02:03" and whole days are
                    // not shown.
                    string ProcInfoBasic = string.Format(AppResources.ProcessInformation,
                    /* 0 PID */
                    pid.ToString(),
                    /* 1 PARENT PID */
                    Handle.GetParentPID().ToString() + (Handle.GetParentPID() == 4 ? " (NT Kernel & System)" : " (" + Path.GetFileName(PPidFileName) + ")"), 
                    /* 2 NAME */
                    Path.GetFileName(Handle.GetImagePath()),
                    /* 3 PATH */
                    Handle.GetWin32Path(),
                    /* 4 APPX PACKAGE ID */
                    Handle.GetAppPackageId().Length > 0 ? Handle.GetAppPackageId() : "None",
                    /* 5 USER */
                    Handle.GetUserName(),
                    /* 6 INTEGRITY */
                    Handle.GetIntegrityLevel(),
                    /* 7 ELEVATED */
                    Handle.IsTokenElevated().ToString(),
                    /* 8 ELEVATION TYPE */
                    ConvertElevationTypeToStrName((Int32)Handle.GetElevationType()),  
                    /* 9 PEB ADDRESS */
                    Convert.ToString((long)Handle.GetPebAddr(), 16).ToUpper(),
                    /* 10 PRIORITY CLASS */
                    ConvertPriClassToStrName((Int32)Handle.GetPriorityClass()) + " (" + Handle.GetBasePriority().ToString() + ")", 
                    /* 11 HANDLE COUNT */
                    Handle.GetHandleCount().ToString(),  
                    /* 12 SESSION ID */
                    Handle.GetSessionId(),
                    /* 13 CPU TIME */
                    new DateTime().AddMilliseconds(Handle.GetCPUTimeInMs()).ToString("HH:mm:ss"), 
                    /* 14 START TIME */
                    TimeBoot, 
                    /* 15 WORKING SET SIZE */
                    FormatByteSizeToStr(WorkingSetSize), 
                    /* 16 VIRT MEM SIZE */
                    FormatByteSizeToStr(MemUsage), 
                    /* 17 PAGE FILE USAGE */
                    FormatByteSizeToStr(PageFileUsage), 
                    /* 18 READ BYTES COUNT */
                    FormatByteSizeToStr(IoReadBytesCount), 
                    /* 19 WRITE BYTES COUNT */
                    FormatByteSizeToStr(IoWriteBytesCount), 
                    /* 20 OTHER BYTES COUNT */
                    FormatByteSizeToStr(IoOtherBytesCount), 
                    /* 21 IO PRIORITY */
                    ConvertIoPriClassToStrName((Int32)Handle.GetIoPriority()), 
                    /* 22 ASLR */
                    Handle.IsUseASLR().ToString(),
                    /* 23 PAGE FAULT COUNT */
                    Handle.GetPageFaultCount().ToString());
                    /* ADD PRIV LIST */
                    ProcInfoBasic += EnabledPrivs;
                    /* SHOW DIALOG */
                    MessageBox.Show(ProcInfoBasic, System.IO.Path.GetFileNameWithoutExtension(Handle.GetWin32Path()), MessageBoxButton.OK);
                    /* Close Handle */
                    Handle.CloseToken();
                    // The token is closed before the process handle, the reverse of the order they
                    // were opened in.
                    Handle.Close();
                    Handle.Dispose();
                }
                else
                {
                    // This is shown when either the process or its token cannot be opened; a
                    // process handle that did open is released.
                    Handle.Dispose();
                    // Shown after the wrapper is disposed, so the dialog holds no handle open.
                    MessageBox.Show(AppResources.ErrOpenProcessInfo, "ERROR!", MessageBoxButton.OK);
                }
            }
        }
    }
}
