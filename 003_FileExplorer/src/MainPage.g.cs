using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FileExplorer {
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.Pivot pivotControl;
        
        internal Microsoft.Phone.Controls.PivotItem internalFileBrowser;
        
        internal System.Windows.Controls.TextBlock internalFilePath;
        
        internal Microsoft.Phone.Controls.LongListSelector internalStorageList;
        
        internal Microsoft.Phone.Controls.PivotItem externalFileBrowser;
        
        internal System.Windows.Controls.TextBlock externalFilePath;
        
        internal Microsoft.Phone.Controls.LongListSelector externalStorageList;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FileExplorer;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.pivotControl = ((Microsoft.Phone.Controls.Pivot)(this.FindName("pivotControl")));
            this.internalFileBrowser = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("internalFileBrowser")));
            this.internalFilePath = ((System.Windows.Controls.TextBlock)(this.FindName("internalFilePath")));
            this.internalStorageList = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("internalStorageList")));
            this.externalFileBrowser = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("externalFileBrowser")));
            this.externalFilePath = ((System.Windows.Controls.TextBlock)(this.FindName("externalFilePath")));
            this.externalStorageList = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("externalStorageList")));
        }
    }
}
