// Stand-in for the phone's billing (Microsoft.Phone.Marketplace): the app is always a trial
// (unpaid); only a test's own call may say otherwise.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace Microsoft.Phone.Marketplace
{
    public class LicenseInformation
    {
        /// <summary>Set by tests only; nothing of the phone or the app changes it.</summary>
        internal static bool Trial = true;

        public bool IsTrial() { return Trial; }
    }
}
