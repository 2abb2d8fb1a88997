/*
 * Edits and saves the quick-sale point-of-sale configuration in a themed WPF window. The
 * constructor checks access, logs it, and fills the item sources of the combos: price tables,
 * function-key actions, installed printers, enum-based choices and sectors. Once the grid has
 * loaded, fillForm reads the stored configuration into selObject and copies each value into its
 * editor, resolving related records such as cash register, operations, client and branch. Each
 * lookup keeps its chosen record in a sel* field (or, for the two reservation operations, on
 * Login.get.PDV), set either by a search dialog or by typing a code and leaving the field, and a
 * fill* method then shows its code and name. Confirm or F2 runs salvarConfig, which validates,
 * copies every editor back into selObject, saves it, logs it, asks for a restart and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Outros = MibeVio.Outros;
using BLL;
using BLL.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Util.Extensions;
using MibeVio.Configuracoes.OperacaoUIs;
using System.Drawing.Printing;
using MibeVio.Configuracoes;
using Util.CustomClasses;
using Entity.Enumerators.CatracaEnumerators;
using Entity.Enumerators.TefEnumerators;
using MibeVio.Financeiro.CaixaUIs;
using Entity.Enumerators.PdvEnumerators;
using Entity.Enumerators.MovimentoEnumerators;
using MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Entity.Enumerators.EstoqueEnumerators;

namespace PDV
{
    /// <summary>
    /// Interaction logic for Venda_Rapida_ConfigUI.xaml
    /// </summary>
    public partial class Venda_Rapida_ConfigUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        #region LOCAL VARIABLES
        /// <summary>
        /// The configuration being edited. fillForm replaces this placeholder with the stored one,
        /// print areas are added to and removed from its AreasImpressao list directly, and
        /// salvarConfig writes every editor into it before saving.
        /// </summary>
        private Venda_Rapida_PDV_Config selObject = new Venda_Rapida_PDV_Config();
        /// <summary>
        /// Each sel* field holds the record chosen in one lookup. They start as new, empty
        /// instances, so a lookup left untouched or cleared saves that instance's code or Ide
        /// rather than a null reference.
        /// </summary>
        private Caixa selCaixa = new Caixa();
        private Operacao selOperacao = new Operacao();
        private Operacao selOperacaoTroca = new Operacao();
        private Cli_For selCli_For = new Cli_For();
        private Funcionario selVendedor = new Funcionario();
        private Banco selBanco = new Banco();
        private AdministradoraCartao selAdmin_Cartao = new AdministradoraCartao();
        private Filial selFilial = new Filial();
        /// <summary>
        /// One list feeds both price-table combos. The constructor inserts a blank entry at index
        /// 0, so both combos can offer "no table".
        /// </summary>
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        private Setor selSetor = new Setor();

        /// <summary>
        /// Selecionado ao item da grid
        /// </summary>
        private Area_Impressao selAreaImpressao = new Area_Impressao();

        public const string SAIDA = "S";

        /// <summary>
        /// Shared item source for the eight function-key combos (F4 and F6 to F12). fillForm
        /// matches stored keys against it by getCodigoOrFormaPagamentoIde.
        /// </summary>
        private List<ButtonItem> buttonItems = new List<ButtonItem>();

        /// <summary>
        /// Tells the shared operation methods which of the four operation lookups to act on.
        /// OPERACAO and OPERACAO_TROCA map to fields of this window, while the two reservation
        /// values map to properties of Login.get.PDV.
        /// </summary>
        private enum TIPO_BUSCA_OPERACAO
        {
            OPERACAO, OPERACAO_TROCA, OPERACAO_RETORNO_RESERVA, OPERACAO_BAIXA_RESERVA
        }
        #endregion

        /// <summary>
        /// Two captions for the same checkbox, chkSolicVendedor. The shown one follows whether the
        /// seller of the movement is kept (ManterVendedorDoMovimento), both in fillForm and in its
        /// change handler.
        /// </summary>
        private const string SOLICITAR_VENDEDOR_SEMPRE = "Solicitar vendedor*";
        private const string SOLICITAR_VENDEDOR_ABRIR_VND = "Solicitar vendedor ao iniciar uma nova venda*";

        #region CONSTRUCTOR
        public Venda_Rapida_ConfigUI()
        {
            // Applies the logged user's theme to this window before its XAML content is built.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            // Access is checked and logged before any data is loaded. The same permission is
            // checked again in salvarConfig before saving.
            PermissionValidatorBLL.valPermissao(Tela.Venda_Rapida_PDV_Config, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Venda_Rapida_PDV_Config.logAcessou(), Tela.Venda_Rapida_PDV_Config, false);

            // cbxTabela gets the list before the blank entry is inserted. Because it is the same
            // list instance, the RefreshData calls below make both combos show the blank. For
            // example, tables [A, B] become [blank, A, B].
            selTabelaPreco = TabelaPrecoBLL.listAll();
            cbxTabela.ItemsSource = selTabelaPreco;
            // Insere item vazio, para permitir não selecionar tabela.
            selTabelaPreco.Insert(0, new TabelaPreco());
            cbxTabelaParaAtacado.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();
            cbxTabelaParaAtacado.RefreshData();

            // The delivery-fee value stays hidden until cbxTaxaEntrega_SelectedIndexChanged finds
            // the per-order charge type selected.
            liValorTaxaEntrega.Visibility = Visibility.Collapsed;

            buttonItems = ButtonItemBLL.listAllButtonAndFormaPagamento();

            // All eight function-key combos share the same buttonItems instances. fillForm can
            // therefore select the exact object that already sits in each ItemsSource.
            cbxFuncaoF4.ItemsSource = cbxFuncaoF6.ItemsSource =
                cbxFuncaoF7.ItemsSource = cbxFuncaoF8.ItemsSource =
                cbxFuncaoF9.ItemsSource = cbxFuncaoF10.ItemsSource =
                cbxFuncaoF11.ItemsSource = cbxFuncaoF12.ItemsSource = buttonItems;

            // Lists the printers installed on this machine for the print-area section.
            fillcbxImpressoras();

            this.cbxImpressaoAutoItem.fillByEnum<TipoImpressaoAutomaticaItem>(false);

            this.cbxAposFinalizar.fillByEnum<Saida_Config.APOS_EFETIVAR>();

            this.cbxAposImprimir.fillByEnum
            <ComportamentoAposImpressaoEnumerator>
                ();

            this.cbxTipoCobrancaTaxaEntrega.fillByEnum<Gourmet_Config.COBRANCA_TAXA_ENTREGA>();

            this.cbTipoBaixaEstoqueDelivery.fillByEnum<TipoBaixaEstoqueDelivery>();

            // TIPOS DE CATRACAS INTEGRADAS AO PDV
            this.cbxTipoCatracaIntegrada.fillByEnum<MarcaCatracaIntegradaPdvEnumerator>();

            this.cbQrCodePinpad.fillByEnum<ComportamentoQrCodePinpadEnumerator>();
            this.cbImpressaoComprovanteTef.fillByEnum<ComportamentoImpressaoComprovanteTefEnumerator>();

            this.cbTipoFretePadrao.fillTipoFreteForConfig();

            this.cbxModoPdv.fillByEnum<ModoPdvEnumerator>();
            this.cbxLeitorDigitais.fillByEnum<Entity.Enumerators.GourmetEnumerators.ModeloLeitorDigitalEnumerator>();
            this.cbeTrocoMomento.fillByEnum<Saida_Config.TROCO_MOMENTO>();
            this.cbTipoEmissaoAoInformarCpf.fillByEnum<Saida_Config.EMISSAO_AO_INFORMAR_CPF>();
            this.cbTipoEtiqueta.fillByEnum<Saida_Config.ETIQUETA_RETORNO>();
            this.cbxModoAbertura.fillByEnum<Entity.Enumerators.PdvEnumerators.ModoAbertura>();
            this.cbTipoGerarSenha.fillByEnum<Gourmet_Config.TIPO_GERAR_SENHA>();
            this.cbxVisualizarComandas.fillByEnum<Util.Enumerators.TipoListaComanda>();

            // Sector choices show Nome and carry Ide as their value. Nothing is preselected here;
            // fillForm later applies the sectors stored in the configuration.
            this.cbxSetor.listToComboBoxEditItem(SetorBLL.list(string.Empty), "Nome", "Ide");
            this.cbxSetor.UnselectAllItems();
        }
        #endregion

        #region CONFIG
        /// <summary>
        /// Runs from Grid_Loaded and loads the configuration fresh through
        /// Venda_Rapida_PDV_ConfigBLL.get(). Setting IsChecked or EditValue here can raise the
        /// change handlers of this window when they are attached in XAML. That is why enabled
        /// states and dependent values set by those handlers are also set explicitly below.
        /// </summary>
        private void fillForm()
        {
            selObject = Venda_Rapida_PDV_ConfigBLL.get();
            chkNaoExibirTelaAguardandoBalanca.IsChecked = selObject.NaoExibirTelaAguardandoBalanca;
            chkProdSemEstoque.IsChecked = selObject.ProdSemEstoque;
            chkVerificarEstoque.IsChecked = selObject.VerificarEstoque;
            chkVerificarEstoqueAntesRecebimento.IsChecked = selObject.VerificarEstoqueAntesRecebimento;
            chkProdAlteraPreco.IsChecked = selObject.ProdAlteraPreco;
            // CAIXA
            chkBalancaUtiliza.IsChecked = selObject.BalancaUtiliza;
            txtBalancaDigitos.EditValue = selObject.BalancaDigitos;
            txtMargemErroBalanca.EditValue = selObject.MargemErroBalanca;
            cbTipoEtiqueta.selectIndexFromStringValue(selObject.BalancaEtiquetaTipoRetorno.ToString());
            chkExigeSenhaRemoverItem.IsChecked = selObject.ExigeSenhaRemoverItem;
            chkExigeSenhaRemoverItemNaoUltimo.IsChecked = selObject.ExigeSenhaRemoverItemExcetoUltimo;
            chkExigeSenhaFecharTela.IsChecked = selObject.ExigeSenhaFecharTela;
            chkNaoExigeSenhaParaMesaComanda.IsChecked =  selObject.IgnorarExigeSenhaParaMesaComanda;
            chkNao_Solicita_Confirmacao_Fechar.IsChecked = selObject.Nao_Solicita_Confirmacao_Fechar;
            chkUsarSenhaBarras.IsChecked = selObject.UsarSenhaBarras;
            chkClienteAtraso.IsChecked = selObject.ClienteAtraso;
            // Find returns null when no table has the stored Ide, leaving the combo empty. On
            // save, an empty combo is turned into an empty TabelaPreco.
            cbxTabela.SelectedItem = selTabelaPreco.Find(x => x.Ide.Equals(selObject.TabelaPadrao));
            chkPermiteCredito.IsChecked = selObject.PermiteCredito;
            chkTrocoEmCredito.IsChecked = selObject.TrocoEmCredito;
            // Mirrors chkPermiteCredito_EditValueChanged: change given as credit can only be
            // turned on while credit is allowed.
            this.chkTrocoEmCredito.IsEnabled = selObject.PermiteCredito;
            // The stored change moment is applied after chkTrocoEmCredito is set.
            // ChkTrocoEmCredito_EditValueChanged resets the moment combo to index 0, so reversing
            // these two lines could overwrite the stored value.
            cbeTrocoMomento.selectIndexFromIntValue(selObject.TrocoMomento);
            this.cbeTrocoMomento.IsEnabled = selObject.TrocoEmCredito;
            chkClienteBloqueado.IsChecked = selObject.ClienteBloqueado;
            chkExibirVendedor.IsChecked = selObject.HabilitaLabelVendedor;
            chkTrocarVendedorAlteraMovProd.IsChecked = selObject.TrocarVendedorAlteraMovProd;
            chkManterVendedorDoMovimento.IsChecked = selObject.ManterVendedorDoMovimento;
            chkSolicVendedor.IsChecked = selObject.SolicVendLimparTela;
            chkSolicSenhaVendedor.IsChecked = selObject.Solicitar_Senha_Vendedor;
            cbxAposFinalizar.selectIndexFromStringValue(selObject.AposEfetivar.ToString());
            cbxAposImprimir.selectIndexFromIntValue(selObject.AposImprimir);
            cbxLeitorDigitais.selectIndexFromIntValue(selObject.ModeloLeitorDigital);
            cbxModoAbertura.selectIndexFromStringValue(selObject.Modo_AberturaPDV.ToString());
            txtTimeContingencia.EditValue = selObject.Time_Modo_Contingencia;
            chkModoKds.IsChecked = selObject.ModoKds;
            chkSomaCreditoClienteDeTodasFiliais.IsChecked = selObject.SomaCreditoClienteDeTodasFiliais;
            txtCaminhoPastaCatraca.EditValue = selObject.CaminhoArquivoCatraca;
            cbxTipoCatracaIntegrada.selectIndexFromIntValue(selObject.ModeloCatraca);
            txtTerminalPinpad.EditValue = selObject.TerminalPinpad;
            cbQrCodePinpad.selectIndexFromIntValue(selObject.QrCodePinpad);
            cbImpressaoComprovanteTef.selectIndexFromIntValue(selObject.ImpressaoComprovanteTef);
            chkProdQtdeManual.IsChecked = selObject.Qtde_Modo_Manual;
            chkControleAbastecimento.IsChecked = selObject.Utiliza_Controle_Abastecimento;
            chkMultiplas_Instancias.IsChecked = selObject.Multiplas_Intancias;
            chkSolicitaLeituraComanda.IsChecked = selObject.Solicita_Leitura_Comanda;
            chkSolicitaLeituraComandaAoBipar.IsChecked = selObject.Solicita_Leitura_Comanda_Ao_Bipar;
            chkSolicitaLeituraSequencia.IsChecked = selObject.Solicita_Leitura_Sequencia;
            chkHabilitarTotemInicial.IsChecked = selObject.HabilitarTotemInicial;
            txtTempoOciosidadeTotem.EditValue = selObject.TempoOciosidadeTotem;
            chkHabilitarDetalhesProdutos.IsChecked = selObject.HabilitarDetalhesProdutosInicial;
            chkRecalcularPrecosMovimento.IsChecked = selObject.Recalcular_Produtos_Movimento;
            chkGravarManual.IsChecked = selObject.GravarManual;
            chkImprimirDesefetivacao.IsChecked = selObject.ImprimirDesefetivacao;
            chkPriorizarLogoPartner.IsChecked = selObject.PriorizarLogoPartner;
            chkPermiteZerarCaixa.IsChecked = selObject.PermiteZerarCaixa;
            txtSolicitaCPFAPartirDe.EditValue = selObject.Solicitar_CPF_APartir_De;
            chkHabilitarLeituraComandaVendedor.IsChecked = selObject.Leitura_Comanda_Vendedor_Na_Busca;
            chkSolicitarDadosCondutorVeiculo.IsChecked = selObject.Solicita_Dados_Condutor_E_Veiculo;
            chkSolicitarObservacao.IsChecked = selObject.SolicitarObservacao;
            chkExibirOperacao.IsChecked = selObject.Exibir_Operacao;
            chkProdExibirPreco.IsChecked = selObject.ProdExibirPreco;
            chkForcarRenderizacaoPorSoftware.IsChecked = selObject.Forcar_Renderizacao_Por_Software;
            chkExibirCodigoProdutoNaLista.IsChecked = selObject.ExibirCodigoProdutoNaLista;
            chkMostrarPrecoUnitarioComDesconto.IsChecked = selObject.MostrarPrecoUnitComDesconto;
            chkAlterarTabelaRecalcular.IsChecked = selObject.AlteraTabelaRecalcula;
            chkExibirTabelaPreco.IsChecked = selObject.Exibir_Tabela_Preco;
            chkMostrarCusto.IsChecked = selObject.MostrarTabelaCusto;
            chkExibirEstoque.IsChecked = selObject.Exibir_Estoque;
            chkExibirNumeroComanda.IsChecked = selObject.ExibirNumeroMesa;
            chkVerificarLimiteCredito.IsChecked = selObject.VerificarLimiteCredito;
            chkVerificarPrestacoes.IsChecked = selObject.VerificarPrestacoesEmAberto;
            cbTipoEmissaoAoInformarCpf.selectIndexFromIntValue(selObject.EmiteNfceAoSolicitarCpf);
            txtSerialPos.EditValue = selObject.SerialPOS;
            chkNaoVenderSemLimite.IsChecked = selObject.NaoVenderSemLimite;
            txtValorParaSangriaCaixa.EditValue = selObject.ValorParaSangriaCaixa;
            chkBloqueiaAtingirSangria.IsChecked = selObject.BloqueiaTerminalAtengiuSangria;
            chkExibirAlertasSpc.EditValue = selObject.ExibirAlertaSpc;
            chkFiltrarVendedoresDaFilial.EditValue = selObject.FiltrarVendedoresDaFilial;
            chkExibirSequencia.EditValue = selObject.ExibirSequencia;
            chkExibirQtdeItens.IsChecked = selObject.ExibirQtdeItens;
            chkExibirValorPromocional.IsChecked = selObject.ExibirValorPromocional;

            // F4 ~ F12
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF4.getCodigoOrFormaPagamentoIde))) cbxFuncaoF4.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF4.getCodigoOrFormaPagamentoIde));
            // Like the F4 line above, each function key is looked up in buttonItems by
            // getCodigoOrFormaPagamentoIde and that list instance is selected. When nothing
            // matches, the combo stays empty and saving stores a new ButtonItem for that key.
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF6.getCodigoOrFormaPagamentoIde))) cbxFuncaoF6.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF6.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF7.getCodigoOrFormaPagamentoIde))) cbxFuncaoF7.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF7.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF8.getCodigoOrFormaPagamentoIde))) cbxFuncaoF8.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF8.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF9.getCodigoOrFormaPagamentoIde))) cbxFuncaoF9.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF9.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF10.getCodigoOrFormaPagamentoIde))) cbxFuncaoF10.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF10.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF11.getCodigoOrFormaPagamentoIde))) cbxFuncaoF11.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF11.getCodigoOrFormaPagamentoIde));
            if (buttonItems.Any(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF12.getCodigoOrFormaPagamentoIde))) cbxFuncaoF12.SelectedItem = buttonItems.FirstOrDefault(i => i.getCodigoOrFormaPagamentoIde.Equals(selObject.FuncaoF12.getCodigoOrFormaPagamentoIde));

            chkHabilitarAdicionais.IsChecked = selObject.HabilitarAdicionais;
            chkSelecItemAuto.IsChecked = selObject.SelecionaItemAuto;
            chkObrigatorioInformarClienteDevolucaoPdv.IsChecked = selObject.ObrigatorioInformarClienteDevolucao;
            chkNfceParaNfeCasoCnpj.IsChecked = selObject.AlterarNfceParaNfeCasoCnpj;

            // Sets the initial caption here, because the change handler of
            // chkManterVendedorDoMovimento only runs when the value changes.
            if (selObject.ManterVendedorDoMovimento) chkSolicVendedor.Content = SOLICITAR_VENDEDOR_ABRIR_VND;
            else chkSolicVendedor.Content = SOLICITAR_VENDEDOR_SEMPRE;

            // A code of zero or less means no default cash register. selCaixa then stays empty and
            // txtCaixa stays blank.
            if (selObject.CaixaPadrao > 0)
            {
                selCaixa = CaixaBLL.get(selObject.CaixaPadrao);
                fillCaixa();
            }

            // FILL OPERAÇÕES
            if (selObject.OperacaoPadrao.Codigo.isNotZero())
            {
                // The default operation is fetched again by its code, whereas the exchange
                // operation below reuses the object already loaded on selObject.
                selOperacao = OperacaoBLL.get(selObject.OperacaoPadrao.Codigo);
                fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO);
            }
            if (selObject.OperacaoTroca__Codigo.isNotZero())
            {
                selOperacaoTroca = selObject.OperacaoTroca;
                fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA);
            }
            // Both reservation operations are shown from Login.get.PDV, not from selObject.
            // salvarConfig later stores the codes typed in their text boxes.
            if (selObject.OperacaoRetornoReservaPDV__Codigo.isNotZero()) fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA);
            if (selObject.OperacaoBaixaReservaPDV__Codigo.isNotZero()) fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA);

            // Guid.Empty marks "no default client". Any other value is loaded with Cli_ForBLL.get
            // before display.
            if (!selObject.ClientePadrao.Equals(Guid.Empty))
            {
                selCli_For = Cli_ForBLL.get(selObject.ClientePadrao, true);
                fillCliente();
            }

            if (selObject.FilialPadrao > 0)
            {
                selFilial = FilialBLL.get(selObject.FilialPadrao, true);
                fillFilial();
            }

            // Binds the grid to selObject.AreasImpressao, so adding and deleting work on the
            // configuration's own list.
            fillListAreasImpressao();

            //OUTRAS CONFIGURAÇÕES
            cbxImpressaoAutoItem.selectIndexFromStringValue(selObject.ImprimeItemAuto.ToString());
            chkImprCancelAuto.IsChecked = selObject.ImprimeCancelAuto;
            chkImprConferenciaAuto.IsChecked = selObject.ImprimeConferenciaAuto;
            chkNaoImprimirNFCe.IsChecked = selObject.NaoImprimirNFCeAuto;
            chkShowObsCliente.IsChecked = selObject.ExibirObsCliente;
            chkPerguntarImpressaoTicktetCozinha.IsChecked = selObject.PerguntarSeDesejaImprimirTicketCozinha;
            chkImprimirBoletoComNfe.IsChecked = selObject.ImprimirBoletoComNfe;
            chkTrabalharComMultiNf.IsChecked = selObject.TrabalharComMultiNf;
            txtTimeoutRetornoMultiNf.EditValue = selObject.TimeoutRetornoMultiNf;
            txtIntervaloConsultaMultiNf.EditValue = selObject.IntervaloConsultaMultiNf;
            chkMenuFiscal.EditValue = selObject.AtivarMenuFiscal;
            chkAtivarDelivery.IsChecked = selObject.AtivarDelivery;
            cbxTipoCobrancaTaxaEntrega.selectIndexFromIntValue(selObject.TipoCobrancaTaxaEntrega);
            txtValorTaxaEntrega.EditValue = selObject.ValorTaxaEntrega;
            chkHabilitaNfceDeliverySemCpf.IsChecked = selObject.HabilitaNfceDeliverySemCpf;
            cbTipoBaixaEstoqueDelivery.selectIndexFromIntValue(selObject.TipoBaixaEstoqueDelivery);
            cbTipoGerarSenha.selectIndexFromIntValue(selObject.TipoGerarSenhaPedido);
            txtQtdCopiasImpressaoCozinha.EditValue = selObject.QtdCopiasImpressaoCozinha;
            chkNaoCobrarComissaoEmPedidos.IsChecked = selObject.NaoCobrarComissaoEmPedidos;
            txtQtdCopiasImpressaoNFCe.EditValue = selObject.QtdCopiasImpressaoNFCe;
            cbxVisualizarComandas.selectIndexFromIntValue(selObject.VisualizarComandas);
            chkBloqueiaDeliveryParaConsumidor.IsChecked = selObject.BloqueiaDeliveryParaConsumidor;
            txtQtdViasEntradaRetiradaCaixa.EditValue = selObject.QtdViasEntradaRetiradaCaixa;

            // Timeout and polling interval are editable only while multi-NF is enabled, matching
            // chkTrabalharComMultiNf_EditValueChanged.
            habilitaCamposMultiNf(selObject.TrabalharComMultiNf);

            // A turnstile model of zero means none. Path box and browse button are then disabled,
            // as in cbxModeloCatraca_EditValueChanged.
            this.txtCaminhoPastaCatraca.IsEnabled = btnLocalizarCaminhoCatraca.IsEnabled = selObject.ModeloCatraca.isNotZero();

            chkSolicitarTelefone.IsChecked = selObject.SolicitarTelefone;
            chkLeituraPinpadAutomatica.IsChecked = selObject.LeituraPinpadAutomatica;
            chkSolicitarCpfCnpj.IsChecked = selObject.SolicitarCpfCnpj;
            chkNaoExibirLimiteCredito.IsChecked = selObject.NaoExibirLimiteCredito;
            txtBuscarOrcamentoAbertoAoTrocarCliente.EditValue = selObject.BuscarOrcamentoAbertoAoTrocarCliente;
            chkCalcularFreteAutomatico.IsChecked = selObject.CalcularFreteAutomatico;
            cbTipoFretePadrao.selectIndexFromIntValue(selObject.TipoFretePadrao);
            chkMostrarEntregaProgramada.IsChecked = selObject.MostrarEntregaProgramada;

            cbxTabelaParaAtacado.SelectedItem = selTabelaPreco.FirstOrDefault(x => x.Ide.Equals(selObject.TabelaParaAtacado));
            txtAlterarTabelaValor.EditValue = selObject.ValorMinimo;
            txtAlterarTabelaQtd.EditValue = selObject.QtdMinimo;
            // The minimum quantity and value apply only when a wholesale table is chosen. The
            // blank first entry has an empty Ide, so choosing it disables both fields.
            this.txtAlterarTabelaQtd.IsEnabled = this.txtAlterarTabelaValor.IsEnabled = cbxTabelaParaAtacado.toObj<TabelaPreco>().Ide.isNotEmpty();

            this.cbxModoPdv.selectIndexFromIntValue(selObject.ModoPdv);
            // The raffle-ticket layouts get a blank first entry. When no layout matches the stored
            // Ide, the selection falls back to a new empty LayoutImpressao.
            List<LayoutImpressao> ticketsSorteio = LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_SORTEIO);
            ticketsSorteio.Insert(0, new LayoutImpressao());
            cbTicketSorteio.ItemsSource = ticketsSorteio;
            cbTicketSorteio.SelectedItem = ticketsSorteio.FirstOrDefault(i => i.Ide.Equals(selObject.TicketSorteio__Ide)) ?? new LayoutImpressao();
            cbxSetor.selectIndexFromGuidValues(selObject.Setores);
        }

        /// <summary>
        /// Throws an ExceptionFP for the first rule that fails. salvarConfig catches it and shows
        /// its message, so nothing is copied or saved after a failure.
        /// </summary>
        private void validConfig()
        {
            // Moving focus to the confirm button makes the editor still being typed in lose focus.
            // Its LostFocus lookup (operation, client, cash register, branch) then updates the
            // matching sel* field before values are read. If focus cannot move, saving is refused.
            if (!btnConfirmar.Focus()) throw new ExceptionFP("Registro inválido");
            // Sequence reading and table/tab reading can't both be requested.
            if (chkSolicitaLeituraSequencia.IsChecked.GetValueOrDefault() && chkSolicitaLeituraComanda.IsChecked.GetValueOrDefault())
                throw new ExceptionFP("Não é possível selecionar solicitar leitura de sequência e de mesa ao mesmo tempo.");

            // Reading table and seller through product search excludes asking for the seller's
            // password.
            if (this.chkHabilitarLeituraComandaVendedor.IsChecked.GetValueOrDefault() &&
                this.chkSolicSenhaVendedor.IsChecked.GetValueOrDefault())
                throw new ExceptionFP("Não é possível selecionar 'Permitir leitura mesa e vendedor pela busca de produto' e 'Solicitar senha do vendedor' ao mesmo tempo.");

            // Delivery with a per-order fee is rejected only when the fee editor itself reports a
            // validation error. With any other charge type the fee is ignored and later saved as
            // 0.
            if (this.chkAtivarDelivery.IsChecked.Value && this.cbxTipoCobrancaTaxaEntrega.getIntValue(false).Equals((int)Gourmet_Config.COBRANCA_TAXA_ENTREGA.POR_PEDIDO) && this.txtValorTaxaEntrega.HasValidationError)
            {
                throw new ExceptionFP("Preencha um valor para a taxa de entrega.");
            }
            // Reads the code typed in txtFilial, not selFilial. An empty box reads as 0 and fails,
            // for example.
            if (this.txtFilial.getIntValue().isLessThanEqualToZero()) throw new ExceptionFP("Filial é obrigatório.");
            // Any non-zero turnstile model needs a folder path, because
            // cbxModeloCatraca_EditValueChanged clears the path only when the model returns to
            // zero.
            if (this.cbxTipoCatracaIntegrada.getIntValue(false).isNotZero() && this.txtCaminhoPastaCatraca.getStringValue().isEmpty()) throw new ExceptionFP("Caminho de leitura de arquivos da catraca inválido!");

            // The details screen must ask for at least one of CPF/CNPJ, phone, note or driver and
            // vehicle data. All four unchecked is rejected.
            if (!this.chkSolicitarCpfCnpj.IsChecked.Value && !this.chkSolicitarTelefone.IsChecked.Value && !this.chkSolicitarObservacao.IsChecked.Value && !this.chkSolicitarDadosCondutorVeiculo.IsChecked.Value)
                throw new ExceptionFP("Marque pelo menos uma das opções de solicitação da tela de detalhes (aba funcionamento)");

            // Automatic freight needs a real freight type.
            // chkCalcularFreteAutomatico_EditValueChanged resets the type to NA only when
            // automatic calculation is turned off.
            if (this.chkCalcularFreteAutomatico.IsChecked.Value && this.cbTipoFretePadrao.getIntValue(false).Equals((int)TipoFreteEnumerator.NA)) throw new ExceptionFP("Tipo de frete inválido para o calculo automático de frete");

            // A chosen wholesale table needs a threshold. Quantity 0 with value 0 fails, while
            // quantity 10 with value 0 or quantity 0 with value 50 passes.
            if (this.cbxTabelaParaAtacado.toObj<TabelaPreco>().Ide.isNotEmpty() &&
                this.txtAlterarTabelaQtd.getIntValue().isZero() &&
                this.txtAlterarTabelaValor.getDecimalValue().isZero()) throw new ExceptionFP("É obrigatório preencher quantidade ou valor mínimo para tabela automatica");
        }

        /// <summary>
        /// Validates, copies every editor into selObject, then saves. Any exception, from
        /// validation, the permission check or the self-service serial check, is shown in a message
        /// box and the window stays open. selObject has already been changed when the later checks
        /// throw, but it is saved only when Venda_Rapida_PDV_ConfigBLL.save is reached.
        /// </summary>
        private void salvarConfig()
        {
            try
            {
                validConfig();

                selObject.NaoExibirTelaAguardandoBalanca = chkNaoExibirTelaAguardandoBalanca.IsChecked.Value;
                selObject.ProdSemEstoque = chkProdSemEstoque.IsChecked.Value;
                selObject.VerificarEstoque = chkVerificarEstoque.IsChecked.Value;
                selObject.VerificarEstoqueAntesRecebimento = chkVerificarEstoqueAntesRecebimento.IsChecked.Value;
                selObject.ProdAlteraPreco = chkProdAlteraPreco.IsChecked.Value;
                // The lookups are saved from their sel* fields, not from the text boxes. A lookup
                // cleared by an empty or non-numeric code saves the empty instance's code or Ide.
                selObject.CaixaPadrao = selCaixa.Codigo;
                selObject.OperacaoPadrao = selOperacao;
                selObject.OperacaoTroca = selOperacaoTroca;
                selObject.ClientePadrao = selCli_For.Ide;
                selObject.FilialPadrao = selFilial.Codigo;
                selObject.BalancaUtiliza = chkBalancaUtiliza.IsChecked.Value;
                selObject.BalancaEtiquetaTipoRetorno = cbTipoEtiqueta.getIntValue(false);
                selObject.BalancaDigitos = txtBalancaDigitos.getIntValue();
                selObject.MargemErroBalanca = txtMargemErroBalanca.getDecimalValue();
                selObject.ExigeSenhaRemoverItem = chkExigeSenhaRemoverItem.IsChecked.Value;
                selObject.ExigeSenhaRemoverItemExcetoUltimo = chkExigeSenhaRemoverItemNaoUltimo.IsChecked.Value;
                selObject.ExigeSenhaFecharTela = chkExigeSenhaFecharTela.IsChecked.Value;
                selObject.IgnorarExigeSenhaParaMesaComanda = chkNaoExigeSenhaParaMesaComanda.IsChecked.Value;
                selObject.Nao_Solicita_Confirmacao_Fechar = chkNao_Solicita_Confirmacao_Fechar.IsChecked.Value;
                selObject.UsarSenhaBarras = chkUsarSenhaBarras.IsChecked.Value;
                selObject.ClienteAtraso = chkClienteAtraso.IsChecked.Value;
                // With no table selected, the Ide of a fresh TabelaPreco is stored.
                selObject.TabelaPadrao = ((TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco()).Ide;
                selObject.PermiteCredito = chkPermiteCredito.IsChecked.Value;
                selObject.HabilitaLabelVendedor = chkExibirVendedor.IsChecked.Value;
                selObject.AposEfetivar = cbxAposFinalizar.getIntValue(false);
                selObject.AposImprimir = cbxAposImprimir.getIntValue(false);
                selObject.ModeloLeitorDigital = cbxLeitorDigitais.getIntValue(false);
                selObject.Modo_AberturaPDV = cbxModoAbertura.getIntValue(false);
                selObject.Time_Modo_Contingencia = txtTimeContingencia.getIntValue();
                selObject.Qtde_Modo_Manual = chkProdQtdeManual.IsChecked.Value;
                selObject.ModoKds = chkModoKds.IsChecked.Value;
                selObject.SomaCreditoClienteDeTodasFiliais = chkSomaCreditoClienteDeTodasFiliais.IsChecked.Value;
                selObject.ClienteBloqueado = chkClienteBloqueado.IsChecked.Value;
                selObject.Utiliza_Controle_Abastecimento = chkControleAbastecimento.IsChecked.Value;
                selObject.Multiplas_Intancias = chkMultiplas_Instancias.IsChecked.Value;
                selObject.Solicita_Leitura_Comanda = chkSolicitaLeituraComanda.IsChecked.Value;
                selObject.Solicita_Leitura_Comanda_Ao_Bipar = chkSolicitaLeituraComandaAoBipar.IsChecked.Value;
                selObject.Solicita_Leitura_Sequencia = chkSolicitaLeituraSequencia.IsChecked.Value;
                selObject.HabilitarTotemInicial = chkHabilitarTotemInicial.IsChecked.Value;
                selObject.TempoOciosidadeTotem = txtTempoOciosidadeTotem.getIntValue();
                selObject.HabilitarDetalhesProdutosInicial = chkHabilitarDetalhesProdutos.IsChecked.Value;
                selObject.Recalcular_Produtos_Movimento = chkRecalcularPrecosMovimento.IsChecked.Value;
                selObject.GravarManual = chkGravarManual.IsChecked.Value;
                selObject.ImprimirDesefetivacao = chkImprimirDesefetivacao.IsChecked.Value;
                selObject.PriorizarLogoPartner = chkPriorizarLogoPartner.IsChecked.Value;
                selObject.PermiteZerarCaixa = chkPermiteZerarCaixa.IsChecked.Value;
                selObject.AlterarNfceParaNfeCasoCnpj = chkNfceParaNfeCasoCnpj.IsChecked.Value;
                // An empty function-key combo stores a new ButtonItem rather than null. fillForm
                // relies on this when it reads getCodigoOrFormaPagamentoIde back.
                selObject.FuncaoF4 = (ButtonItem)cbxFuncaoF4.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF6 = (ButtonItem)cbxFuncaoF6.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF7 = (ButtonItem)cbxFuncaoF7.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF8 = (ButtonItem)cbxFuncaoF8.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF9 = (ButtonItem)cbxFuncaoF9.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF10 = (ButtonItem)cbxFuncaoF10.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF11 = (ButtonItem)cbxFuncaoF11.SelectedItem ?? new ButtonItem();
                selObject.FuncaoF12 = (ButtonItem)cbxFuncaoF12.SelectedItem ?? new ButtonItem();

                // Credit settings cascade. Credit allowed with change as credit stores the chosen
                // moment. Credit allowed without change as credit stores NUNCA. Credit not allowed
                // forces TrocoEmCredito to false and leaves TrocoMomento as it was loaded.
                if (selObject.PermiteCredito)
                {
                    selObject.TrocoEmCredito = chkTrocoEmCredito.IsChecked.Value;
                    if (selObject.TrocoEmCredito) selObject.TrocoMomento = cbeTrocoMomento.getIntValue(false);
                    else selObject.TrocoMomento = (int)Saida_Config.TROCO_MOMENTO.NUNCA;
                }
                else selObject.TrocoEmCredito = false;

                selObject.TrocarVendedorAlteraMovProd = chkTrocarVendedorAlteraMovProd.IsChecked.Value;
                selObject.ManterVendedorDoMovimento = chkManterVendedorDoMovimento.IsChecked.Value;
                selObject.SolicVendLimparTela = chkSolicVendedor.IsChecked.Value;
                selObject.Solicitar_CPF_APartir_De = txtSolicitaCPFAPartirDe.getDecimalValue();
                selObject.Solicitar_Senha_Vendedor = chkSolicSenhaVendedor.IsChecked.Value;
                selObject.Leitura_Comanda_Vendedor_Na_Busca = chkHabilitarLeituraComandaVendedor.IsChecked.Value;
                selObject.Solicita_Dados_Condutor_E_Veiculo = chkSolicitarDadosCondutorVeiculo.IsChecked.Value;
                selObject.SolicitarObservacao = chkSolicitarObservacao.IsChecked.Value;
                selObject.Exibir_Operacao = chkExibirOperacao.IsChecked.Value;
                selObject.ProdExibirPreco = chkProdExibirPreco.IsChecked.Value;
                selObject.Forcar_Renderizacao_Por_Software = chkForcarRenderizacaoPorSoftware.IsChecked.Value;
                selObject.ExibirCodigoProdutoNaLista = chkExibirCodigoProdutoNaLista.IsChecked.Value;
                selObject.MostrarPrecoUnitComDesconto = chkMostrarPrecoUnitarioComDesconto.IsChecked.Value;
                selObject.AlteraTabelaRecalcula = chkAlterarTabelaRecalcular.IsChecked.Value;
                selObject.Exibir_Tabela_Preco = chkExibirTabelaPreco.IsChecked.Value;
                selObject.MostrarTabelaCusto = chkMostrarCusto.IsChecked.Value;
                selObject.Exibir_Estoque = chkExibirEstoque.IsChecked.Value;
                selObject.ExibirNumeroMesa = chkExibirNumeroComanda.IsChecked.Value;
                selObject.VerificarLimiteCredito = chkVerificarLimiteCredito.IsChecked.Value;
                selObject.VerificarPrestacoesEmAberto = chkVerificarPrestacoes.IsChecked.Value;
                selObject.EmiteNfceAoSolicitarCpf = cbTipoEmissaoAoInformarCpf.getIntValue(false);
                selObject.SerialPOS = txtSerialPos.getStringValue();
                selObject.NaoVenderSemLimite = chkNaoVenderSemLimite.IsChecked.Value;
                selObject.ValorParaSangriaCaixa = txtValorParaSangriaCaixa.getDecimalValue();
                selObject.BloqueiaTerminalAtengiuSangria = chkBloqueiaAtingirSangria.IsChecked.Value;
                selObject.ExibirAlertaSpc = chkExibirAlertasSpc.IsChecked.Value;
                selObject.ExibirSequencia = chkExibirSequencia.IsChecked.Value;
                selObject.FiltrarVendedoresDaFilial = chkFiltrarVendedoresDaFilial.IsChecked.Value;
                selObject.ImprimeItemAuto = cbxImpressaoAutoItem.getIntValue(false);
                // These three reads guard against a null (indeterminate) IsChecked and treat it as
                // false.
                selObject.ImprimeCancelAuto = chkImprCancelAuto.IsChecked.HasValue && chkImprCancelAuto.IsChecked.Value;
                selObject.ImprimeConferenciaAuto = chkImprConferenciaAuto.IsChecked.HasValue && chkImprConferenciaAuto.IsChecked.Value;
                selObject.NaoImprimirNFCeAuto = chkNaoImprimirNFCe.IsChecked.HasValue && chkNaoImprimirNFCe.IsChecked.Value;
                selObject.FiltrarVendedoresDaFilial = chkFiltrarVendedoresDaFilial.IsChecked.Value;
                selObject.ExibirQtdeItens = chkExibirQtdeItens.IsChecked.Value;
                selObject.ExibirValorPromocional = chkExibirValorPromocional.IsChecked.Value;
                selObject.HabilitarAdicionais = chkHabilitarAdicionais.IsChecked.Value;
                selObject.SelecionaItemAuto = chkSelecItemAuto.IsChecked.Value;
                selObject.ExibirObsCliente = chkShowObsCliente.IsChecked.Value;
                selObject.ModeloCatraca = cbxTipoCatracaIntegrada.getIntValue(false);
                selObject.CaminhoArquivoCatraca = txtCaminhoPastaCatraca.getStringValue();
                selObject.TerminalPinpad = txtTerminalPinpad.getStringValue();
                selObject.QrCodePinpad = cbQrCodePinpad.getIntValue(false);
                selObject.ImpressaoComprovanteTef = cbImpressaoComprovanteTef.getIntValue(false);
                selObject.ObrigatorioInformarClienteDevolucao = chkObrigatorioInformarClienteDevolucaoPdv.IsChecked.Value;
                selObject.PerguntarSeDesejaImprimirTicketCozinha = chkPerguntarImpressaoTicktetCozinha.IsChecked.Value;
                selObject.ImprimirBoletoComNfe = chkImprimirBoletoComNfe.IsChecked.Value;
                selObject.TrabalharComMultiNf = chkTrabalharComMultiNf.IsChecked.Value;
                selObject.TimeoutRetornoMultiNf = txtTimeoutRetornoMultiNf.getIntValue();
                selObject.IntervaloConsultaMultiNf = txtIntervaloConsultaMultiNf.getIntValue();
                // The reservation operations are stored from the codes in their text boxes. The
                // objects placed on Login.get.PDV by the lookups only drive what is displayed.
                selObject.OperacaoBaixaReservaPDV__Codigo = txtOperacaoBaixaReserva.getIntValue();
                selObject.OperacaoRetornoReservaPDV__Codigo = txtOperacaoRetornoReserva.getIntValue();
                selObject.AtivarMenuFiscal = chkMenuFiscal.IsChecked.Value;
                selObject.AtivarDelivery = chkAtivarDelivery.IsChecked.Value;
                // Delivery-dependent values are zeroed when delivery is off. Delivery on,
                // per-order charge and a fee of 5.00 saves 5.00. Delivery on with another charge
                // type saves 0. Delivery off saves charge type 0 and fee 0.
                selObject.TipoCobrancaTaxaEntrega = selObject.AtivarDelivery ? this.cbxTipoCobrancaTaxaEntrega.getIntValue(false) : 0;
                selObject.ValorTaxaEntrega = selObject.AtivarDelivery && selObject.TipoCobrancaTaxaEntrega.Equals((int)Gourmet_Config.COBRANCA_TAXA_ENTREGA.POR_PEDIDO) ? txtValorTaxaEntrega.getDecimalValue() : 0;
                selObject.HabilitaNfceDeliverySemCpf = selObject.AtivarDelivery ? chkHabilitaNfceDeliverySemCpf.IsChecked.Value : false;
                selObject.TipoBaixaEstoqueDelivery = this.cbTipoBaixaEstoqueDelivery.getIntValue(false);
                // Blocking delivery for the default consumer is kept only while delivery itself is
                // enabled.
                selObject.BloqueiaDeliveryParaConsumidor = chkAtivarDelivery.IsChecked.Value && chkBloqueiaDeliveryParaConsumidor.IsChecked.Value;
                selObject.TipoGerarSenhaPedido = cbTipoGerarSenha.getIntValue(false);
                selObject.QtdCopiasImpressaoCozinha = txtQtdCopiasImpressaoCozinha.getIntValue();
                selObject.NaoCobrarComissaoEmPedidos = chkNaoCobrarComissaoEmPedidos.IsChecked.Value;
                selObject.QtdCopiasImpressaoNFCe = txtQtdCopiasImpressaoNFCe.getIntValue();
                selObject.VisualizarComandas = cbxVisualizarComandas.getIntValue(false);
                selObject.QtdViasEntradaRetiradaCaixa = this.txtQtdViasEntradaRetiradaCaixa.getIntValue();

                // The access permission is checked once more before anything is written.
                PermissionValidatorBLL.valPermissao(Tela.Venda_Rapida_PDV_Config, TipoPermissionEnumerator.Acessar);

                selObject.SolicitarTelefone = this.chkSolicitarTelefone.IsChecked.Value;
                selObject.LeituraPinpadAutomatica = this.chkLeituraPinpadAutomatica.IsChecked.Value;
                selObject.SolicitarCpfCnpj = this.chkSolicitarCpfCnpj.IsChecked.Value;
                selObject.NaoExibirLimiteCredito = this.chkNaoExibirLimiteCredito.IsChecked.Value;
                selObject.BuscarOrcamentoAbertoAoTrocarCliente = this.txtBuscarOrcamentoAbertoAoTrocarCliente.getIntValue();
                selObject.CalcularFreteAutomatico = this.chkCalcularFreteAutomatico.IsChecked.Value;
                selObject.TipoFretePadrao = this.cbTipoFretePadrao.getIntValue(false);
                selObject.MostrarEntregaProgramada = this.chkMostrarEntregaProgramada.IsChecked.Value;

                selObject.ModoPdv = this.cbxModoPdv.getIntValue(false);
                // Self-service mode is refused unless a PDV_AUTO_ATENDIMENTO serial is registered,
                // i.e. KeysBLL.getSerial returns a non-empty Serie.
                if (selObject.ModoPdv.Equals((int)ModoPdvEnumerator.AutoAtendimento) &&
                    KeysBLL.getSerial(Keys.TIPO.PDV_AUTO_ATENDIMENTO).Serie.isEmpty()) throw new ExceptionFP("Terminal ativo como autoatendimento e sem serial de autoatendimento");

                // The blank wholesale entry stores an empty Ide, and its thresholds are saved as
                // typed.
                selObject.TabelaParaAtacado = cbxTabelaParaAtacado.toObj<TabelaPreco>().Ide;
                selObject.ValorMinimo = this.txtAlterarTabelaValor.getDecimalValue();
                selObject.QtdMinimo = this.txtAlterarTabelaQtd.getIntValue();
                selObject.TicketSorteio__Ide = this.cbTicketSorteio.toObj<LayoutImpressao>().Ide;
                // Stores the Guid values of all sectors ticked in the multi-select combo.
                selObject.Setores = cbxSetor.getSelectedGuidValues();

                // The configuration is persisted only here, including the print areas added or
                // removed in the grid.
                Venda_Rapida_PDV_ConfigBLL.save(selObject);

                LogBLL.save(TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de Venda Rapida", Tela.Venda_Rapida_PDV_Config, false);

                // Changes are not applied to running sessions, so a restart is requested. The
                // window closes only after a successful save.
                MessageBox.Show("Reinicie o sistema, no servidor e estações, para que as alterações tenham efeito.");
                this.Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
        /// <summary>
        /// Unlike F2 in UserControl_KeyUp, the button saves without first checking the three
        /// editors for validation errors; validConfig still runs.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            this.salvarConfig();
        }

        /// <summary>
        /// Returns the Ide of the selected FormaPagamento, or the empty Ide of a new one when
        /// nothing is selected. When the selected item cannot be cast to FormaPagamento, the catch
        /// returns Guid.Empty.
        /// </summary>
        private Guid getFormaPagamento(ComboBoxEdit cmb)
        {
            try { return ((FormaPagamento)cmb.SelectedItem ?? new FormaPagamento()).Ide; }
            catch { return Guid.Empty; }
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion CONFIG

        #region OPERAÇÃO
        /// <summary>
        /// Shows code and name for the chosen lookup. A code of zero leaves the text box empty so
        /// the field reads as unset. The two reservation cases read from Login.get.PDV.
        /// </summary>
        private void fillOperacao(TIPO_BUSCA_OPERACAO tipoBusca)
        {
            if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO))
            {
                txtOperacao.Text = selOperacao.Codigo.ToString();
                this.lblOperacao__Nome.Label = selOperacao.Nome;
                if (selOperacao.Codigo.isZero()) txtOperacao.Text = string.Empty;
            }
            else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA))
            {
                this.txtOperacaoTroca.EditValue = selOperacaoTroca.Codigo.isNotZero() ? selOperacaoTroca.Codigo.ToString() : string.Empty;
                this.lblOperacaoTroca__Nome.Label = selOperacaoTroca.Nome;
            }
            else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA))
            {
                this.txtOperacaoRetornoReserva.EditValue = Login.get.PDV.OperacaoRetornoReservaPDV.Codigo.isNotZero() ? Login.get.PDV.OperacaoRetornoReservaPDV.Codigo.ToString() : string.Empty;
                this.lblOperacaoRetornoReserva__Nome.Label = Login.get.PDV.OperacaoRetornoReservaPDV.Nome;
            }
            else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA))
            {
                this.txtOperacaoBaixaReserva.EditValue = Login.get.PDV.OperacaoBaixaReservaPDV.Codigo.isNotZero() ? Login.get.PDV.OperacaoBaixaReservaPDV.Codigo.ToString() : string.Empty;
                this.lblOperacaoBaixaReserva__Nome.Label = Login.get.PDV.OperacaoBaixaReservaPDV.Nome;
            }
        }
        /// <summary>
        /// Opens the operation search dialog modally, starting from the given filter text and
        /// restricted by the description of the entry/exit direction. After it closes, its
        /// selectedObject replaces the target chosen by tipoBusca, and the lookup is redrawn.
        /// </summary>
        private void callSearchOperacao(TIPO_BUSCA_OPERACAO tipoBusca, string start_filtro, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator entradaSaida)
        {
            using (OperacaoSearchUI form = new OperacaoSearchUI(start_filtro, entradaSaida.toStringDescription()))
            {
                form.ShowDialog();

                if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO)) this.selOperacao = form.selectedObject;
                else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA)) this.selOperacaoTroca = form.selectedObject;
                else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA)) Login.get.PDV.OperacaoRetornoReservaPDV = form.selectedObject;
                else if (tipoBusca.Equals(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA)) Login.get.PDV.OperacaoBaixaReservaPDV = form.selectedObject;

                fillOperacao(tipoBusca);
            }
        }
        /// <summary>
        /// Main operation search with no direction restriction (Todas), filtering by the text typed
        /// so far.
        /// </summary>
        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO, this.txtOperacao.Text, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
        }
        /// <summary>
        /// Down arrow opens the search. Operation boxes react on key up, while client, cash
        /// register, branch and print area react on key down.
        /// </summary>
        private void txtOperacao_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO, this.txtOperacao.getStringValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
            }
        }
        /// <summary>
        /// Exchange and return-reservation lookups are restricted to EntrandoSaindo. Main and
        /// write-off reservation lookups use Todas.
        /// </summary>
        private void txtOperacaoTroca_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA, this.txtOperacaoTroca.getStringValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
            }
        }
        private void txtOperacaoRetornoReserva_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA, this.txtOperacaoRetornoReserva.getStringValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
            }
        }
        private void txtOperacaoBaixaReserva_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA, this.txtOperacaoBaixaReserva.getStringValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
            }
        }

        /// <summary>
        /// Re-reads the operation by the typed code every time focus leaves, using the same
        /// direction filter as its search. This is also what validConfig's focus move triggers.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            selOperacao = OperacaoBLL.get(txtOperacao.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
            fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO);
        }
        private void txtOperacaoTroca_LostFocus(object sender, RoutedEventArgs e)
        {
            selOperacaoTroca = OperacaoBLL.get(this.txtOperacaoTroca.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
            fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA);
        }
        private void txtOperacaoRetornoReserva_LostFocus(object sender, RoutedEventArgs e)
        {
            // The reservation lookups write straight to Login.get.PDV, not to a field of this
            // window.
            Login.get.PDV.OperacaoRetornoReservaPDV = OperacaoBLL.get(this.txtOperacaoRetornoReserva.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
            fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA);
        }
        private void txtOperacaoBaixaReserva_LostFocus(object sender, RoutedEventArgs e)
        {
            Login.get.PDV.OperacaoBaixaReservaPDV = OperacaoBLL.get(this.txtOperacaoBaixaReserva.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
            fillOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA);
        }

        /// <summary>
        /// These searches start from DisplayText, while the main operation search uses Text.
        /// </summary>
        private void searchOperacaoTroca_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_TROCA, this.txtOperacaoTroca.DisplayText, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
        }
        private void searchOperacaoRetornoReserva_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_RETORNO_RESERVA, this.txtOperacaoRetornoReserva.DisplayText, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.EntrandoSaindo);
        }
        private void searchOperacaoBaixaReserva_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(TIPO_BUSCA_OPERACAO.OPERACAO_BAIXA_RESERVA, this.txtOperacaoBaixaReserva.DisplayText, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todas);
        }
        #endregion

        #region CLIENTE
        /// <summary>
        /// Zero code shows as an empty box; the name label follows the selected client.
        /// </summary>
        private void fillCliente()
        {
            txtCliente.Text = selCli_For.Codigo.ToString();
            this.lblCliente__Nome.Label = selCli_For.Nome;
            if (selCli_For.Codigo == 0) txtCliente.Text = string.Empty;
        }
        /// <summary>
        /// Searches clients only, in the OUTROS search window context. The selected object becomes
        /// the default client.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            using (MibeVio.CRM.Cliente_SearchUI form = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true))
            {
                form.ShowDialog();
                selCli_For = form.selectedObject;
                fillCliente();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchCliente(txtCliente.Text);
        }
        /// <summary>
        /// Empty or non-numeric text clears the default client. "123" loads client 123 through
        /// Cli_ForBLL.get, while "abc" gives an empty Cli_For.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(txtCliente.Text))
            {
                long vK;

                if (long.TryParse(txtCliente.Text, out vK))
                {
                    selCli_For = Cli_ForBLL.get(txtCliente.getLongValue());
                }
                else selCli_For = new Cli_For();
            }
            else selCli_For = new Cli_For();

            fillCliente();
        }
        /// <summary>
        /// Lets a new client be registered and used as the default. ExceptionFP messages go to the
        /// status bar, other errors to a message box.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.CRM.ClienteUI form = new MibeVio.CRM.ClienteUI(true))
                {
                    form.ShowDialog();
                    selCli_For = form.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP vEx) { this.bStatus.Content = vEx.getExceptionMessage(); }
            catch (Exception vEx) { MessageBox.Show(vEx.getExceptionMessage()); }
        }
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }
        #endregion

        #region CAIXA
        /// <summary>
        /// Same display rule as the other lookups: code and name, with zero shown as blank.
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            this.lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
        }
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search form = new CaixaUI_Search(start_filtro))
            {
                form.ShowDialog();
                selCaixa = form.selectedObject;
                fillCaixa();
            }
        }
        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchCaixa(txtCaixa.Text);
        }
        /// <summary>
        /// Clears the status bar and resolves the typed code. "12" loads cash register 12, while
        /// "abc" or an empty box gives an empty Caixa.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            if (!String.IsNullOrEmpty(txtCaixa.Text))
            {
                int vK;
                if (Int32.TryParse(txtCaixa.Text, out vK))
                {
                    selCaixa = CaixaBLL.get(int.Parse(txtCaixa.Text));
                }
                else selCaixa = new Caixa();
            }
            else selCaixa = new Caixa();
            fillCaixa();
        }
        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }
        #endregion

        #region FILIAL
        private void fillFilial()
        {
            this.txtFilial.Text = selFilial.Codigo.ToString();
            this.lblFilial__Nome.Label = selFilial.Nome;
            if (selFilial.Codigo == 0) this.txtFilial.Text = string.Empty;
        }
        /// <summary>
        /// Exceptions propagate to the key and click handlers, which show their Message.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            try
            {
                FilialUI_Search form = new FilialUI_Search(start_filtro);
                form.ShowDialog();
                selFilial = form.filialSelected;
                fillFilial();
            }
            catch (Exception) { throw; }
        }
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down) this.callFilialSearch(txtFilial.Text);
            }
            catch (Exception vEx) { MessageBox.Show(vEx.Message); }
        }
        /// <summary>
        /// Resolves the branch from the typed code with no parse check of its own. An empty box
        /// reads as 0 and shows as blank through fillFilial.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            selFilial = FilialBLL.get(txtFilial.getIntValue(), true);
            fillFilial();
        }
        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callFilialSearch(txtFilial.Text);
            }
            catch (Exception vEx) { MessageBox.Show(vEx.Message); }
        }
        #endregion

        #region BALANÇA
        /// <summary>
        /// Turning the scale off disables its settings and zeroes digits and error margin, both in
        /// the editors and on selObject.
        /// </summary>
        private void chkBalancaUtiliza_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            layInfoBalanca.IsEnabled = ((CheckEdit)sender).IsChecked.Value;
            if (!layInfoBalanca.IsEnabled)
            {
                txtBalancaDigitos.EditValue = txtMargemErroBalanca.EditValue = 0;
                selObject.BalancaDigitos = 0;
                selObject.MargemErroBalanca = 0;
            }
        }
        #endregion

        /// <summary>
        /// Turning credit off also unchecks and disables change as credit, which in turn drives the
        /// change-moment combo.
        /// </summary>
        private void chkPermiteCredito_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            CheckEdit chkEdit = new CheckEdit();
            chkEdit = (CheckEdit)sender;
            if (chkEdit.IsChecked.Value)
            {
                chkTrocoEmCredito.IsEnabled = true;
            }
            else
            {
                chkTrocoEmCredito.IsChecked = false;
                chkTrocoEmCredito.IsEnabled = false;
            }
        }

        /// <summary>
        /// Loads the stored configuration into the form once the grid has loaded.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            fillForm();
        }

        /// <summary>
        /// Escape closes without saving. F2 saves only when the CPF threshold and wholesale
        /// quantity and value editors report no validation error.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            bool isValid = !txtSolicitaCPFAPartirDe.HasValidationError && !txtAlterarTabelaQtd.HasValidationError && !txtAlterarTabelaValor.HasValidationError;

            if (e.Key == Key.Escape) this.Close();
            else if (e.Key == Key.F2 && isValid) salvarConfig();
        }

        /// <summary>
        /// Swaps the caption of chkSolicVendedor so it describes when the seller is requested, as
        /// fillForm does on load.
        /// </summary>
        private void chkManterVendedorDoMovimento_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            CheckEdit chk = new CheckEdit();
            chk = (CheckEdit)sender;
            if (chk.IsChecked.Value)
                this.chkSolicVendedor.Content = SOLICITAR_VENDEDOR_ABRIR_VND;
            else this.chkSolicVendedor.Content = SOLICITAR_VENDEDOR_SEMPRE;
        }

        /// <summary>
        /// Overdue instalments, "don't sell without limit" and "hide limit" are editable only while
        /// the credit limit check is on; their checked states are left as they are.
        /// </summary>
        private void ChkClienteVerificaLimite_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.chkNaoVenderSemLimite.IsEnabled = this.chkVerificarPrestacoes.IsEnabled = this.chkNaoExibirLimiteCredito.IsEnabled = this.chkVerificarLimiteCredito.IsChecked.Value;
        }

        /// <summary>
        /// Every change enables or disables the moment combo and resets it to its first entry.
        /// </summary>
        private void ChkTrocoEmCredito_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.cbeTrocoMomento.IsEnabled = ((CheckEdit)sender).IsChecked.Value;
            this.cbeTrocoMomento.SelectedIndex = 0;
        }

        #region LAYOUTS AREA IMPRESSAO
        private void btnDelAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try { callDelAreaImpressao(); }
            catch (Exception vEx) { MessageBox.Show(vEx.getExceptionMessage()); }
        }

        /// <summary>
        /// Removes the grid's selected area from selObject.AreasImpressao and rebinds. The removal
        /// is persisted only on save.
        /// </summary>
        private void callDelAreaImpressao()
        {
            try
            {
                if (this.gridAreas_Impressao.SelectedItem.isNull()) throw new ExceptionFP("Selecione um registro");

                var areaImpressao = (AreaImpressaoSaidaConfig)this.gridAreas_Impressao.SelectedItem;

                this.selObject.AreasImpressao.Remove(areaImpressao);

                this.fillListAreasImpressao();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// The area picked in the dialog becomes selAreaImpressao and is shown in the lookup.
        /// Errors propagate to the caller.
        /// </summary>
        private void callSearchAreasImpressao(string start_filtro)
        {
            try
            {
                using (Area_Impressao_SearchUI form = new Area_Impressao_SearchUI(start_filtro))
                {
                    form.ShowDialog();
                    selAreaImpressao = form.selectedObject;
                    fillAreaImpressao();
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Zero code leaves the box blank, matching the other lookups.
        /// </summary>
        private void fillAreaImpressao()
        {
            this.txtAreaImpressao.Text = selAreaImpressao.Codigo.ToString();
            this.lblArea__Nome.Label = selAreaImpressao.Nome;
            if (selAreaImpressao.Codigo == 0) this.txtAreaImpressao.Text = string.Empty;
        }

        private void btnAddAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try { callAddAreaImpressao(); }
            catch (Exception vEx) { MessageBox.Show(vEx.getExceptionMessage()); }
        }

        /// <summary>
        /// An area with an empty Ide or no printer chosen (SelectedIndex -1) cannot be added.
        /// </summary>
        private void validAddAreaImpressao()
        {
            if (selAreaImpressao.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Selecione uma área de impressão");
            if (cbxImpressoras.SelectedIndex == -1) throw new ExceptionFP("Selecione uma impressora");
        }

        /// <summary>
        /// Venda_Rapida_PDV_ConfigBLL.addAreaImpressao receives the configuration, the chosen area
        /// and the printer name. The grid is then rebound, the inputs are cleared and the last row
        /// is focused.
        /// </summary>
        private void callAddAreaImpressao()
        {
            try
            {
                Venda_Rapida_PDV_ConfigBLL.addAreaImpressao(selObject, selAreaImpressao, cbxImpressoras.getStringValue());

                fillListAreasImpressao();
                clearAreaImpressao();
                this.tableView.MoveLastRow();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Resets both area and printer so the next add starts empty.
        /// </summary>
        private void clearAreaImpressao()
        {
            this.selAreaImpressao = new Area_Impressao();
            this.fillAreaImpressao();
            this.cbxImpressoras.SelectedIndex = -1;
        }

        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try { this.callSearchAreasImpressao(this.txtAreaImpressao.Text); }
            catch (Exception vEx) { MessageBox.Show(vEx.Message); }
        }

        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down) this.callSearchAreasImpressao(this.txtAreaImpressao.Text);
            }
            catch (Exception vEx) { MessageBox.Show(vEx.Message); }
        }

        /// <summary>
        /// Resolves the typed area code. Non-numeric or empty text clears it. Errors are shown and
        /// then rethrown.
        /// </summary>
        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(this.txtAreaImpressao.Text))
                {
                    int vK;
                    if (Int32.TryParse(txtAreaImpressao.Text, out vK))
                        this.selAreaImpressao = Area_ImpressaoBLL.get(int.Parse(this.txtAreaImpressao.Text));
                    else selAreaImpressao = new Area_Impressao();
                }
                else selAreaImpressao = new Area_Impressao();

                fillAreaImpressao();
            }
            catch (Exception vEx)
            {
                MessageBox.Show(vEx.Message);
                throw;
            }
        }

        /// <summary>
        /// Rebinds the grid to selObject.AreasImpressao and refreshes it, so additions and removals
        /// made on that list appear.
        /// </summary>
        private void fillListAreasImpressao()
        {
            //atribuindo lista ao grid
            this.gridAreas_Impressao.ItemsSource = selObject.AreasImpressao;
            this.gridAreas_Impressao.RefreshData();
        }

        /// <summary>
        /// Each installed printer name is both text and value, so getStringValue yields the name
        /// stored with the area. Starting at -1 leaves no printer preselected.
        /// </summary>
        private void fillcbxImpressoras()
        {
            try
            {
                List<ItemCombobox> lista = new List<ItemCombobox>();

                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    ItemCombobox item = new ItemCombobox();

                    item.Text = printer;
                    item.Value = printer;
                    lista.Add(item);
                }

                cbxImpressoras.ItemsSource = lista;
                //Limpando cbx de impressoras
                cbxImpressoras.SelectedIndex = -1;
            }
            catch (Exception) { throw; }
        }
        #endregion

        /// <summary>
        /// Enables or disables the multi-NF timeout and polling interval editors together.
        /// </summary>
        private void habilitaCamposMultiNf(bool enable)
        {
            txtTimeoutRetornoMultiNf.IsEnabled = enable;
            txtIntervaloConsultaMultiNf.IsEnabled = enable;
        }

        private void chkTrabalharComMultiNf_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            CheckEdit chk = sender as CheckEdit;
            habilitaCamposMultiNf(chk.IsChecked.Value);
        }

        /// <summary>
        /// Shows the delivery options only while delivery is enabled.
        /// </summary>
        private void chkAtivarDelivery_Checked(object sender, RoutedEventArgs e)
        {
            layDelivery.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides delivery options and resets the charge type to NENHUM and the fee to 0m, a decimal
        /// literal for the fee editor.
        /// </summary>
        private void chkAtivarDelivery_Unchecked(object sender, RoutedEventArgs e)
        {
            layDelivery.Visibility = Visibility.Collapsed;
            cbxTipoCobrancaTaxaEntrega.selectIndexFromIntValue((int)Gourmet_Config.COBRANCA_TAXA_ENTREGA.NENHUM);
            txtValorTaxaEntrega.EditValue = 0m;
        }

        /// <summary>
        /// The fee value is visible only for the per-order charge type, the only case in which
        /// salvarConfig saves it.
        /// </summary>
        private void cbxTaxaEntrega_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.liValorTaxaEntrega.Visibility = this.cbxTipoCobrancaTaxaEntrega.getIntValue(false).Equals((int)Gourmet_Config.COBRANCA_TAXA_ENTREGA.POR_PEDIDO) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ChkProdSemEstoque_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.fillProdSemEstoque(((CheckEdit)sender).IsChecked.Value);
        }

        /// <summary>
        /// Allowing sales without stock disables both stock checks and unchecks them. Turning it
        /// off only re-enables them.
        /// </summary>
        private void fillProdSemEstoque(bool value)
        {
            chkVerificarEstoque.IsEnabled = !value;
            chkVerificarEstoqueAntesRecebimento.IsEnabled = !value;
            if (value)
            {
                chkVerificarEstoque.IsChecked = false;
                chkVerificarEstoqueAntesRecebimento.IsChecked = false;
            }
        }

        /// <summary>
        /// Puts the folder chosen through CommonBLL.callLocalizarCaminhoPasta into the turnstile
        /// path box.
        /// </summary>
        private void btnLocalizarCaminhoCatraca_Click(object sender, RoutedEventArgs e)
        {
            this.txtCaminhoPastaCatraca.EditValue = CommonBLL.callLocalizarCaminhoPasta();
        }

        /// <summary>
        /// A zero model disables and clears the path, so validConfig's path rule is met. Any other
        /// model re-enables path and browse button.
        /// </summary>
        private void cbxModeloCatraca_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (cbxTipoCatracaIntegrada.getIntValue(false).isZero())
            {
                this.btnLocalizarCaminhoCatraca.IsEnabled = this.txtCaminhoPastaCatraca.IsEnabled = false;
                this.txtCaminhoPastaCatraca.EditValue = string.Empty;
            }
            else
            {
                this.btnLocalizarCaminhoCatraca.IsEnabled = this.txtCaminhoPastaCatraca.IsEnabled = true;
            }
        }

        /// <summary>
        /// Freight type is editable only with automatic freight. Turning that off resets the type
        /// to NA.
        /// </summary>
        private void chkCalcularFreteAutomatico_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.cbTipoFretePadrao.IsEnabled = this.chkCalcularFreteAutomatico.IsChecked.Value;

            if (!this.chkCalcularFreteAutomatico.IsChecked.Value) this.cbTipoFretePadrao.selectIndexFromIntValue((int)TipoFreteEnumerator.NA);
        }

        /// <summary>
        /// Thresholds are editable only when a non-blank wholesale table is selected.
        /// </summary>
        private void cbxTabelaParaAtacado_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.txtAlterarTabelaQtd.IsEnabled = this.txtAlterarTabelaValor.IsEnabled = this.cbxTabelaParaAtacado.toObj<TabelaPreco>().Ide.isNotEmpty();
        }

        #region Metodos de IDisposable
        /// <summary>
        /// Releases nothing; the body is empty.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
    }
}
