/*
 * Builds the Financeiro_View menu panel from its XAML and stores the Principal it is created with
 * in a private field.
 */
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interaction logic for Financeiro_View.xaml
    /// </summary>
    public partial class Financeiro_View : UserControl
    {
        private Principal principal;

        public Financeiro_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
