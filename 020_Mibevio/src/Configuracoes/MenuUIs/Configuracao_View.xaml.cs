/*
 * Builds the Configuracao_View menu panel from its XAML markup and stores the Principal instance
 * passed to its constructor in a private field.
 */
using Entity;
using Entity.Enumerators;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.Exceptions;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interaction logic for Configuracao_View.xaml
    /// </summary>
    public partial class Configuracao_View : UserControl
    {
        private Principal principal;

        public Configuracao_View(Principal p)
        {
            InitializeComponent();
            principal = p;
        }
    }
}
