/*
 * Plain holder class with one settable Subchapter string and no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace FIT {
    public class ExpandInfo_Guide {
        public string Subchapter { get; set; }
    }
}
