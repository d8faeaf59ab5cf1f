// Stand-in for the ad control (Microsoft.Advertising.Mobile.UI): a plain control that shows no ad,
// only where one would be; it never fails, so ErrorOccurred is never raised.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Microsoft.Advertising
{
    public class AdErrorEventArgs : EventArgs { }
}

namespace Microsoft.Advertising.Mobile.UI
{
    public class AdControl : Control, PhoneStandIn.IScreenText
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
        public event EventHandler<AdErrorEventArgs> ErrorOccurred;

        public IEnumerable<string> ScreenLines() { yield return "[ad]"; }
    }
}
