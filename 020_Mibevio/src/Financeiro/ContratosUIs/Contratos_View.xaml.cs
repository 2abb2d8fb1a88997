/*
 * Lists financial contracts in a grid that loads rows on demand from FinanceiroContaContratoBLL,
 * and offers new, edit, delete, advanced search and receivables-generator actions. Search criteria
 * live in static fields, so they are shared by every instance of the view. buscarContratos copies
 * the filter controls into those fields and calls updateGrid, which builds a fresh InfiniteSource.
 * The grid then raises FetchRows as it needs more data, and each fetch reads whatever the static
 * fields hold at that moment. Errors from every action are caught and shown through the parent
 * window's setResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using Entity;
using DevExpress.Xpf.WindowsUI;
using BLL;
using Entity.Parameter;
using static Entity.Login;
using DevExpress.Xpf.Data;
using Util;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Financeiro.ContratosUIs
{
    /// <summary>
    /// Interaction logic for Contratos_View.xaml
    /// </summary>
    public partial class Contratos_View : UserControl
    {
        private Principal winPai;
        private static List<string> searchSituacao = new List<string>();
        private static int searchSequencia = 0;
        private static DateRangeVr dtmData = new DateRangeVr();
        private static int tipoPesquisaData = 0;

        /// <summary>
        /// Reset in initializeWindow each time a view is built, while the other static filters keep
        /// their last values.
        /// </summary>
        private static ContratosSuperBuscaParameter parametrosSuperBuscaContratos = new ContratosSuperBuscaParameter();
        private InfiniteSource infiniteSource;

        public Contratos_View(Principal principal)
        {
            this.winPai = principal;

            InitializeComponent();
            // Releases the current row source when the control leaves the visual tree.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            initializeWindow();
        }

        private void initializeWindow()
        {
            this.txtDataFim.DateTime = DateTime.Now;
            this.txtDataInicio.DateTime = DateTime.Now;
            this.cbTipoBusca.fillByEnum<Entity.Enumerators.ContratoEnumerators.TipoPesquisaContrato>();
            this.cbSituacao.fillByEnum<SituacaoDoContrato>();

            parametrosSuperBuscaContratos = new ContratosSuperBuscaParameter();
        }

        public void updateGrid()
        {
            try
            {
                InfiniteSource source = new InfiniteSource();
                source.ElementType = typeof(FinanceiroContaContrato);

                // This handler runs whenever the grid asks for another batch, possibly long after
                // updateGrid returns, so it uses the filters current at fetch time.
                source.FetchRows +=
                (o, e) =>
                {
                    var result = FetchRows(e, dtmData.EndDate, tipoPesquisaData);
                    e.Result = result.Rows;

                    e.HasMoreRows = result.HasMoreRows;
                };

                gridControl.ItemsSource = source;
                // The old source is disposed only after the grid has switched to the new one, so
                // the grid is never left bound to a disposed source.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }
        /// <summary>
        /// Static because it reads only the static search fields and the fetch arguments in e,
        /// which carry the grid's paging position to the BLL query.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e, DateTime dataFinalPesquisa, int tipoPesquisa)
        {
            List<FinanceiroContaContrato> data = FinanceiroContaContratoBLL.getListContratosByTipoPesquisa
            (
                tipoPesquisa,
                dtmData,
                searchSituacao,
                parametrosSuperBuscaContratos.SearchCliente.Codigo,
                parametrosSuperBuscaContratos.DescricaoContrato,
                searchSequencia,
                e,
                null
            );
            // More rows are requested only when a batch fills the user's configured line count.
            // For example, with Linhas 50, a batch of 50 rows asks for another batch, while a
            // batch of 37 ends loading.
            return new FetchRowsResult(data.ToArray(), data.Count().Equals(@get.User.Linhas), null);
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => novoContrato();
        public void novoContrato()
        {
            try
            {
                // Any exception raised by this check stops the action before the window opens, and
                // the catch below shows it.
                CommonBLL.verifBlockedByModoBridge();
                ContratosUI contratoNovo = new ContratosUI();
                contratoNovo.Show();
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => buscarContratos();
        public void buscarContratos()
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();

                // These control values are saved into the shared fields before the grid is
                // rebuilt, because FetchRows reads them from there rather than from the controls.
                searchSequencia = txtSearchSequencia.getIntValue();
                searchSituacao = cbSituacao.getStringValues();
                dtmData.StartDate = txtDataInicio.getDateTimeValue();
                dtmData.EndDate = txtDataFim.getDateTimeValue();
                tipoPesquisaData = cbTipoBusca.getIntValue(false);

                // The status message is cleared before the grid source is set, so an error
                // shown by updateGrid stays visible.
                winPai.setResult(string.Empty);

                this.updateGrid();
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        public void editContrato()
        {
            // The selected row's Ide is used to reload the full contract before it is opened for
            // editing.
            ContratosUI contratosUI = new ContratosUI(FinanceiroContaContratoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
            contratosUI.Show();
        }

        private void txtSearchSequencia_KeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Return)) buscarContratos(); }

        private void txtSearchCliente_KeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Return)) buscarContratos(); }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e) => buscaAvancada();
        public void buscaAvancada()
        {
            try
            {
                // The dialog receives the current criteria but edits its own copy of them.
                using (ContratosSearchUISuperBusca contratosSearchUI = new ContratosSearchUISuperBusca(parametrosSuperBuscaContratos))
                {
                    // The copy replaces the stored criteria, and the search is run again, only
                    // when the user confirms.
                    if (contratosSearchUI.ShowDialog().Value)
                    {
                        parametrosSuperBuscaContratos = contratosSearchUI.parametrosSuperBuscaContratos;
                        buscarContratos();
                    }
                }
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        private void biEditar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try { editContrato(); }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        private void biApagar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.setResult(string.Empty);

                // The selection is checked before the confirmation prompt, so the prompt never
                // appears without a selected row.
                gridControl.validRegistroSelecionado();

                if (WinUIMessageBox.Show(Window.GetWindow(this),
                    "Sequência - " + gridControl.getStringValueFromSelectedItem("Sequencia"),
                    "Tem certeza que deseja remover o item?",
                    MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK)
                    )
                {
                    FinanceiroContaContratoBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    // The grid is rebuilt so that the deleted contract disappears from the list.
                    updateGrid();
                }
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        private void biGerador_ItemClick(object sender, ItemClickEventArgs e) => abrirGerador();
        public void abrirGerador()
        {
            try
            {
                // Clears any earlier message before the generator window opens.
                this.winPai.setResult(string.Empty);
                GeradorRecebiveisUI geradorNovo = new GeradorRecebiveisUI();
                geradorNovo.Show();
            }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }

        private void tableView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on a row opens it for editing, just like the Editar button.
            try { editContrato(); }
            catch (Exception exception) { this.winPai.setResult(exception.getExceptionMessage()); }
        }
    }
}
