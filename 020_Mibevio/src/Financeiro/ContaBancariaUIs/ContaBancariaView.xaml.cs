/*
 * A WPF user control that lists bank accounts in a DevExpress grid and is the hub for the related
 * screens. The grid is fed by an InfiniteSource whose FetchRows calls the BLL list method page by
 * page, filtered by the static strNome. updateLinq copies the search text into strNome, then
 * builds a fresh source, so every search or refresh goes through it. The toolbar handlers open the
 * editor, movement, report, remittance, return and transfer windows, or navigate the parent's
 * documentFrame. Most handlers put ExceptionFP messages in the parent's bResult and show other
 * exceptions in a message box.
 */
using System;
using System.Linq;
using Entity;
using Entity.Enumerators;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using System.Windows.Media.Effects;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// Interaction logic for ContaBancariaView.xaml
    /// </summary>
    public partial class ContaBancariaView : UserControl
    {
        #region Locals

        Principal winPai;
        /// <summary>
        /// Static, so every instance of this view shares one filter. The static FetchRows reads it
        /// on each page request, so the last updateLinq call sets the filter for all open views.
        /// </summary>
        static string strNome = String.Empty;
        /// <summary>
        /// The source now bound to the grid. It is kept so it can be disposed when updateLinq
        /// replaces it or when the control unloads.
        /// </summary>
        InfiniteSource infiniteSource;

        #endregion

        #region Initializers

        public ContaBancariaView(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();


            this.winPai = p;
            // The null-conditional is needed because updateLinq catches its own failures, so
            // infiniteSource stays null if the first load is refused.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            // Resets the shared filter. If the permission check in updateLinq throws before the
            // text is copied, the filter stays empty instead of keeping another view's search.
            ContaBancariaView.strNome = String.Empty;
            updateLinq();

        }
        #endregion

        #region Eventos

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip is the number of rows the grid already holds, and the user's Linhas value is
            // the page size. For example, with Linhas = 50 the first call skips 0, and the next
            // skips 50.
            var list = BLL.ContaBancariaBLL.list(ContaBancariaView.strNome, e.getOrderBy(), e.Skip, Login.get.User.Linhas, true);
            // A page shorter than Linhas ends paging. With 62 rows and Linhas = 50, the first page
            // gives 50 rows and true, and the second gives 12 and false. With exactly 50 rows, the
            // second call returns an empty page and false.
            return new FetchRowsResult(list.ToArray(), list.Count == Login.get.User.Linhas, null);

        }
        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ContaBancariaUI ini = new ContaBancariaUI(this);
                ini.Show();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Makes sure exactly one row is selected, so GetValue(0) below refers to the only
                // selected handle.
                validSelectedRow();

                // Clears any earlier status message, so a permission failure or success leaves no
                // stale text.
                this.winPai.bResult.Content = String.Empty;
                BLL.PermissionValidatorBLL.valPermissao(Tela.ContaBancaria, TipoPermissionEnumerator.Apagar);

                // The first three grid columns are read by position as display text: the Guid Ide,
                // then the code and the name. If the columns in the XAML are reordered, different
                // values are read, and Guid.Parse then throws into the generic handler.
                var Ide = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                var codigo = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();
                var nome = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[2]).ToString();
                var msgResult = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), codigo + " - " + nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (msgResult == MessageBoxResult.OK)
                {
                    // The log entry and the reload run only after del returns. If the delete
                    // throws, nothing is logged and the grid is left as it was.
                    BLL.ContaBancariaBLL.del(Guid.Parse(Ide));
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.ContaBancaria.logApagou(Ide + " - " + codigo + " - " + nome), Tela.ContaBancaria, false);
                    this.updateLinq();
                }
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search. Other keys just edit the text box.
            if (e.Key == Key.Enter)
                updateLinq();

        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateLinq();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callMovimentar();
        }

        /// <summary>
        /// Throws ExceptionFP when zero rows or more than one are selected. Callers catch it and
        /// show the message in the parent's status bar.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length == 0)
            {
                throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            }
            else if (tableView1.Grid.GetSelectedRowHandles().Length > 1)
            {
                throw new Util.Exceptions.ExceptionFP("Selecione apenas um registro");
            }
        }

        private void callEdit()
        {
            try
            {
                this.validSelectedRow();
                this.winPai.bResult.Content = String.Empty;
                BLL.PermissionValidatorBLL.valPermissao(Tela.ContaBancaria, TipoPermissionEnumerator.Gravar);

                // Edit takes the Ide from column 0's display text and loads the full entity again
                // through the BLL before opening the editor.
                var selindex = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                ContaBancariaUI ini = new ContaBancariaUI(BLL.ContaBancariaBLL.get(Guid.Parse(selindex)), this);
                ini.Show();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        /// <summary>
        /// Checks the negative permission first, so a refused user keeps whatever source the grid
        /// already had, and the error goes to the status bar.
        /// </summary>
        public void updateLinq()
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarContaBancaria, TipoPermissionEnumerator.Gravar);

                ContaBancariaView.strNome = txtSearch_Nome.Text;

                var source = new InfiniteSource() { ElementType = typeof(ContaBancaria) };
                // Adapts the static FetchRows result to the event arguments the grid reads.
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                // The new source is bound before the old one is disposed, so the grid is never
                // left holding a disposed source.
                this.gridControl.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception exp)
            {
                this.winPai.bResult.Content = exp.getExceptionMessage();
            }

        }

        #endregion

        private void biBancos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Replaces the content of the parent's frame with the bank list rather than
                // opening a separate window.
                this.winPai.documentFrame.Navigate(new MibeVio.Financeiro.RecebiveisUIs.BancoUIs.Banco_View(this.winPai, false));
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biRelatorio_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                MibeVio.Financeiro.Relatorios.ContaBancariaUIs.ContaBancariaRelUI call = new Relatorios.ContaBancariaUIs.ContaBancariaRelUI();
                call.Show();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biMovimentar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.callMovimentar();
        }

        private void callMovimentar()
        {

            try
            {
                this.validSelectedRow();
                this.winPai.bResult.Content = String.Empty;
                // Unlike edit and delete, the Ide comes from the selected item's "Ide" field
                // through an extension, not from a column position.
                var contaBancaria = BLL.ContaBancariaBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                ContaBancariaMovUI ini = new ContaBancariaMovUI(contaBancaria, this);
                ini.Show();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biEnviar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.winPai.bResult.Content = String.Empty;
                // The remittance export is opened with ShowDialog and blocks this view until it
                // closes. The return import below is opened modeless with Show.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Exportar_Cnab, TipoPermissionEnumerator.Gravar);

                ExportarRemessaUI ini = new ExportarRemessaUI();
                ini.ShowDialog();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biReceber_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.winPai.bResult.Content = String.Empty;
                BLL.PermissionValidatorBLL.valPermissao(Tela.Importar_Cnab, TipoPermissionEnumerator.Gravar);

                ImportarRetornoUI ini = new ImportarRetornoUI();
                ini.Show();
            }
            catch (Util.Exceptions.ExceptionFP Eep)
            {
                this.winPai.bResult.Content = Eep.getExceptionMessage();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.getExceptionMessage());
            }
        }

        private void biPlanoContas1_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The three chart-of-accounts handlers differ only in the view type. Each passes
                // the Carteiras origin and sends every exception to the status bar.
                this.winPai.documentFrame.Navigate(new PlanoConta1View(this.winPai, PlanoContaTelaOrigem.Carteiras));
            }
            catch (Exception exp)
            {
                this.winPai.bResult.Content = exp.getExceptionMessage();
            }
        }

        private void biPlanoContas2_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.winPai.documentFrame.Navigate(new PlanoConta2View(this.winPai, PlanoContaTelaOrigem.Carteiras));
            }
            catch (Exception exp)
            {
                this.winPai.bResult.Content = exp.getExceptionMessage();
            }
        }

        private void biPlanoContas3_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.winPai.documentFrame.Navigate(new PlanoConta3View(this.winPai, PlanoContaTelaOrigem.Carteiras));
            }
            catch (Exception exp)
            {
                this.winPai.bResult.Content = exp.getExceptionMessage();
            }
        }

        private void biTransferencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                new ContaBancariaTransferenciaUI().Show();
            }
            catch (Exception exp)
            {
                // Uses the setExceptionMessage extension on bResult instead of assigning Content
                // directly.
                this.winPai.bResult.setExceptionMessage(exp);
            }
        }
    }
}
