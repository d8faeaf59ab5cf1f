// Stand-in for the Windows Phone Toolkit's PerformanceProgressBar (Microsoft.Phone.Controls): while
// shown, the host prints it as a progress line.
using System.Collections.Generic;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class PerformanceProgressBar : Control, PhoneStandIn.IScreenText
    {
        public bool IsIndeterminate { get; set; }

        public IEnumerable<string> ScreenLines() { yield return "[progress]"; }
    }
}
