// Stand-in: the phone's System.IO calls that FileExplorer makes with Windows paths (C:\…, D:\…).
// They are in the global namespace on purpose: inside `namespace FileExplorer` C# looks up a simple
// name in the enclosing namespaces, the global one included, before the file's `using System.IO;`,
// so these File and Directory take MainPage's calls, map the paths through PhoneDrives and hand them
// on to System.IO. Internal and visible to FileExplorer only, so no other assembly meets them.
using System.Linq;
using PhoneStandIn;

internal static class File
{
    public static void Copy(string sourceFileName, string destFileName, bool overwrite)
    {
        System.IO.File.Copy(PhoneDrives.ToLocal(sourceFileName), PhoneDrives.ToLocal(destFileName), overwrite);
    }

    public static void Delete(string path)
    {
        System.IO.File.Delete(PhoneDrives.ToLocal(path));
    }
}

internal static class Directory
{
    /// <summary>The folder's files and folders, as Windows paths (C:\…\name).</summary>
    public static string[] GetFileSystemEntries(string path)
    {
        return System.IO.Directory.GetFileSystemEntries(PhoneDrives.ToLocal(path)).Select(PhoneDrives.ToPhone).ToArray();
    }

    public static bool Exists(string path)
    {
        return System.IO.Directory.Exists(PhoneDrives.ToLocal(path));
    }

    public static void CreateDirectory(string path)
    {
        System.IO.Directory.CreateDirectory(PhoneDrives.ToLocal(path));
    }
}
