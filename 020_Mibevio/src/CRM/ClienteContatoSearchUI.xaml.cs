/*
 * Shows a modal list of one customer's contacts and hands the chosen contact back to the caller
 * through the public clienteContato field and DialogResult. The constructor refuses to open when
 * the customer has no contacts. It then loads the grid from the contact BLL by the customer's Ide
 * and preselects the first row. A contact is picked with the Selecionar button, a double click or
 * Return in the grid, while Escape or the close button leave without picking one.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for ClienteContatoSearchUI.xaml
    /// </summary>
    public partial class ClienteContatoSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Replaced by the constructor argument, whose Ide drives every contact lookup in this
        /// window.
        /// </summary>
        public Cli_For cliente = new Cli_For();
        /// <summary>
        /// The caller reads this after a true DialogResult; it keeps its empty default when the
        /// window closes without a selection or the selection throws.
        /// </summary>
        public Cli_For_Contato clienteContato = new Cli_For_Contato();
        /// <summary>
        /// When set, the first KeyUp that reaches the grid is swallowed so it cannot trigger a
        /// Return selection; the flag clears after that one use.
        /// </summary>
        private bool ignorarKeyUpInicial = false;

        public ClienteContatoSearchUI(Cli_For selCliente, Movimento movimento, bool ignorarKeyUpInicial = false)
        {
            this.ignorarKeyUpInicial = ignorarKeyUpInicial;

            // Both checks run before InitializeComponent, so a customer without contacts or a
            // failing movement check aborts construction with an exception before any window
            // content is built.
            if (BLL.Cli_For_ContatoBLL.listByCliFor(selCliente.Ide).isEmpty())
                throw new Exception("Cliente selecionado não possui contatos cadastrados.");

            movimento.isEfetivadoThrow();

            //Aplica o tema da propriedade de cor
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            cliente = selCliente;
            updateGrid();
            // Preselecting the first row lets Return or Selecionar work at once.
            gridControl.selectFirstItem();
        }

        public void Dispose() { }

        #region Metodos

        private void updateGrid()
        {
            bStatus.Content = string.Empty;
            List<Cli_For_Contato> lista = BLL.Cli_For_ContatoBLL.listByCliFor(cliente.Ide);
            gridControl.ItemsSource = lista;
            gridControl.RefreshData();
        }

        #endregion
        #region GridView

        private DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            List<Cli_For_Contato> lista = BLL.Cli_For_ContatoBLL.listByCliFor(cliente.Ide);

            object[] rows = lista.ToArray();

            // Every call returns the whole list and ignores the request arguments; more rows are
            // reported only when the count exactly equals the user's Linhas value, so 50 contacts
            // with Linhas 50 signal more rows and 49 do not.
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, lista.Count().Equals(Login.get.User.Linhas), null);
        }

        #endregion

        #region Eventos

        private void selectedItemGrid()
        {
            try
            {
                clienteContato = gridControl.getSelectedItem<Cli_For_Contato>();
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the window stays open and the message appears in the status label.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selectedItemGrid();

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedItemGrid();

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (ignorarKeyUpInicial)
            {
                ignorarKeyUpInicial = false;
                e.Handled = true;
                return;
            }

            if (e.Key.Equals(Key.Return))
                selectedItemGrid();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                // Escape sets a false result explicitly, so the caller sees a cancel rather than a
                // selection.
                DialogResult = false;
                Close();
            }
        }

        #endregion
    }
}
