/*
 * Shows a person's addresses of one kind and returns the one the user picks. The list is built
 * once in the constructor. Button, double-click and Enter all go through selecionar, while Escape
 * and Fechar close the dialog with false.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM.PessoaUIs.EnderoPessoaUIs
{
    /// <summary>
    /// Picks one of a person's active addresses of the given kind; the dialog returns true with
    /// the choice in SelEndereco.
    /// </summary>
    public partial class EnderecoPessoaUISearch : ThemedWindow
    {
        public EnderecoPessoa SelEndereco { get; private set; } = new EnderecoPessoa();

        public EnderecoPessoaUISearch(Cli_For pessoa, EnderecoPessoa.TIPO_ENDERECO tipo)
        {
            InitializeComponent();
            // Any tipo other than COBRANCA takes the EnderecosOnlyEntrega list. ToList fixes the
            // list's contents when the dialog opens.
            gridControl.ItemsSource = (tipo.Equals(EnderecoPessoa.TIPO_ENDERECO.COBRANCA)
                ? pessoa.EnderecosOnlyAtivo().Where(i => i.isTipoCobranca())
                : pessoa.EnderecosOnlyEntrega().AsEnumerable()).ToList();
        }

        private void selecionar()
        {
            try
            {
                // With no row selected, this throws, so the message appears in bStatus and
                // SelEndereco keeps its previous value, which starts as an empty address.
                SelEndereco = (gridControl.SelectedItem as EnderecoPessoa) ?? throw new Util.Exceptions.ExceptionFP("Selecione um endereço.");
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selecionar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selecionar();

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                selecionar();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                DialogResult = false;
        }
    }
}
