using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace Process.Viewer.WP8 {
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock MainTitle;
        
        internal System.Windows.Controls.ListBox ListProcess;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Process.Viewer.WP8;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.MainTitle = ((System.Windows.Controls.TextBlock)(this.FindName("MainTitle")));
            this.ListProcess = ((System.Windows.Controls.ListBox)(this.FindName("ListProcess")));
        }
    }
}
