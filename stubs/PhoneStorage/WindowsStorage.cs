// Stand-in: Windows.Storage files on the drive folders of PhoneDrives, and the launcher, which tells
// the host what it opens.
using System.Threading.Tasks;
using PhoneStandIn;
using Windows.Storage;

namespace Windows.Storage
{
    public interface IStorageFile
    {
        /// <summary>The Windows path, e.g. C:\Data\Users\PUBLIC\a.txt.</summary>
        string Path { get; }
        string Name { get; }
    }

    public class StorageFile : IStorageFile
    {
        public string Path { get; private set; }
        public string Name { get; private set; }

        public static Task<StorageFile> GetFileFromPathAsync(string path)
        {
            if (!global::System.IO.File.Exists(PhoneDrives.ToLocal(path)))
                return Task.FromException<StorageFile>(new global::System.IO.FileNotFoundException("The file was not found.", path));
            return Task.FromResult(new StorageFile { Path = path, Name = path.Substring(path.LastIndexOf('\\') + 1) });
        }
    }
}

namespace Windows.System
{
    public static class Launcher
    {
        public static Task<bool> LaunchFileAsync(IStorageFile file)
        {
            HostLog.Write("launcher: opens " + file.Path);
            return Task.FromResult(true);
        }
    }
}
