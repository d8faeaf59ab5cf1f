// Stand-in for the phone's launchers that FIT's contacts open (Microsoft.Phone.Tasks): each Show
// prints what the phone would open.
using PhoneStandIn;

namespace Microsoft.Phone.Tasks
{
    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }
        public string DisplayName { get; set; }
        public void Show() { HostLog.Write("phone call: " + DisplayName + " " + PhoneNumber); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public void Show() { HostLog.Write("e-mail: to " + To); }
    }
}

// Namespaces that ViewContacts only names in a using directive.
namespace Microsoft.Phone.UserData { internal static class Placeholder { } }
namespace System.Windows.Automation { internal static class Placeholder { } }
namespace System.Windows.Automation.Peers { internal static class Placeholder { } }
namespace System.Windows.Automation.Provider { internal static class Placeholder { } }
