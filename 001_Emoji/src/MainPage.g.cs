using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace Emoji {
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Advertising.Mobile.UI.AdControl adControl;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Controls.TextBox To;
        
        internal System.Windows.Controls.TextBlock CharCount;
        
        internal System.Windows.Controls.ScrollViewer BodyScroll;
        
        internal System.Windows.Controls.TextBox Body;
        
        internal Coding4Fun.Phone.Controls.RoundButton Back;
        
        internal Coding4Fun.Phone.Controls.RoundButton Space;
        
        internal Coding4Fun.Phone.Controls.RoundButton Enter;
        
        internal System.Windows.Controls.Grid Emojis;
        
        internal System.Windows.Controls.Grid Pages;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Emoji;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.adControl = ((Microsoft.Advertising.Mobile.UI.AdControl)(this.FindName("adControl")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.To = ((System.Windows.Controls.TextBox)(this.FindName("To")));
            this.CharCount = ((System.Windows.Controls.TextBlock)(this.FindName("CharCount")));
            this.BodyScroll = ((System.Windows.Controls.ScrollViewer)(this.FindName("BodyScroll")));
            this.Body = ((System.Windows.Controls.TextBox)(this.FindName("Body")));
            this.Back = ((Coding4Fun.Phone.Controls.RoundButton)(this.FindName("Back")));
            this.Space = ((Coding4Fun.Phone.Controls.RoundButton)(this.FindName("Space")));
            this.Enter = ((Coding4Fun.Phone.Controls.RoundButton)(this.FindName("Enter")));
            this.Emojis = ((System.Windows.Controls.Grid)(this.FindName("Emojis")));
            this.Pages = ((System.Windows.Controls.Grid)(this.FindName("Pages")));
        }
    }
}
