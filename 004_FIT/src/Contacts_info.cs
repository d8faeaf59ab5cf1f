using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace FIT {
    /// <summary>
    /// One contact of a group as the contact list shows it: name, room, photo and group, with the
    /// e-mail and phone in Contains (one item) for the expandable part.
    /// </summary>
    public class Contacts_info {
        public string Name { get; set; }
        public string Room { get; set; }
        public BitmapImage Image { get; set; }
        public string Group { get; set; }
        public List<ExpandInfo_Contacts> Contains { get; set; }
    }
}
