using System;
using System.Collections.Generic;
using System.Linq;
using MyNamespace;
using System.Data.Linq;

namespace FIT
{
    /// <summary>
    /// Reads the menu's sections (the HubTile rows) and updates how often each was opened, opening
    /// a new context on the isolated storage database for each call. Every list is in IdHubTile
    /// order, so index i belongs to the section whose IdHubTile is i + 1.
    /// </summary>
    public class Get_HubTile
    {
        public List<TileItem> get_tiles()
        {
            List<TileItem> tiles = new List<TileItem>();

            IList<HubTile> Mydata = null;
            using (AppDataContext AppDB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                Mydata = AppDB.HubTiles.OrderBy(d => d.IdHubTile).ToList();

                foreach (HubTile n in Mydata)
                {
                    tiles.Add(new TileItem { IdHubTile = n.IdHubTile, Title = n.Title, Position = n.Position });
                }
            }

            return tiles;
        }

        //Nadpisy sekcí.
        public List<string> get_tile()
        {
            return get_tiles().Select(x => x.Title).ToList();
        }

        //Texty na zadní straně dlaždic.
        public List<string> get_message()
        {
            List<string> message = new List<string>();

            using (AppDataContext AppDB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                foreach (HubTile n in AppDB.HubTiles.OrderBy(d => d.IdHubTile).ToList())
                {
                    message.Add(n.Message);
                }
            }

            return message;
        }

        //Počty otevření sekcí.
        public List<long> get_position()
        {
            return get_tiles().Select(x => x.Position).ToList();
        }

        public void update_position(int id, long position)
        {
            using (AppDataContext DB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                // First throws InvalidOperationException when no section has this id.
                HubTile edit = DB.HubTiles.Where(c => c.IdHubTile == id).First();
                edit.Position = position;
                DB.SubmitChanges();
            }
        }
    }
}
