// Stand-in for the phone's native process library: the processes and system facts of this machine,
// read through System.Diagnostics.Process, /proc and /sys. A fact that this machine has no
// counterpart for gets a plain value, said so where it is given.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Win32ProcessWrapper_RT
{
    static class Sys
    {
        /// <summary>The text of a file, or "" when it can't be read.</summary>
        public static string Read(string path) { try { return File.ReadAllText(path); } catch { return ""; } }

        /// <summary>The value after "name:" in a file of such lines (/proc/meminfo, status, cpuinfo), or "".</summary>
        public static string Field(string text, string name) =>
            text.Split('\n').Select(l => l.Split(':', 2)).Where(p => p.Length == 2 && p[0].Trim() == name)
                .Select(p => p[1].Trim()).FirstOrDefault() ?? "";

        /// <summary>The leading digits of a value such as "16 kB" or "32K", or 0.</summary>
        public static ulong Num(string s) => ulong.TryParse(new string(s.TakeWhile(char.IsDigit).ToArray()), out ulong n) ? n : 0;

        public static uint U(ulong v) => (uint)Math.Min(v, uint.MaxValue);
    }

    public sealed class Win32ProcessEnum
    {
        readonly uint[] Ids;
        int Index = -1;

        // The flag has no counterpart here: every process of this machine is listed, by PID.
        public Win32ProcessEnum(bool Flag)
        {
            Ids = Process.GetProcesses().Select(p => (uint)p.Id).OrderBy(i => i).ToArray();
        }

        public bool Next() => ++Index < Ids.Length;

        public uint ProcessId => Ids[Index];
    }

    public sealed class Win32ProcessUtils : IDisposable
    {
        // The fields of /proc/<pid>/stat after the name: [0] state, [1] ppid, [3] session, [7] minflt,
        // [9] majflt, [16] nice, [20] vsize, [21] rss in pages, [38] scheduling policy.
        string[] Stat;
        // The text of /proc/<pid>/status, the counterpart of the process's token.
        string Status = "";

        public uint ProcessId { get; }

        public Win32ProcessUtils(uint pid) { ProcessId = pid; }

        string Dir => "/proc/" + ProcessId + "/";

        long S(int i) => Stat != null && i < Stat.Length && long.TryParse(Stat[i], out long v) ? v : 0;

        T Proc<T>(Func<Process, T> f, T none)
        {
            try { using (var p = Process.GetProcessById((int)ProcessId)) return f(p); } catch { return none; }
        }

        /// <summary>True when the process exists and its /proc entry can be read.</summary>
        public bool Open()
        {
            string s = Sys.Read(Dir + "stat");
            Stat = s.Length > 0 ? s.Substring(s.LastIndexOf(')') + 2).Split(' ') : null;
            return Stat != null;
        }

        public bool OpenToken() => (Status = Sys.Read(Dir + "status")).Length > 0;
        public void Close() { Stat = null; }
        public void CloseToken() { Status = ""; }
        public void Dispose() { Close(); CloseToken(); }

        /// <summary>The executable's path, or "" when it can't be read.</summary>
        public string GetWin32Path() { try { return new FileInfo(Dir + "exe").LinkTarget ?? ""; } catch { return ""; } }

        // This machine has one kind of path; when the file can't be read, the process's name.
        public string GetImagePath() { string w = GetWin32Path(); return w.Length > 0 ? w : Sys.Read(Dir + "comm").Trim(); }

        /// <summary>Sizes in bytes, at most uint.MaxValue: virtual size, swap used, resident set.</summary>
        public void GetMemInfo(out uint VirtualSize, out uint PageFileUsage, out uint WorkingSetSize)
        {
            VirtualSize = Sys.U((ulong)S(20));
            PageFileUsage = Sys.U(Sys.Num(Sys.Field(Sys.Read(Dir + "status"), "VmSwap")) * 1024);
            WorkingSetSize = Sys.U((ulong)(S(21) * Environment.SystemPageSize));
        }

        public uint GetParentPID() => (uint)S(1);

        static readonly string[] Caps = ("CHOWN DAC_OVERRIDE DAC_READ_SEARCH FOWNER FSETID KILL SETGID SETUID SETPCAP LINUX_IMMUTABLE " +
            "NET_BIND_SERVICE NET_BROADCAST NET_ADMIN NET_RAW IPC_LOCK IPC_OWNER SYS_MODULE SYS_RAWIO SYS_CHROOT SYS_PTRACE " +
            "SYS_PACCT SYS_ADMIN SYS_BOOT SYS_NICE SYS_RESOURCE SYS_TIME SYS_TTY_CONFIG MKNOD LEASE AUDIT_WRITE AUDIT_CONTROL " +
            "SETFCAP MAC_OVERRIDE MAC_ADMIN SYSLOG WAKE_ALARM BLOCK_SUSPEND AUDIT_READ PERFMON BPF CHECKPOINT_RESTORE").Split(' ');

        /// <summary>The enabled privileges, joined by "|": here the effective capabilities.</summary>
        public string GetAllPrivNames()
        {
            ulong.TryParse(Sys.Field(Status, "CapEff"), NumberStyles.HexNumber, null, out ulong c);
            return string.Join("|", Enumerable.Range(0, 64).Where(i => (c >> i & 1) != 0).Select(i => "CAP_" + (i < Caps.Length ? Caps[i] : i.ToString())));
        }

        /// <summary>The start, in local time.</summary>
        public void GetStartTime(out uint Year, out uint Month, out uint Day, out uint Hour, out uint Minute, out uint Second)
        {
            DateTime t = Proc(p => p.StartTime, DateTime.MinValue);
            Year = (uint)t.Year; Month = (uint)t.Month; Day = (uint)t.Day; Hour = (uint)t.Hour; Minute = (uint)t.Minute; Second = (uint)t.Second;
        }

        // Read and written bytes of every kind; this machine counts no other I/O, so Other is 0.
        public void GetIoBytes(out ulong Read, out ulong Write, out ulong Other)
        {
            string io = Sys.Read(Dir + "io");
            Read = Sys.Num(Sys.Field(io, "rchar")); Write = Sys.Num(Sys.Field(io, "wchar")); Other = 0;
        }

        // No app packages here: none.
        public string GetAppPackageId() => "";

        public string GetUserName()
        {
            string uid = Sys.Field(Status, "Uid").Split('\t')[0];
            return Sys.Read("/etc/passwd").Split('\n').Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 2 && f[2] == uid)?[0] ?? uid;
        }

        // No integrity levels here.
        public string GetIntegrityLevel() => "N/A";

        /// <summary>True when the process runs with the effective user root.</summary>
        public bool IsTokenElevated() => Sys.Field(Status, "Uid").Split('\t').ElementAtOrDefault(1) == "0";

        // No split tokens here: always the default type (1).
        public uint GetElevationType() => 1;

        // No PEB here.
        public ulong GetPebAddr() => 0;

        /// <summary>The Win32 priority class for the nice value; a real-time scheduling policy gives realtime.</summary>
        public uint GetPriorityClass()
        {
            long n = S(16);
            return S(38) is 1 or 2 ? 0x100u : n < -10 ? 0x80u : n < 0 ? 0x8000u : n == 0 ? 0x20u : n <= 10 ? 0x4000u : 0x40u;
        }

        /// <summary>The nice value.</summary>
        public int GetBasePriority() => (int)S(16);

        /// <summary>The open file descriptors.</summary>
        public uint GetHandleCount() { try { return (uint)Directory.GetFileSystemEntries(Dir + "fd").Length; } catch { return 0; } }

        public uint GetSessionId() => (uint)S(3);

        public ulong GetCPUTimeInMs() => Proc(p => (ulong)p.TotalProcessorTime.TotalMilliseconds, 0UL);

        // /proc doesn't show the I/O priority; one that a process doesn't set follows its nice value:
        // 3 high, 2 normal, 1 low, 0 very low.
        public uint GetIoPriority() { long n = S(16); return n < 0 ? 3u : n == 0 ? 2u : n <= 10 ? 1u : 0u; }

        /// <summary>True when this machine randomizes address spaces.</summary>
        public bool IsUseASLR() => Sys.Read("/proc/sys/kernel/randomize_va_space").Trim() is "1" or "2";

        public uint GetPageFaultCount() => (uint)(S(7) + S(9));
    }

    public sealed class Win32SystemUtils
    {
        static string CpuInfo => Sys.Read("/proc/cpuinfo");

        /// <summary>The kernel's version.</summary>
        public void GetNtVersion(out uint Major, out uint Minor, out uint Build)
        {
            Version v = Environment.OSVersion.Version;
            Major = (uint)v.Major; Minor = (uint)Math.Max(v.Minor, 0); Build = (uint)Math.Max(v.Build, 0);
        }

        // No battery here: 100 percent.
        public void GetSysPowerInfo(out uint ChargePercent, out uint ProcessorCore)
        {
            ChargePercent = 100; ProcessorCore = GetCpuCoreNum();
        }

        /// <summary>The memory load in percent, and RAM and RAM plus swap (total and available) in bytes.</summary>
        public void GetSysMemoryInfo(out uint MemLoad, out ulong TotalRam, out ulong TotalPageFile, out ulong AvailRam, out ulong AvailPageFile)
        {
            string m = Sys.Read("/proc/meminfo");
            ulong K(string name) => Sys.Num(Sys.Field(m, name)) * 1024;
            TotalRam = K("MemTotal"); AvailRam = K("MemAvailable");
            TotalPageFile = TotalRam + K("SwapTotal"); AvailPageFile = AvailRam + K("SwapFree");
            MemLoad = TotalRam == 0 ? 0 : (uint)((TotalRam - AvailRam) * 100 / TotalRam);
        }

        /// <summary>The time since the machine started.</summary>
        public void GetTickAsDHMS(out uint Seconds, out uint Minutes, out uint Hours, out uint Days)
        {
            TimeSpan t = TimeSpan.FromMilliseconds(Environment.TickCount64);
            Seconds = (uint)t.Seconds; Minutes = (uint)t.Minutes; Hours = (uint)t.Hours; Days = (uint)t.Days;
        }

        public string GetComputerName() => Environment.MachineName;

        // No phone model or mobile operator here.
        public string GetPhoneModelName() => "N/A";
        public string GetMobileOperator() => "N/A";

        /// <summary>The sizes in bytes of the first CPU's level 1 caches (data and instruction) and level 2 caches.</summary>
        public void GetCpuL1L2Cache(out uint L1, out uint L2)
        {
            ulong[] size = new ulong[3];
            string dir = "/sys/devices/system/cpu/cpu0/cache";
            foreach (string d in Directory.Exists(dir) ? Directory.GetDirectories(dir, "index*") : new string[0])
            {
                ulong level = Sys.Num(Sys.Read(d + "/level"));
                string z = Sys.Read(d + "/size").Trim();
                if (level is 1 or 2) size[level] += Sys.Num(z) << (z.EndsWith("M") ? 20 : 10);
            }
            L1 = Sys.U(size[1]); L2 = Sys.U(size[2]);
        }

        // No GPU here: no name, no memory.
        public string GetGpuNameAndMemoryInfo(out uint Dedicated, out uint Shared)
        {
            Dedicated = 0; Shared = 0;
            return "N/A";
        }

        public string GetCpuName() => Sys.Field(CpuInfo, "model name");

        public uint GetCpuSpeedMhz() => double.TryParse(Sys.Field(CpuInfo, "cpu MHz"), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (uint)v : 0;

        public uint GetCpuCoreNum() => (uint)Environment.ProcessorCount;

        // No DirectX here: 0, a level that has no name.
        public uint GetGpuDxFeatureLevel() => 0;
    }
}
