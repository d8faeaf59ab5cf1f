// Stand-in: the phone's native file library, on the drive folders of PhoneDrives.
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneStandIn;

namespace FileSystemAPIs
{
    [Flags]
    public enum FileAttributes : uint
    {
        Directory = 0x10,
        Normal = 0x80
    }

    public class FileInfo
    {
        public string Name { get; private set; }
        /// <summary>Bytes; 0 for a folder.</summary>
        public long Size { get; private set; }
        public FileAttributes Attributes { get; private set; }

        public FileInfo(string name, long size, FileAttributes attributes)
        {
            Name = name;
            Size = size;
            Attributes = attributes;
        }
    }

    public class NativeFileSystem
    {
        private uint error;

        /// <summary>
        /// The entries matching a "folder\pattern" path: "." and ".." first, as the phone lists them,
        /// then the folder's entries by name. Null on failure; GetError then tells why.
        /// </summary>
        public FileInfo[] GetFiles(string pattern, bool all)
        {
            try
            {
                int cut = pattern.LastIndexOf('\\');
                var folder = new System.IO.DirectoryInfo(PhoneDrives.ToLocal(pattern.Substring(0, cut + 1)));
                var files = new List<FileInfo>
                {
                    new FileInfo(".", 0, FileAttributes.Directory),
                    new FileInfo("..", 0, FileAttributes.Directory)
                };
                foreach (var e in folder.GetFileSystemInfos(pattern.Substring(cut + 1)).OrderBy(e => e.Name, StringComparer.OrdinalIgnoreCase))
                {
                    var file = e as System.IO.FileInfo;
                    files.Add(file == null
                        ? new FileInfo(e.Name, 0, FileAttributes.Directory)
                        : new FileInfo(e.Name, file.Length, FileAttributes.Normal));
                }
                return files.ToArray();
            }
            catch (Exception e)
            {
                error = Win32Error(e);
                return null;
            }
        }

        /// <summary>The Win32 code of the last failure (2 file not found, 3 path not found, 5 access denied).</summary>
        public uint GetError()
        {
            return error;
        }

        public bool DeleteFile(string path)
        {
            try
            {
                System.IO.File.Delete(PhoneDrives.ToLocal(path));
                return true;
            }
            catch (Exception e)
            {
                error = Win32Error(e);
                return false;
            }
        }

        /// <summary>Removes an empty folder.</summary>
        public static bool DeleteDirectory(string path)
        {
            try
            {
                System.IO.Directory.Delete(PhoneDrives.ToLocal(path), false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static uint Win32Error(Exception e)
        {
            if (e is System.IO.FileNotFoundException) return 2;
            if (e is UnauthorizedAccessException) return 5;
            return 3;
        }
    }
}
