using System.Windows.Controls;

namespace MibeVio.Outros.FuelUIs
{
    /// <summary>
    /// The page of the fuel module in the Outros menu; like Outros_View it holds no screen of its own yet.
    /// </summary>
    public partial class Fuel_View : UserControl
    {
        private Principal principal;

        public Fuel_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
