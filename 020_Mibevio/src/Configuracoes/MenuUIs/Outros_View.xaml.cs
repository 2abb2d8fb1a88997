/*
 * Code-behind for this menu view: it builds the XAML content and keeps the Principal passed in.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Entity;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interação lógica para Outros_View.xam
    /// </summary>
    public partial class Outros_View : UserControl
    {
        private Principal principal;

        public Outros_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
