/*
 * Drives a quick-sale point-of-sale screen that builds a sale (`Movimento`) from defaults, fills
 * labels and grids from it and resets it after each sale. The constructors call
 * `initializeWindow`, which loads configuration through `getConfiguracao`, then starts an empty
 * sale with `clearForm`, which in turn calls `configNewVenda` and `fillForm`. All methods share
 * `selObject` as the sale in progress, and the selected vendors and price table are copied into
 * it. `fillForm` redraws the screen from `selObject` whenever the sale changes. The order matters:
 * `principal` must be set before `getConfiguracao`, and `getConfiguracao` must run before
 * `clearForm`, because `configNewVenda` reads the cash register and defaults that it loads.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using DevExpress.XtraPrinting;
using MibeVio.Comercial;
using BLL;
using DevExpress.Xpf.Core.Native;
using Entity;
using Entity.Enumerators;
using Entity.Models.View;
using Configs = Entity.Configs;
using Entity.Parameter;
using Entity.Models.View.FuncionarioViewModels;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static BLL.MovimentoBLL;
using System.Windows.Documents;

namespace PDV
{
    /// <summary>
    /// Interaction logic for Venda_RapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl, IDisposable
    {

        #region public class/enum

        /// <summary>
        /// Host window; it supplies the default client, operation, price table, cash register and
        /// partner data used to build each new sale.
        /// </summary>
        public Principal principal;
        /// <summary>
        /// Sale in progress. `configNewVenda` replaces it with a new object on every `clearForm`,
        /// so any reference taken earlier stops tracking the screen.
        /// </summary>
        public Movimento selObject;
        /// <summary>
        /// Says which of the three grids is visible; it is set only through `setModoVisualizacao`.
        /// </summary>
        private VISUALIZACAO modoVisualizacao;
        /// <summary>
        /// Table view of the grid that is visible now; `setModoVisualizacao` swaps it.
        /// </summary>
        private DevExpress.Xpf.Grid.TableView tblVisualizacao { get; set; } = new DevExpress.Xpf.Grid.TableView();
        private decimal valorEtiqueta { get; set; } = 0;
        public TabelaPreco selTabela;
        /// <summary>
        /// Main vendor; at the end of each `clearForm` it is copied into `selObject.Vendedor`.
        /// </summary>
        public Funcionario selVendedor = new Funcionario();
        public FuncionarioForComissaoViewModel selVendedor2 = new FuncionarioForComissaoViewModel();
        public Funcionario userLiberou;
        /// <summary>
        /// Filled from `principal.selCaixaPadrao` in `getConfiguracao` and attached to each new
        /// sale in `configNewVenda`.
        /// </summary>
        private Caixa selCaixa { get; set; } = new Caixa();
        public bool mudaQtd = false;
        /// <summary>
        /// True during construction. The first `clearForm` only resets it to false, so the comanda
        /// and CPF prompts are skipped there; `UserControl_Loaded` shows them instead.
        /// </summary>
        public bool aberturaTela = true;
        private Venda_RapidaUI_ExigeSenhaUser pass { get; set; }
        /// <summary>
        /// Product whose photo `setaFotoProduto` shows.
        /// </summary>
        private Produto prodSel = new Produto();
        /// <summary>
        /// Branch logo, loaded once in `initializeWindow`; `setaFotoProduto` uses it as a fallback
        /// image.
        /// </summary>
        private byte[] logoFilial;
        /// <summary>
        /// Embedded image shown when neither the product, the partner nor the branch has an image.
        /// </summary>
        private Uri logoVr = AssemblyHelper.GetResourceUri(typeof(MibeVio.ImageConverter).Assembly, "/Resources/img/pdv/logo_vr.png");
        /// <summary>
        /// Created in `getConfiguracao` only when a scale brand is configured; otherwise it stays
        /// null.
        /// </summary>
        private BalancaBLL balanca;
        private bool _handler = false;
        private string pesoBalanca = string.Empty;
        public List<Mesa> listMesas = new List<Mesa>();
        public int qtdePessoasNaMesa = 1;
        private ProdutoComposicao selComposicao { get; set; }
        private ManualResetEvent keypressEvent = new ManualResetEvent(false);
        /// <summary>
        /// Message shown when the vendor is changed while `ManterVendedorDoMovimento` is on.
        /// </summary>
        public const string TROCA_VENDEDOR_MOV_ORIGINAL = "Não é possível alterar o vendedor enquanto a configuração \n'Manter vendedor do movimento' estiver ativa";
        public const string TROCA_VENDEDOR_CLI_OBRIGATORIO = "Não é possível alterar vendedor para clientes com vendedor obrigatório.Verifique sua permissão";
        public Movimento_Produto selMovProd = new Movimento_Produto();
        private SuperBuscaProdutoParameter superBuscaProdutoParameter { get; set; } = new SuperBuscaProdutoParameter(false, false, false, false);
        private decimal dimensaoLargura { get; set; } = 0;
        private decimal dimensaoAltura { get; set; } = 0;
        private decimal dimensaoProfundidade { get; set; } = 0;

        /// <summary>
        /// Carries `showTefInputProgress` to TEF calls; the two are linked in `initializeWindow`.
        /// </summary>
        TefProgressoParameter progressoParameter { get; set; } = new TefProgressoParameter();
        /// <summary>
        /// `Progress&lt;bool&gt;` captures the synchronization context of the thread that builds
        /// this control, so its `ProgressChanged` handler runs on that thread.
        /// </summary>
        Progress<bool> showTefInputProgress { get; set; } = new Progress<bool>();

        /// <summary>
        /// Delivery freight, set in `configNewVenda` when automatic freight applies to the client.
        /// </summary>
        private decimal currentFrete { get; set; } = 0;

        private Estoque_Atual estoqueAtual { get; set; } = new Estoque_Atual();

        /// <summary>
        /// Product Guids returned by `MovimentoProdutoEntregaBLL.listApenasNaoEntrega` for the
        /// current sale; reset for each new sale and reloaded in `fillForm`.
        /// </summary>
        private List<Guid> produtosRetirada { get; set; } = new List<Guid>();

        /// <summary>
        /// Cleared by both `configNewVenda` and `clearForm`, so it never carries over to the next
        /// sale.
        /// </summary>
        public List<Guid> listMovimentosImportados = new List<Guid>();

        private Movimento selObjectClone = new Movimento();

        private int clickCount = 0;

        #endregion

        /// <summary>
        /// Sets only the host, the flag and the XAML tree. Unlike the other constructors, it runs
        /// no `initializeWindow`, so no configuration or sale is loaded here.
        /// </summary>
        public Venda_RapidaUI(Principal principalWindow)
        {
            principal = principalWindow;
            tblVisualizacao = tableViewProdutos;
            aberturaTela = true;
            InitializeComponent();
        }

        /// <summary>
        /// Opens an empty sale; `openVenda` is false, so `clearForm` may ask for the vendor.
        /// </summary>
        public Venda_RapidaUI(Principal principal, string ean)
        {
            aberturaTela = true;
            initializeWindow(principal, false);
        }

        /// <summary>
        /// Opens an existing movement. `openVenda` true stops `clearForm` from asking for a vendor
        /// before `selObject` is replaced by `mov`.
        /// </summary>
        public Venda_RapidaUI(Principal principal, Movimento mov)
        {
            aberturaTela = true;
            initializeWindow(principal, true);
            // A fuel dispensing linked to the movement but not yet effected is saved before the
            // screen takes over the movement.
            if (mov.Abastecimento.Ide.isNotEmpty() && !mov.Abastecimento.Efetivado) MovimentoBLL.saveTransaction(mov, true, false);
            selObject = mov;
            // Asks for a vendor only when the config asks for one on clear, keeping the movement's
            // vendor is off, the movement is not effected, and the negative-permission check for
            // `NaoPermiteInformarVendedorPDV` passes.
            if (Login.get.PDV.SolicVendLimparTela && !((Configs.Saida_Config)Login.get.PDV).ManterVendedorDoMovimento && selObject.isNotEfetivado() && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteInformarVendedorPDV))
            {
                // A client with a mandatory vendor gets the prompt only if the user may change
                // that vendor. A client without one always gets it. A mandatory vendor without
                // that permission gets no prompt.
                if (selObject.Cli_For.Vendedor_Obrigatorio.Ide.isNotEmpty() && PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente))
                    callVendedor(false);
                else if (selObject.Cli_For.Vendedor_Obrigatorio.Ide.isEmpty())
                    callVendedor(false);
            }
            else if (((Configs.Saida_Config)Login.get.PDV).ManterVendedorDoMovimento)
            {
                // Keeps the movement's own vendors instead of the logged user.
                selVendedor = selObject.Vendedor;
                selVendedor2 = selObject.Vendedor2;
                fillVendedor(false, false);
            }
            // `bySearch` true makes the fill methods treat this as a loaded sale: they keep its
            // vendors and show the client label.
            fillForm(false, true, false, false);
            habilitaLabelVendedor(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelVendedor2(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelMesa(((Configs.Saida_Config)Login.get.PDV).ExibirNumeroMesa);
            // The client label is shown only when the sale's client differs from the default
            // client.
            habilitaLabelCliente(!principal.selClientePadrao.Codigo.Equals(selObject.Cli_For.Codigo));
            habilitaLabelClienteComissionado(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado1);
            habilitaLabelClienteComissionado2(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado2);
        }

        /// <summary>
        /// Shared setup for the loading constructors; the order of the steps below is required, as
        /// the overview explains.
        /// </summary>
        public void initializeWindow(Principal p, bool openVenda)
        {
            InitializeComponent();
            principal = p;
            principal.configHeaderViews(lblPartnerTelefone, lblPartnerNome);
            logoFilial = FilialBLL.getWithLogo(Login.get.copyFilial.Codigo).Logo;
            // The logged user is the default vendor, and the second vendor comes from that user's
            // preferred second vendor.
            selVendedor = Login.get.copyUser;
            selVendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.copyUser.Vendedor2Preferencial__Ide);
            getConfiguracao();
            clearForm(openVenda, false);
            configButtonsPDV();
            habilitaLabelOperacao();
            habilitaLabelPrecoUnit();
            habilitaLabelTabela();
            habilitaLabelEstoque();
            habilitaLabelQtdeItens();
            habilitaLabelVendedor(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelVendedor2(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelClienteComissionado(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado1);
            habilitaLabelClienteComissionado2(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado2);
            fillSequencia();
            // `setModoAtual` must run before `configAutoatendimento`, which reads the mode it
            // sets.
            Login.get.PDV.setModoAtual();
            configAutoatendimento(Login.get.PDV.isModoAutoatendimento());
            columnCodigoA.Visible = Login.get.PDV.ExibirCodigoProdutoNaLista;
            colValorPromocional.Visible = ((Configs.Saida_Config)Login.get.PDV).ExibirValorPromocional;
            // The unit-price column then shows the price after all discounts.
            if (Login.get.PDV.MostrarPrecoUnitComDesconto) colValorUnit.FieldName = "ValorUnitarioComDescontoTotal";
            principal.setBridgeErro();
            // Each call adds a new subscription to the TEF input handler.
            showTefInputProgress.ProgressChanged += MibeVio.Comercial.SaidaUI_EnviarTEF.ProgressoShowInput_ProgressChanged;
            progressoParameter.ProgressoShowInput = showTefInputProgress;
        }

        /// <summary>
        /// Switches between the PDV tile layout and the self-service layout. The extra-comanda
        /// button appears only when comanda reading is required.
        /// </summary>
        private void configAutoatendimento(bool forceEnable = false)
        {
            Login.get.PDV.setModoAutoatendimento(forceEnable);
            tileLayoutControlPdv.Visibility = Login.get.PDV.isModoPdv().toVisibility(false);
            tileLayoutControlAutoatendimento.Visibility = Login.get.PDV.isModoAutoatendimento().toVisibility(false);
            btnAdicionarMaisComandaAutoatendimento.Visibility = Login.get.PDV.Solicita_Leitura_Comanda.ToVisibility();
        }

        /// <summary>
        /// Image priority: product photo, then partner logo, then branch logo, then the embedded
        /// logo. For example, with no photo, both logos present and `PriorizarLogoPartner` false,
        /// the branch logo is shown.
        /// </summary>
        private void setaFotoProduto()
        {
            // Gives an empty array when there is no main photo or its array is null, so the
            // fallbacks apply.
            byte[] imagemProd = FotoBLL.listFotoPrincipal(prodSel.Foto__RelacionadoIde).FirstOrDefault()?.getFotoArray() ?? new byte[] { };
            if (imagemProd.isNotEmpty()) imgImagem.EditValue = imagemProd;
            else if (principal.partner.Logo.Length.isGreaterThanZero() && (Login.get.PDV.PriorizarLogoPartner || logoFilial.Length.isZero())) imgImagem.EditValue = principal.partner.Logo;
            else if (logoFilial.Length.isGreaterThanZero()) imgImagem.EditValue = logoFilial;
            else imgImagem.Source = new BitmapImage(logoVr);
        }

        /// <summary>
        /// The F9 button style follows the cash register state. When the withdrawal limit is
        /// reached and blocking is on, a cash withdrawal is opened right away for the logged user.
        /// </summary>
        private void setColorForSangriaCaixa()
        {
            btnFuncaoF9.Style = this.FindResource(Financeiro_CaixaBLL.getStylePdvButton()) as Style;
            if (Entity.Login.get.PDV.isBloquearSangriaAtingida()) callRetiradaCaixa(Login.get.User);
        }

        #region Função Limpa Form

        /// <summary>
        /// Resets the screen to a new sale. `manterVendedor` keeps the current vendors instead of
        /// going back to the logged user.
        /// </summary>
        private void clearForm(bool openVenda = false, bool manterVendedor = false)
        {
            // Checks that the current user is still active before anything is reset.
            App.valCurrentUserActive();

            configNewVenda();
            fillListProdutos();
            setTxtEan(true, true);
            calcTotalNota();
            fillEstoque();
            txtNomeProd.Text = string.Empty;
            txtPrecoUnit.EditValue = 0.00m;
            txtPrecoUnit.Mask = "n2";
            mudaQtd = false;
            // All optional labels are hidden first and turned back on from config after
            // `fillForm`.
            habilitaLabelCliente(false);
            habilitaLabelVendedor(false);
            habilitaLabelVendedor2(false);
            habilitaLabelClienteComissionado(false);
            habilitaLabelClienteComissionado2(false);
            setColorForSangriaCaixa();
            setModoVisualizacao(VISUALIZACAO.Produto);

            // Vendor choice, first match wins. First, prompt when the config asks on clear, no
            // sale is being opened and the permission check passes. Second, the vendors that
            // `configNewVenda` set for a client with a mandatory vendor. Third, the logged user,
            // unless `manterVendedor` is set.
            if (Login.get.PDV.SolicVendLimparTela && !openVenda && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteInformarVendedorPDV)) callVendedor(false);
            else if (selObject.Cli_For.Vendedor_Obrigatorio__Ide.isNotEmpty())
            {
                selVendedor = selObject.Vendedor;
                selVendedor2 = selObject.Vendedor2;
            }
            else if (!manterVendedor)
            {
                selVendedor = Login.get.copyUser;
                selVendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.copyUser.Vendedor2Preferencial__Ide);
            }
            fillForm();
            // The chosen vendors are written into the new `selObject`, because `configNewVenda`
            // replaced it.
            selObject.Vendedor = selVendedor;
            selObject.Vendedor2 = selVendedor2;
            habilitaLabelVendedor(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelVendedor2(((Configs.Saida_Config)Login.get.PDV).HabilitaLabelVendedor);
            habilitaLabelMesa(((Configs.Saida_Config)Login.get.PDV).ExibirNumeroMesa);
            habilitaLabelCliente(!principal.selClientePadrao.Codigo.Equals(selObject.Cli_For.Codigo));
            habilitaLabelClienteComissionado(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado1);
            habilitaLabelClienteComissionado2(((Configs.Saida_Config)Login.get.PDV).HabilitarClienteComissionado2);
            listMovimentosImportados.Clear();
            principal.setBridgeErro();

            //Other
            if (!aberturaTela)
            {
                if (Login.get.PDV.Solicita_Leitura_Comanda) callJuntarMesa(false);
                if (Login.get.PDV.isModoAutoatendimento() && Login.get.PDV.SolicitarCpfCnpj && Login.get.PDV.Solicitar_CPF_APartir_De.isGreaterThanZero()) 
                    Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => callSolicitaCpfUI(false)));
            }
            else aberturaTela = false;
        }
        #endregion

        /// <summary>
        /// On the first load it shows the prompts that the first `clearForm` skipped. The comanda
        /// prompt opens only for an unsaved sale (empty `Ide`).
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Login.get.PDV.Solicita_Leitura_Comanda && selObject.Ide.isEmpty()) callJuntarMesa(false);
            if (Login.get.PDV.isModoAutoatendimento() && Login.get.PDV.SolicitarCpfCnpj && Login.get.PDV.Solicitar_CPF_APartir_De.isGreaterThanZero())
                Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => callSolicitaCpfUI(false)));
        }

        /// <summary>
        /// Public entry that asks for a sequence when the config requires sequence reading.
        /// </summary>
        public void callInitializePopUps()
        {
            if (Login.get.PDV.Solicita_Leitura_Sequencia) callSearchSeq();
        }

        #region Configura
        /// <summary>
        /// Builds a new retail-sale `Movimento` from the host defaults, then resets the per-sale
        /// state and the input fields.
        /// </summary>
        private void configNewVenda()
        {
            selTabela = principal.selTabelaPadrao;
            selObject = new Movimento
            {
                Tipo = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA_VAREJO.toString(),
                Filial = Login.get.copyFilial,
                Operacao = principal.selOperacaoPadrao,
                Cli_For = principal.selClientePadrao,
                TabelaPreco = selTabela
            };

            // Freight is looked up by the client's address only when automatic freight applies to
            // this client code.
            if (Login.get.PDV.canCalcularFreteAutomatico(selObject.Cli_For__Codigo)) currentFrete = AreaEntregaBLL.getValorByEndereco(selObject);
            // A default client with a mandatory vendor gets it applied to the sale, with the
            // config flag saying whether the second vendor is used too.
            if (selObject.Cli_For.Vendedor_Obrigatorio__Ide.isNotEmpty()) MovimentoBLL.alteraVendedorObrigatorio(selObject, false, ((Configs.Saida_Config)Login.get.PDV).HabilitarVendedor2);
            listMesas = new List<Mesa>();
            selObject.Caixa = selCaixa;
            // The operation type is copied from the default operation onto the sale.
            selObject.Tipo_Operacao = selObject.Operacao.Tipo;
            selObject.Caixa_MovIde = Login.get.CaixaMov.Ide;
            selObject.Movimento_Mesa.Mesa_Associada = new Movimento_Mesa();
            selComposicao = new ProdutoComposicao();
            configButtonsPDV();
            setaFotoProduto();
            txtVendedor.EditValue = string.Empty;
            txtVendedor2.EditValue = string.Empty;
            txtMesa.EditValue= string.Empty;
            txtClienteComissionado1.EditValue = string.Empty;
            txtClienteComissionado2.EditValue= string.Empty;
            fillOperacao();
            listMovimentosImportados.Clear();
            produtosRetirada = new List<Guid>();
        }

        /// <summary>
        /// Function-key captions come from the PDV configuration.
        /// </summary>
        private void configButtonsPDV()
        {
            btnFuncaoF4.Content = Login.get.PDV.FuncaoF4;
            btnFuncaoF6.Content = Login.get.PDV.FuncaoF6;
            btnFuncaoF7.Content = Login.get.PDV.FuncaoF7;
            btnFuncaoF8.Content = Login.get.PDV.FuncaoF8;
            btnFuncaoF9.Content = Login.get.PDV.FuncaoF9;
            btnFuncaoF10.Content = Login.get.PDV.FuncaoF10;
            btnFuncaoF11.Content = Login.get.PDV.FuncaoF11;
            btnFuncaoF12.Content = Login.get.PDV.FuncaoF12;
        }

        #endregion

        #region MODO
        /// <summary>
        /// Collapses all three grids and then shows one. Product mode also clears the EAN box and
        /// focuses it for the next scan.
        /// </summary>
        private void setModoVisualizacao(VISUALIZACAO modo)
        {
            modoVisualizacao = modo;
            gridProdutos.Visibility = Visibility.Collapsed;
            gridMesas.Visibility = Visibility.Collapsed;
            gridComandasAssociadas.Visibility = Visibility.Collapsed;

            if (modoVisualizacao.Equals(VISUALIZACAO.Mesa))
            {
                tblVisualizacao = tableViewMesas;
                gridMesas.Visibility = Visibility.Visible;
            }
            else if (modoVisualizacao.Equals(VISUALIZACAO.ComandasAssociadas))
            {
                tblVisualizacao = tableViewComandasAssociadas;
                gridComandasAssociadas.Visibility = Visibility.Visible;
            }
            else
            {
                tblVisualizacao = tableViewProdutos;
                gridProdutos.Visibility = Visibility.Visible;

                txtEan.EditValue = string.Empty;
                txtEan.focusAndSelectAll();
            }
        }
        #endregion

        #region Carrega Configurações
        /// <summary>
        /// Loads the scale and validates the user against the defaults. It throws `ExceptionFP`
        /// when the table access rule fails.
        /// </summary>
        private void getConfiguracao()
        {
            // The scale exists only when a brand index of zero or more is configured.
            if (Impressoras.balancaMarca.isGreaterThanEqualToZero()) balanca = new BalancaBLL(StopBits.None, Handshake.None, 1500, 1500);
            FuncionarioBLL.validOperacao(Login.get.User, ((Configs.Saida_Config)Login.get.PDV).OperacaoPadrao.Codigo);
            // A non-superuser whose group lists tables must have the default table in that list.
            // If the default client requires a table, that table must be listed too. Example: list
            // {T1}, default T1, client requires T2, so it throws.
            if (!Login.get.User.Permissao_Grupo.Superusuario && Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().isNotEmpty() && (!Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(Login.get.PDV.TabelaPadrao) || principal.selClientePadrao.Tabela_Obrigatoria__Ide.isNotEmpty() && !Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(principal.selClientePadrao.Tabela_Obrigatoria__Ide))) throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");
            // Gives `selObject` a first value; `clearForm` later replaces it through
            // `configNewVenda`.
            selObject = new Movimento
            {
                Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                Filial = Login.get.copyFilial,
                Operacao = principal.selOperacaoPadrao,
                Cli_For = principal.selClientePadrao,
            };
            selTabela = principal.selTabelaPadrao;
            selCaixa = principal.selCaixaPadrao;
        }
        #endregion

        #region fillForm e Outros Métodos

        /// <summary>
        /// Redraws every field from `selObject`. `bySearch` marks a loaded sale, and
        /// `ignoreFillCliente` leaves the client area untouched.
        /// </summary>
        public void fillForm(bool byPassClearStatusText = false, bool bySearch = false, bool keepVendedorMovimento = false, bool ignoreFillCliente = false)
        {
            // For a loaded sale with a vendor, when the config keeps the movement's vendor, its
            // vendors replace the current ones before the labels are filled.
            if (bySearch && ((Configs.Saida_Config)Login.get.PDV).ManterVendedorDoMovimento && selObject.Vendedor.Ide.isNotEmpty())
            {
                selVendedor = selObject.Vendedor;
                selVendedor2 = selObject.Vendedor2;
            }
            fillListProdutos();
            fillComandasAssociadas();
            fillVendedor(bySearch, false);
            fillVendedor2(bySearch, false);
            fillOperacao();
            fillClienteComissionado1(bySearch);
            fillClienteComissionado2(bySearch);
            // For a saved sale the price table is read back from the sale. If the lookup returns
            // an empty `Ide`, the default table is used.
            if (selObject.Ide.isNotEmpty())
            {
                TabelaPreco f = TabelaPrecoBLL.get(selObject.Tabela_Preco);
                selTabela = f.Ide.isNotEmpty() ? f : principal.selTabelaPadrao;
            }
            fillTabela(false);
            fillSequencia();
            if (!ignoreFillCliente) fillCliente(bySearch);
            txtMesa.EditValue= selObject.Movimento_Mesa.Mesa.Numero;
            // Shows the "none" description when no table is linked; otherwise the table's type.
            lblMesa.Label = selObject.Movimento_Mesa.Mesa__Ide.isEmpty() ? Mesa.TIPO_MESA.NENHUM.toStringDescription() : selObject.Movimento_Mesa.Mesa.getTipoMesa;
            setTxtEan(true, false);
            principal.setIconsFooter(selObject, byPassClearStatusText);
            // Reloads the sale's product Guids from the delivery data, so `produtosRetirada`
            // follows `selObject`.
            produtosRetirada = MovimentoProdutoEntregaBLL.listApenasNaoEntrega(selObject.Ide);
        }

        /// <summary>
        /// The SPC status is shown only for clients valid for that query.
        /// </summary>
        private void checkSituacaoSpc()
        {
            if (selObject.Cli_For.isValidConsultaSpc()) mensagemPdv(Cli_ForBLL.getSituacaoConsultaSpcCliente(selObject.Cli_For), "", MessageBoxImage.None, true);
        }

        /// <summary>
        /// With `showLabelAndUpdate` false, the name and label are left as they are, but the
        /// contact icon is still updated.
        /// </summary>
        private void fillCliente(bool showLabelAndUpdate = true, bool checkSituacao = true)
        {
            if (showLabelAndUpdate)
            {
                if (!principal.selClientePadrao.Codigo.Equals(selObject.Cli_For.Codigo))
                {
                    txtCliente.Text = selObject.Cli_For.Nome;
                    habilitaLabelCliente(true);
                    if (checkSituacao)
                    {
                        // The SPC lookup is queued at Background priority so it does not hold up
                        // the screen; the client note follows.
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => checkSituacaoSpc()));
                        checkClienteObs();
                    }
                }
                else
                {
                    txtCliente.Text = string.Empty;
                    habilitaLabelCliente(false);
                }
            }
            if (selObject.PessoaContato.Ide.isNotEmpty()) imgContato.Visibility = Visibility.Visible;
            else imgContato.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the client's note only when the config is on and the client code is nonzero, is
        /// not 1, is not the default client and has a note. It is deferred to ContextIdle.
        /// </summary>
        private void checkClienteObs()
        {
            if (Login.get.PDV.ExibirObsCliente && selObject.Cli_For.Codigo.isNotZero() && !selObject.Cli_For.Codigo.Equals(1L) && !selObject.Cli_For.Codigo.Equals(principal.selClientePadrao.Codigo) && selObject.Cli_For.Obs.isNotEmpty())
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => { WinUIMessageBox.Show(Window.GetWindow(this), selObject.Cli_For.Obs, string.Empty, MessageBoxButton.OK); }));
        }

        #endregion
    }
}
