/*
 * Lets the user search contracts in a paged grid, move chosen ones into a separate list, generate
 * receivables for that list through the business layer, and then print, save or email boletos for
 * the generated result. buscarContratos copies the search controls into static fields and calls
 * updateGridContratos. That method attaches a new InfiniteSource whose FetchRows handler asks the
 * business layer for each page, passing along the ids already added. Adding or removing contracts
 * updates both the id list and the contract list, then reruns the search with the new ids.
 * gerarRecebiveis sends the added contracts and the generation options to the business layer and
 * shows the result in the receivables grid. The print, save and email actions work on rows
 * selected in that grid, and all of them read the original-due-date checkbox.
 */
using Entity;
using static Entity.Login;
using Entity.Parameter;
using Util;
using Util.Collections;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using Entity.Enumerators.ContratoEnumerators;
using Util.Extensions;

namespace MibeVio.Financeiro.ContratosUIs
{
    /// <summary>
    /// Lógica interna para GeradorRecebiveisUI.xaml
    /// </summary>
    public partial class GeradorRecebiveisUI : ThemedWindow
    {
        /// <summary>
        /// These search fields are static, so they are shared by every open instance of this
        /// window.
        /// </summary>
        static DateRangeVr dtmData = new DateRangeVr();
        static List<string> searchSituacao = new List<string>();
        static int searchSequencia = 0;
        /// <summary>
        /// Kept per window and reset in initializeWindow; it is replaced rather than changed in
        /// place, so a running fetch keeps a stable list.
        /// </summary>
        private List<Guid> listIdeContratosAdicionados = new List<Guid>();
        /// <summary>
        /// Also static; the FetchRows handler reads it each time a page is requested rather than
        /// when the source is built, so a later search in any open instance changes what pending
        /// fetches use.
        /// </summary>
        static int tipoPesquisaData = 0;
        /// <summary>
        /// Bound directly as the ItemsSource of the added-contracts grid; adicionarContrato and
        /// removerContrato keep it in step with listIdeContratosAdicionados, and duplicates are
        /// detected by Sequencia.
        /// </summary>
        private List<FinanceiroContaContrato> listContratosAdicionados = new List<FinanceiroContaContrato>();
        /// <summary>
        /// Set after each successful generation to what getContratosComBoletosFromContratoList
        /// returns for the generated contracts.
        /// </summary>
        private List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>();

        /// <summary>
        /// Public and static; the advanced-search dialog replaces it, and every initializeWindow
        /// call resets it, so opening another window clears advanced criteria for all instances.
        /// </summary>
        public static ContratosSuperBuscaParameter parametrosSuperBuscaContratos = new ContratosSuperBuscaParameter();
        /// <summary>
        /// The same instance is overwritten with the generation date pickers on every
        /// gerarRecebiveis call.
        /// </summary>
        DateRangeVr periodoGeracao = new DateRangeVr();
        /// <summary>
        /// Null until the first search; holds the source currently bound to grdContratos.
        /// </summary>
        InfiniteSource infiniteSource;

        public GeradorRecebiveisUI()
        {
            this.InitializeComponent();
            // Null-conditional because the window can close before any search has created a
            // source.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            this.initializeWindow();
        }

        /// <summary>
        /// initializeWindow must run before the contract is added, because it replaces
        /// listIdeContratosAdicionados with a new empty list. A contract with an empty Ide is not
        /// added, but the added grid is bound either way.
        /// </summary>
        public GeradorRecebiveisUI(FinanceiroContaContrato contrato)
        {
            this.InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();
            this.initializeWindow();
            if (contrato.Ide.isNotEmpty())
            {
                listIdeContratosAdicionados.Add(contrato.Ide);
                listContratosAdicionados.Add(contrato);
            }
            this.upgradeGridContratosAdicionados();
        }

        /// <summary>
        /// Both checks run before any control is filled. Any exception they raise is caught neither
        /// here nor in initializeWindow, so it leaves the constructor.
        /// </summary>
        public void verificarPermissao() 
        {
            BLL.CommonBLL.verifBlockedByModoBridge(); 
            BLL.PermissionValidatorBLL.valPermissao(Tela.AcessarTelaDoGeradorDeRecebiveis, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);
        }

        /// <summary>
        /// Inicializa a janela.
        /// </summary>
        public void initializeWindow()
        {
            this.verificarPermissao();

            // The checkbox starts unchecked, so gerarBoletosComVencimentoOriginal returns false
            // until the user changes it.
            chkGerarBoletosComVencimentoOriginal.EditValue = false;
            cbTipoBusca.fillByEnum<TipoPesquisaContrato>();
            cbSituacao.fillByEnum<SituacaoDoContrato>();
            cbTipoGeracao.fillByEnum<TipoGeracao>();

            // Both dates default to now, so the first search covers a single day and passes the
            // start-not-after-end check in buscarContratos.
            txtDataFim.DateTime = DateTime.Now;
            txtDataInicio.DateTime = DateTime.Now;

            listIdeContratosAdicionados = new List<Guid>();

            // Replaces the static parameters, dropping any advanced criteria chosen in an earlier
            // window.
            parametrosSuperBuscaContratos = new ContratosSuperBuscaParameter();
        }
        
        
        
