using System.Windows;

namespace Conversor
{
    /// <summary>
    /// Interaction logic for MagoUI.xaml
    /// </summary>
    public partial class MagoUI : Window
    {
        /// <summary>
        /// Loads only the generated layout, an empty grid.
        /// </summary>
        public MagoUI()
        {
            InitializeComponent();
        }
    }
}
