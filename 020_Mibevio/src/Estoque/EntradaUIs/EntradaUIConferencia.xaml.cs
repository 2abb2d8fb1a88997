/*
 * A window for checking the items of an incoming stock movement against counted quantities. The
 * constructor checks permission and the movement, loads the screen config and fills the form. The
 * movement's situation decides which of the start, finish and redo buttons are enabled. Items come
 * in by typing a code and pressing Enter, by search (Down arrow), by grade choice (Up arrow) or
 * from a collector file. Every add or delete goes through ConferenciaBLL, then
 * updateQtdeConferencia, then a grid rebuild from selMov. selMov and selProduto are shared by all
 * handlers, and configTela is saved when the window closes.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.Relatorios.ConferenciaEntradaUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUIConferencia : ThemedWindow
    {
        /// <summary>
        /// When true, fillGridProdutoConf shows only divergent items, and this takes precedence
        /// over the permission-based filtering.
        /// </summary>
        private bool exibirOnlyDivergentes = false;
        /// <summary>
        /// The list bound to the grid, rebuilt on every refresh. delProdutoGridConf looks up the
        /// selected row's Produto__Ide here.
        /// </summary>
        private List<Movimento_Produto> ItemSouceMovimentoProduto { get; set; }
        private string maskValor;
        /// <summary>
        /// Copied from the current product in fillItemConf and applied as the mask of the quantity
        /// field.
        /// </summary>
        private string maskQtde;

        /// <summary>
        /// When true, the next LostFocus of the code field is skipped once and the flag is cleared.
        /// </summary>
        bool _handler = false;

        /// <summary>
        /// Replaced by ConferenciaConfigBLL.get() in InitializeWindow. Its QtdeManualEntrada
        /// follows the checkbox and is saved in ThemedWindow_Closed.
        /// </summary>
        ConferenciaConfig configTela = new ConferenciaConfig();

        /// <summary>
        /// The movement being checked. It is replaced by the results of iniciarConferencia and
        /// finalizarConferencia, and passed to ConferenciaBLL for adds, deletes and recounts.
        /// </summary>
        Movimento selMov = new Movimento();
        /// <summary>
        /// The product currently in the entry fields. A new Produto, with an empty Ide, means none
        /// is selected.
        /// </summary>
        Produto selProduto = new Produto();

        /// <summary>
        /// Shared by every search. configBuscaInlcuirInsumo is applied to it before each search
        /// dialog opens.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// InitializeComponent must run first because InitializeWindow touches the controls. An
        /// exception from the permission check or from isValid escapes the constructor, so no
        /// window is created.
        /// </summary>
        public EntradaUIConferencia(Movimento movimento)
        {
            InitializeComponent();

            PermissionValidatorBLL.valPermissao(Tela.ConferenciaEntrada);

            selMov = movimento;

            ConferenciaBLL.isValid(selMov);

            InitializeWindow();
        }

        private void InitializeWindow()
        {
            configTela = ConferenciaConfigBLL.get();

            // The checked-quantity column is visible for superusers, or when valPermissaoBool
            // returns false for the NaoPermiteVerItensNaConferenciaDaEntrada screen.
            colQtdeConf.Visible = Login.get.User.Permissao_Grupo.Superusuario || !PermissionValidatorBLL.valPermissaoBool(Tela.NaoPermiteVerItensNaConferenciaDaEntrada, TipoPermissionEnumerator.Permitir);
            chkQtdManual.EditValue = configTela.QtdeManualEntrada;
            // Uses the same negative-permission check as the full-list branch of
            // fillGridProdutoConf.
            chkExibirSomenteDivergentes.IsVisible = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerItensNaConferenciaDaEntrada, TipoPermissionEnumerator.Permitir);

            fillForm();
        }

        #region BAR MANAGER 
        /// <summary>
        /// On success the finished movement replaces selMov and the window closes. On failure the
        /// message goes to the status bar and Refazer is enabled.
        /// </summary>
        private void biFinalizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                selMov = ConferenciaBLL.finalizarConferencia(selMov);
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();

                biRefazer.IsEnabled = true;
            }
        }

        private void biIniciar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The returned movement replaces selMov before fillForm reads its situation.
                // Refazer is then enabled regardless of what fillForm chose.
                selMov = ConferenciaBLL.iniciarConferencia(selMov, false);
                fillForm();

                biRefazer.IsEnabled = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biRefazer_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Only a Yes answer resets the check. The call's result is not reassigned, so
                // fillForm reads whatever state selMov holds afterwards.
                if (MessageBox.Show("Quer refazer a conferência?", "ATENÇÃO!", MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes))
                {
                    ConferenciaBLL.updateConferenciaRefazer(selMov);
                    fillForm();

                    biRefazer.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region ProdutoConferencia
        private void btnAdicinonar_ProdutoConf_Click(object sender, RoutedEventArgs e)
        {
            addItemConf();
        }

        /// <summary>
        /// Opens the grade picker modally for the current product. It then takes the picker's
        /// product and shows the code of its selected grade before filling the entry fields.
        /// </summary>
        private void callGradeProdutoConf()
        {
            try
            {
                using (ProdutosUI_SearchGrade grade = new ProdutosUI_SearchGrade(selProduto, false, decimal.Zero, true))
                {
                    grade.ShowDialog();

                    selProduto = grade.selProduto;
                    txtCodProdutoConf.EditValue = selProduto.SelectedGrade.Codigo.ToString();

                    fillItemConf();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchProdutoConf()
        {
            try
            {
                superBuscaProdutoParameter.configBuscaInlcuirInsumo();

                // The dialog is seeded with the text already typed in the code field.
                using (var searchProduto = new ProdutoSearchUI(txtCodProdutoConf.getStringValue(), superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO))
                {
                    searchProduto.Owner = this;
                    searchProduto.ShowDialog();
                    selProduto = searchProduto.selectedObject;

                    // An empty Ide means nothing was chosen. fillItemConf runs only when a
                    // product was chosen.
                    if (selProduto.Ide.isEmpty())
                        txtCodProdutoConf.focusAndSelectAll();
                    else
                        fillItemConf();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void chkQtdManual_EditValueChanged(object sender, RoutedEventArgs e)
        {
            configTela.QtdeManualEntrada = (bool)chkQtdManual.EditValue;
        }

        /// <summary>
        /// Resets the product and entry fields and puts focus back on the code field, ready for the
        /// next code.
        /// </summary>
        private void clearBuscaConf()
        {
            selProduto = new Produto();
            lblProduto_NomeConf.Label = string.Empty;
            txtQtdeConf.EditValue = string.Empty;
            txtCodProdutoConf.EditValue = string.Empty;

            txtCodProdutoConf.focusAndSelectAll();
        }

        private void delProdutoGridConf()
        {
            try
            {
                // Takes the Ide of the selected grid row. The product Ide is then found in the
                // bound list; FirstOrDefault gives Guid.Empty when no row matches.
                Guid ide = gridConferenciaProduto.getIdeFromSelectedItemAndValidateRow("Ide");

                ConferenciaBLL.delProdutoConferenciaEntrada(selMov, ide, ItemSouceMovimentoProduto.Where(i => i.Ide.Equals(ide)).Select(i => i.Produto__Ide).FirstOrDefault());
                // Recounts the checked quantities after the delete, before the grid is rebuilt.
                ConferenciaBLL.updateQtdeConferencia(selMov);

                fillGridProdutoConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads the product by Ide and fills the entry fields with its code, name and the row's
        /// current checked quantity. The focus goes to the quantity field, so Enter there calls
        /// addItemConf.
        /// </summary>
        private void editProdutoConferencia(Guid ideProduto)
        {
            selProduto = ProdutoBLL.get(ideProduto);

            if (selProduto.Ide.isNotEmpty())
            {
                txtCodProdutoConf.EditValue = selProduto.Codigo;
                lblProduto_NomeConf.Label = selProduto.Nome;
                txtQtdeConf.EditValue = gridConferenciaProduto.getDecimalValueFromSelectedItem("getStrQtdeConferencia");
                txtQtdeConf.Mask = selProduto.getMaskQtde;

                txtQtdeConf.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Header fields come first. All three buttons are then disabled and one path enables them
        /// by situation: CONFERENCIA_INICIANDO enables the grid, the collector tab and Finalizar;
        /// CONFERENCIA_FINALIZADA enables Refazer; any other situation enables Iniciar.
        /// </summary>
        private void fillForm()
        {
            tabColetor.Visibility = Visibility.Collapsed;
            txtFornecedor.EditValue = selMov.Cli_For__Codigo;
            lblFornecedor_NomeConf.Label = selMov.CliFor__Nome;
            txtNumeroNota.EditValue = selMov.Nota_Entrada;
            txtData.EditValue = selMov.Data.ToShortDateString();
            txtSituacao.EditValue = selMov.getSituacaoMovimento;

            biFinalizar.IsEnabled = false;
            biIniciar.IsEnabled = false;
            biRefazer.IsEnabled = false;

            if (selMov.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.CONFERENCIA_INICIANDO.toInt()))
            {
                gridConferenciaProduto.IsEnabled = true;
                tabColetor.Visibility = Visibility.Visible;
                biFinalizar.IsEnabled = true;
            }
            else if (selMov.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.CONFERENCIA_FINALIZADA.toInt()))
                biRefazer.IsEnabled = true;
            else
                biIniciar.IsEnabled = true;

            fillGridProdutoConf();
        }

        /// <summary>
        /// Three cases. The divergent-only flag shows divergent items only. The negative-permission
        /// check, or a finished check, shows every grouped item. Otherwise only items with a
        /// checked quantity above zero are shown and the colour column is hidden.
        /// </summary>
        private void fillGridProdutoConf()
        {
            tratarLinhasDuplicadasNaConferencia();

            if (exibirOnlyDivergentes)
                ItemSouceMovimentoProduto = selMov.ProdutosAgrupadosConferenciaEntrada().Where(i => i.isDivergenteConferenciaEntrada()).ToList();
            else if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerItensNaConferenciaDaEntrada, TipoPermissionEnumerator.Permitir) 
                || selMov.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.CONFERENCIA_FINALIZADA.toInt()))
                ItemSouceMovimentoProduto = selMov.ProdutosAgrupadosConferenciaEntrada();
            else
            {
                ItemSouceMovimentoProduto = selMov.ProdutosAgrupadosConferenciaEntrada().Where(i => i.QtdeConferencia.isGreaterThanZero()).ToList();
                // Nothing in this method makes the colour column visible again once it is hidden
                // here.
                colCor.Visible = false;
            }

            // A new list instance is bound each time. UpdateLayout and RefreshData make the grid
            // redraw it.
            gridConferenciaProduto.ItemsSource = ItemSouceMovimentoProduto;
            gridConferenciaProduto.UpdateLayout();
            gridConferenciaProduto.RefreshData();
        }

        /// <summary>
        /// Removes cancelled rows and, for product codes that appear more than once among
        /// non-cancelled rows, any row with Qtde zero and a checked quantity above zero. Example:
        /// rows A (Qtde 5), A (Qtde 0, checked 3) and B leave A (Qtde 5) and B.
        /// </summary>
        private void tratarLinhasDuplicadasNaConferencia()
        {
            List<Movimento_Produto> noDuplicates = new List<Movimento_Produto>();
            // Iterating a separate copy lets rows be removed from selMov.Produtos without changing
            // the collection being enumerated.
            noDuplicates.AddRange(selMov.Produtos);
            List<string> all = new List<string>();
            foreach (var item in selMov.Produtos.Where(i => i.isNotCancelado()))
                all.Add(item.Produto__Codigo);
            List<string> duplicates = all.GroupBy(i => i).Where(i => i.Count() > 1).Select(i => i.Key).ToList();
            foreach (var item in noDuplicates.Where(i => (duplicates.Contains(i.Produto__Codigo) && i.Qtde.isZero() && i.QtdeConferencia.isGreaterThanZero()) || i.isCancelado()))
                selMov.Produtos.Remove(item);
        }

        private void loadItemToAddConf()
        {
            try
            {
                string codigo = txtCodProdutoConf.getStringValue();

                // A leading "*" marks a code whose quantity is typed by hand, so it is stripped
                // before the lookup. An empty code makes First throw, and the message ends up in
                // the status bar.
                if (codigo.First().ToString().Equals("*"))
                    codigo = codigo.Substring(1);

                selProduto = ProdutoBLL.getAllCodigoForMovimento(codigo);

                fillItemConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillItemConf()
        {
            try
            {
                // A grade product needs a chosen grade. The field is reset to the base code and
                // the message tells the user to press Up to pick the grade.
                if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
                {
                    txtCodProdutoConf.EditValue = selProduto.Codigo;
                    // This exception is caught a few lines below, so it only sets the status bar
                    // and does not reach the caller.
                    throw new Exception("Produto de grade. Pressione seta para cima para escolher a grade.");
                }

                maskValor = selProduto.getMaskValor;
                maskQtde = selProduto.getMaskQtde;

                txtQtdeConf.Mask = maskQtde;
                txtCodProdutoConf.EditValue = selProduto.getCodigo_PadraoFilial;
                lblProduto_NomeConf.Label = selProduto.getNome;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The order is add or increment, recount totals, rebuild the grid, clear the status, then
        /// clear the entry fields. The quantity comes from txtQtdeConf.
        /// </summary>
        private void addItemConf()
        {
            try
            {
                ConferenciaBLL.addOrIncrementaItemConferencia(selMov, selProduto, txtQtdeConf.getDecimalValue());
                ConferenciaBLL.updateQtdeConferencia(selMov);

                fillGridProdutoConf();
                bStatus.Content = string.Empty;

                clearBuscaConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region KEYDOWN
        private void gridConferenciaProduto_ProdutoConf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected row. Up on the first row (handle 0) sends focus back to
            // the code field.
            if (e.Key.Equals(Key.Delete))
                delProdutoGridConf();
            else if (e.Key.Equals(Key.Up) && tableViewProdutosConf.FocusedRowHandle.isZero())
                txtCodProdutoConf.Focus();
        }

        private void txtCodProdutoConf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // Computed before loadItemToAddConf, which rewrites the code field and drops the
                // "*". Example: "*123" moves focus to the quantity field. "123" with manual
                // quantity off is added at once. FirstOrDefault on an empty text yields '\0', so
                // this line does not throw.
                var habilitaQtde = txtCodProdutoConf.getStringValue().FirstOrDefault().ToString().Equals("*") || configTela.QtdeManualEntrada;

                loadItemToAddConf();

                if (habilitaQtde)
                    txtQtdeConf.focusAndSelectAll();
                else
                    addItemConf();

            }
        }

        private void txtCodProdutoConf_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_handler)
                {
                    _handler = false;
                    return;
                }

                // A non-empty code is looked up. An empty one clears the selection, so a later add
                // does not reuse the previous product.
                if (txtCodProdutoConf.getStringValue().isNotEmpty())
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProdutoConf.getStringValue());
                else
                    selProduto = new Produto();

                fillItemConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodProdutoConf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down opens the product search. Up looks up the typed code and opens its grade
                // picker, or reports that the code was not found.
                if (e.Key.Equals(Key.Down))
                    callSearchProdutoConf();
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProdutoConf.getStringValue());

                    if (selProduto.Ide.isNotEmpty())
                        callGradeProdutoConf();
                    else
                        throw new Exception("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in the quantity field adds the current product with the typed quantity.
        /// </summary>
        private void txtQtdeConf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addItemConf();
        }

        private void txtSearchProdutoConf_Click(object sender, RoutedEventArgs e)
        {
            callSearchProdutoConf();
        }
        #endregion

        #region WINDOW EVENTS
        /// <summary>
        /// Saving here keeps the manual-quantity choice for the next time the window opens.
        /// </summary>
        private void ThemedWindow_Closed(object sender, EventArgs e)
        {
            ConferenciaConfigBLL.saveTransaction(configTela);
        }
        #endregion

        private void biImprimirDivergencias_ItemClick(object sender, ItemClickEventArgs e)
        {
            callImprimirDivergenciaDetalhada();
        }

        /// <summary>
        /// Opens the detailed divergence report for selMov non-modally. Errors show ex.Message
        /// rather than getExceptionMessage.
        /// </summary>
        public void callImprimirDivergenciaDetalhada()
        {
            try
            {
                RelConferenciaEntradaDivergenciasParameter parameter = new RelConferenciaEntradaDivergenciasParameter(selMov);
                RelConferenciaEntradaUIResult frmRelConferenciaEntradaDivergenciasUIResult = new RelConferenciaEntradaUIResult(parameter);

                frmRelConferenciaEntradaDivergenciasUIResult.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Same flow as callImprimirDivergenciaDetalhada, with the divergent-items parameter.
        /// </summary>
        public void callImprimirItensDivergentes()
        {
            try
            {
                RelConferenciaEntradaItensDivergentesParameter parameter = new RelConferenciaEntradaItensDivergentesParameter(selMov);
                RelConferenciaEntradaUIResult frmRelConferenciaEntradaDivergenciasUIResult = new RelConferenciaEntradaUIResult(parameter);

                frmRelConferenciaEntradaDivergenciasUIResult.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void biImprimirDivergenciasSemQtde_ItemClick(object sender, ItemClickEventArgs e)
        {
            callImprimirItensDivergentes();
        }

        private void chkExibirDivergentes_EditValueChanged(object sender, RoutedEventArgs e)
        {
            // The flag is read from the sender's EditValue, and the grid is rebuilt so the new
            // filter applies.
            BarEditItem chk = sender as BarEditItem;
            exibirOnlyDivergentes = Convert.ToBoolean(chk.EditValue);

            fillGridProdutoConf();
        }

        /// <summary>
        /// Opens the help page in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/conferencia-de-entrada/9bdb7e5b-607c-4cd2-a600-cf8fa216f502");
        }

        private void validConferencia()
        {
            // Blocks changes to a movement that is already effective unless the user has the
            // permission for checking effective movements.
            if (selMov.isEfetivado() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFazerConferenciaDeMovimentoEfetivado, TipoPermissionEnumerator.Permitir))
                throw new ExceptionFP("Operação já efetivada não é permitido alterar");
        }

        private void tableViewProdutosConf_CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
        {
            // Each cell takes the value computed by the conditional formatting. Handled marks the
            // appearance as set.
            e.Result = e.ConditionalValue;
            e.Handled = true;
        }

        private void tableViewProdutosConf_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            editProdutoConferencia(gridConferenciaProduto.getGuidValueFromSelectedItem("Produto.Ide"));
        }

        /// <summary>
        /// Steps: permission check, splash screen, read the file, add every product with its
        /// QtdeColetada, one recount at the end, then refresh and clear. Codes the reader could not
        /// resolve are counted and reported only after the valid ones are applied.
        /// </summary>
        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int qtdeDivergencias = 0;

                validConferencia();

                App.initializeSplashScreen("Aguarde, carregando arquivo no coletor...");

                List<Produto> procutos = MovimentoBLL.readArquivoColetor(txtArquivo.getStringValue(), out List<string> erros);
                // A null error list counts as zero.
                qtdeDivergencias = erros?.Count ?? 0;

                foreach (var item in procutos)
                    ConferenciaBLL.addOrIncrementaItemConferencia(selMov, item, item.QtdeColetada);

                CommonVr.setSplashScreenState("Aguarde, atualizando itens no coletor...");
                ConferenciaBLL.updateQtdeConferencia(selMov);

                fillGridProdutoConf();
                clearBuscaConf();

                txtArquivo.EditValue = string.Empty;
                txtCodProdutoConf.Focus();

                // Throwing here shows the count in the status bar and skips the switch to the
                // products tab.
                if (qtdeDivergencias.isGreaterThanZero())
                    throw new ExceptionFP($"{erros.Count} produtos não encontrados.");

                tabProdutos.IsSelected = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on every exit path, including a failed validConferencia before the splash
                // was shown.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// The first filter, collector .txt and .csv files, is preselected. Only an OK result fills
        /// the path field.
        /// </summary>
        private void btnLocalizarArquivoColetor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "Arquivo de coletor (*.txt,*.csv)|*.txt; *.csv|Todos Arquivos (*.*)|*.*";
            ofd.FilterIndex = 1;

            if (ofd.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                txtArquivo.EditValue = ofd.FileName;
        }
    }
}
