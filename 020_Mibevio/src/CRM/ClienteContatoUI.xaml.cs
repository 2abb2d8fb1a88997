/*
 * Picks a contact for the movement's customer: the constructor lists that customer's contacts and
 * preselects the one with the same Ide as the current contact. Selecionar, Enter or double-click
 * keep the selected row and close with true. Remover keeps a new empty contact and also closes
 * with true. Fechar and Escape close with false.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM
{
    /// <summary>
    /// The contact (agregado) of the movement's customer: selClienteContato starts as the
    /// movement's and holds, on close, the one picked, or none when it is removed.
    /// </summary>
    public partial class ClienteContatoUI : ThemedWindow
    {
        public Cli_For_Contato selClienteContato { get; private set; }

        public ClienteContatoUI(Movimento movimento)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            // An empty contact stands in when the movement has none, so the Ide comparison below
            // never reads null.
            selClienteContato = movimento.PessoaContato ?? new Cli_For_Contato();
            var contatos = BLL.Cli_For_ContatoBLL.listByCliFor(movimento.Cli_For.Ide);
            gridControl.ItemsSource = contatos;
            // When no contact matches, SelectedItem is null and no row starts selected.
            gridControl.SelectedItem = contatos.FirstOrDefault(i => i.Ide.Equals(selClienteContato.Ide));
        }

        private void selecionar()
        {
            try
            {
                // With no row selected, the ExceptionFP is caught below: its message is shown, the
                // dialog stays open and selClienteContato is not changed.
                selClienteContato = (gridControl.SelectedItem as Cli_For_Contato) ?? throw new Util.Exceptions.ExceptionFP("Selecione um contato.");
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selecionar();

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            selClienteContato = new Cli_For_Contato();
            DialogResult = true;
        }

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
