using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using MyNamespace;

namespace FIT.Database
{
    /// <summary>
    /// Holds the one-time copy of the bundled database to the path that Get_Guide opens.
    /// </summary>
    public class IsoStorage
    {/// <summary>
        /// Zkopíruje databázi přibalenou k aplikaci do IsoStorage,
        /// pokud tam ještě není.
        /// </summary>
        public void SaveDatabase()
        {
            // The store is released when the method ends, also when the copy throws.
            using IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!storage.DirectoryExists("FIT"))
            {
                storage.CreateDirectory("FIT");
                if (!storage.DirectoryExists("FIT/Database"))
                {
                    storage.CreateDirectory("FIT/Database");
                }
            }

            // The copy runs only once, so a database already in local storage is never overwritten
            // by the bundled one.
            if (!storage.FileExists("FIT/Database/AppData.sdf"))
            {
                using (Stream source = Application.GetResourceStream(new Uri("Database\\AppData.sdf", UriKind.Relative)).Stream)
                {
                    using (IsolatedStorageFileStream destination = storage.CreateFile("FIT/Database/AppData.sdf"))
                    {
                        // Copies in 4 KB blocks, so the whole file is never held in memory.
                        var buffer = new byte[0x1000];
                        int bytes;
                        // Read returns 0 at the end of the stream. The last block can be short, so
                        // only the bytes actually read are written.
                        while ((bytes = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            //Zápis načteného bloku databáze.
                            destination.Write(buffer, 0, bytes);
                        }
                    }
                }
            } 
        }
    }
}
