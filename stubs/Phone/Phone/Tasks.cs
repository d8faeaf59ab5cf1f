// Stand-in for the phone's tasks (Microsoft.Phone.Tasks): each task's Show writes what the phone
// would open to the host's log; a chooser completes when the host answers it (`choose VALUE`).
using System;
using PhoneStandIn;

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; set; }
    }

    public class PhoneNumberResult : TaskEventArgs
    {
        public string PhoneNumber { get; set; }
    }

    /// <summary>Picks a contact's number: the host's `choose NUMBER` gives it, a `choose` with none cancels.</summary>
    public class PhoneNumberChooserTask
    {
        public event EventHandler<PhoneNumberResult> Completed;

        public void Show()
        {
            HostLog.Write("task: PhoneNumberChooserTask");
            Chooser.Pending = v => Completed?.Invoke(this, v.Length > 0
                ? new PhoneNumberResult { TaskResult = TaskResult.OK, PhoneNumber = v }
                : new PhoneNumberResult { TaskResult = TaskResult.Cancel });
        }
    }

    public class SmsComposeTask
    {
        public string To { get; set; }
        public string Body { get; set; }
        public void Show() { HostLog.Write("task: SmsComposeTask To=" + To + " Body=" + Body); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() { HostLog.Write("task: EmailComposeTask To=" + To + " Subject=" + Subject + " Body=" + Body); }
    }

    public class MarketplaceReviewTask
    {
        public void Show() { HostLog.Write("task: MarketplaceReviewTask"); }
    }

    public class ShareLinkTask
    {
        public string Message { get; set; }
        public Uri LinkUri { get; set; }
        public void Show() { HostLog.Write("task: ShareLinkTask LinkUri=" + LinkUri + " Message=" + Message); }
    }

    public enum MarketplaceContentType { Applications, Music }

    public class MarketplaceDetailTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public string ContentIdentifier { get; set; }
        public void Show() { HostLog.Write("task: MarketplaceDetailTask ContentType=" + ContentType + " ContentIdentifier=" + ContentIdentifier); }
    }
}
