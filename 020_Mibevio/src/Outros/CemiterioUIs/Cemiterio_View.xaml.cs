using System.Windows.Controls;

namespace MibeVio.Outros.CemiterioUIs
{
    /// <summary>
    /// The page of the cemetery module in the Outros menu; like Outros_View it holds no screen of its own yet.
    /// </summary>
    public partial class Cemiterio_View : UserControl
    {
        private Principal principal;

        public Cemiterio_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
