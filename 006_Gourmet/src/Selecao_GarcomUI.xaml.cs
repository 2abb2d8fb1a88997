using BLL;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Gourmet
{
    /// <summary>
    /// The waiter who serves from this terminal (Gourmet setting SolicitaGarcom): a tile each, or
    /// the code typed on the keyboard (InformaGarcom). The chosen one becomes Login.get.Garcom,
    /// with his preferred second seller, as at login, and the tables open.
    /// </summary>
    public partial class Selecao_GarcomUI : UserControl
    {
        private Principal principal;

        public Selecao_GarcomUI(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            icGarcons.ItemsSource = FuncionarioBLL.listGarcons();
        }

        private void btnGarcom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Login.get.Garcom = (Funcionario)((FrameworkElement)sender).DataContext;
                Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
                principal.callMesaSearch(1);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnCodigo_Click(object sender, RoutedEventArgs e) => principal.callInputSelecionaGarcom();

        private void btnSair_Click(object sender, RoutedEventArgs e) => principal.callLogin();
    }
}
