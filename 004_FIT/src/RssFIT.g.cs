using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FIT {
    
    
    public partial class RssFIT : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.PerformanceProgressBar progress;
        
        internal Microsoft.Phone.Controls.LockablePivot Pivot;
        
        internal System.Windows.Controls.Grid ContentGridFaculty;
        
        internal System.Windows.Controls.StackPanel RssDetailFaculty;
        
        internal System.Windows.Controls.ListBox lstDetailsFaculty;
        
        internal System.Windows.Controls.StackPanel NewsDetailFaculty;
        
        internal System.Windows.Controls.TextBlock TitleArticleFaculty;
        
        internal System.Windows.Controls.TextBlock DateArticleFaculty;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleFaculty;
        
        internal System.Windows.Controls.Grid ContentGridStudy;
        
        internal System.Windows.Controls.StackPanel RssDetailStudy;
        
        internal System.Windows.Controls.ListBox lstDetailsStudy;
        
        internal System.Windows.Controls.StackPanel NewsDetailStudy;
        
        internal System.Windows.Controls.TextBlock TitleArticleStudy;
        
        internal System.Windows.Controls.TextBlock DateArticleStudy;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleStudy;
        
        internal System.Windows.Controls.Grid ContentGridLibrary;
        
        internal System.Windows.Controls.StackPanel RssDetailLibrary;
        
        internal System.Windows.Controls.ListBox lstDetailsLibrary;
        
        internal System.Windows.Controls.StackPanel NewsDetailLibrary;
        
        internal System.Windows.Controls.TextBlock TitleArticleLibrary;
        
        internal System.Windows.Controls.TextBlock DateArticleLibrary;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleLibrary;
        
        internal System.Windows.Controls.Grid ContentGridForeign;
        
        internal System.Windows.Controls.StackPanel RssDetailForeign;
        
        internal System.Windows.Controls.ListBox lstDetailsForeign;
        
        internal System.Windows.Controls.StackPanel NewsDetailForeign;
        
        internal System.Windows.Controls.TextBlock TitleArticleForeign;
        
        internal System.Windows.Controls.TextBlock DateArticleForeign;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleForeign;
        
        internal System.Windows.Controls.Grid ContentGridVALLAVIA;
        
        internal System.Windows.Controls.StackPanel RssDetailVALLAVIA;
        
        internal System.Windows.Controls.ListBox lstDetailsVALLAVIA;
        
        internal System.Windows.Controls.StackPanel NewsDetailVALLAVIA;
        
        internal System.Windows.Controls.TextBlock TitleArticleVALLAVIA;
        
        internal System.Windows.Controls.TextBlock DateArticleVALLAVIA;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleVALLAVIA;
        
        internal System.Windows.Controls.Grid ContentGridKAM;
        
        internal System.Windows.Controls.StackPanel RssDetailKAM;
        
        internal System.Windows.Controls.ListBox lstDetailsKAM;
        
        internal System.Windows.Controls.StackPanel NewsDetailKAM;
        
        internal System.Windows.Controls.TextBlock TitleArticleKAM;
        
        internal System.Windows.Controls.TextBlock DateArticleKAM;
        
        internal Microsoft.Phone.Controls.WebBrowser DetailsArticleKAM;
        
        internal Microsoft.Phone.Shell.ApplicationBar MenuAppBar;
        
        internal Microsoft.Phone.Shell.ApplicationBarMenuItem UpdateRss;
        
        internal Microsoft.Phone.Shell.ApplicationBarMenuItem ViewRs;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FIT;component/Rss/RssFIT.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.progress = ((Microsoft.Phone.Controls.PerformanceProgressBar)(this.FindName("progress")));
            this.Pivot = ((Microsoft.Phone.Controls.LockablePivot)(this.FindName("Pivot")));
            this.ContentGridFaculty = ((System.Windows.Controls.Grid)(this.FindName("ContentGridFaculty")));
            this.RssDetailFaculty = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailFaculty")));
            this.lstDetailsFaculty = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsFaculty")));
            this.NewsDetailFaculty = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailFaculty")));
            this.TitleArticleFaculty = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleFaculty")));
            this.DateArticleFaculty = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleFaculty")));
            this.DetailsArticleFaculty = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleFaculty")));
            this.ContentGridStudy = ((System.Windows.Controls.Grid)(this.FindName("ContentGridStudy")));
            this.RssDetailStudy = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailStudy")));
            this.lstDetailsStudy = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsStudy")));
            this.NewsDetailStudy = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailStudy")));
            this.TitleArticleStudy = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleStudy")));
            this.DateArticleStudy = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleStudy")));
            this.DetailsArticleStudy = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleStudy")));
            this.ContentGridLibrary = ((System.Windows.Controls.Grid)(this.FindName("ContentGridLibrary")));
            this.RssDetailLibrary = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailLibrary")));
            this.lstDetailsLibrary = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsLibrary")));
            this.NewsDetailLibrary = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailLibrary")));
            this.TitleArticleLibrary = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleLibrary")));
            this.DateArticleLibrary = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleLibrary")));
            this.DetailsArticleLibrary = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleLibrary")));
            this.ContentGridForeign = ((System.Windows.Controls.Grid)(this.FindName("ContentGridForeign")));
            this.RssDetailForeign = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailForeign")));
            this.lstDetailsForeign = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsForeign")));
            this.NewsDetailForeign = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailForeign")));
            this.TitleArticleForeign = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleForeign")));
            this.DateArticleForeign = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleForeign")));
            this.DetailsArticleForeign = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleForeign")));
            this.ContentGridVALLAVIA = ((System.Windows.Controls.Grid)(this.FindName("ContentGridVALLAVIA")));
            this.RssDetailVALLAVIA = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailVALLAVIA")));
            this.lstDetailsVALLAVIA = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsVALLAVIA")));
            this.NewsDetailVALLAVIA = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailVALLAVIA")));
            this.TitleArticleVALLAVIA = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleVALLAVIA")));
            this.DateArticleVALLAVIA = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleVALLAVIA")));
            this.DetailsArticleVALLAVIA = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleVALLAVIA")));
            this.ContentGridKAM = ((System.Windows.Controls.Grid)(this.FindName("ContentGridKAM")));
            this.RssDetailKAM = ((System.Windows.Controls.StackPanel)(this.FindName("RssDetailKAM")));
            this.lstDetailsKAM = ((System.Windows.Controls.ListBox)(this.FindName("lstDetailsKAM")));
            this.NewsDetailKAM = ((System.Windows.Controls.StackPanel)(this.FindName("NewsDetailKAM")));
            this.TitleArticleKAM = ((System.Windows.Controls.TextBlock)(this.FindName("TitleArticleKAM")));
            this.DateArticleKAM = ((System.Windows.Controls.TextBlock)(this.FindName("DateArticleKAM")));
            this.DetailsArticleKAM = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("DetailsArticleKAM")));
            this.MenuAppBar = ((Microsoft.Phone.Shell.ApplicationBar)(this.FindName("MenuAppBar")));
            this.UpdateRss = ((Microsoft.Phone.Shell.ApplicationBarMenuItem)(this.FindName("UpdateRss")));
            this.ViewRs = ((Microsoft.Phone.Shell.ApplicationBarMenuItem)(this.FindName("ViewRs")));
        }
    }
}
