using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System.Windows;

namespace MibeVio.CRM.PessoaUIs.ReceituarioPessoaUIs
{
    /// <summary>
    /// The prescriptions (receituário) kept in the customer's register, listed for the sale screen.
    /// </summary>
    public partial class ReceituarioPessoaUISearch : ThemedWindow
    {
        public ReceituarioPessoaUISearch(Cli_For cliente)
        {
            InitializeComponent();
            Title = "Receituário - " + cliente.Nome;
            gridReceituario.ItemsSource = PessoaReceituarioBLL.list(cliente.Ide);
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
