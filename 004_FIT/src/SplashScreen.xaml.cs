using System.Windows.Controls;

namespace FIT
{
    /// <summary>
    /// Úvodní obrazovka, kterou MainPage zobrazí v Popup při spuštění.
    /// </summary>
    public partial class SplashScreen : UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
