// Stand-in for the phone's call launcher that FIT's contacts open (Microsoft.Phone.Tasks): Show
// writes the call the phone would dial to the host's log.
using PhoneStandIn;

namespace Microsoft.Phone.Tasks
{
    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }
        public string DisplayName { get; set; }
        public void Show() { HostLog.Write("task: PhoneCallTask PhoneNumber=" + PhoneNumber + " DisplayName=" + DisplayName); }
    }
}

// Namespaces that ViewContacts only names in a using directive.
namespace Microsoft.Phone.UserData { internal static class Placeholder { } }
namespace System.Windows.Automation { internal static class Placeholder { } }
namespace System.Windows.Automation.Peers { internal static class Placeholder { } }
namespace System.Windows.Automation.Provider { internal static class Placeholder { } }
