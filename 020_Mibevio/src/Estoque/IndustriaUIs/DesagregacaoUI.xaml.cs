/*
 * Drives a window where the user splits one product into final products and losses: they pick the
 * source product and the quantity, list the resulting items with their percentages and cost
 * shares, then save and post the record as stock movements. Every handler reads and writes the
 * same shared state, namely the Producao in selObject, its composition, the three chosen
 * operations and the product waiting in each entry row, and then repaints the controls from that
 * state. A product code loads its composition, which builds the item list and calls fillForm.
 * Saving copies the header fields into the record before the business layer stores it, and posting
 * runs only after a successful save. Handlers catch their own exceptions and show the message in
 * the status bar instead of letting it escape.
 */
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using static Entity.Keys;
using Entity.Parameter;
using MibeVio.Comercial;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque.EntradaUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using static DevExpress.Xpf.Grid.DataControlBase;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque.IndustriaUIs
{
    /// <summary>
    /// Lógica interna para DesagregacaoUI.xaml
    /// </summary>
    public partial class DesagregacaoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Parent list view; BiFechar_ItemClick calls its updateGrid after this window closes.
        /// </summary>
        private DesagregacaoView formPai;
        /// <summary>
        /// Wraps the parameterless SelectAll method so Dispatcher.BeginInvoke can queue it.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by every instance of this window. It makes the GotFocus class
        /// handler register only once per process, because a class handler applies to all TextEdit
        /// controls and a second registration would add a second handler.
        /// </summary>
        private static bool selectAllRegistrado;
        /// <summary>
        /// Loaded once in initializeWindow and never reloaded. It supplies the default operations,
        /// the customer and supplier used when posting, and the scale-label settings for the entry
        /// rows.
        /// </summary>
        private DesagregacaoConfig configTela = new DesagregacaoConfig();
        /// <summary>
        /// The record being edited. Several paths replace it outright (clearForm, the product-code
        /// LostFocus handler, and the ref calls into ProducaoBLL), so never keep a reference to an
        /// older instance.
        /// </summary>
        public Producao selObject;
        /// <summary>
        /// Composition of the selected product; its QtdeEstimada becomes the default quantity of a
        /// record that has no Ide yet.
        /// </summary>
        public ProdutoComposicao selComposicao;
        /// <summary>
        /// Products typed or found in the final-product and loss entry rows, held until addInsumo
        /// or addInsumoPerda adds them to selObject.
        /// </summary>
        private Produto selInsumo, selInsumoPerda;
        /// <summary>
        /// Set when items are added or removed and cleared only by a successful saveForm; both cost
        /// buttons refuse to run while it is true.
        /// </summary>
        private bool blnAlterado = false;
        /// <summary>
        /// Operations for the disaggregated output, the final-product input and the losses;
        /// setOperacoes resolves them and efetivaForm passes all three to the business layer.
        /// </summary>
        private Operacao selOperacaoDesagregacao = new Operacao();
        private Operacao selOperacaoProdutoFinal = new Operacao();
        private Operacao selOperacaoPerda = new Operacao();
        /// <summary>
        /// One search parameter object shared by all product searches; each search reconfigures it
        /// first, because the source product and the entry rows need different filters.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter();

        #region  === CONSTRUTORES ===

        /// <summary>
        /// Opens a blank record: the date defaults to today and focus starts on the product code.
        /// </summary>
        public DesagregacaoUI(DesagregacaoView pai)
        {
            selObject = new Producao();
            selComposicao = new ProdutoComposicao();
            formPai = pai;

            initializeWindow();

            txtDataDesagregacao.EditValue = DateTime.Now.Date;
            txtCodProduto.Focus();
        }

        /// <summary>
        /// Opens an existing record and loads the light composition of its product before the
        /// window is built.
        /// </summary>
        public DesagregacaoUI(Producao o, DesagregacaoView pai)
        {
            selObject = o;
            selComposicao = BLL.ProdutoComposicaoBLL.getLightByProduto(o.Produto);
            selObject.Produto = selObject.Produto;
            formPai = pai;
            initializeWindow();
        }

        /// <summary>
        /// The checks and the access log run before InitializeComponent, so if any of them throws,
        /// the window is never built. configTela must be loaded before setOperacoes, which reads
        /// its default codes, and setOperacoes must run before fillForm, which displays the
        /// operations.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(TIPO_SERIAL.ALL);
            BLL.KeysBLL.validSerial(TIPO.ALL, null);
            BLL.PermissionValidatorBLL.valPermissao(Tela.Desagregacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Desagregacao.logAcessou(), Tela.Desagregacao);
            InitializeComponent();

            configTela = BLL.Configs.DesagregacaoConfigBLL.get();
            setOperacoes();
            fillForm();
            // Registers, only once, a class handler that defers SelectAll through the dispatcher
            // so the selection happens after the focus change has been processed.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) => { ((DevExpress.Xpf.Editors.TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((DevExpress.Xpf.Editors.TextEdit)s).SelectAll)); })); //Adiciona o Evento de selecionar o conteudo ao ganhar o Focus
            }
            // Runs the branch check only after the form has been filled from selObject.
            BLL.ProducaoBLL.isValidProducaoFilial(selObject);
        }

        /// <summary>
        /// Each operation takes the first available of three sources: the operation already on the
        /// record's movement, then the default code from configTela, then an empty Operacao.
        /// Example: the movement's operation code is 0 and OperacaoPadraoDesagregacao is 12, so
        /// operation 12 is loaded through OperacaoBLL.get.
        /// </summary>
        private void setOperacoes()
        {
            selOperacaoDesagregacao = selObject.MovimentoDesagregado.Operacao.Codigo.isNotZero() ? selObject.MovimentoDesagregado.Operacao : configTela.OperacaoPadraoDesagregacao.isNotZero() ? BLL.OperacaoBLL.get(configTela.OperacaoPadraoDesagregacao) : new Operacao();
            selOperacaoProdutoFinal = selObject.MovimentoSubprodutos.Operacao.Codigo.isNotZero() ? selObject.MovimentoSubprodutos.Operacao : configTela.OperacaoPadraoProdutoFinal.isNotZero() ? BLL.OperacaoBLL.get(configTela.OperacaoPadraoProdutoFinal) : new Operacao();
            selOperacaoPerda = selObject.MovimentoPerda.Operacao.Codigo.isNotZero() ? selObject.MovimentoPerda.Operacao : configTela.OperacaoPadraoPerdas.isNotZero() ? BLL.OperacaoBLL.get(configTela.OperacaoPadraoPerdas) : new Operacao();
        }

        #endregion

        #region  === MÉTODOS INTERNOS ===

        /// <summary>
        /// Starts a blank record with empty products and entry rows and today's date. The three
        /// selected operations and selComposicao are left as they are.
        /// </summary>
        private void clearForm()
        {
            this.bStatus.resetContent();
            selObject = new Producao();
            selObject.Produto = new Produto();
            selInsumo = new Produto();
            selInsumoPerda = new Produto();
            fillProduto();
            fillInsumo();
            fillInsumoPerda();
            this.txtQtdeDesagregacao.EditValue = 0m;
            this.txtOrdem.EditValue = string.Empty;
            this.txtDataDesagregacao.EditValue = DateTime.Now.Date;
            this.chkEfetivado.IsChecked = false;
            // Chained assignment: the code and quantity fields both receive the empty string.
            this.txtCodInsumo.EditValue = this.txtQtdeInsumo.EditValue = string.Empty;
            this.txtCodInsumoPerda.EditValue = this.txtQtdeInsumoPerda.EditValue = string.Empty;
            this.grpRelatorios.IsVisible = false;
            this.lblSeqDesagregacao.EditValue = this.lblSeqProdutoFinal.EditValue = this.lblSeqPerdas.EditValue = string.Empty;
            // Re-enables or locks the operation fields according to the Efetivado flag of the new
            // record.
            configTxtOperacoes();
            atualizaTelaAposAlterarInsumos();
            this.txtFilial.EditValue = string.Empty;
        }

        /// <summary>
        /// Saves first unless saveForm is false; atualizarCustosEfetivar passes false because it
        /// has already saved. If the save fails, saveForm has already put the error in the status
        /// bar, so this method just returns. The record is passed by ref, so selObject can come
        /// back as a different instance carrying the new movements.
        /// </summary>
        private void efetivaForm(bool saveForm = true, bool atualizaCustosOutrasOperacoes = false)
        {
            try
            {
                if (saveForm && !this.saveForm())
                    return;
                // The customer and supplier from configTela are looked up again on every posting.
                BLL.ProducaoBLL.efetivarDesagregacao(ref selObject, selOperacaoDesagregacao, selOperacaoProdutoFinal, selOperacaoPerda, BLL.Cli_ForBLL.get(configTela.Cliente, false), BLL.Cli_ForBLL.get(configTela.Fornecedor, false), atualizaCustosOutrasOperacoes);
                // Refreshes the movement sequence labels, which also locks the operation fields
                // once the record is posted.
                fillSequencias();
                this.grpRelatorios.IsVisible = true;
                this.chkEfetivado.IsChecked = true;
                this.bStatus.Content = "Desagregação efetivada com sucesso!";
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Stores the disaggregation cost from the typed cost and quantity, then the final-product
        /// costs, then repaints. Errors go to the status bar, so atualizarCustosEfetivar carries on
        /// to efetivaForm even when this step fails.
        /// </summary>
        private void atualizarCustos()
        {
            try
            {
                BLL.ProducaoBLL.gravarCustoDesagregacao(ref selObject, this.txtCusto.getDecimalValue(), this.txtQtdeDesagregacao.getDecimalValue());
                BLL.ProducaoBLL.gravarCustoProdutoFinal(ref selObject);
                atualizaTelaAposAlterarInsumos();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Runs the print validation before building the report window; the report opens
        /// non-modally for the current selObject.
        /// </summary>
        private void callImprimir()
        {
            try
            {
                BLL.ProducaoBLL.isValidForPrint(selObject);
                Industria_RelUI_Result j = new Industria_RelUI_Result(selObject);
                j.Show();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }

        }

        /// <summary>
        /// The Gravar permission is checked before any field is copied into selObject. On any
        /// exception the message goes to the status bar and the method returns false, so callers
        /// can chain on success. Pass reloadForm false to store without repainting the form.
        /// </summary>
        private bool saveForm(bool reloadForm = true)
        {

            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Tela.Desagregacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                selObject.Qtde = this.txtQtdeDesagregacao.getDecimalValue();
                selObject.Ordem = this.txtOrdem.DisplayText;
                selObject.DataProducao = this.txtDataDesagregacao.getDateTimeValue();
                // The type is forced to DESAGREGACAO on every save, whatever the record held
                // before.
                selObject.Tipo = (int)Producao.TIPO.DESAGREGACAO;
                // Every save stamps the record with the branch of the current login.
                selObject.Filial__Codigo = Login.get.Filial.Codigo;
                BLL.ProducaoBLL.saveTransaction(selObject);
                blnAlterado = false;
                if (reloadForm)
                    fillForm();
                this.bStatus.Content = "Gravado com sucesso!";
                return true;
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
                return false;
            }
        }

        /// <summary>
        /// Computes the total cost from the product and the typed quantity; fillCustoProdutosFinais
        /// then reads this field back.
        /// </summary>
        private void fillCustoTotal()
        {
            this.txtCusto.EditValue = BLL.ProducaoBLL.calcCustoTotalDesagregacao(selObject.Produto, this.txtQtdeDesagregacao.getDecimalValue());
        }

        /// <summary>
        /// Reads the total cost from txtCusto, shows the final-product cost computed from it, and
        /// refreshes the grids so the stamped values appear.
        /// </summary>
        private void fillCustoProdutosFinais()
        {
            decimal valCusto = this.txtCusto.getDecimalValue();
            this.txtCustoProdutoFinal.EditValue = BLL.ProducaoBLL.calcCustoProdutosFinais(selObject, valCusto);
            // Every active item gets the same total cost value, not a share of it.
            foreach (ProducaoProduto item in selObject.ItensAtivos) item.Desagregacao__Custo = valCusto;

            fillListInsumos();
        }

        /// <summary>
        /// A record without an Ide takes the composition's estimated quantity, written both to the
        /// record and to the field. Example: with QtdeEstimada 50 on a new record, both show 50. A
        /// stored record keeps its own Qtde.
        /// </summary>
        private void fillForm()
        {
            if (Util.Extensions.GuidExtension.isEmpty(selObject.Ide))
                this.txtQtdeDesagregacao.EditValue = selObject.Qtde = selComposicao.QtdeEstimada;
            else
                this.txtQtdeDesagregacao.EditValue = selObject.Qtde;

            this.txtOrdem.EditValue = selObject.Ordem;
            fillOperacoes();
            fillProduto();
            atualizaTelaAposAlterarInsumos();
            // A default date leaves the field untouched, so it keeps the today value set by the
            // constructor or clearForm.
            if(selObject.DataProducao.Date.isNotDefaultDate())
                this.txtDataDesagregacao.EditValue = selObject.DataProducao.Date;
            // The cost mask depends on the product, so it is set here each time the product may
            // have changed.
            this.txtCusto.Mask = selObject.Produto.getMaskValor;
            this.txtOrdem.EditValue = selObject.Ordem;
            this.chkEfetivado.IsChecked = selObject.Efetivado;
            // Reports are offered only once the record has an Ide, that is, after it has been
            // saved.
            this.grpRelatorios.IsVisible = selObject.Ide.isNotEmpty();
            this.txtFilial.EditValue = selObject.Filial__Codigo;
            fillSequencias();
        }

        /// <summary>
        /// A sequence is shown only for a movement that has an Ide; otherwise its label is emptied.
        /// It ends by locking or unlocking the operation fields.
        /// </summary>
        private void fillSequencias()
        {

            this.lblSeqDesagregacao.EditValue = selObject.MovimentoDesagregado.Ide.isNotEmpty() ? selObject.MovimentoDesagregado.Sequencia.ToString() : string.Empty;
            this.lblSeqProdutoFinal.EditValue = selObject.MovimentoSubprodutos.Ide.isNotEmpty() ? selObject.MovimentoSubprodutos.Sequencia.ToString() : string.Empty;
            this.lblSeqPerdas.EditValue = selObject.MovimentoPerda.Ide.isNotEmpty() ? selObject.MovimentoPerda.Sequencia.ToString() : string.Empty;
            configTxtOperacoes();
        }

        /// <summary>
        /// Operations can be edited only while the record is not posted.
        /// </summary>
        private void configTxtOperacoes()
        {
            txtOperacaoDesagregacao.IsEnabled = txtOperacaoProdutoFinal.IsEnabled = txtOperacaoPerdas.IsEnabled = !selObject.Efetivado;
        }

        /// <summary>
        /// The total must be computed first, because fillCustoProdutosFinais reads it from
        /// txtCusto.
        /// </summary>
        private void fillCustos()
        {
            fillCustoTotal();
            fillCustoProdutosFinais();
        }

        /// <summary>
        /// verificaComposicaoExistente throws, and clears the product, when no composition exists,
        /// so the item list is not rebuilt in that case. Otherwise the item list is regenerated
        /// from the composition, replacing any items already on the record.
        /// </summary>
        private void carregaComposicao()
        {
            selComposicao = BLL.ProdutoComposicaoBLL.getLightByProduto(selObject.Produto);
            verificaComposicaoExistente();
            selObject.ProducaoProduto = ProducaoProduto.geraListaByListComposicaoInsumo(selComposicao);
            fillForm();
        }

        /// <summary>
        /// Empty text clears the whole form. A code that is not found, or a product that is not
        /// flagged for disaggregation, clears the form and throws; the calling handler shows the
        /// message.
        /// </summary>
        private void selecionaProdutoPorCodigo()
        {
            if (this.txtCodProduto.DisplayText.isNotEmpty())
            {
                selObject.Produto = BLL.ProdutoBLL.getAllCodigoForMovimento(this.txtCodProduto.DisplayText);
                if (selObject.Produto.Codigo.isEmpty())
                {
                    clearForm();
                    throw new ExceptionFP("Selecione um produto para desagregação");
                }
                if (!selObject.Produto.Desagregado)
                {
                    clearForm();
                    throw new ExceptionFP("O produto selecionado não está marcado para desagregação");
                }
                carregaComposicao();
            }
            else clearForm();
        }

        /// <summary>
        /// Clears only the product and its composition; the other header fields and the operations
        /// stay.
        /// </summary>
        private void clearProduto()
        {
            selObject.Produto = new Produto();
            selComposicao = new ProdutoComposicao();
            fillProduto();
            atualizaTelaAposAlterarInsumos();
        }

        #endregion

        #region  === EVENTOS DOS CONTROLES ===

        /// <summary>
        /// The Down key opens the product search instead of moving the caret.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchComposicao();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Replaces selObject with a new Producao before the lookup, so leaving this field discards
        /// the loaded record even when it was an existing one. The Return path in
        /// txtCodProduto_KeyDown keeps the current record.
        /// </summary>
        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selObject = new Producao();
                selecionaProdutoPorCodigo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        private void txtCodProduto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                try
                {
                    selecionaProdutoPorCodigo();
                }
                catch (Exception x)
                {
                    this.bStatus.Content = x.getExceptionMessage();
                }
            }
        }

        /// <summary>
        /// Opens product registration and accepts the new product only if it is flagged for
        /// disaggregation. Here only the product fields are filled; the composition is not loaded.
        /// </summary>
        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI j = new ProdutoUI())
                {
                    // Value is true only when the dialog was confirmed.
                    if (j.ShowDialog().Value)
                    {
                        selObject.Produto = j.obj;
                        if (!selObject.Produto.Desagregado)
                        {
                            selObject.Produto = new Produto();
                            throw new ExceptionFP("O produto selecionado não está marcado para desagregação");
                        }
                        fillProduto();
                    }
                }
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// The code, the name and the quantity mask all come from selObject.Produto, so an empty
        /// Produto blanks them.
        /// </summary>
        private void fillProduto()
        {
            this.txtCodProduto.EditValue = selObject.Produto.getCodigo_PadraoFilial;
            this.lblProduto__Nome.Label = selObject.Produto.getNome;
            this.txtQtdeDesagregacao.Mask = selObject.Produto.getMaskQtde;
        }

        /// <summary>
        /// Limits the search to disaggregated products. A confirmed choice only sets and shows the
        /// product; callSearchComposicao then loads its composition.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            this.bStatus.Content = string.Empty;
            this.superBuscaProdutoParameter.configBuscaDesagregado();
            using (ProdutoSearchUI j = new ProdutoSearchUI(start_filtro, this.superBuscaProdutoParameter))
            {
                if (j.ShowDialog().Value)
                {
                    selObject.Produto = j.selectedObject;
                    fillProduto();
                }
            }
        }

        /// <summary>
        /// An empty Produto__Codigo on the loaded composition means none is registered for the
        /// product.
        /// </summary>
        private void verificaComposicaoExistente()
        {
            if (Util.Extensions.StringExtension.isEmpty(selComposicao.Produto__Codigo))
            {
                clearProduto();
                throw new ExceptionFP("Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro");
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchComposicao();
        }

        /// <summary>
        /// After the search, the composition is loaded whenever selObject.Produto has a code. That
        /// includes a cancelled search while a product is already selected, which rebuilds that
        /// product's item list.
        /// </summary>
        private void callSearchComposicao()
        {
            this.bStatus.Content = string.Empty;
            try
            {
                callSearchProduto(this.txtCodProduto.Text);
                if (selObject.Produto.Codigo.isNotEmpty()) carregaComposicao();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Final-product search uses the filter set by configBuscaComInsumoSemFabricadoDesagregado,
        /// which the loss search shares.
        /// </summary>
        private void callSearchInsumo(string start_filtro)
        {
            this.bStatus.Content = string.Empty;
            this.superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
            using (ProdutoSearchUI j = new ProdutoSearchUI(start_filtro, this.superBuscaProdutoParameter))
            {
                if (j.ShowDialog().Value)
                {
                    selInsumo = j.selectedObject;
                    fillInsumo();
                }
            }
        }

        /// <summary>
        /// Empty text clears the entry row; a code that finds no product clears it and throws
        /// through validInsumoCarregado.
        /// </summary>
        private void selecionaInsumoPorCodigo()
        {
            if (this.txtCodInsumo.DisplayText.isNotEmpty())
            {
                selInsumo = BLL.ProdutoBLL.getAllCodigoForMovimento(this.txtCodInsumo.DisplayText);
                validInsumoCarregado();
                fillInsumo();
            }
            else clearInsumo();
        }

        /// <summary>
        /// A product without an Ide means the lookup found nothing.
        /// </summary>
        private void validInsumoCarregado()
        {
            if (selInsumo.Ide.isEmpty())
            {
                clearInsumo();
                throw new ExceptionFP("Selecione um produto para insumo");
            }
        }


        /// <summary>
        /// Loading a product zeroes its percentage, calculated quantity and cost percentage, and
        /// takes the masks from it; the cost value field itself is not reset here.
        /// </summary>
        private void fillInsumo()
        {
            this.txtCodInsumo.EditValue = selInsumo.getCodigo_PadraoFilial;
            this.lblInsumo__Nome.Label = selInsumo.getNome;
            this.txtQtdeInsumo.Mask = this.txtQtdeCalculadaInsumo.Mask = selInsumo.getMaskQtde;
            this.txtCustoInsumo.Mask = selInsumo.getMaskValor;
            this.txtQtdeInsumo.EditValue = this.txtQtdeCalculadaInsumo.EditValue = this.txtCustoPercentualInsumo.EditValue = 0m;

        }

        /// <summary>
        /// Both grids receive new lists ordered by Linha, so the binding picks up added and removed
        /// items.
        /// </summary>
        private void fillListInsumos()
        {
            this.gridInsumos.ItemsSource = selObject.InsumoOnly.OrderBy(i => i.Linha).ToList();
            this.gridInsumosPerda.ItemsSource = selObject.PerdaOnly.OrderBy(i => i.Linha).ToList();
        }

        /// <summary>
        /// Lists first, then the totals, then the costs, which rewrite txtCusto and stamp it on the
        /// items.
        /// </summary>
        private void atualizaTelaAposAlterarInsumos()
        {
            fillListInsumos();
            fillTotalPercentual();
            fillTotalCusto();
            fillCustos();
        }
        #region  === INSUMOS ===

        /// <summary>
        /// The Down key opens the final-product search, starting from the typed text.
        /// </summary>
        private void txtCodInsumo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchInsumo(this.txtCodInsumo.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Leaving the code field runs the same lookup as Return.
        /// </summary>
        private void txtCodInsumo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selecionaInsumoPorCodigo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// When scale use is enabled and the text is a scale label, the business layer returns the
        /// product and writes the quantity into qtd by ref. The percentage is then derived and the
        /// item added at once, with no further input. Any other text is a normal code lookup. On
        /// any error the pending product is cleared.
        /// </summary>
        private void txtCodInsumo_KeyDown(object sender, KeyEventArgs e)
        {
            decimal qtd = 0m;
            if (e.Key.Equals(Key.Return))
            {
                try
                {
                    if (configTela.UtilizaBalanca && txtCodInsumo.getStringValue().isCodigoBalanca())
                    {
                        selInsumo = BLL.Movimento_ProdutoBLL.calculaQtdeInsumoByEtiqueta(txtCodInsumo.getStringValue(), configTela.BalancaDigitos, configTela.BalancaEtiquetaRetorno, configTela.TabelaPreco, ref qtd);
                        this.txtQtdeInsumo.Mask = this.txtQtdeCalculadaInsumo.Mask = selInsumo.getMaskQtde;
                        this.txtQtdeCalculadaInsumo.EditValue = qtd;
                        setPercProdutoFinal();
                        addInsumo();
                    }
                    else selecionaInsumoPorCodigo();
                }
                catch (Exception x)
                {
                    clearInsumo();
                    this.bStatus.Content = x.getExceptionMessage();
                }
            }
        }

        /// <summary>
        /// Opens the final-product search from the button, starting from the typed text.
        /// </summary>
        private void searchInsumo_Click(object sender, RoutedEventArgs e)
        {
            callSearchInsumo(this.txtCodInsumo.DisplayText);
        }

        private void searchInsumoPerda_Click(object sender, RoutedEventArgs e)
        {
            callSearchPerda(this.txtCodInsumoPerda.DisplayText);
        }

        /// <summary>
        /// Refuses while items have unsaved changes, then stores final-product costs for the
        /// current record and repaints.
        /// </summary>
        private void BtnGravarCustoProdutoFinal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (blnAlterado) throw new Exception("Desagregação teve alterações, grave antes de prosseguir");
                BLL.ProducaoBLL.gravarCustoProdutoFinal(ref selObject);
                atualizaTelaAposAlterarInsumos();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Registers a new product and puts it in the entry row; unlike newProduto_Click, it
        /// applies no disaggregation flag check.
        /// </summary>
        private void newInsumo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI j = new ProdutoUI())
                {
                    if (j.ShowDialog().Value)
                    {
                        selInsumo = j.obj;
                        fillInsumo();
                    }
                }
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Passes the disaggregation quantity, the item's percentage, its cost percentage and the
        /// increment flag to the business layer, which adds the item. On success it marks the
        /// record as changed, repaints, clears the entry row and returns focus to the code.
        /// </summary>
        private void addInsumo()
        {
            try
            {
                BLL.ProducaoBLL.addInsumo(selObject, selObject.Produto, selInsumo, this.txtQtdeDesagregacao.getDecimalValue(), this.txtQtdeInsumo.getDecimalValue(), this.txtCustoPercentualInsumo.getDecimalValue(), chkIncrementarQtde.getBoolValue());
                blnAlterado = true;
                atualizaTelaAposAlterarInsumos();
                clearInsumo();
                txtCodInsumo.Focus();
                // Also zeroes txtCustoInsumo, which clearInsumo through fillInsumo leaves
                // untouched.
                this.txtQtdeInsumo.EditValue = this.txtQtdeCalculadaInsumo.EditValue = this.txtCustoPercentualInsumo.EditValue = this.txtCustoInsumo.EditValue = 0m;
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Sums Qtde over all active items, final products and losses together. Example: 60, 25 and
        /// 10 give 95, shown as "95.00" in a culture that uses a point as decimal separator.
        /// </summary>
        private void fillTotalPercentual()
        {
            lblTotalPercentual.Label = selObject.ItensAtivos.Sum(i => i.Qtde).ToString("n2");
        }

        /// <summary>
        /// Same sum over CustoPercentual, formatted with two decimals.
        /// </summary>
        private void fillTotalCusto()
        {
            lblTotalCusto.Label = selObject.ItensAtivos.Sum(i => i.CustoPercentual).ToString("n2");
        }

        /// <summary>
        /// ProducaoBLL.isEfetivado is called for its check before the removal dialog opens; the
        /// dialog returns the Linha of the item to remove.
        /// </summary>
        private void callRemoveInsumo()
        {
            try
            {
                BLL.ProducaoBLL.isEfetivado(selObject);
                using (MibeVio.Comercial.Popup_Remove j = new MibeVio.Comercial.Popup_Remove(false))
                {
                    if (j.ShowDialog().Value)
                    {
                        selObject.RemoveInsumo(j.Linha);
                        blnAlterado = true;
                        atualizaTelaAposAlterarInsumos();
                        txtCodInsumo.Focus();
                    }
                }
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Also empties the status bar, so callers that throw right after clearing still have their
        /// message shown by the catch that follows.
        /// </summary>
        private void clearInsumo()
        {
            selInsumo = new Produto();
            fillInsumo();
            this.bStatus.Content = string.Empty;
        }

        #endregion

        #region  === PERDAS ===

        /// <summary>
        /// Loss search with the same filter as the final-product search; the result goes to
        /// selInsumoPerda.
        /// </summary>
        private void callSearchPerda(string start_filtro)
        {
            this.bStatus.Content = string.Empty;
            this.superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
            using (ProdutoSearchUI j = new ProdutoSearchUI(start_filtro, this.superBuscaProdutoParameter))
            {
                if (j.ShowDialog().Value)
                {
                    selInsumoPerda = j.selectedObject;
                    fillInsumoPerda();
                }
            }
        }

        /// <summary>
        /// Same rules as selecionaInsumoPorCodigo, applied to the loss entry row.
        /// </summary>
        private void selecionaPerdaPorCodigo()
        {
            if (this.txtCodInsumoPerda.DisplayText.isNotEmpty())
            {
                selInsumoPerda = BLL.ProdutoBLL.getAllCodigoForMovimento(this.txtCodInsumoPerda.DisplayText);
                if (selInsumoPerda.Ide.isEmpty())
                {
                    clearInsumoPerda();
                    throw new ExceptionFP("Selecione um produto para insumo");
                }
                fillInsumoPerda();
            }
            else clearInsumoPerda();
        }

        /// <summary>
        /// Loss counterpart of fillInsumo: zeroes the percentage, calculated quantity and cost
        /// percentage, and sets the masks from the product.
        /// </summary>
        private void fillInsumoPerda()
        {
            this.txtCodInsumoPerda.EditValue = selInsumoPerda.getCodigo_PadraoFilial;
            this.lblInsumoPerda__Nome.Label = selInsumoPerda.getNome;
            this.txtQtdeInsumoPerda.Mask = this.txtQtdeCalculadaPerda.Mask = selInsumoPerda.getMaskQtde;
            this.txtCustoInsumoPerda.Mask = selInsumoPerda.getMaskValor;
            this.txtQtdeInsumoPerda.EditValue = this.txtQtdeCalculadaPerda.EditValue = this.txtCustoPercentualInsumoPerda.EditValue = 0m;

        }

        /// <summary>
        /// The Down key opens the loss search.
        /// </summary>
        private void txtCodPerda_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchPerda(this.txtCodInsumoPerda.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Leaving the loss code field runs the loss lookup.
        /// </summary>
        private void txtCodPerda_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selecionaPerdaPorCodigo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same scale-label path as txtCodInsumo_KeyDown, but on error the pending loss product is
        /// not cleared.
        /// </summary>
        private void txtCodInsumoPerda_KeyDown(object sender, KeyEventArgs e)
        {
            decimal qtd = 0m;
            if (e.Key.Equals(Key.Return))
            {
                try
                {
                    if (configTela.UtilizaBalanca && txtCodInsumoPerda.getStringValue().isCodigoBalanca())
                    {
                        selInsumoPerda = BLL.Movimento_ProdutoBLL.calculaQtdeInsumoByEtiqueta(txtCodInsumoPerda.getStringValue(), configTela.BalancaDigitos, configTela.BalancaEtiquetaRetorno, configTela.TabelaPreco, ref qtd);
                        this.txtQtdeInsumoPerda.Mask = this.txtQtdeCalculadaPerda.Mask = selInsumoPerda.getMaskQtde;
                        this.txtQtdeCalculadaPerda.EditValue = qtd;
                        setPercPerda();
                        addInsumoPerda();
                    }
                    else selecionaPerdaPorCodigo();
                }
                catch (Exception x)
                {
                    this.bStatus.Content = x.getExceptionMessage();
                }
            }
        }

        /// <summary>
        /// Loss counterpart of addInsumo, with the same arguments and the same follow-up steps.
        /// </summary>
        private void addInsumoPerda()
        {
            try
            {
                BLL.ProducaoBLL.addInsumoPerda(selObject, selObject.Produto, selInsumoPerda, this.txtQtdeDesagregacao.getDecimalValue(), this.txtQtdeInsumoPerda.getDecimalValue(), this.txtCustoPercentualInsumoPerda.getDecimalValue(), chkIncrementarQtde.getBoolValue());
                blnAlterado = true;
                atualizaTelaAposAlterarInsumos();
                clearInsumoPerda();
                txtCodInsumoPerda.Focus();
                this.txtQtdeInsumoPerda.EditValue = this.txtQtdeCalculadaPerda.EditValue = this.txtCustoPercentualInsumoPerda.EditValue = this.txtCustoInsumoPerda.EditValue = 0m;
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Checks the Efetivado flag directly: a posted record refuses removal before the dialog
        /// opens.
        /// </summary>
        private void callRemoveInsumoPerda()
        {
            try
            {
                if (selObject.Efetivado) throw new ExceptionFP("A fabricação não pode ser alterada pois já foi efetivada");
                using (MibeVio.Comercial.Popup_Remove j = new MibeVio.Comercial.Popup_Remove(false))
                {
                    if (j.ShowDialog().Value)
                    {
                        selObject.RemovePerda(j.Linha);
                        blnAlterado = true;
                        atualizaTelaAposAlterarInsumos();
                        txtCodInsumoPerda.Focus();
                    }
                }
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets the loss entry row and the status bar.
        /// </summary>
        private void clearInsumoPerda()
        {
            selInsumoPerda = new Produto();
            fillInsumoPerda();
            this.bStatus.Content = string.Empty;
        }

        /// <summary>
        /// KeyUp fires after every key, so the percentage follows the calculated quantity as it is
        /// typed; Return also adds the loss.
        /// </summary>
        private void TxtQtdeCalculadaPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setPercPerda();
                if (e.Key.Equals(Key.Return)) addInsumoPerda();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// The calculated quantity follows the typed percentage; Return adds the loss.
        /// </summary>
        private void TxtQtdeInsumoPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setCalculatedQtdePerda();
                if (e.Key.Equals(Key.Return)) addInsumoPerda();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Turns the loss's calculated quantity into a percentage of the disaggregation quantity,
        /// passing a fixed 2 where setPercProdutoFinal passes the product's Qtde_Decimal.
        /// </summary>
        private void setPercPerda()
        {
            txtQtdeInsumoPerda.EditValue = this.txtQtdeDesagregacao.getDecimalValue().getPercentual_Do_Valor(this.txtQtdeCalculadaPerda.getDecimalValue(), 2);
        }

        /// <summary>
        /// Inverse of setPercPerda: from the percentage back to a quantity, using the loss
        /// product's Qtde_Decimal.
        /// </summary>
        private void setCalculatedQtdePerda()
        {
            txtQtdeCalculadaPerda.EditValue = this.txtQtdeDesagregacao.getDecimalValue().calcValorDesconto(this.txtQtdeInsumoPerda.getDecimalValue(), selInsumoPerda.Qtde_Decimal);
        }

        #endregion

        /// <summary>
        /// Each shortcut works only while its ribbon item is visible, and only the first key that
        /// matches is handled.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F3) && biSalvar.IsVisible)
                    saveForm();
                else if (e.Key.Equals(Key.F4) && grpRelatorios.IsVisible)
                    callImprimir();
                else if (e.Key.Equals(Key.F5) && biNovo.IsVisible)
                    clearForm();
                else if (e.Key.Equals(Key.F8) && biEfetivar.IsVisible)
                    efetivaForm();
                else if (e.Key.Equals(Key.F9) && biAtualizarCustosEfetivar.IsVisible)
                    atualizarCustosEfetivar();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// The desagregação and loss movements are outputs, so they open in the output screen,
        /// non-modally; a movement with an empty Ide is reported instead.
        /// </summary>
        private void openTelaSaidas(Movimento o)
        {
            try
            {
                if (o.Ide.isEmpty())
                    throw new ExceptionFP("Não foi possível identificar o movimento relacionado");
                SaidaUI j = new SaidaUI(o, false);
                j.Show();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// The final-product movement is an input, so it opens in the entry screen.
        /// </summary>
        private void openTelaEntradas(Movimento o)
        {
            try
            {
                if (o.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o movimento relacionado");
                EntradaUI j = new EntradaUI(o, false);
                j.Show();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Ribbon New clears the form, the same as F5.
        /// </summary>
        private void BiNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }

        /// <summary>
        /// Ribbon Post saves and then posts, the same as F8.
        /// </summary>
        private void biEfetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            efetivaForm();
        }

        private void BiImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callImprimir();
        }

        /// <summary>
        /// Ribbon Save reloads the form after storing.
        /// </summary>
        private void BiSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm();
        }

        /// <summary>
        /// Adds the pending final product from the entry row.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            addInsumo();
        }

        /// <summary>
        /// Adds the pending loss from the entry row.
        /// </summary>
        private void btnOKInsumoPerda_Click(object sender, RoutedEventArgs e)
        {
            addInsumoPerda();
        }

        private void btnRemoveInsumo_Click(object sender, RoutedEventArgs e)
        {
            callRemoveInsumo();
        }

        private void btnRemoveInsumoPerda_Click(object sender, RoutedEventArgs e)
        {
            callRemoveInsumoPerda();
        }

        /// <summary>
        /// Stores only the disaggregation cost, not the final-product costs, and refuses while
        /// items have unsaved changes.
        /// </summary>
        private void btnGravarCusto_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                if (blnAlterado) throw new Exception("Desagregação teve alterações, grave antes de prosseguir");
                BLL.ProducaoBLL.gravarCustoDesagregacao(ref selObject, this.txtCusto.getDecimalValue(), this.txtQtdeDesagregacao.getDecimalValue());
                this.bStatus.Content = "Atualizado preço de custo com sucesso!";
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Closes first and then refreshes the parent grid so it shows the changes.
        /// </summary>
        private void BiFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.Close();
            formPai.updateGrid();
        }

        private void BtnSearchSeqDesagregacao_Click(object sender, RoutedEventArgs e)
        {
            openTelaSaidas(BLL.MovimentoBLL.get(selObject.MovimentoDesagregado.Ide));
        }

        private void BtnSearchSeqProdutoFinal_Click(object sender, RoutedEventArgs e)
        {
            openTelaEntradas(BLL.MovimentoBLL.get(selObject.MovimentoSubprodutos.Ide));
        }

        private void BtnSearchSeqPerdas_Click(object sender, RoutedEventArgs e)
        {
            openTelaSaidas(BLL.MovimentoBLL.get(selObject.MovimentoPerda.Ide));
        }

        /// <summary>
        /// Opens the settings modally. configTela is not reloaded afterwards, so new settings reach
        /// only windows opened later.
        /// </summary>
        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                DesagregacaoUI_Config j = new DesagregacaoUI_Config();
                j.ShowDialog();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Repaints all three operation fields from the selected operations.
        /// </summary>
        private void fillOperacoes()
        {
            fillOperacaoDesagregacao();
            fillOperacaoProdutoFinal();
            fillOperacaoPerdas();
        }
        /// <summary>
        /// A zero code shows an empty field, while the name label still takes Nome.
        /// </summary>
        private void fillOperacaoDesagregacao()
        {
            this.txtOperacaoDesagregacao.EditValue = selOperacaoDesagregacao.Codigo.isNotZero() ? selOperacaoDesagregacao.Codigo.ToString() : string.Empty;
            this.lblOperacaoDesagregacao__Nome.Label = selOperacaoDesagregacao.Nome;
        }
        private void fillOperacaoProdutoFinal()
        {
            this.txtOperacaoProdutoFinal.EditValue = selOperacaoProdutoFinal.Codigo.isNotZero() ? selOperacaoProdutoFinal.Codigo.ToString() : string.Empty;
            this.lblOperacaoProdutoFinal__Nome.Label = selOperacaoProdutoFinal.Nome;
        }
        private void fillOperacaoPerdas()
        {
            this.txtOperacaoPerdas.EditValue = selOperacaoPerda.Codigo.isNotZero() ? selOperacaoPerda.Codigo.ToString() : string.Empty;
            this.lblOperacaoPerdas__Nome.Label = selOperacaoPerda.Nome;
        }
        /// <summary>
        /// Offers only output operations, matching the LostFocus lookup for this field.
        /// </summary>
        private void callSearchOperacaoDesagregacao(string start_filtro)
        {
            using (OperacaoSearchUI j = new OperacaoSearchUI(start_filtro, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString()))
            {
                if (j.ShowDialog().Value)
                {
                    selOperacaoDesagregacao = j.selectedObject;
                    fillOperacaoDesagregacao();
                }
            }
        }
        /// <summary>
        /// Final products enter stock, so only input operations are offered.
        /// </summary>
        private void callSearchOperacaoProdutoFinal(string start_filtro)
        {
            using (OperacaoSearchUI j = new OperacaoSearchUI(start_filtro, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA.toString()))
            {
                if (j.ShowDialog().Value)
                {
                    selOperacaoProdutoFinal = j.selectedObject;
                    fillOperacaoProdutoFinal();
                }
            }
        }
        /// <summary>
        /// Losses leave stock, so only output operations are offered.
        /// </summary>
        private void callSearchOperacaoPerda(string start_filtro)
        {
            using (OperacaoSearchUI j = new OperacaoSearchUI(start_filtro, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString()))
            {
                if (j.ShowDialog().Value)
                {
                    selOperacaoPerda = j.selectedObject;
                    fillOperacaoPerdas();
                }
            }
        }

        /// <summary>
        /// Text that is empty or does not parse as an integer, such as "12a", sets an empty
        /// Operacao and blanks the field. A valid number is looked up as an output operation.
        /// </summary>
        private void TxtOperacaoDesagregacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int x;
                selOperacaoDesagregacao = (this.txtOperacaoDesagregacao.DisplayText.isNotEmpty()
                  && int.TryParse(this.txtOperacaoDesagregacao.DisplayText, out x)) ? BLL.OperacaoBLL.get(x, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA) : new Operacao();
                fillOperacaoDesagregacao();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }

        }
        /// <summary>
        /// Same parsing rule; the code is looked up as an input operation.
        /// </summary>
        private void TxtOperacaoProdutoFinal_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int x;
                selOperacaoProdutoFinal = (this.txtOperacaoProdutoFinal.DisplayText.isNotEmpty()
                  && int.TryParse(this.txtOperacaoProdutoFinal.DisplayText, out x)) ? BLL.OperacaoBLL.get(x, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA) : new Operacao();
                fillOperacaoProdutoFinal();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }

        }

        /// <summary>
        /// Same parsing rule; the code is looked up as an output operation.
        /// </summary>
        private void TxtOperacaoPerdas_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int x;
                selOperacaoPerda = (this.txtOperacaoPerdas.DisplayText.isNotEmpty()
                  && int.TryParse(this.txtOperacaoPerdas.DisplayText, out x)) ? BLL.OperacaoBLL.get(x, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA) : new Operacao();
                fillOperacaoPerdas();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }

        }

        /// <summary>
        /// Here the Down key is caught on KeyUp, not on PreviewKeyDown as in the product fields.
        /// </summary>
        private void TxtOperacaoDesagregacao_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoDesagregacao(this.txtOperacaoDesagregacao.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        private void TxtOperacaoProdutoFinal_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoProdutoFinal(this.txtOperacaoProdutoFinal.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        private void TxtOperacaoPerdas_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoPerda(this.txtOperacaoPerdas.Text);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Button form of the operation search, starting from the typed text.
        /// </summary>
        private void SearchOperacaoDesagregacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchOperacaoDesagregacao(this.txtOperacaoDesagregacao.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }
        private void SearchOperacaoProdutoFinal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchOperacaoProdutoFinal(this.txtOperacaoProdutoFinal.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        private void SearchOperacaoPerdas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchOperacaoPerda(this.txtOperacaoPerdas.DisplayText);
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Turns the calculated quantity into a percentage of the disaggregation quantity, using
        /// the product's Qtde_Decimal.
        /// </summary>
        private void setPercProdutoFinal()
        {
            txtQtdeInsumo.EditValue = this.txtQtdeDesagregacao.getDecimalValue().getPercentual_Do_Valor(this.txtQtdeCalculadaInsumo.getDecimalValue(), selInsumo.Qtde_Decimal);
        }

        /// <summary>
        /// Inverse of setPercProdutoFinal: from the percentage back to a quantity.
        /// </summary>
        private void setCalculatedQtdeProdutoFinal()
        {
            txtQtdeCalculadaInsumo.EditValue = this.txtQtdeDesagregacao.getDecimalValue().calcValorDesconto(this.txtQtdeInsumo.getDecimalValue(), selInsumo.Qtde_Decimal);
        }

        /// <summary>
        /// Spreads a typed total cost to the items without recomputing the total from the product.
        /// </summary>
        private void TxtCusto_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillCustoProdutosFinais();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Pushes the new quantity into the record and its items, then recomputes the total from
        /// the product, which overwrites any cost typed by hand.
        /// </summary>
        private void TxtQtdeDesagregacao_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                selObject.Qtde = this.txtQtdeDesagregacao.getDecimalValue();
                selObject.updateDesagregacaoQtdeNosProdutosFinais();
                fillCustos();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// The calculated quantity follows the typed percentage; Return adds the item.
        /// </summary>
        private void TxtQtdeInsumo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setCalculatedQtdeProdutoFinal();
                if (e.Key.Equals(Key.Return)) addInsumo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// The percentage follows the typed calculated quantity; Return adds the item.
        /// </summary>
        private void TxtQtdeCalculadaInsumo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setPercProdutoFinal();
                if (e.Key.Equals(Key.Return)) addInsumo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Escape closes without refreshing the parent grid, unlike BiFechar_ItemClick.
        /// </summary>
        private void DXRibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        /// <summary>
        /// Shared cell validation for both grids; perda selects the loss list for the current-value
        /// lookup. The checked change is the new value minus the stored one. Example: stored Qtde
        /// 20 and typed 30 pass 10 to validTotalPercentualProducao. On any failure the row edit is
        /// cancelled and the message shown.
        /// </summary>
        private void validateCell(TableView tableView, GridCellValidationEventArgs e, bool perda = false)
        {
            try
            {
                // Rows that are not ProducaoProduto are left to the grid's own validation.
                if (e.Row == null || !(e.Row is ProducaoProduto)) return;


                // Null or unparsable text, such as "abc", leaves qtde at 0, which the next line
                // rejects.
                decimal.TryParse(e.Value == null ? string.Empty : e.Value.ToString(), out decimal qtde);
                if (qtde <= 0) throw new Exception("Valor deve ser maior que 0 (zero)");
                ProducaoProduto py = (ProducaoProduto)e.Row;

                // In this column the user types an absolute quantity; it is turned into a
                // percentage of selObject.Qtde before the total check and written to Qtde
                // directly.
                if (e.Column.FieldName.Equals("getQtdeProdutoFinal"))
                {
                    decimal qtdeCalculada = selObject.Qtde.getPercentual_Do_Valor(qtde, 2);
                    // The stored value is found by matching the product Ide in the list shown by
                    // this grid.
                    decimal qtdeAtual = perda ? selObject.PerdaOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().Qtde : selObject.InsumoOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().Qtde;
                    BLL.ProducaoBLL.validTotalPercentualProducao(selObject, qtdeCalculada - qtdeAtual);
                    py.Qtde = qtdeCalculada;

                }
                else if (e.Column.FieldName.Equals("Qtde"))
                {
                    decimal qtdeAtual = perda ? selObject.PerdaOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().Qtde : selObject.InsumoOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().Qtde;
                    BLL.ProducaoBLL.validTotalPercentualProducao(selObject, qtde - qtdeAtual);
                }
                else if (e.Column.FieldName.Equals("CustoPercentual"))
                {
                    decimal custoAtual = perda ? selObject.PerdaOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().CustoPercentual : selObject.InsumoOnly.Where(i => i.Produto.Ide.Equals(py.Produto.Ide)).FirstOrDefault().CustoPercentual;
                    BLL.ProducaoBLL.validTotalPercentualCustoProducao(selObject, qtde - custoAtual);
                }
                // Commits only after the check has passed.
                tableView.CommitEditing();
            }
            catch (Exception x)
            {
                tableView.CancelRowEdit();
                this.bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Final-product grid, with perda left false.
        /// </summary>
        private void TableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            validateCell(tableView1, e);
        }

        /// <summary>
        /// Loss grid, with perda true.
        /// </summary>
        private void TableViewInsumoPerda_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            validateCell(tableViewInsumoPerda, e, true);
        }

        /// <summary>
        /// Repaints only the totals; costs are not recomputed after a cell edit.
        /// </summary>
        private void TableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            fillTotalPercentual();
            fillTotalCusto();
        }

        /// <summary>
        /// Same total refresh for the loss grid.
        /// </summary>
        private void TableViewInsumoPerda_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            fillTotalPercentual();
            fillTotalCusto();
        }

        /// <summary>
        /// Rejects negative values; zero is accepted.
        /// </summary>
        private void txtQtdeDesagregacao_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (e.Value.toDecimal().isLessThanZero()) e.IsValid = false;
        }

        /// <summary>
        /// Return in this field adds the pending final product.
        /// </summary>
        private void txtNobrezaInsumo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return)) addInsumo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Return in this field adds the pending loss.
        /// </summary>
        private void txtNobrezaInsumoPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return)) addInsumoPerda();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Cost percentage and cost value are a linked pair: typing one recomputes the other, and
        /// Return adds the item.
        /// </summary>
        private void txtCustoPercentualInsumo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setCalculatedCustoProdutoFinal();
                if (e.Key.Equals(Key.Return)) addInsumo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// The percentage follows the typed cost value; Return adds the item.
        /// </summary>
        private void txtCustoInsumo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setPercentualCustoProdutoFinal();
                if (e.Key.Equals(Key.Return)) addInsumo();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// Loss counterpart: the cost value follows the percentage; Return adds the loss.
        /// </summary>
        private void txtCustoPercentualInsumoPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setCalculatedCustoPerda();
                if (e.Key.Equals(Key.Return)) addInsumoPerda();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }

        /// <summary>
        /// The loss percentage follows the typed cost value; Return adds the loss.
        /// </summary>
        private void txtCustoInsumoPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                setPercentualCustoPerda();
                if (e.Key.Equals(Key.Return)) addInsumoPerda();
            }
            catch (Exception x)
            {
                this.bStatus.Content = x.getExceptionMessage();

            }
        }
        /// <summary>
        /// Expresses the item cost as a percentage of the total in txtCusto, passing 4.
        /// </summary>
        private void setPercentualCustoProdutoFinal()
        {
            txtCustoPercentualInsumo.EditValue = this.txtCustoInsumo.getDecimalValue().calcPercByValor(this.txtCusto.getDecimalValue(), 4);
        }

        /// <summary>
        /// Inverse: the cost value from the percentage of the total, using the product's
        /// Preco_Decimal.
        /// </summary>
        private void setCalculatedCustoProdutoFinal()
        {
            txtCustoInsumo.EditValue = this.txtCusto.getDecimalValue().calcValorDesconto(this.txtCustoPercentualInsumo.getDecimalValue(), selInsumo.Preco_Decimal);
        }

        /// <summary>
        /// Loss counterpart of setPercentualCustoProdutoFinal.
        /// </summary>
        private void setPercentualCustoPerda()
        {
            txtCustoPercentualInsumoPerda.EditValue = this.txtCustoInsumoPerda.getDecimalValue().calcPercByValor(this.txtCusto.getDecimalValue(), 4);
        }

        /// <summary>
        /// Loss counterpart of setCalculatedCustoProdutoFinal.
        /// </summary>
        private void setCalculatedCustoPerda()
        {
            txtCustoInsumoPerda.EditValue = this.txtCusto.getDecimalValue().calcValorDesconto(this.txtCustoPercentualInsumoPerda.getDecimalValue(), selInsumoPerda.Preco_Decimal);
        }


        /// <summary>
        /// Ribbon form of the F9 shortcut.
        /// </summary>
        private void biAtualizarCustosEfetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            atualizarCustosEfetivar();
        }

        /// <summary>
        /// Saves without repainting, writes the costs, then posts without saving again and with
        /// atualizaCustosOutrasOperacoes set. A failed save stops everything, while a failed cost
        /// update still lets the posting run.
        /// </summary>
        private void atualizarCustosEfetivar()
        {
            if (!saveForm(false))
                return;
            atualizarCustos();
            efetivaForm(false, true);
        }

    }

}
