/*
 * Drives the sale/exit form (SaidaUI), from building the window and its defaults to loading,
 * clearing and saving a Movimento. Every constructor first runs initializeWindow, which checks
 * access, loads Saida_Config and the default operation, sellers and client, and ends by calling
 * clearForm to start a blank movement. fillForm then fills the controls from an existing movement,
 * and clearForm rebuilds a new one from the defaults. saveForm gathers the on-screen values into
 * selObject, saves it through MovimentoBLL.saveTransaction and refreshes the form from the saved
 * result. The shared state is selObject, movFilho and blnAlterado, which these methods read and
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Forms;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Models.View.InformacoesFiscoViewModels;
using System.Windows.Controls.Primitives;
using System.Linq;
using MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs;
using Entity.Configs;
using Entity.Parameter;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow
    {
        #region Variaveis
        /// <summary>
        /// Source of carrier data that clearForm and saveForm copy into selObject, but only while
        /// FixarFrete is true.
        /// </summary>
        private Movimento selMovimentoTransportadora = new Movimento();
        /// <summary>
        /// Unsaved-changes flag: fillForm and saveForm clear it, and the second constructor may set
        /// it after loading.
        /// </summary>
        private bool blnAlterado = false;
        private Saida_Config configTela = new Saida_Config();
        private Operacao OperacaoPadrao = new Operacao();
        private Operacao operacaoRetornoReserva = new Operacao();
        private Operacao operacaoBaixaReserva = new Operacao();
        private Cli_For ClientePadrao = new Cli_For();
        private Funcionario VendedorPadrao = new Funcionario();
        private Funcionario Vendedor2Padrao = new Funcionario();
        private Estoque_Atual estoqueAtual = new Estoque_Atual();
        private decimal dcmValorFinal = 0;
        private decimal acrescimoProduto = 0;
        public string strComplemento = string.Empty;
        private bool _handler = false;
        private bool clienteHandler = true;
        private decimal dimensaoLargura = 0;
        private decimal dimensaoAltura = 0;
        private decimal dimensaoProfundidade = 0;
        /// <summary>
        /// Related NF movement of a service order, loaded by carregarMovimentoFilho; when its Ide
        /// is empty, habilitaBotoesdeNF_OS offers to generate an NF instead of opening one.
        /// </summary>
        private Movimento movFilho = new Movimento();
        /// <summary>
        /// When true, clearForm and saveForm copy the carrier from selMovimentoTransportadora
        /// before the client freight is set.
        /// </summary>
        private bool FixarFrete = false;

        /// <summary>
        /// Set by saveForm just before Close so other code can tell a close that follows a
        /// successful save.
        /// </summary>
        public bool isWindowClosing = false;
        private bool skipLostFocusCliente = false;
        private bool focadoQuantidade = false;
        private MovimentoOsConfig osConfig = new MovimentoOsConfig();
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        #region TEF
        private TefProgressoParameter progressoParameter = new TefProgressoParameter();
        private Progress<bool> showTefInputProgress = new Progress<bool>();
        private Funcionario userLiberou = new Funcionario();
        #endregion TEF
        #region Frete Programado para Fracionado
        private decimal currentFrete = 0;
        #endregion Frete Programado para Fracionado
        #region Produtos Alterados
        /// <summary>
        /// Guids returned by MovimentoProdutoEntregaBLL.listApenasNaoEntrega for the loaded
        /// movement; clearForm resets it to an empty list.
        /// </summary>
        private List<Guid> produtosRetirada = new List<Guid>();
        /// <summary>
        /// Handed to saveTransaction on every save and emptied by clearMovimentosImportados in
        /// clearForm.
        /// </summary>
        public List<Guid> listMovimentosImportados = new List<Guid>();
        private List<Movimento_Produto> produtosDevolvidos = new List<Movimento_Produto>();
        #endregion Produtos Alterados

        #endregion Variaveis

        #region Construtores
        public SaidaUI()
        {
            this.selObject = new Movimento();
            this.initializeWindow();
        }
        public SaidaUI(Movimento o, bool alterado = false)
        {
            // initializeWindow must come first: it ends in clearForm, which replaces selObject, so
            // assigning o before it would lose the passed movement.
            this.initializeWindow();
            this.selObject = o;
            this.fillForm(this.selObject);
            // Set after fillForm because fillForm always resets blnAlterado to false, which would
            // undo a true argument.
            blnAlterado = alterado;
        }

        public SaidaUI(Movimento o, Entity.Keys.TIPO tipo)
        {
            this.initializeWindow();
            this.selObject = o;
            this.fillForm(this.selObject);
        }
        #endregion Construtores

        #region Metodos
        private void initializeWindow()
        {
            // Validates the active user before InitializeComponent, so no controls are built for a
            // user who fails the check.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            // The access is logged only after the permission check has returned.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Saida, TipoPermissionEnumerator.Permitir);
            BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Saida.logAcessou());

            inicializaTef();

            // Every later step reads configTela, so it has to be loaded before the defaults and
            // visibility settings below.
            configTela = BLL.Configs.Saida_ConfigBLL.get();

            #region Configs Saida 1/1
            if (configTela.AbrirMaximizado)
                this.WindowState = WindowState.Maximized;

            // The first argument is true only when the config shows cost tables and the negative
            // permission check also returns true; otherwise the list is built with cost tables
            // left out.
            this.selTabelaPreco = BLL.TabelaPrecoBLL.listOnlyTabelaPermitida((configTela.MostrarTabelaCusto && BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir)), Login.get.User);
            this.cbxTabela.ItemsSource = selTabelaPreco;
            this.cbxTabela.RefreshData();

            // A zero or negative operation code yields an empty Operacao rather than a lookup.
            this.OperacaoPadrao = configTela.OperacaoPadrao.Codigo.isGreaterThanZero() ? BLL.OperacaoBLL.get(configTela.OperacaoPadrao.Codigo) : new Operacao();
            this.VendedorPadrao = configTela.FuncionarioPadrao.isNotZero() ? BLL.FuncionarioBLL.get(configTela.FuncionarioPadrao) : new Funcionario();
            // Depends on the line above: the second seller is the preferred one of the default
            // seller, and without a default seller it stays empty.
            this.Vendedor2Padrao = this.VendedorPadrao.Ide.isNotEmpty() ? BLL.FuncionarioBLL.get(this.VendedorPadrao.Vendedor2Preferencial__Ide) : new Funcionario();
            this.ClientePadrao = configTela.ClientePadrao.isNotEmpty() ? BLL.Cli_ForBLL.get(configTela.ClientePadrao, true) : new Cli_For();
            this.fieldVendedor2.Visibility = this.configTela.HabilitarVendedor2.toVisibility();
            #region Configs Tef no Form
            this.biTef.IsVisible = this.biMenuAdministrativoTef.IsVisible = configTela.UtilizarTef;
            #endregion Configs Tef no Form
            this.btnInformacoesPedidoProduto.Visibility = configTela.InformacoesPedido.toVisibility();
            #endregion Configs Saida 1/1

            // Progress<T> raises ProgressChanged on the context it was created on, so TEF input
            // requests made from background work reach the UI thread.
            this.showTefInputProgress.ProgressChanged += SaidaUI_EnviarTEF.ProgressoShowInput_ProgressChanged;
            this.progressoParameter.ProgressoShowInput = showTefInputProgress;

            this.fillCombosOS();

            // Needs the defaults loaded above, because clearForm copies OperacaoPadrao,
            // VendedorPadrao, Vendedor2Padrao and ClientePadrao into the new movement.
            this.clearForm();

            this.tipoProduto = TipoBuscaProduto.Produto;

            this.gridControl_OS.ShowLoadingPanel = false;

            // Exactly one of the two contingency buttons is shown, the one that switches away from
            // the current NF-e contingency state.
            if (Login.get.AtivarContingenciaNFe)
            {
                this.biAtivarContingenciaNFe.IsVisible = false;
                this.biDesativarContingenciaNFe.IsVisible = true;
            }
            else
            {
                this.biAtivarContingenciaNFe.IsVisible = true;
                this.biDesativarContingenciaNFe.IsVisible = false;
            }

            this.biAbrirUltimoMovimentoImportado.IsVisible = false;
        }

        private void selectButtonLiberar()
        {
            // All release buttons are hidden first, so a movement whose operation does not ask for
            // release, or that is already efetivado, shows none of them.
            this.biCancelarLiberar.IsVisible = false;
            this.biLiberar.IsVisible = false;
            this.biEfetivar.IsVisible = false;
            this.imgLiberado.Visibility = Visibility.Hidden;
            if (selObject.Operacao.Solicita_Liberar_Movimento && !selObject.Efetivado)
            {
                // Waiting, rejected and unset all show Liberar; only a liberado movement shows the
                // cancel button and the released image.
                if (selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.aguarda) || selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.reprovado) || selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.none))
                {
                    this.biLiberar.IsVisible = true;
                    this.biCancelarLiberar.IsVisible = false;
                    if (selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.aguarda) || selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.none))
                        this.imgLiberado.Visibility = Visibility.Hidden;
                }
                else if (selObject.Liberar_Movimento.Equals((int)Movimento.LIBERAR_MOVIMENTO.liberado))
                {
                    this.biCancelarLiberar.IsVisible = true;
                    this.biLiberar.IsVisible = false;
                    this.imgLiberado.Visibility = Visibility.Visible;
                }
            }
            // Efetivar does not depend on release state: it needs only a saved movement (non-empty
            // Ide) whose operation lowers stock when made effective.
            this.biEfetivar.IsVisible = selObject.Ide.isNotEmpty() && selObject.Operacao.isBaixaEstoqueAoEfetivar();
        }

        public void fillMovimento(Movimento mov)
        {
            // Reloads the movement from the BLL by its Ide instead of showing the passed instance,
            // so the form shows the stored data.
            this.selObject = BLL.MovimentoBLL.get(mov.Ide);
            this.fillForm(this.selObject);
        }

        private void fillForm(Movimento o)
        {
            this.lblSequencia.Label = o.Sequencia.ToString();
            this.selectButtonLiberar();
            this.InfoReg.IsVisible = true;
            this.biIde.Content = o.Ide.ToString();
            this.biMicro.Content = o.Save_Machine_Name.ToString();
            this.biMac.Content = o.Save_Machine_Mac.ToString();
            this.lblData.Label = o.Data.ToShortDateString();
            this.imgContato.ToolTip = "Agregado.";

            this.fillDevolvido();

            this.fillOperacao();

            // The table is matched by name; when no allowed table has that name, Find returns null
            // and the combo is left with no selection.
            if (!string.IsNullOrEmpty(selObject.Tabela_Preco))
                this.cbxTabela.SelectedItem = selTabelaPreco.Find(i => i.Nome.Equals(selObject.Tabela_Preco));

            this.txtCliente.EditValue = o.Cli_For__Codigo;
            // The client is applied before the commission clients and seller are filled, as those
            // fills come after it.
            this.changeCliente(o.Cli_For);

            this.fillClienteComissao1();
            this.fillClienteComissao2();
            this.fillVendedor();
            this.fillListProdutos();
            this.fillRomaneio();
            this.fillTroca();
            // Must come before habilitaBotoesdeNF_OS, which decides between the generate and open
            // NF buttons from movFilho.
            this.carregarMovimentoFilho();
            this.habilitaBotoesdeNF_OS();
            this.fillIconEfetivado();
            this.fillDocFiscais();
            this.trataFoco();

            // The transfer button is only hidden here, never shown, so it keeps whatever
            // visibility it had for movements with a transfer.
            if (selObject.Transferencia__Ide.Equals(Guid.Empty))
                this.biAbrirTransferencia.IsVisible = false;

            this.biEtiquetaCarne.IsVisible = selObject.isShowPrintCarne();

            this.fillFinanceiros();

            this.bbilVerMovimentoPai.IsVisible = selObject.hasMovimentoPai();

            this.produtosRetirada = BLL.MovimentoProdutoEntregaBLL.listApenasNaoEntrega(selObject.Ide);

            // Cleared after every fill has run so the freshly loaded movement starts as unchanged.
            this.blnAlterado = false;
            this.fillIndicadorConsumidorFinal();

            this.biAbrirUltimoMovimentoImportado.IsVisible = selObject.UltimoMovimentoImportado__Ide.isNotEmpty();

            this.gridControl.RefreshData();
        }

        private void habilitaBotoesdeNF_OS()
        {
            // Both hidden first; then exactly one becomes visible, depending on whether movFilho
            // has an Ide.
            this.biGerarNF_OS.IsVisible = this.biAbrirNF_OS.IsVisible = false;
            if (movFilho.Ide.Equals(Guid.Empty))
                this.biGerarNF_OS.IsVisible = true;
            else
                this.biAbrirNF_OS.IsVisible = true;
        }

        /// <summary>
        /// Only a saved service order can have a related NF movement; otherwise movFilho is set to
        /// an empty movement.
        /// </summary>
        private void carregarMovimentoFilho()
        {
            if (this.selObject.isOrdemServico() && !this.selObject.Ide.Equals(Guid.Empty))
                this.movFilho = BLL.MovimentoBLL.getDadosNFParaMovRelacionado(this.selObject.Ide);
            else
                this.movFilho = new Movimento();
        }

        private void fillTroca()
        {
            if (!this.selObject.Troca__Ide.Equals(Guid.Empty))
            {
                this.llyTroca.Visibility = Visibility.Visible;
                // The "n" format writes the total with group separators and two decimals in the
                // current culture, e.g. 1234.5 becomes 1,234.50 in en-US.
                this.txtTroca.Text = this.selObject.getTroca__Total_Final.ToString("n");
            }
            else
                this.llyTroca.Visibility = Visibility.Hidden;
        }

        private void clearForm()
        {
            // Pending grid edits are cancelled before selObject is replaced, so they are not
            // applied to the new movement.
            this.tableView1.CancelRowChanges();
            this.lblSequencia.Label = string.Empty;
            this.InfoReg.IsVisible = false;
            this.biIde.Content = this.biMicro.Content = this.biMac.Content = string.Empty;
            this.tipoProduto = TipoBuscaProduto.Produto;
            this.lblData.Label = DateTime.Now.ToShortDateString();

            this.selObject = new Movimento();
            this.movFilho = new Movimento();

            this.selObject.Operacao = this.OperacaoPadrao;
            this.selObject.Vendedor = this.VendedorPadrao;
            // The second seller is filled from the default only when the config enables it;
            // otherwise an empty view model is used.
            this.selObject.Vendedor2 = configTela.HabilitarVendedor2 ? new FuncionarioForComissaoViewModel(Vendedor2Padrao) : new FuncionarioForComissaoViewModel();

            // Re-enabled here because bloqueiaCamposParaMovimentosNaoEditaveis can only disable
            // these fields, never enable them again.
            this.fieldVendedor.IsEnabled = this.fieldVendedor2.IsEnabled = true;
            this.txtCliente.EditValue = this.ClientePadrao.Codigo;
            // The default client code is written to the text box first, then changeCliente is
            // called with null.
            this.changeCliente(null);
            this.selObject.Tipo = 'S'.ToString();
            this.selObject.Filial = Login.get.copyFilial;
            if (this.FixarFrete)
                BLL.MovimentoBLL.copyTransportadora(this.selMovimentoTransportadora, this.selObject);

            BLL.MovimentoBLL.setFreteCliente(this.selObject);

            // The default table is selected only when it is among the tables this user may use and
            // the client has no mandatory table, e.g. a client with Tabela_Obrigatoria__Ide set
            // keeps whatever selection the combo has.
            if (selTabelaPreco.Any(i => i.Ide.Equals(configTela.TabelaPadrao)) && this.selObject.Cli_For.Tabela_Obrigatoria__Ide.isEmpty())
            {
                this.cbxTabela.UnselectAllItems();
                // UnselectAllItems runs first so only the default table ends up selected in the
                // combo.
                this.cbxTabela.SelectedItem = selTabelaPreco.First(i => i.Ide.Equals(configTela.TabelaPadrao));
            }

            if (configTela.GuiaPadrao.isNotZero() && this.RibbonControl?.Items[0] is DevExpress.Xpf.Ribbon.RibbonDefaultPageCategory category)
                this.RibbonControl.SelectedPage = configTela.GuiaPadrao < category.ActualPages.Count ? category.ActualPages[configTela.GuiaPadrao] : category.ActualPages[0];

            this.selProduto = new Entity.Produto();
            this.clearProduto();
            this.fillListProdutos();
            this.fillRomaneio();
            this.fillDocFiscais();
            this.fillBorderOS();
            this.fillTroca();
            this.btnAlteraComposicao.Visibility = this.btnAlteraImposto.Visibility = this.btnInformacoesPedidoProduto.Visibility = this.btnComplemento.Visibility = this.imgEfetivado_Estoque.Visibility = this.imgEfetivado_Financ.Visibility = this.imgLiberado.Visibility = imgContato.Visibility = Visibility.Collapsed;
            this.biLiberar.IsVisible = this.biCancelarLiberar.IsVisible = this.biEfetivar.IsVisible = this.bbilVerMovimentoPai.IsVisible = false;
            this.lgpClientesComissao1.Visibility = this.configTela.HabilitarClienteComissionado1 ? Visibility.Visible : Visibility.Collapsed;
            this.lgpClientesComissao2.Visibility = this.configTela.HabilitarClienteComissionado2 ? Visibility.Visible : Visibility.Collapsed;
            this.liVendedor2.SetVisible(this.configTela.HabilitarVendedor2);
            this.clearVendedores();
            // Runs after the seller fields were enabled above, so it decides their state from the
            // new, empty movement.
            this.bloqueiaCamposParaMovimentosNaoEditaveis();
            this.fillOperacao();
            this.fillVendedor();
            this.fillClienteComissao1();
            this.fillClienteComissao2();
            this.trataFoco();
            this.habilitaBotoesdeNF_OS();
            this.clearCampoPersonilizado();
            this.clearListMovimentosImportados();
            this.gridControl_OS.ItemsSource = null;
            this.gridControl_OS.RefreshData();
            this.biEtiquetaCarne.IsVisible = this.selObject.isShowPrintCarne();
            this.clearIdeMovimentoProdutoParaEdicao();
            this.fillFinanceiros();

            this.produtosRetirada = new List<Guid>();
            this.fillIndicadorConsumidorFinal();
            fillDevolvido();
        }

        private void clearCampoPersonilizado()
        {
            this.txtCampo1.EditValue = this.txtCampo2.EditValue = this.txtCampo3.EditValue = this.txtCampo4.EditValue = this.txtCampo5.EditValue = this.txtCampo6.EditValue = this.txtCampo7.EditValue = this.txtCampo8.EditValue = this.txtCampo9.EditValue = this.txtCampo10.EditValue = string.Empty;
        }

        private void bloqueiaCamposParaMovimentosNaoEditaveis()
        {
            // Client fields follow isNotEditable both ways, enabled or disabled.
            this.txtCliente.IsEnabled = this.txtClienteComissao1.IsEnabled = this.txtClienteComissao2.IsEnabled = !selObject.isNotEditable;
            // The seller, table and payment fields are only disabled here: a field that is already
            // disabled stays disabled even for an editable movement.
            if (this.fieldVendedor.IsEnabled)
                this.fieldVendedor.IsEnabled = !selObject.isNotEditable;
            if (this.fieldVendedor2.IsEnabled)
                this.fieldVendedor2.IsEnabled = !selObject.isNotEditable;
            if(this.cbxTabela.IsEnabled)
                this.cbxTabela.IsEnabled = !selObject.isNotEditable;
            if (this.gridResumoFormaPagamento.IsEnabled)
                this.gridResumoFormaPagamento.IsEnabled = !selObject.isNotEditable;
        }

        private void verificaDataAcertoEmprestimo()
        {
            // The operation type is compared as text, using the descriptions of the two loan exit
            // types.
            List<string> listTipoOperacao = new List<string>()
            {
                Operacao.TIPO.Saida_de_Emprestimo.toStringDescription(),
                Entity.Operacao.TIPO.Saida_de_Emprestimo_Almox_para_Almox.toStringDescription()
            };
            // The settlement date is asked for only for loan exits that still have the default
            // date.
            if (listTipoOperacao.Contains(selObject.Operacao.Tipo) && selObject.DataAcerto.isDefaultDate())
                callDataAcertoEmprestimo();
        }

        private void saveForm(bool close)
        {
            try
            {
                // Focusing the save button pulls focus out of any active editor before saving; if
                // focus cannot be taken, the save stops with an error.
                if (!this.biGravar.Focus())
                    throw new ExceptionFP("Registro inválido");

                this.bStatus.Content = "Aguarde salvando...";
                // Commits the grid row being edited so its values are in selObject before the
                // checks run.
                this.tableView1.UpdateRow();
                // Lets the status text repaint before the slower permission checks and the save.
                App.DoEvents();
                BLL.PermissionValidatorBLL.valPermissao(Tela.Saida, TipoPermissionEnumerator.Gravar);
                BLL.MovimentoBLL.isValidSaidaDevolucaoWithDocReferenciado(selObject);
                BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject);

                verificaDataAcertoEmprestimo();

                // A missing combo selection becomes an empty TabelaPreco, so the movement never
                // carries a null table.
                selObject.TabelaPreco = (TabelaPreco)this.cbxTabela.SelectedItem ?? new TabelaPreco();
                selObject.Tipo_Operacao = selObject.Operacao.Tipo;

                this.verificaVendedor();

                if (this.FixarFrete)
                    BLL.MovimentoBLL.copyTransportadora(this.selMovimentoTransportadora, this.selObject);

                // Runs after the optional carrier copy, as in clearForm.
                BLL.MovimentoBLL.setFreteCliente(this.selObject);

                if (selObject.isOrdemServico())
                {
                    // Coleta os campos do Ordem Servico para salvar
                    var paramsCampos = this.fillCamposOsParaSalvar();
                    selObject.Movimento_OS.fillCamposOrdemServicoParaSalvar(paramsCampos);
                }

                if (this.selObject.Cli_For.SolicitaContatoSaida)
                    this.selObject.PessoaContato__Ide = this.selObject.PessoaContato.Ide;

                // Fiscal information is built from the operation only when the movement has none,
                // so existing fiscal notes are never overwritten.
                if (selObject.Operacao.infAdFisco.isNotEmpty() && selObject.InformacoesFisco.isEmpty())
                {
                    var obj = new InformacaoFiscoViewModel
                    {
                        infAdFisco = selObject.Operacao.infAdFisco,
                        listObsFisco = new List<ObsFiscoViewModel>(),
                    };
                    selObject.InformacoesFisco = obj.toJson();
                }

                // The saved movement returned by saveTransaction replaces selObject, and every
                // label below reads from that result, not from the pre-save object.
                this.selObject = BLL.MovimentoBLL.saveTransaction(this.selObject, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, this.configTela.VerificarEstoque, false, true, listMovimentosImportados);

                // An unnumbered movement is logged by its Ide, e.g. Sequencia 0 logs the Guid,
                // while Sequencia 57 logs "57".
                string logValor = selObject.Sequencia.Equals(0) ? selObject.Ide.ToString() : selObject.Sequencia.ToString();
                BLL.LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Saida.logGravou(logValor));

                this.lblSequencia.Label = selObject.Sequencia.ToString();
                this.lblCodigoOS.Label = selObject.Movimento_OS.Codigo_OS;
                this.txtCadastroOS.EditValue = selObject.Movimento_OS.Cadastro_Data.toDateTimeOrNull();
                this.fillBorderOS();
                this.InfoReg.IsVisible = true;
                this.biIde.Content = selObject.Ide.ToString();
                this.biMicro.Content = selObject.Save_Machine_Name.ToString();
                this.biMac.Content = selObject.Save_Machine_Mac.ToString();
                this.bloqueiaCamposParaMovimentosNaoEditaveis();
                this.fillListProdutos();
                this.fillIconEfetivado();
                this.blnAlterado = false;
                this.bStatus.Content = "Gravado com sucesso!";

                this.selectButtonLiberar();

                // The window closes only after a save that raised no exception; on failure the
                // catch below keeps it open.
                if (close)
                {
                    this.isWindowClosing = true;
                    this.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including the permission checks and the invalid-focus error above,
                // ends up only as the status bar text.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private CamposOrdemServicoParaSalvarParameter fillCamposOsParaSalvar()
        {
            // Copies the service order editors into one parameter object, which saveForm hands to
            // Movimento_OS for saving.
            var paramsCampos = new CamposOrdemServicoParaSalvarParameter();

            paramsCampos.Responsavel = this.txtResponsavel.getStringValue();
            paramsCampos.Prioridade = this.cbxPrioridade.getIntValue(false);
            paramsCampos.DataPrevisaoConclusao = this.txtPrevisao.getDateTimeValue();
            paramsCampos.DataConclusao = this.txtConclusao.getDateTimeValue();
            paramsCampos.DataRetirada = this.txtDataRetirada.getDateTimeValue();
            paramsCampos.DataCadastro = this.txtCadastroOS.getDateTimeValue();
            paramsCampos.RetiradoPor = this.txtRetiradoPor.getStringValue();
            paramsCampos.ProblemaEncontrado = this.txtProblemaEncontrado.getStringValue();
            paramsCampos.ProblemaRelatado = this.txtProblemaRelatado.getStringValue();
            paramsCampos.DescricaoEquip = this.txtDescricaoEqpto.getStringValue();
            paramsCampos.OsTipo = this.cbxTipoOS.toObj<OS_Tipo>();
            paramsCampos.OsSituacao = this.cbxSituacaoOS.toObj<OS_Situacao>();
            paramsCampos.Campo1 = this.txtCampo1.getStringValue();
            paramsCampos.Campo2 = this.txtCampo2.getStringValue();
            paramsCampos.Campo3 = this.txtCampo3.getStringValue();
            paramsCampos.Campo4 = this.txtCampo4.getStringValue();
            paramsCampos.Campo5 = this.txtCampo5.getStringValue();
            paramsCampos.Campo6 = this.txtCampo6.getStringValue();
            paramsCampos.Campo7 = this.txtCampo7.getStringValue();
            paramsCampos.Campo8 = this.txtCampo8.getStringValue();
            paramsCampos.Campo9 = this.txtCampo9.getStringValue();
            paramsCampos.Campo10 = this.txtCampo10.getStringValue();

            return paramsCampos;
        }

        private void biGravar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Saves and keeps the window open for further edits.
            this.saveForm(false);
        }

        public void verificarEntregaProgramada()
        {
            // Applies only when the config enables scheduled delivery and the movement is not yet
            // efetivado; otherwise nothing is asked.
            if (configTela.MostrarEntregaProgramada && selObject.isNotEfetivado())
            {
                var vw = new EntregaProgramadaUIInformarDetalhe(selObject).ShowDialog();
                // A dialog closed without confirming throws, so callers must handle the exception;
                // freight is recalculated only after valid delivery data.
                if (!vw.Value)
                    throw new ExceptionFP("Obrigatório informa dados para entrega programada");

                calculaFreteAntesDeReceber();
            }
        }
        #endregion Metodos
    }
}
