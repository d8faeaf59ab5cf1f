using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace FIT
{
    /// <summary>
    /// Stáhne RSS zdroje do IsoStorage a načte je odtud. Každý zdroj je uložen v souboru
    /// "název.xml", kde název je ten, pod kterým ho čte LoadFromIso.
    /// </summary>
    public class RssFeeds
    {
        /// <summary>
        /// Obdrží zprávy zdroje načteného posledním LoadFromIso (pro každé volání nový seznam)
        /// </summary>
        public List<RssFeed> Sources { get; private set; }

        /// <summary>
        /// Načte uložený zdroj daného názvu; true, pokud je uložen a má zprávy.
        /// </summary>
        public bool LoadFromIso(string name)
        {
            Sources = new List<RssFeed>();
            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!storage.FileExists(name + ".xml"))
                return false;
            using (IsolatedStorageFileStream stream = storage.OpenFile(name + ".xml", FileMode.Open))
                Sources = (List<RssFeed>)new XmlSerializer(typeof(List<RssFeed>)).Deserialize(stream);
            return Sources.Count > 0;
        }

        /// <summary>
        /// Stáhne čtyři fakultní zdroje.
        /// </summary>
        public void LoadFromUrlFIT()
        {
            LoadFromUrl("http://www.fit-news.example/rss/?feed=fakulta", "Fakultní aktuality");
            LoadFromUrl("http://www.fit-news.example/rss/?feed=studium", "Studijní aktuality");
            LoadFromUrl("http://www.fit-news.example/rss/?feed=knihovna", "Aktuality knihovny");
            LoadFromUrl("http://www.fit-news.example/rss/?feed=zahranici", "Zahraniční aktuality");
        }

        public void LoadFromUrl_VALLAVIA()
        {
            LoadFromUrl("http://www.vallavia.example/feed/", "Aktuality VALLAVIA");
        }

        public void LoadFromUrl_KAM()
        {
            LoadFromUrl("http://www.canteen-menu.example/?p=rss", "Aktuality KAM");
        }

        /// <summary>
        /// Stáhne zdroj a uloží jeho zprávy pod daným názvem; při chybě stahování neuloží nic.
        /// Dokončení běží v kontextu volajícího (UI vlákno).
        /// </summary>
        void LoadFromUrl(string url, string name)
        {
            WebClient client = new WebClient();
            client.DownloadStringCompleted += (s, e) =>
            {
                if (e.Error != null || e.Cancelled)
                    return;

                XNamespace content = "http://purl.org/rss/1.0/modules/content/";
                List<RssFeed> items = XDocument.Parse(e.Result).Descendants("item").Select(x => new RssFeed
                {
                    Title = (string)x.Element("title"),
                    // datum s časem, jak je ve zdroji (bez převodu pásma)
                    FeedDate = DateTimeOffset.Parse((string)x.Element("pubDate"), CultureInfo.InvariantCulture).DateTime,
                    // VALLAVIA posílá text v content:encoded; ukládá se celý prvek, RssFIT jeho obal ořeže
                    Description = x.Element(content + "encoded") != null ? x.Element(content + "encoded").ToString() : (string)x.Element("description")
                }).ToList();

                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                using (IsolatedStorageFileStream stream = storage.CreateFile(name + ".xml"))
                    new XmlSerializer(typeof(List<RssFeed>)).Serialize(stream, items);
            };
            client.DownloadStringAsync(new Uri(url));
        }
    }
}
