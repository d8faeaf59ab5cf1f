namespace FIT
{
    /// <summary>
    /// One stored event of a day's schedule. id is the first slot (0 is 7:00) and duration the
    /// number of slots after it, both as text.
    /// </summary>
    public class ScheduleOne
    {
        public string subject { get; set; }
        public string room { get; set; }
        public string duration { get; set; }
        public string event_type { get; set; }
        public string term { get; set; }
        public string id { get; set; }
    }
}
