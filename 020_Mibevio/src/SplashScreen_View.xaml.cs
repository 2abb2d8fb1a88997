using System.Windows.Controls;

namespace MibeVio {
    /// <summary>
    /// Interaction logic for SplashScreen_View.xaml
    /// </summary>
    public partial class SplashScreen_View : UserControl {
        /// <summary>
        /// A plain splash view; its texts and progress are bound through its DataContext.
        /// </summary>
        public SplashScreen_View() {
            InitializeComponent();
        }
    }
}
