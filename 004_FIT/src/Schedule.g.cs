using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FIT {
    
    
    public partial class Schedule : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.LockablePivot PivotSchedule;
        
        internal System.Windows.Controls.Grid Monday;
        
        internal System.Windows.Controls.ListBox mondayList;
        
        internal System.Windows.Controls.Grid Tuesday;
        
        internal System.Windows.Controls.ListBox tuesdayList;
        
        internal System.Windows.Controls.Grid Wednesday;
        
        internal System.Windows.Controls.ListBox wednesdayList;
        
        internal System.Windows.Controls.Grid Thursday;
        
        internal System.Windows.Controls.ListBox thursdayList;
        
        internal System.Windows.Controls.Grid Friday;
        
        internal System.Windows.Controls.ListBox fridayList;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FIT;component/Schedule/Schedule.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.PivotSchedule = ((Microsoft.Phone.Controls.LockablePivot)(this.FindName("PivotSchedule")));
            this.Monday = ((System.Windows.Controls.Grid)(this.FindName("Monday")));
            this.mondayList = ((System.Windows.Controls.ListBox)(this.FindName("mondayList")));
            this.Tuesday = ((System.Windows.Controls.Grid)(this.FindName("Tuesday")));
            this.tuesdayList = ((System.Windows.Controls.ListBox)(this.FindName("tuesdayList")));
            this.Wednesday = ((System.Windows.Controls.Grid)(this.FindName("Wednesday")));
            this.wednesdayList = ((System.Windows.Controls.ListBox)(this.FindName("wednesdayList")));
            this.Thursday = ((System.Windows.Controls.Grid)(this.FindName("Thursday")));
            this.thursdayList = ((System.Windows.Controls.ListBox)(this.FindName("thursdayList")));
            this.Friday = ((System.Windows.Controls.Grid)(this.FindName("Friday")));
            this.fridayList = ((System.Windows.Controls.ListBox)(this.FindName("fridayList")));
        }
    }
}
