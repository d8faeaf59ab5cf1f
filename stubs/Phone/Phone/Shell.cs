// Stand-in for the phone's start screen tiles (Microsoft.Phone.Shell.ShellTile): the app's own tile
// and the ones it pins; pinning prints the tile that the start screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneStandIn;

namespace Microsoft.Phone.Shell
{
    public abstract class ShellTileData
    {
        public string Title { get; set; }
        public string BackTitle { get; set; }
        public string BackContent { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
        public int? Count { get; set; }
    }

    public class ShellTile
    {
        /// <summary>The start screen's tiles of the app: its own first, then the pinned ones.</summary>
        internal static readonly List<ShellTile> Tiles = new List<ShellTile>();

        public Uri NavigationUri { get; private set; }
        public ShellTileData Data { get; private set; }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            get
            {
                if (Tiles.Count == 0) Tiles.Add(new ShellTile { NavigationUri = new Uri("/", UriKind.Relative) });
                return Tiles.ToList();
            }
        }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            if (ActiveTiles.Any(t => t.NavigationUri.ToString() == navigationUri.ToString()))
                throw new InvalidOperationException("Tiles can only be created when the application is in the foreground");
            Tiles.Add(new ShellTile { NavigationUri = navigationUri, Data = initialData });
            var s = initialData as StandardTileData;
            HostLog.Write("start tile pinned: " + initialData.Title + " -> " + navigationUri + "; back: " + initialData.BackTitle + " / " + initialData.BackContent
                + (s != null && s.Count != null ? "; count " + s.Count : ""));
        }

        public void Update(ShellTileData data) { Data = data; }
        public void Delete() { Tiles.Remove(this); }
    }
}
