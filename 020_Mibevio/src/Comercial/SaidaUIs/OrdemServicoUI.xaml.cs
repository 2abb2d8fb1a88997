/*
 * Window for editing a service-order movement. Both constructors run the same setup: it checks the
 * current user and access permission, loads the screen configuration and the default operation,
 * seller and client, sets up TEF, the priority combo and the plate-API group, and clears the form.
 * The constructor that takes a Movimento then fills every panel from that movement. Any failure
 * during filling is reported in the status bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using Util.Extensions;
using BLL.Configs;
using BLL;
using Entity.Configs;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Docking;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for OrdemServicoUI.xaml
    /// </summary>
    public partial class OrdemServicoUI : DevExpress.Xpf.Core.ThemedWindow {
        #region Variáveis
        /// <summary>
        /// Set only by the constructor that receives a movement. fillForm and
        /// selectComboTabelaPreco read it, so the parameterless constructor leaves it null.
        /// </summary>
        public Movimento movimento;
        public Movimento movFilhoProduto = new Movimento();
        public Movimento movFilhoServico = new Movimento();
        public string strComplemento = string.Empty;
        private bool focadoQuantidade = false;
        private bool blnAlterado = false;
        private bool _handler = false;
        private bool isWindowClosing = false;

        private decimal dcmEstoqueAtual = 0;
        private decimal dcmValorFinal = 0;
        public Produto selProduto;
        public List<TabelaPreco> listTabelaPreco;
        private decimal acrescimoProduto = 0;


        private const string strCancelaNFe = "Cancelou NF-e saída Filial";
        private const string strCancelaNFCe = "Cancelou NFC-e saída Filial";
        private const string strCancelaCFe = "Cancelou CF-e saída Filial";
        private const string strCancelaNfse = "Cancelou NFS-e saída Filial";

        private bool flagFatorConversao = false;

        private bool flagVendaPorDimensao = false;

        private decimal dimensaoLargura = 0;
        private decimal dimensaoAltura = 0;
        private decimal dimensaoProfundidade = 0;

        private TipoBuscaProduto tipoProduto;
        private ProdutoComposicao selComposicao;
        private List<OS_Tipo> tiposOS;
        private List<OS_Situacao> situacaoOS;

        private Operacao operacaoPadrao = new Operacao();
        private Cli_For clientePadrao = new Cli_For();
        private Funcionario vendedorPadrao = new Funcionario();
        private OrdemServicoConfig configTela = new OrdemServicoConfig();
        private MovimentoOsConfig osConfig = new MovimentoOsConfig();
        private Estoque_Atual estoqueAtual = new Estoque_Atual();
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        private Funcionario userLiberou = new Funcionario();
        #endregion Variáveis

        #region Construtor

        public OrdemServicoUI() {
            initializeComponent();
        }

        public OrdemServicoUI(Movimento mov) {
            // initializeComponent runs before the movement is assigned, so clearForm resets the
            // screen first and the values written by fillForm are not wiped afterward.
            initializeComponent();
            movimento = mov;
            fillForm();
        }
        #endregion Construtor

        #region Métodos
        public void initializeComponent() {
            App.valCurrentUserActive();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.TelaOrdemServico, TipoPermissionEnumerator.Acessar);
            configTela = OrdemServicoConfigBLL.get();
            SaidaUI.inicializaTef();
            // The default operation, seller and client are all derived from configTela, so
            // configTela must be loaded on the line above first.
            operacaoPadrao = OrdemServicoConfigBLL.getOperacaoPadrao(configTela);
            vendedorPadrao = OrdemServicoConfigBLL.getVendedorPadrao(configTela);
            clientePadrao = OrdemServicoConfigBLL.getClientePadrao(configTela);
            WindowState = configTela.AbrirMaximizado ? WindowState.Maximized : WindowState.Normal;

            // The TEF item is shown only when the screen configuration enables TEF.
            biTef.IsVisible = configTela.UtilizarTef;
            cbxPrioridade.fillFrom_PRIORIDADE(false);
            // The plate-API ribbon group appears only when the logged-in branch has a non-empty
            // TokenApiPlacas.
            rpgApiPlacas.IsVisible = Login.get.Filial.TokenApiPlacas.isNotEmpty();
            // clearForm runs last, after the configuration and the defaults have been loaded.
            clearForm();
        }

        /// <summary>
        /// Método para carregar os dados de um movimento em específico na tela
        /// </summary>
        private void fillForm() {
            // Order matters: fillComboTabelaPreco fills listTabelaPreco before
            // selectComboTabelaPreco searches it. If a step throws, the steps after it are skipped
            // and only the message is shown.
            try {
                lblSequencia.Label = movimento.Sequencia.emptyIfZero();
                lblData.Label = movimento.Data.toStringDateOrEmpty();
                fillVendedor();
                fillVendedor2();
                fillOperacao();
                fillComboTabelaPreco();
                fillOutrosCampos();
                fillListProdutos();
                carregarMovimentoFilho();
                fillDocFiscais();
                fillBorderOS();
                fillLimiteDisponivel();
                setLayoutEnabled();
                selectComboTabelaPreco();
                fillIconEfetivado();
                fillCliente();
                fillFinanceiros();
                gridControl.RefreshData();
            } catch (Exception ex) {
                // The exception is not rethrown. The window stays open with whatever was filled
                // before the failure.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void selectComboTabelaPreco() {
            // A saved movement (non-empty Ide) is matched by the table name stored on it. A new
            // one uses the configured default table, matched by Ide, or else the first table. An
            // empty TabelaPreco is used only when no default is configured and the list is empty.
            // Find yields null when no table matches.
            if (movimento.Ide.isNotEmpty())
                cbxTabela.SelectedItem = listTabelaPreco.Find(i => i.Nome.Equals(movimento.Tabela_Preco));
            else
                cbxTabela.SelectedItem = configTela.TabelaPadrao.isNotEmpty() ? listTabelaPreco.Find(i => i.Ide.Equals(configTela.TabelaPadrao)) : listTabelaPreco.FirstOrDefault() ?? new TabelaPreco();
        }

        private void fillComboTabelaPreco() {
            // Cost tables are offered only when the configuration shows them and the negative
            // permission check for hiding cost prices returns true. The list is filtered for the
            // logged-in user.
            listTabelaPreco = TabelaPrecoBLL.listOnlyTabelaPermitida(configTela.MostrarTabelaCusto && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir), Login.get.User);
            cbxTabela.ItemsSource = listTabelaPreco;
            // RefreshData is called after replacing ItemsSource so the combo shows the new list.
            cbxTabela.RefreshData();
        }

        #endregion Métodos

        /// <summary>
        /// Calling it with no argument clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
