/*
 * Builds the product registration window. Each constructor runs initializeWindow, which checks the
 * user and permission, logs the access, loads configuration, fills the combos and branch lists and
 * clears the form; the constructor then assigns the product to edit. Constructors that receive a
 * product call lightRealoadProduto after that assignment, and the date-range one also opens the
 * history tab and shows movements for that range. fillForm copies the fields of obj into the
 * controls and into selection fields such as selClasse, selGrupo and marca, and loads the related
 * grids and lists. It does so only for a product that has a code or comes from outside
 * (addExterno).
 */
using Newtonsoft.Json;
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Dynamic;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors;
using Util;
using Entity;
using Util.CustomClasses;
using Util.Collections;
using Entity.Models;
using Util.Enumerators;
using User = Entity.Login;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using BLL.Configs;
using BLL;
using Entity.Models.View;
using Entity.Configs;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using DevExpress.Xpf.Printing;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling;
using DevExpress.XtraPrinting.Native;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators;
using static Entity.Enumerators.DfeEnumerators;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : DXRibbonWindow, IDisposable
    {
        #region Propriedades

        /// <summary>
        /// Branches for the window's bindings (the window is its own DataContext), with an extra
        /// entry named "Todas" at index 0 added in initializeWindow.
        /// </summary>
        public List<Filial> Filiais { get; set; }
        /// <summary>
        /// Branch list copied from FilialBLL.listAll through DeepCopyByExpressionTrees before
        /// "Todas" is inserted, so with three branches Filiais holds four items and this list
        /// three.
        /// </summary>
        public List<Filial> FiliaisValidade { get; set; }
        private ObservableCollection<ItemCombobox> _opcoesFilialEfetivarEstoque { get; set; }
        /// <summary>
        /// Static, so it is shared by every ProdutoUI in the process and stays true once the first
        /// window has run initializeWindow.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// Método para colocar as imagens na mesma proporção quando o parent do bind do item da lista de imagens mudar de tamanho
        /// </summary>
        private void layoutImagesItemsSizeChanged(object sender, ValueChangedEventArgs<Size> e)
        {
            // Copies the size, changes one dimension and writes it back: when the new width is
            // finite the height becomes NaN, otherwise the width does, so only the finite
            // dimension keeps a fixed value.
            var size = flcImagemLista.MaximizedElementOriginalSize;
            if (!Double.IsInfinity(e.NewValue.Width)) size.Height = Double.NaN;
            else size.Width = Double.NaN;
            flcImagemLista.MaximizedElementOriginalSize = size;
        }

        #endregion

        public void Dispose()
        {
        }

        private bool loadEstoque = false;
        private bool loadFotosUrl = false;
        private List<Entity.Produto_Comissao> selComissao = new List<Entity.Produto_Comissao>();
        private ObservableCollection<Entity.ProdutoPreco> precosProdutoObservableCollection = new ObservableCollection<Entity.ProdutoPreco>();
        /// <summary>
        /// Set only by the constructor that takes addExt; when true, fillForm fills the form even
        /// for a product whose Codigo is empty.
        /// </summary>
        private bool addExterno = false;
        private List<Entity.Produto_Fornecedores> listFornecedores = new List<Entity.Produto_Fornecedores>();
        private Entity.Produto_Fornecedores objFornecedor = new Entity.Produto_Fornecedores();
        private string currentTab = string.Empty;
        public Entity.ProdutoValidade newItemValidade = new Entity.ProdutoValidade();
        public ObservableCollection<Entity.ProdutoValidade> itemsValidade = new ObservableCollection<Entity.ProdutoValidade>();
        public ObservableCollection<Entity.ProdutoCodigoAdicional> itemsCodigoAdicional = new ObservableCollection<Entity.ProdutoCodigoAdicional>();
        public bool isLocked = false;
        private Entity.Foto selFoto = new Entity.Foto();
        private Entity.Foto fotoToDelete = new Entity.Foto();
        /// <summary>
        /// As a field initializer, TipoVariacaoBLL.listAll runs before any constructor body, and so
        /// before initializeWindow's user and permission checks.
        /// </summary>
        public List<Entity.TipoVariacao> listTipoVariacao = TipoVariacaoBLL.listAll();
        private Entity.CampanhaPromocional campanhaProduto = new Entity.CampanhaPromocional();
        private List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel> estoques = new List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel>();
        public List<Entity.ProdutoUltimaCompra> dadosUltimaCompra = new List<Entity.ProdutoUltimaCompra>();
        public BackgroundWorker workerImendes = null;
        private string erroWorkerImendes = string.Empty;
        private string nomeAnterior = string.Empty;
        private bool inicializando = true;
        private string _mask = "n0";

        public ProdutoUI()
        {
            // obj is already a new Produto when initializeWindow runs; this is the only
            // constructor that sets closeOnDialog to true, and the field otherwise stays false.
            obj = new Entity.Produto();
            closeOnDialog = true;
            initializeWindow();
        }

        public ProdutoUI(Entity.Produto o)
        {
            initializeWindow();
            // The product is assigned only after initializeWindow has cleared the form, and
            // lightRealoadProduto is called once it is in place.
            obj = o;
            lightRealoadProduto();
        }

        public ProdutoUI(Entity.Produto o, bool addExt)
        {
            initializeWindow();
            obj = o;
            addExterno = addExt;
            // Adds the standard cost from the product's first cost on the same object, before
            // lightRealoadProduto runs.
            ProdutoPrecoBLL.addCustoPadraoByCusto1Produto(obj);
            lightRealoadProduto();

            // Runs after the reload and overwrites the code box: it is empty when
            // config.BloquearCodProduto is set, and otherwise holds the next code from
            // ProdutoBLL.nextCodigo.
            txtCodigo.Text = config.BloquearCodProduto ? string.Empty : ProdutoBLL.nextCodigo().ToString();
            // fillForm disables cbTipo for every product it fills, and addExterno makes it fill,
            // so enabling it here lets the type of an external product still be chosen.
            cbTipo.IsEnabled = true;
        }

        public ProdutoUI(Entity.Produto produto, DateRangeVr dateRange)
        {

            initializeWindow();
            obj = produto;
            lightRealoadProduto();

            // callVisualizarMovimento is called only after the history tab is selected and both
            // date editors hold the start and end of dateRange.
            tabMovimentar.SelectTabItem(tabHistorico);
            txtDataINMovimento.EditValue = dateRange.StartDate;
            txtDataFNMovimento.EditValue = dateRange.EndDate;
            callVisualizarMovimento();
        }

        private void initializeWindow()
        {
            // User validity is checked first, before the theme, InitializeComponent or any data
            // load.
            App.valCurrentUserActive(User.get.TipoSerial);

            // The theme is applied to the window before InitializeComponent builds its content.
            ThemeManager.SetThemeName(this, User.get.User.getTheme());
            InitializeComponent();
            // GridControlLocalizer.Active is static, so this localizer applies to every DevExpress
            // grid in the process, not only to this window's grids.
            GridControlLocalizer.Active = new CustomDXGridLocalizer("clique aqui para incluir");

            
            CommonBLL.verifBlockedByModoBridge();
            // Access permission is validated before the access is written to the log by
            // LogBLL.save.
            PermissionValidatorBLL.valPermissao(Tela.Produto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
                Tela.Produto.logAcessou(), Tela.Produto, false);

            this.DataContext = this;

            currentTab = tabBasico.Name;

            // config is read here and used below for the history-description ribbon items, and
            // later by fillForm and the addExt constructor for the code box.
            config = ProdutoConfigBLL.get();
            configHistorico = MovimentoConfigBLL.get(Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.HISTORICO_PRODUTO);
            BLL.Configs.Tabela_Preco_ConfigBLL.valTabelaCustoPadraoConfigurada();
            // Only the price tables the current user is allowed to use are offered for promotions.
            cbTabelaPromocao.ItemsSource = TabelaPrecoBLL.listOnlyTabelaPermitida(false, User.get.User);
            cbTabelaPromocao.RefreshData();

            cbOrigem.fillFrom_ORIGEM_MERCADORIA();

            cbIndicadorImportacaoCombustivel.Items.AddRange(EnumExtends<IndicadorImportacaoCombustivelEnumerator>.getRangeItemComboBoxByEnum());
            cbUfCombustivel.Items.AddRange(EnumExtends<UF>.getRangeItemComboBoxByEnum());
            // The blank item goes in at index 0, after the UF list; fillForm selects this combo by
            // integer, and the blank item carries "0".
            cbUfCombustivel.Items.Insert(0, new ItemCombobox() { Text = string.Empty, Value = "0" });

            cbTipoMercadoria.ItemsSource = Util.Enum<TipoMercadoriaProduto>.toItemCombobox;
            cbTipoMercadoria.RefreshData();

            cbTipoComissao.fillByEnum<ProdutoTipoComissaoEnumerator>(false);

            cbVendaPorDimensao.fillByEnum<Produto.VENDA_POR_DIMENSAO>();
            // The "Sem promoção" item with ProdutoPromocao.TIPO.NONE is added before fillByEnum
            // adds the enum items.
            cbTipoPromocao.Items.Add(new ItemCombobox(ProdutoPromocao.TIPO.NONE.toInt(), "Sem promoção"));
            cbTipoPromocao.fillByEnum<ProdutoPromocao.TIPO>(true);
            // The nutrition facts and the fuel's UF start blank: a product without them keeps them empty.
            foreach (var cb in new[] { cbUnidadePorcao, cbMedidaCaseiraDecimal, cbMedidaCaseira, cbUF }) cb.Items.Add(new ItemCombobox() { Text = string.Empty, Value = string.Empty });
            cbUnidadePorcao.fillByEnum<InformacaoNutricional.UNIDADE_PORCAO>();
            cbMedidaCaseiraDecimal.fillByEnum<InformacaoNutricional.MEDIDA_CASEIRA_DECIMAL>();
            cbMedidaCaseira.fillByEnum<InformacaoNutricional.MEDIDA_CASEIRA>();
            // Text and Value both hold the UF description, which matches fillForm setting
            // cbUF.Text straight from obj.UFCons.
            cbUF.Items.AddRange(EnumExtends<UF>.toList().Select(i => new ItemCombobox() { Text = i.toStringDescription(), Value = i.toStringDescription() }).ToArray());

            // Both the history-description item and the tax ribbon group are shown only when
            // config.GerarHistoricoDescricao is true.
            bbiHistoricoDescricao.IsVisible = rpgImposto.IsVisible = config.GerarHistoricoDescricao;

            Filiais = FilialBLL.listAll();
            FiliaisValidade = DeepCopyByExpressionTrees.deepCloneByExpressionTree(Filiais, null);
            // Inserted after the copy, so only Filiais has this entry, and only its Nome is set.
            Filiais.Insert(0, new Filial() { Nome = "Todas" });

            configureGridHistorico();
            gcMovimento.ShowLoadingPanel = false;
            createFiliasCydaros();
            // clearForm runs after the grids, combos and branch lists are set up, leaving the
            // window with an empty product form.
            clearForm();

            // This registers a class-wide handler for every TextEdit. It is not limited to this
            // window, so only the first window registers it.
            if (!selectAllRegistrado)
            {
                // The flag is set as the handler is registered, and because it is static, later
                // windows skip this block.
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, arg) => {
                }));
            }

            // Runs last, after clearForm has reset the form.
            fillGeracaoAutomaticaCodigo();
        }

        public bool closeOnDialog = false;

        #region Select Values
        private void fillForm()
        {

            // Nothing is filled for a product with an empty Codigo unless it came from outside; in
            // that case the controls keep what clearForm left.
            if (obj.Codigo.isNotEmpty() || addExterno)
            {
                txtIde.EditValue = obj.Ide;
                txtCodigo.Text = obj.Codigo.ToString();
                txtNome.Text = obj.Nome.formatMaxLenght(120);
                txtNomeApelido.Text = obj.NomeApelido.formatMaxLenght(120);
                txtNomeNF.Text = obj.NomeNF.formatMaxLenght(120);
                cbTipo.selectIndexFromStringValue(obj.Tipo);

                // Each lookup (classe, subclasse, grupo, familia, tax class, print area, CEST) is
                // kept in its sel field, with its Codigo in the text box and its Nome in the
                // label.
                selClasse = obj.objClasse;
                txtClasse.Text = selClasse.Codigo.ToString();
                lblClasse__Nome.Label = selClasse.Nome;

                selSubclasse = obj.objSubclasse;
                txtSubclasse.Text = selSubclasse.Codigo.ToString();
                lblSubclasse__Nome.Label = selSubclasse.Nome;

                selGrupo = obj.objGrupo;
                txtGrupo.Text = selGrupo.Codigo.ToString();
                lblGrupo__Nome.Label = selGrupo.Nome;

                selFamilia = obj.objFamilia;
                txtFamilia.Text = selFamilia.Codigo.ToString();
                lblFamilia__Nome.Label = selFamilia.Nome;

                selClasseImposto = obj.ClasseImposto;
                txtClasse_Imposto.Text = selClasseImposto.Codigo.ToString();
                lblClasse_Imposto__Nome.Label = selClasseImposto.Nome;

                selArea_Impressao = obj.Area_Impressao;
                txtArea_Impressao.Text = selArea_Impressao.Codigo.ToString();
                lblArea_Impressao__Nome.Label = selArea_Impressao.Nome;

                selCEST = obj.CESTobj;
                txtCEST.Text = selCEST.Codigo;
                lblCEST__Nome.Label = selCEST.Nome;

                marca = obj.objMarca;
                fillMarca();
                
                txtNCM.Text = obj.NCM;
                fillCargaTributaria();
                chkAlertaNoItem.IsChecked = obj.ExibirObsVenda;
                txtObs.Text = obj.Obs;
                // A default date shows as an empty box instead of a date.
                txtDataCadastro.Text = obj.Data_Cadastro.isNotDefaultDate() ? obj.Data_Cadastro.Date.ToShortDateString() : string.Empty;
                txtDataEdit.Text = obj.Ultima_Alteracao.isNotDefaultDate() ? obj.Ultima_Alteracao.Date.ToShortDateString() : string.Empty;

                txtCodigo_Fabricante1.Text = obj.Codigo_Fabricante1;
                txtCodigo_Fabricante2.Text = obj.Codigo_Fabricante2;
                txtCodigo_EAN.Text = obj.Codigo_EAN;

                chkControla_Estoque.IsChecked = obj.Controlar_Estoque;
                chkFracionado.IsChecked = obj.Fracionado;

                // Decimal places are loaded only for fractioned products; for others the box keeps
                // its previous value.
                if (obj.Fracionado)
                    txtQtdDecimais.EditValue = obj.Qtde_Decimal;

                chkVendaPreco.IsChecked = obj.Venda_Por_Preco;
                chkCompraPreco.IsChecked = obj.Compra_Por_Preco;
                // Selling by price can be toggled only for fractioned products.
                chkVendaPreco.IsEnabled = obj.Fracionado;
                txtDesconto_Maximo_Perc.EditValue = obj.Desconto_Maximo_Perc;
                chkInativo.IsChecked = obj.Inativo;
                chkExigeSenha.IsChecked = obj.ExigeSenha;
                chkBloqueado.IsChecked = obj.Bloqueado;
                chkBloqueadoParaVenda.IsChecked = obj.BloqueadoParaVenda;
                chkComplemento.IsChecked = obj.Complemento;
                chkCasasDecimais.IsChecked = obj.Utiliza_Mais_De_2_Casas_Decimais;

                // Price decimal places are loaded only when the product uses more than two decimal
                // places.
                if (obj.Utiliza_Mais_De_2_Casas_Decimais)
                    txtPrecoDecimais.EditValue = obj.Preco_Decimal;

                chkExportarBalanca.IsChecked = obj.Exportar_Balanca;

                chkImprimirDataEmbalagem.IsChecked = obj.ImprimeDataEmbalagem;
                chkConfirmarPeso.IsChecked = obj.ConfirmarPeso;
                txtDepartamento.Text = obj.Departamento.ToString();
                selClassificacao_Mercadologica = obj.Classificacao_Mercadologica;
                lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(obj.Classificacao_Mercadologica);                
                txtLocalizacao.Text = obj.Localizacao;
                
                chkInsumo.IsChecked = obj.Insumo;
                chkFabricado.IsChecked = obj.Fabricado;
                chkDesagregado.IsChecked = obj.Desagregado;
                chkSincronizaWeb.IsChecked = obj.SincronizaWeb;
                chkSincronizarNuvemShop.IsChecked = obj.SincronizarNuvemShop;


                chkVariavel.IsChecked = obj.Variavel;
                txtIdMercos.EditValue = obj.IdMercos;
                
                txtIdNuvemShop.EditValue  = obj.IdNuvemShop;
                txtVariacaoIdNuvemShop.EditValue = obj.IdVariantNuvemShop;
                txtIdTelriBex.EditValue = obj.IdTelriBex;
                txtAlteradoPor.EditValue = obj.AlteradoPor.Apelido;
                chkProdutoCouvert.IsChecked = obj.Produto_Couvert;
                cbSincronizarIfood.selectIndexFromIntValue(obj.SincronizarIfood);
                chkImpressaoIndividual.IsChecked = obj.ImpressaoIndividual;
                chkAdicional.IsChecked = obj.Adicional;
                txtMaxAdicionais.EditValue = obj.Adicional_Max;
                txtMaxAdicionais.IsEnabled = !(bool)chkAdicional.IsChecked;
                chkCombinado.IsChecked = obj.Combinado;
                txtMaxCombinacoes.EditValue = obj.Combinado_Qtde_Maxima;
                // The maximum number of combinations can be edited only while Combinado is
                // checked.
                txtMaxCombinacoes.IsEnabled = (bool)chkCombinado.IsChecked;
                selCombinado_Classificacao = obj.Combinado_Classificacao;
                lbltxtClassificacaoCombinacao.Label = montaNomeClassificacaoMercadologica(obj.Combinado_Classificacao);
                chkKit.IsChecked = obj.UtilizaKit;
                chkAlterarKit.IsChecked = obj.PermiteAlterarKit;
                chkDesagruparKitVenda.IsChecked = obj.DesagruparKitVenda;


                // The unit selections are stored first; fillUnidade, fillUnidadeFator and
                // fillUnidadeTributavel are called after the Imendes fields.
                selUnidade = obj.Unidade;
                selUnidadeFator = obj.Fator_Unidade;
                selUnidadeTributavel = obj.UnidadeTributavel;

                txtValidade_Dias.EditValue = obj.Validade_Dias;
                
                chkTipoRefeicaoImendes.IsChecked = obj.ProdutoImendes.TipoRefeicao;
                txtIdImendes.EditValue = obj.ProdutoImendes.IdImendes.emptyIfZero();
                // Example: when DataDevolucao is set, the box reads "Pendente desde: " followed by
                // that date and time; when DataDevolucao is a default date, the box shows
                // DataEnvio instead.
                txtSincronizadoImendes.EditValue = obj.ProdutoImendes.DataDevolucao.isNotDefaultDate() ? "Pendente desde: " + obj.ProdutoImendes.DataDevolucao.toStringDateTimeOrEmpty() : obj.ProdutoImendes.DataEnvio.toStringDateTimeOrEmpty();
                txtDataEnvio.EditValue = obj.ProdutoImendes.DataEnvio.toStringDateTimeOrEmpty();
                txtDataInclusao.EditValue = obj.ProdutoImendes.DataInclusao.toStringDateTimeOrEmpty();
                txtDataDevolucao.EditValue = obj.ProdutoImendes.DataDevolucao.toStringDateTimeOrEmpty();
                txtMotivoDevolucao.EditValue = obj.ProdutoImendes.MotivoDevolucao;

                txtTempoPreparo.EditValue = obj.TempoPreparo;
                
                fillUnidade();
                fillUnidadeFator();
                fillUnidadeTributavel();
                InitializeComponent();
                txtFator.EditValue = obj.Fator;
                txtFatorTributavel.EditValue = obj.UnidadeTributavelFator;
                chkEditarFator.IsChecked = obj.EditarFator;
                // The code can be typed only for a product with no code, and never while
                // config.BloquearCodProduto is set; the type combo is locked for any filled
                // product.
                txtCodigo.IsEnabled = !obj.Codigo.isNotEmpty() && !config.BloquearCodProduto;
                cbTipo.IsEnabled = false;
                chkAlterarImpostos.IsChecked = obj.PermiteAlterarImposto;
              
                cbProdEspecifico.selectIndexFromStringValue(obj.Produto_Especifico.ToString());
                txtCodAnp.Text = obj.CProdANP;
                txtDesc_ANP.EditValue = obj.Desc_ANP;
                txtGLP.EditValue = obj.pGLP;
                txtGNn.EditValue = obj.pGNn;
                txtGNi.EditValue = obj.pGNi;
                txtValor_Partida.EditValue = obj.vPart;
                cbUF.Text = obj.UFCons;

                txtPercentualBiodiesel.EditValue = obj.PercentualBiodiesel;
                // A fuel origin that cannot be read does not stop the fill: the exception message
                // goes to the status bar, and the remaining fields are still filled.
                if (obj.OrigemCombustivel.isNotEmpty())
                {
                    try
                    {
                        cbIndicadorImportacaoCombustivel.selectIndexFromIntValue(obj.getIndicadorImportacaoOrigemCombustivel());
                        cbUfCombustivel.selectIndexFromIntValue(obj.getUfOriginariaCombustivel());
                    }
                    catch (Exception e)
                    {
                        bStatus.Content = e.getExceptionMessage();
                    }
                }

                txtxPed.Text = obj.xPed;
                txtnItemPed.Text = obj.nItemPed;
                txtNatRecPisCofins.EditValue = obj.NatRecPisCofins;
                txtCodigoServico.EditValue = obj.CodigoServico;
                txtCodTributacaoServico.EditValue = obj.IssCodTributacao;
                txtCnaeServico.EditValue = obj.IssCnae;
                txtNomeServico.EditValue = obj.NomeServico;
                cbAnexoSimplesNacional.selectIndexFromIntValue(obj.AnexoSimplesNacional);

                txtCodNbsServico.EditValue = obj.CodigoNbs;

                cbIndicador_Escala.selectIndexFromStringValue(obj.Indicador_Escala.ToString());

                txtCNPJ_Fabricante.EditValue = obj.CNPJ_Fabricante;

                txtCodigo_Beneficio_UF.EditValue = obj.Beneficio_UF;

                txtExTipi.EditValue = obj.ExTipi;

                // dadosUltimaCompra keeps every row from ProdutoUltimaCompraBLL, while the grid
                // shows only rows whose Status is not apagado.
                dadosUltimaCompra = ProdutoUltimaCompraBLL.list(obj.Ide);

                gcDadoUltimaCompra.ItemsSource = dadosUltimaCompra.Where(i => i.Status.isNotApagado()).ToList();

                rpgOutrasOpcoes.IsVisible = true;
                
                // The grade and variant ribbon items, and the variant tab, are shown according to
                // the product's kind.
                bbilGrade.IsVisible = obj.isGrade();
                bbilVariavel.IsVisible = obj.isVariante();

                tabVariante.Visibility = obj.isVariante() ? Visibility.Visible : Visibility.Collapsed;

                loadCbTipoVariacao();

                // The selected price is reset to a new ProdutoPreco before the price list is
                // refreshed.
                selProduto_Preco = new Entity.ProdutoPreco();
                atualizaListaPrecos();
                verificaDigitoProduto();

                // selComissao now refers to the same list object as obj.Comissoes, so a change
                // made through either name reaches the other.
                selComissao = obj.Comissoes;
                cbTipoComissao.selectIndexFromIntValue(obj.Tipo_Comissao);
                verificaTipoComissao();
                // The combo's change lists the product's promotions of its type (fillTipoPromocao).
                cbTipoPromocao.selectIndexFromIntValue(obj.Tipo_Promocao);

                txtPeso_Liquido.EditValue = obj.Peso_Liquido;
                txtPeso_Bruto.EditValue = obj.Peso_Bruto;
                txtComprimento.EditValue = obj.Comprimento;
                txtLargura.EditValue = obj.Largura;
                txtAltura.EditValue = obj.Altura;
                chkPreCadastro.EditValue = obj.PreCadastro;
                chkNaoGeraCashback.EditValue = obj.NaoGeraCashback;

                txtMedAbc.EditValue = obj.MedAbc;
                txtMedReg.EditValue = obj.MedNegPos;
                txtMedCodigoAnvisa.EditValue = obj.MedCodigoAnvisa;
                txtMedPrincipioAtivo.EditValue = obj.MedPrincipioAtivo;
                txtMedPMC.EditValue = obj.MedPrecoMaximoConsumidor;
                txtMotivoIsencaoAnvisa.EditValue = obj.MotivoIsencaoAnvisa;

                fillListFornecedores();
                refreshTabPromocao();

                cbOrigem.selectIndexFromStringValue(obj.Origem_Mercadoria.ToString());
                cbTipoMercadoria.EditValue = obj.TipoMercadoria.ToString();

                fillGridProdutoValidade();
                fillCodigoAdicionalGrid();
                fillInformacaoNutricional(false);
                cbVendaPorDimensao.selectIndexFromIntValue(obj.VendaPorDimensao);

                // The grade history selector is shown only for grade products, and this line never
                // hides it for other products.
                if (obj.isGrade())
                    llgSelecionaGradeHistorico.Visibility = System.Windows.Visibility.Visible;

                // Both load flags are reset to false for the product just filled, before its photo
                // list is loaded.
                loadEstoque = loadFotosUrl = false;
                fillListFotos();

                cbListFilialCydaro.setSelectedFromListIntForFiltro(obj.ProdutoForSyncIntVirgula);

                // Focus moves to the name box once every field has been filled.
                txtNome.Focus();
            }
        }

        #endregion //Select Values
    }
}
