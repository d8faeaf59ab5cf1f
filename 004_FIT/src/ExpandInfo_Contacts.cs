namespace FIT {
    /// <summary>
    /// Carries a contact's e-mail and phone for the expandable part of the contact list.
    /// </summary>
    public class ExpandInfo_Contacts {
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
