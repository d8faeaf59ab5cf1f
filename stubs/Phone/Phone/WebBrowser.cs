// Stand-in for the phone's web browser control (Microsoft.Phone.Controls.WebBrowser): it keeps the
// page that NavigateToString gives it and shows the host that page's text (tags left out,
// entities read).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class WebBrowser : Control, PhoneStandIn.IScreenText
    {
        private string _html = "";

        public void NavigateToString(string html) { _html = html; }

        public IEnumerable<string> ScreenLines()
        {
            return WebUtility.HtmlDecode(Regex.Replace(_html, "<[^>]*>", "\n")).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
        }
    }
}