        public void updateGridContratos()
        {
            try
            {
                // Each search builds a new InfiniteSource and disposes the one it replaces; the
                // current source is disposed when the window unloads.
                var source = new InfiniteSource()
                {
                    AreSourceRowsThreadSafe = true,
                    ElementType = typeof(FinanceiroContaContrato),
                };
                // Runs once per requested page; the current tipoPesquisaData value is passed in at
                // that moment.
                source.FetchRows += (o, e) => {
                    var result = FetchRows(e, tipoPesquisaData);

                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                // The new source is bound before the old one is disposed, so the grid is never
                // left pointing at a disposed source.
                this.grdContratos.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }

        }

        /// <summary>
        /// Runs on InfiniteSource worker threads and reads only the search fields, which
        /// buscarContratos sets before the source is created.
        /// </summary>
        FetchRowsResult FetchRows(FetchRowsEventArgs e, int tipoPesquisa)
        {
            // e carries the grid's paging state to the business layer, and the added ids are
            // passed along with the filters.
            List<FinanceiroContaContrato> listInfinit = BLL.FinanceiroContaContratoBLL.getListContratosByTipoPesquisa(tipoPesquisa, dtmData, searchSituacao, parametrosSuperBuscaContratos.SearchCliente.Codigo, parametrosSuperBuscaContratos.DescricaoContrato, searchSequencia, e, listIdeContratosAdicionados);
            object[] objInfinit = listInfinit.ToArray();
            // More rows are requested only when a page comes back exactly as long as the user's
            // Linhas setting. With Linhas at 50, a page of 50 rows triggers another fetch, while
            // 37 rows ends paging; when the last full page has 50 rows, one extra fetch returns 0
            // rows and stops.
            return new FetchRowsResult(objInfinit, listInfinit.Count.Equals(@get.User.Linhas), null);
        }

        /// <summary>
        /// Método que busca os contratos exibidos na Grid de contratos
        /// </summary>
        public void buscarContratos()
        {
            try
            {
                // Only the date parts are compared, so a start at 10:00 and an end at 09:00 on the
                // same day are accepted.
                if (txtDataInicio.DateTime.Date > txtDataFim.DateTime.Date)
                {
                    throw new Exception("A data inicial não pode ser maior que a data final.");
                }


                // These static fields are set before updateGridContratos creates the source, so
                // its first fetch sees the new criteria.
                searchSequencia = txtSearchSequencia.getIntValue();
                searchSituacao = cbSituacao.getStringValues();
                dtmData = new DateRangeVr { StartDate = txtDataInicio.getDateTimeValue(),
                                            EndDate = txtDataFim.getDateTimeValue() };
                tipoPesquisaData = cbTipoBusca.getIntValue(false);
                 
                
                this.updateGridContratos();
                // The status text is cleared only when the search gets this far; otherwise the
                // catch shows the error instead.
                this.tabContratosControl.SelectTabItem(tbContratos);
                this.bStatus.Content = "";
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Coloca o contrato na coleção de contratos que serão cobrados.
        /// </summary>
        public void adicionarContrato()
        {
            try
            {
                // Runs before the loop, so an exception here stops the whole add before any list
                // changes.
                this.grdContratos.validSelectedRows();
                foreach (FinanceiroContaContrato item in this.grdContratos.getListSelectedItens<FinanceiroContaContrato>())
                {
                    // Contains keeps each id in the list at most once. Building a new list instead
                    // of adding in place leaves any fetch still reading the old list unaffected.
                    if(!listIdeContratosAdicionados.Contains(item.Ide))
                        listIdeContratosAdicionados = new List<Guid>(listIdeContratosAdicionados) { item.Ide };
                    // Any added contract with the same Sequencia is dropped first, so re-adding
                    // sequence 12 replaces the earlier entry and leaves one row with sequence 12.
                    this.verificaAndRemoveContratoDuplicado(item);
                    listContratosAdicionados.Add(item);
                    // The added grid is rebound once per selected item inside the loop.
                    this.upgradeGridContratosAdicionados();
                }
                // Reruns the search so the new id list is passed to the fetches.
                this.buscarContratos();
                // Clears the selection in the added-contracts grid, not the search grid.
                this.gridControlAdicionados.UnselectAll();
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Remove os contratos da lista de contratos a serem gerados os recebíveis.
        /// </summary>
        public void removerContrato()
        {
            try
            {
                this.gridControlAdicionados.validSelectedRows();
                // Choosing Cancel leaves both lists and both grids unchanged.
                if (MessageBox.Show("Tem certeza que deseja remover o(s) contrato(s) da lista?", "Confirmar remoção de contratos",
                                   MessageBoxButton.OKCancel, MessageBoxImage.Question).Equals(MessageBoxResult.OK))
                {
                    // Works on a copy and swaps it in at the end, so running fetches keep a stable
                    // list.
                    List<Guid> ides = new List<Guid>(listIdeContratosAdicionados);
                    foreach (FinanceiroContaContrato item in this.gridControlAdicionados.getListSelectedItens<FinanceiroContaContrato>())
                        ides.Remove(item.Ide);
                    listIdeContratosAdicionados = ides;

                    // The selection is read again here, which must happen before UnselectAll on
                    // the next line clears it.
                    this.listContratosAdicionados = BLL.FinanceiroContaContratoBLL.removerListaDeContratos(this.listContratosAdicionados, this.gridControlAdicionados.getListSelectedItens<FinanceiroContaContrato>());
                    this.gridControlAdicionados.UnselectAll();
                    this.upgradeGridContratosAdicionados();
                    this.buscarContratos();
                }
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Método que atualiza os contratos selecionados para geração de recebíveis.
        /// </summary>
        public void upgradeGridContratosAdicionados()
        {
            // The same list instance may be assigned again, so RefreshData is what makes the grid
            // show in-place changes.
            this.gridControlAdicionados.ItemsSource = listContratosAdicionados;
            this.gridControlAdicionados.RefreshData();
        }

        /// <summary>
        /// Método que exibe os boletos gerados para visualização do usuário.
        /// </summary>
        public void upgradeGridRecebiveisGerados(List<FinanceiroContaContrato> contratos)
        {
            // The grid is emptied first, and the new rows are bound at ContextIdle priority so the
            // grid finishes handling the empty source before it receives a fresh
            // ObservableCollection copy of the contracts.
            this.grid.ItemsSource = null;
            this.grid.RefreshData();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => {
                var collection = new System.Collections.ObjectModel.ObservableCollection<FinanceiroContaContrato>(contratos);
                this.grid.ItemsSource = collection;
                this.grid.RefreshData();
            }));
        }

        /// <summary>
        /// Auxiliar que remove da lista de contratos a serem cobrados um contrato com a mesma sequência.
        /// </summary>
        /// <param name="financeiroContaContrato">Contrato que está sendo adicionado</param>
        public void verificaAndRemoveContratoDuplicado(FinanceiroContaContrato financeiroContaContrato)
        {
            // Matches on Sequencia, not Ide, and removes every match.
            this.listContratosAdicionados.RemoveAll(i => i.Sequencia.Equals(financeiroContaContrato.Sequencia));
        }

        #region Events

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.buscarContratos();
        }

        private void btnAdicionar_Click(object sender, RoutedEventArgs e)
        {
            this.adicionarContrato();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.adicionarContrato();
        }

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            this.removerContrato();
        }

        private void gridControlAdicionados_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Delete in the added grid asks for the same confirmation as the Remove
            // button.
            if (e.Key.Equals(Key.Delete))
                this.removerContrato();
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            this.gerarRecebiveis();
        }

        /// <summary>
        /// Gera os recebíveis para os contratos.
        /// </summary>
        public void gerarRecebiveis()
        {
            try
            {
                // The generation period comes from its own pickers and is separate from the search
                // date range.
                periodoGeracao.StartDate = txtDataInicioGeracao.DateTime;
                periodoGeracao.EndDate = txtDataFimGeracao.DateTime;
                List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>();

                // The arguments are the quantity, the added contracts, the search-type combo
                // value, the generation type, the period and the original-due-date flag.
                contratos = BLL.FinanceiroContaContratoBLL.gerarRecebiveis(this.txtQtde.getIntValue(), this.listContratosAdicionados, this.cbTipoBusca.EditValue.toInt(),
                                                                           this.cbTipoGeracao.EditValue.toInt(), this.periodoGeracao, this.gerarBoletosComVencimentoOriginal());

                // If any returned contract has no generated receivables, the whole result is
                // rejected: the grid is not updated and this call does not enable the receivables
                // tab.
                if (contratos.Exists(i => i.FinanceirosGerados.isEmpty()))
                    throw new ExceptionFP("Não foram encontrados nenhum recebivel nesse contrato");

                this.upgradeGridRecebiveisGerados(contratos);
                this.contratos = BLL.FinanceiroContaContratoBLL.getContratosComBoletosFromContratoList(contratos);

                this.tbRecebiveis.IsEnabled = true;
                this.tabContratosControl.SelectTabItem(tbRecebiveis);
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        private void TableView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // The row is cast before the try block, so only the account lookup and the window
            // opening are covered by the catch.
            Financeiro_Conta or = (Financeiro_Conta)e.Source.DataControl.GetRow(e.HitInfo.RowHandle);
            try
            {
                // The account is reloaded by its Ide and shown in a non-modal window.
                MibeVio.Financeiro.RecebiveisUIs.Recebiveis_LancUI cpr = new MibeVio.Financeiro.RecebiveisUIs.Recebiveis_LancUI(BLL.Financeiro_ContaBLL.get(or.Ide, true), false);
                cpr.Show();
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        #endregion

        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The dialog starts from the current parameters. Only when it returns true are the
                // static parameters replaced and the search rerun, and the dialog is disposed
                // either way.
                using (ContratosSearchUISuperBusca editOrCreate = new ContratosSearchUISuperBusca(parametrosSuperBuscaContratos))
                {
                    if (editOrCreate.ShowDialog().Value)
                    {
                        parametrosSuperBuscaContratos = editOrCreate.parametrosSuperBuscaContratos;
                        this.buscarContratos();
                    }
                }
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        private void biImprimirBoletos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.imprimirBoletosGerados(); 
        }

        public void imprimirBoletosGerados()
        {
            try
            {
                string html = string.Empty;

                List<FinanceiroContaContrato> list = this.grid.getListSelectedItensAndValidateRows<FinanceiroContaContrato>();

                // Validation runs before the HTML is built, so an invalid selection ends in the
                // catch below.
                BLL.FinanceiroContaContratoBLL.validFinanceirosGeradosFromListContratosForEnvioBoletos(list);

                // Gera o HTML dos boletos.
                html = BLL.Financeiro_ContaBLL.genHTMLBoletosFromGeradorDeRecebiveis(list, gerarBoletosComVencimentoOriginal());
                // An empty HTML result shows a status message instead of opening the boleto
                // window.
                if (!html.Equals(string.Empty))
                {
                    MibeVio.Comercial.SaidaUI_Boletos boletos = new MibeVio.Comercial.SaidaUI_Boletos(html);
                    boletos.Show();
                }
                else{ this.bStatus.Content = "Boletos não encontrados";}
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        public void salvarBoletos()
        {
            try
            {
                List<FinanceiroContaContrato> list = this.grid.getListSelectedItensAndValidateRows<FinanceiroContaContrato>();

                BLL.FinanceiroContaContratoBLL.validFinanceirosGeradosFromListContratosForEnvioBoletos(list);

                ContratosSaveBoletosUI salvar = new ContratosSaveBoletosUI(list, gerarBoletosComVencimentoOriginal());
                salvar.Show();
            }
            catch (Exception ex) { this.bStatus.Content = ex.Message; }
        }

        public void enviarBoletosPorEmail()
        {
            try
            {
                List<FinanceiroContaContrato> list = this.grid.getListSelectedItensAndValidateRows<FinanceiroContaContrato>();

                BLL.FinanceiroContaContratoBLL.validFinanceirosGeradosFromListContratosForEnvioBoletos(list);

                MibeVio.Comercial.SaidaUI_Enviar_EmailBoleto nf = new MibeVio.Comercial.SaidaUI_Enviar_EmailBoleto(list, gerarBoletosComVencimentoOriginal());
                // Modal, so this method returns only after the email window closes.
                nf.ShowDialog();
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        public bool gerarBoletosComVencimentoOriginal()
        {
            // Convert.ToBoolean returns false for a null EditValue.
            return Convert.ToBoolean(chkGerarBoletosComVencimentoOriginal.EditValue);
        }

        private void biSalvarBoletos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.salvarBoletos();
        }

        private void biEnviarEmail_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.enviarBoletosPorEmail();
        }

        private void txtSearchSequencia_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the sequence box runs the same search as the Search button.
            if (e.Key.Equals(Key.Return)) 
                this.buscarContratos();
        }

        private void btnMarcarTodos_Click(object sender, RoutedEventArgs e)
        {
            grdContratos.SelectAll();
        }

        private void btnDesmarcarTodos_Click(object sender, RoutedEventArgs e)
        {
            grdContratos.UnselectAll();
        }

        private void cbTipoGeracao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Quantity mode shows the quantity box and hides the period group; every other
            // generation type does the reverse.
            if (this.cbTipoGeracao.getIntValue(false).Equals(TipoGeracao.QTDE.toInt())) {
                this.txtQtde.Visibility = Visibility.Visible;
                this.gpPeriodo.Visibility = Visibility.Collapsed;
            }
            else {
                this.txtQtde.Visibility = Visibility.Collapsed;
                this.gpPeriodo.Visibility = Visibility.Visible;
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the help page for this screen in the default browser.
            Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/gerador-de-recebiveis/036a02f5-8229-4dbd-8eb9-f32d87978156");
        }
    }
}
