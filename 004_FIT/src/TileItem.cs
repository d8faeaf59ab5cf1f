namespace FIT {
    /// <summary>
    /// One section of the menu: its id (1 to 7), its title and how many times it was opened.
    /// </summary>
    public class TileItem {
        public int IdHubTile { get; set; }
        public string Title { get; set; }
        public long Position { get; set; }
    }
}
