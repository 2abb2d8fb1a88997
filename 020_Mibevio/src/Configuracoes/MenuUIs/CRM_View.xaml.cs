/*
 * Builds the CRM_View menu panel from its XAML and keeps the Principal it is created with in a
 * private field.
 */
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interaction logic for CRM_View.xaml
    /// </summary>
    public partial class CRM_View : UserControl
    {
        private Principal principal;

        public CRM_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
