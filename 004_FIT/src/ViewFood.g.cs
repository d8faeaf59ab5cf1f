using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FIT {
    
    
    public partial class ViewFood : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.PerformanceProgressBar performanceProgressBarCustomized;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Controls.ListBox listBoxFood;
        
        internal System.Windows.Controls.StackPanel Info;
        
        internal System.Windows.Controls.TextBlock textblockTitle;
        
        internal System.Windows.Controls.TextBlock textblockText;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FIT;component/Canteen/ViewFood.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.performanceProgressBarCustomized = ((Microsoft.Phone.Controls.PerformanceProgressBar)(this.FindName("performanceProgressBarCustomized")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.listBoxFood = ((System.Windows.Controls.ListBox)(this.FindName("listBoxFood")));
            this.Info = ((System.Windows.Controls.StackPanel)(this.FindName("Info")));
            this.textblockTitle = ((System.Windows.Controls.TextBlock)(this.FindName("textblockTitle")));
            this.textblockText = ((System.Windows.Controls.TextBlock)(this.FindName("textblockText")));
        }
    }
}
