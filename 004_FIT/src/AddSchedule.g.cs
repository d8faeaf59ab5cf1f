using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace FIT {
    
    
    public partial class AddSchedule : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.StackPanel LayoutRoot;
        
        internal System.Windows.Controls.TextBox subjectTextBox;
        
        internal System.Windows.Controls.TextBox roomTextBox;
        
        internal System.Windows.Controls.RadioButton typevent1;
        
        internal System.Windows.Controls.RadioButton typevent2;
        
        internal System.Windows.Controls.RadioButton typevent3;
        
        internal System.Windows.Controls.RadioButton typevent4;
        
        internal System.Windows.Controls.RadioButton typevent5;
        
        internal System.Windows.Controls.RadioButton term1;
        
        internal System.Windows.Controls.RadioButton term2;
        
        internal System.Windows.Controls.RadioButton term3;
        
        internal System.Windows.Controls.RadioButton term4;
        
        internal System.Windows.Controls.RadioButton term5;
        
        internal Microsoft.Phone.Controls.ListPicker DurationPicker;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/FIT;component/Schedule/AddSchedule.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.StackPanel)(this.FindName("LayoutRoot")));
            this.subjectTextBox = ((System.Windows.Controls.TextBox)(this.FindName("subjectTextBox")));
            this.roomTextBox = ((System.Windows.Controls.TextBox)(this.FindName("roomTextBox")));
            this.typevent1 = ((System.Windows.Controls.RadioButton)(this.FindName("typevent1")));
            this.typevent2 = ((System.Windows.Controls.RadioButton)(this.FindName("typevent2")));
            this.typevent3 = ((System.Windows.Controls.RadioButton)(this.FindName("typevent3")));
            this.typevent4 = ((System.Windows.Controls.RadioButton)(this.FindName("typevent4")));
            this.typevent5 = ((System.Windows.Controls.RadioButton)(this.FindName("typevent5")));
            this.term1 = ((System.Windows.Controls.RadioButton)(this.FindName("term1")));
            this.term2 = ((System.Windows.Controls.RadioButton)(this.FindName("term2")));
            this.term3 = ((System.Windows.Controls.RadioButton)(this.FindName("term3")));
            this.term4 = ((System.Windows.Controls.RadioButton)(this.FindName("term4")));
            this.term5 = ((System.Windows.Controls.RadioButton)(this.FindName("term5")));
            this.DurationPicker = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("DurationPicker")));
        }
    }
}
