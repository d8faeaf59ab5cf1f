using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace FIT
{
    /// <summary>
    /// Keeps each day's events as one XML file (such as "Rozvrh-Pondeli.xml") in isolated storage.
    /// </summary>
    public class ScheduleFeed
    {
        //Načtení událostí dne; null když den nemá soubor.
        public List<ScheduleOne> LoadFromIso(string file)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!storage.FileExists(file))
                    return null;

                using (IsolatedStorageFileStream stream = storage.OpenFile(file, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<ScheduleOne>));
                    return (List<ScheduleOne>)serializer.Deserialize(stream);
                }
            }
        }

        //Uložení událostí dne, starý soubor se přepíše.
        public void SaveToIso(List<ScheduleOne> list, string file)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream stream = storage.OpenFile(file, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<ScheduleOne>));
                    serializer.Serialize(stream, list);
                }
            }
        }

        //Odstranění události s daným id; den bez souboru zůstane bez něj.
        public void DeleteFromIso(string id, string file)
        {
            List<ScheduleOne> list = LoadFromIso(file);
            if (list == null)
                return;

            list.RemoveAll(x => x.id == id);
            SaveToIso(list, file);
        }
    }
}
