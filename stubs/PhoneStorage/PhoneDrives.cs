// Stand-in: the phone's drives. C:\ and D:\ are the folders C and D under the phone's storage root,
// named by the environment variable PHONE_STORAGE (default: .phone in the user's home folder).
using System;
using System.IO;
using System.Runtime.CompilerServices;

// File and Directory (SystemIO.cs) are meant for FileExplorer's calls only.
[assembly: InternalsVisibleTo("FileExplorer")]

namespace PhoneStandIn
{
    public static class PhoneDrives
    {
        /// <summary>The folder that holds the drives' folders, read on every call.</summary>
        public static string Root { get { return PhoneHost.DefaultStorage(); } }

        /// <summary>C:\Data\a.txt → &lt;root&gt;/C/Data/a.txt (the drive letter's case is ignored).</summary>
        public static string ToLocal(string windowsPath)
        {
            if (windowsPath.Length < 2 || windowsPath[1] != ':' || !char.IsLetter(windowsPath[0]))
                throw new DirectoryNotFoundException("Not a path of the phone: " + windowsPath);
            string rest = windowsPath.Substring(2).Replace('\\', '/').TrimStart('/');
            return Path.Combine(Root, char.ToUpperInvariant(windowsPath[0]).ToString(), rest);
        }

        /// <summary>&lt;root&gt;/C/Data/a.txt → C:\Data\a.txt</summary>
        public static string ToPhone(string localPath)
        {
            string path = Path.GetRelativePath(Root, localPath).Replace('/', '\\');
            int cut = path.IndexOf('\\');
            return cut < 0 ? path + ":\\" : path.Substring(0, cut) + ":" + path.Substring(cut);
        }
    }
}
