using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FIT {
    
    
    public partial class GuideFIT : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel Index;
        
        internal System.Windows.Controls.StackPanel Article;
        
        internal System.Windows.Controls.TextBlock ArticleTitle;
        
        internal System.Windows.Controls.TextBlock ArticleText;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FIT;component/Guide/GuideFIT.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Index = ((System.Windows.Controls.StackPanel)(this.FindName("Index")));
            this.Article = ((System.Windows.Controls.StackPanel)(this.FindName("Article")));
            this.ArticleTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ArticleTitle")));
            this.ArticleText = ((System.Windows.Controls.TextBlock)(this.FindName("ArticleText")));
        }
    }
}
