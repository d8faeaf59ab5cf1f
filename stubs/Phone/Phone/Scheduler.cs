// Stand-in for the phone's scheduler (Microsoft.Phone.Scheduler): the app's scheduled actions,
// kept for as long as the phone runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Phone.Scheduler
{

    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name) { Name = name; }
        public string Name { get; private set; }
        public DateTime BeginTime { get; set; }
    }

    public abstract class ScheduledNotification : ScheduledAction
    {
        protected ScheduledNotification(string name) : base(name) { }
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class Reminder : ScheduledNotification
    {
        public Reminder(string name) : base(name) { }
        public Uri NavigationUri { get; set; }
    }

    public static class ScheduledActionService
    {
        /// <summary>
        /// Actions are only held in this list: nothing fires a reminder at its BeginTime, as the
        /// phone does.
        /// </summary>
        internal static readonly List<ScheduledAction> Actions = new List<ScheduledAction>();

        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null) throw new InvalidOperationException("BNS Error: The action with the same name already exists.");
            Actions.Add(action);
        }

        public static ScheduledAction Find(string name) { return Actions.FirstOrDefault(a => a.Name == name); }
        public static void Remove(string name) { Actions.RemoveAll(a => a.Name == name); }
        public static IEnumerable<T> GetActions<T>() where T : ScheduledAction { return Actions.OfType<T>().ToList(); }
    }
}
