/*
 * A plain page that only loads its XAML layout.
 */
using Microsoft.Phone.Controls;

namespace FIT
{
    /// <summary>
    /// Mapy fakulty.
    /// </summary>
    public partial class Maps : PhoneApplicationPage
    {
        public Maps()
        {
            InitializeComponent();
        }
    }
}
