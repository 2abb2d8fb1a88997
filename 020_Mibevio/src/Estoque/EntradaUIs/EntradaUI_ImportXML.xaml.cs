/*
 * Imports an electronic invoice XML into a stock-entry movement inside a modal window. The XML
 * comes either from a file picked on disk or from a download by its 44-character key. The user
 * then links every XML item to a registered product, chooses or creates the supplier, reviews the
 * CST and CFOP mappings and sets per-supplier defaults and a conversion factor before confirming.
 * The constructor clones the incoming movement into selObj and loads the lookup lists.
 * callLocalizar leads to fillXML, which converts the XML into selObj, checks for a duplicate note
 * and fills the grids. From there fillFornec and carregarItens run. selObj, xml, chaveXml,
 * listCst, listCfop and collectionMovProd are the state shared by all handlers, and
 * confirmImportacao sets DialogResult to true only after validation and the BLL confirmation
 * succeed.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.CRM;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.FamiliaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.VarianteUIs;
using MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using Entity;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Interaction logic for EntradaUI_ImportXML.xaml
    /// </summary>
    public partial class EntradaUI_ImportXML : ThemedWindow, IDisposable
    {
        public bool canEditCaixasCom
        {
            get
            {
                // Evaluated on every read, so anything bound to it sees the current result of the
                // negative-permission check for the NaoPermiteAlterarCaixasCom screen rather than
                // a value cached at construction.
                return BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Entity.Tela.NaoPermiteAlterarCaixasCom);
            }
        }

        /// <summary>
        /// Holds no resources of its own; the empty body only satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        #region Variáveis

        /// <summary>
        /// Entry settings received in the constructor. Its flags IgnorarDescontoCusto,
        /// AdicionarDifalAntecipacaoIcmsCusto and NaoIntegraIpiBcDifal are forwarded to every XML
        /// conversion and product-creation call. BloquearImportacaoCfopMovInvalido decides whether
        /// a non-entry destination CFOP blocks saving.
        /// </summary>
        Entity.Configs.Entrada_Config entradaConfig;
        /// <summary>
        /// The movement exactly as the caller passed it. selObj starts as a clone of it, and
        /// verificaNotaDuplicada takes a fresh clone again to discard an import the user was not
        /// allowed to keep.
        /// </summary>
        Entity.Movimento movOriginal = new Entity.Movimento();
        /// <summary>
        /// Working copy that every handler reads and mutates: the XML conversion fills it, the
        /// grids edit its products and confirmImportacao hands it to the BLL.
        /// </summary>
        public Entity.Movimento selObj = new Entity.Movimento();
        /// <summary>
        /// Taken from entradaConfig.Codigo_Padrao and passed to both XML conversion calls as the
        /// field used when matching XML items to products.
        /// </summary>
        string strField = string.Empty;
        Entity.TabelaPreco selTabela = new Entity.TabelaPreco();
        Entity.Cli_For fornecedorParaAdicionar = new Entity.Cli_For();
        /// <summary>
        /// Set by verificaFornecedorAlterado whenever the supplier Ide changes. carregarItens
        /// converts the XML items again only while it is true, so the first load from fillXML does
        /// not convert twice.
        /// </summary>
        bool fornecedorAlterado;
        /// <summary>
        /// These selections back the defaults tab. They only reach the supplier record when
        /// btnSalvarPadroes_Click copies them into selObj.Cli_For and saves it.
        /// </summary>
        Entity.Classe selClasse = new Entity.Classe();
        Entity.Subclasse selSubclasse = new Entity.Subclasse();
        Entity.Grupo selGrupo = new Entity.Grupo();
        Entity.Familia selFamilia = new Entity.Familia();
        Entity.Marca selMarca = new Entity.Marca();
        Entity.Area_Impressao selArea_Impressao = new Entity.Area_Impressao();
        Entity.Classificacao_Mercadologica selClassMercad = new Entity.Classificacao_Mercadologica();
        /// <summary>
        /// Kept in step with the scale-indicator combo by cbIndicador_Escala_SelectedIndexChanged
        /// and written to the supplier on save.
        /// </summary>
        string indicadorEsacala = string.Empty;
        List<Entity.TabelaPreco> listTabelaPreco = new List<Entity.TabelaPreco>();
        /// <summary>
        /// Price table resolved by name from cbxTabelaFornecedor in callAddTabelaPrecoAndMargem; an
        /// empty Ide means the typed name matched nothing.
        /// </summary>
        Entity.TabelaPreco selTabelaPreco = new Entity.TabelaPreco();
        /// <summary>
        /// Row picked by double-click in the price-table grid, used to refill the table and margin
        /// editors and as the item to remove on Delete.
        /// </summary>
        Entity.CliForTabelaPrecoPadrao selCliForTblPrecoPadrao = new Entity.CliForTabelaPrecoPadrao();
        /// <summary>
        /// Tax-situation mappings built from selObj. The four CST grids show filtered subsets of
        /// this list, and it is passed to product creation, confirmation and the defaults save.
        /// </summary>
        List<Entity.Cst> listCst = new List<Entity.Cst>();
        /// <summary>
        /// CFOP mappings shown in gridCfop. updateGridCfop may overwrite CfopMov on each entry, and
        /// validForm checks these values before confirming.
        /// </summary>
        List<Entity.Cfop> listCfop = new List<Entity.Cfop>();
        /// <summary>
        /// Recreated on each "register all" run and filled with the movement's products. The
        /// background worker reads it, so it must be complete before RunWorkerAsync is called.
        /// </summary>
        List<Entity.Produto> listParaHigienizacaoFiscal;
        List<Entity.ClasseImposto> listClasseImposto = new List<Entity.ClasseImposto>();

        /// <summary>
        /// Cached XML text, filled from the constructor or by a download. It stays empty when the
        /// XML came from a file; in that case carregarItens reads the file again from txtArquivo.
        /// </summary>
        string xml = string.Empty;
        /// <summary>
        /// Key that produced the cached xml; downloadXml compares it with the typed text to decide
        /// whether a new download is needed.
        /// </summary>
        string chaveXml = string.Empty;

        /// <summary>
        /// Live item source of gridProdutos. It is rebuilt by fillGridProdutos, and
        /// confirmImportacao copies it back into selObj.Produtos, so grid edits count only through
        /// this collection.
        /// </summary>
        ObservableCollection<Entity.Movimento_Produto> collectionMovProd = new ObservableCollection<Entity.Movimento_Produto>();

        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(null, false, false, false);
        /// <summary>
        /// Stays null until the first "register all" run that has fiscal sanitizing checked;
        /// configWorkerImendes creates it once and later runs reuse it.
        /// </summary>
        System.ComponentModel.BackgroundWorker workerImendes = null;

        #endregion Variáveis

        #region Construtores e Validadores

        /// <summary>
        /// The optional chaveXML and xml arguments let a caller hand in an already known key and
        /// XML text. DXRibbonWindow_ContentRendered then loads it automatically once the window is
        /// shown.
        /// </summary>
        public EntradaUI_ImportXML(Entity.Configs.Entrada_Config config, Entity.Movimento obj, Entity.TabelaPreco tabela, string chaveXML = "", string xml = "")
        {
            InitializeComponent();
            this.entradaConfig = config;
            this.movOriginal = obj;
            // The window edits a clone so that cancelling, or refusing a duplicate note, leaves
            // the caller's movement untouched.
            this.selObj = (Entity.Movimento)obj.Clone();
            this.strField = entradaConfig.Codigo_Padrao;
            this.selTabela = tabela;

            // One name-sorted list feeds both tax-class combos, so both show the same entries in
            // the same order.
            this.listClasseImposto = BLL.ClasseImpostoBLL.listAll(false).OrderBy(i => i.Nome).ToList();
            this.cbxClasseImposto.ItemsSource = this.listClasseImposto;
            this.cbxClasseImpostoProduto.ItemsSource = this.listClasseImposto;

            this.listTabelaPreco = BLL.TabelaPrecoBLL.listAll(false);

            this.cbxTabelaFornecedor.ItemsSource = this.listTabelaPreco;
            this.cbxTabelaFornecedor.RefreshData();

            fillCombosArredondamento();
            cbTipoFatorConversao.fillByEnum<Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.TipoFornecedorFatorEntrada>();
            Entity.Extensions.fillFromOrigemMercadoria(cbOrigemMercadoria);

            // For customer returns only the IPI column and group captions change to read as return
            // IPI; the bound fields stay the same.
            if (obj.isDevolucaoCliente())
            {
                grIPI.Header = "IPI Devolução";
                colpIPI.Header = "IPI Devol (%)";
                colvIPI.Header = "IPI Devol";
            }

            // Runs after the combos are filled, so opening a movement that is already effected
            // fails while the window is still being constructed and it is never shown.
            validOpenWindow();

            // The chained assignment sets the text box and the chaveXml cache to the same key, so
            // a first Enter with an xml passed in reuses it instead of downloading.
            this.txtArquivo.EditValue = chaveXml = chaveXML;
            this.xml = xml;

            rpgProdutos.IsVisible = false;
            lliAtalho.Visibility = Visibility.Collapsed;

            // The flag is static, so the class handler is registered only once per application
            // even when this window is opened many times. From then on it applies to every
            // TextEdit in the application, not just those in this window.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent,
                    new RoutedEventHandler((s, e) =>
                    {
                        var textEdit = (TextEdit)s;
                        // SelectAll is queued through the dispatcher rather than called directly
                        // so it runs after the focus change has finished and is not undone by the
                        // editor's own caret placement.
                        textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                    }));
            }

            // The data tabs stay disabled until fillXML has loaded an XML and passed the duplicate
            // check.
            tabDados.IsEnabled = false;
            
            // Item-grid editing depends on the PermiteAlterarXmlEntrada permission; without it the
            // grid is read-only.
            tableView1.AllowEditing = BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PermiteAlterarXmlEntrada, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }

        private void validOpenWindow()
        {
            // The bridge-mode check comes first, so a blocked mode is reported before the
            // effected-movement check.
            BLL.CommonBLL.verifBlockedByModoBridge();

            if (selObj.Efetivado)
                throw new Util.Exceptions.ExceptionFP("Movimento já efetivado, não é possível abrir.");
        }

        #endregion Construtores e Validadores

        #region Locate

        /// <summary>
        /// Example: typing a 44-character key that is not the path of an existing file triggers a
        /// download; any other text opens the file dialog. The dialog is always shown on that
        /// branch, so typed text is never used as a path directly. Errors end up in the status bar.
        /// </summary>
        private void callLocalizar()
        {
            bStatus.Content = string.Empty;
            try
            {

                //valida se é chave e não é arquivo - faz download
                if (txtArquivo.Text.Length == 44 && !System.IO.File.Exists(txtArquivo.Text))
                    downloadXml();
                else
                    readFileXML();

            }
            catch (Exception e)
            {
                bStatus.Content = e.Message;
            }
        }

        private void downloadXml()
        {
            try
            {
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);

                // A non-empty xml (passed to the constructor or kept from an earlier download) is
                // reused while the key is the same, so pressing Enter again does not download a
                // second time.
                if (xml.isEmpty() || !txtArquivo.Text.Equals(chaveXml))
                {
                    // Accents are stripped from the key before it is used for both BLL calls,
                    // while chaveXml keeps the text as typed.
                    var chave = txtArquivo.Text.removeAcentuacao();
                    var xmlDownloadNfe = BLL.NFeBLL.getXmlDownloadNfe(Entity.Login.get.Filial, chave);
                    this.xml = BLL.NFeBLL.nfeDownloadXML(Entity.Login.get.Filial, chave, xmlDownloadNfe, true);
                    // The cache key is updated only after the download returned, so a failed
                    // download is tried again on the next Enter.
                    chaveXml = txtArquivo.Text;
                }

                // fillXML hides the splash itself as well; the finally here still hides it when
                // the download throws before fillXML is reached.
                fillXML(xml);
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Does nothing when the dialog is cancelled; the current XML and grids stay as they are.
        /// </summary>
        private void readFileXML()
        {
            var open = new System.Windows.Forms.OpenFileDialog()
            {
                Multiselect = false,
                DefaultExt = ".xml",
                Filter = "XML (*.xml)|*.xml|All files(*.*)|*.*",
                CheckFileExists = true,
                CheckPathExists = true
            };

            System.Windows.Forms.DialogResult dr = open.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                txtArquivo.Text = open.FileName;
                // Clearing the cached text makes carregarItens read the file again from txtArquivo
                // instead of reusing a previously downloaded XML.
                this.xml = string.Empty;
                fillXML(System.IO.File.ReadAllText(txtArquivo.Text));
            }
        }

        /// <summary>
        /// Shows the given supplier in the header fields. The defaults, price tables, rounding and
        /// factor are then read from selObj.Cli_For, which can differ from the parameter: for an
        /// unknown supplier fillXML passes an empty record while selObj.Cli_For still holds the XML
        /// supplier.
        /// </summary>
        private void fillFornec(Entity.Cli_For o)
        {
            txtCodFor.Text = o.Codigo > 0 ? o.Codigo.ToString() : string.Empty;
            txtNomeFor.Text = o.Nome;
            txtEndLogrFor.Text = o.Endereco;
            txtEndNumFor.Text = o.Numero;
            txtEndComplFor.Text = o.Complemento;
            txtEndBairroFor.Text = o.Bairro;
            txtEndCidadeFor.Text = o.Cidade;
            txtEndUFFor.Text = o.UF;
            txtEndCepFor.Text = o.CEP;

            cbFisica.selectIndexFromStringValue(o.FisicaJuridica);
            // The document mask depends on the person-type combo, so it must be refreshed right
            // after that combo is set and before the CNPJ text is assigned.
            fillCbFisica();

            txtCNPJFor.Text = o.CNPJ;
            txtIEFor.Text = o.Inscricao;
            txtFoneFor.Text = o.Fone1;

            // Default values are filled onto selObj.Cli_For, not onto the parameter, and the
            // defaults tab below is populated from that object.
            selObj.Cli_For = BLL.Cli_ForBLL.fillDadosPadrao(selObj.Cli_For);

            fillListTblPreco();

            // Each code of 0 means no default and is shown as an empty box, with the name label
            // showing whatever name the empty object has.
            txtClasse.Text = selObj.Cli_For.ClasseObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.ClasseObj.Codigo.ToString();
            lblClasse__Nome.Label = selObj.Cli_For.ClasseObj.Nome;
            txtSubclasse.Text = selObj.Cli_For.SubclasseObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.SubclasseObj.Codigo.ToString();
            lblSubclasse__Nome.Label = selObj.Cli_For.SubclasseObj.Nome;
            txtGrupo.Text = selObj.Cli_For.GrupoObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.GrupoObj.Codigo.ToString();
            lblGrupo__Nome.Label = selObj.Cli_For.GrupoObj.Nome;
            txtFamilia.Text = selObj.Cli_For.FamiliaObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.FamiliaObj.Codigo.ToString();
            lblFamilia__Nome.Label = selObj.Cli_For.FamiliaObj.Nome;
            txtMarca.Text = selObj.Cli_For.MarcaObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.MarcaObj.Codigo.ToString();
            lblMarca__Nome.Label = selObj.Cli_For.MarcaObj.Nome;
            txtArea_Impressao.Text = selObj.Cli_For.Area_ImpressaoObj.Codigo.Equals(0) ? string.Empty : selObj.Cli_For.Area_ImpressaoObj.Codigo.ToString();
            lblArea_Impressao__Nome.Label = selObj.Cli_For.Area_ImpressaoObj.Nome;
            lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(selObj.Cli_For.Classificacao_MercadologicaObj);
            cbIndicador_Escala.selectIndexFromStringValue(selObj.Cli_For.Indicador_Escala.ToString());
            cbxTipoArredondamento.selectIndexFromIntValue(selObj.Cli_For.TipoArredondamento);
            cbxValorArredondamento.selectIndexFromIntValue(selObj.Cli_For.ValorArredondamento);

            // The rounding value can be edited only for the Diante and Acima rounding types;
            // cbxTipoArredondamento_SelectedIndexChanged later applies its own rule when the user
            // changes the type.
            cbxValorArredondamento.IsEnabled = selObj.Cli_For.TipoArredondamento.Equals(Util.Enumerators.TipoArredondamento.Diante.toInt()) || selObj.Cli_For.TipoArredondamento.Equals(Util.Enumerators.TipoArredondamento.Acima.toInt());

            this.chkHigienizacaoFiscal.IsChecked = entradaConfig.HigienizadorFiscalAtivo;
            // Must run after the supplier is in selObj.Cli_For, because carregarItens decides from
            // its Ide whether to enable the tabs, convert items again or open the new-supplier
            // form.
            carregarItens();

            fillDadosFatorConversaoFornecedor();
        }

        private void carregarItens()
        {
            // A supplier counts as present only when it has a non-empty Ide; a supplier taken from
            // the XML but not registered has none.
            bool possuiFornecedor = !selObj.Cli_For.Ide.Equals(Guid.Empty);

            taiProdutos.IsEnabled = taiFinanceiro.IsEnabled = taiPadroes.IsEnabled = possuiFornecedor;

            // Items are converted again only after the user switched to a different registered
            // supplier. The first load from fillXML leaves fornecedorAlterado false and skips
            // this.
            if (fornecedorAlterado && possuiFornecedor)
            {
                try
                {
                    if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    {
                        DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                        DevExpress.Xpf.Core.DXSplashScreen.SetState("Localizando e associando produtos...");
                    }
                    XmlDocument doc = new XmlDocument() { PreserveWhitespace = false };
                    // Uses the cached text when there is one. Otherwise it reads the file named in
                    // txtArquivo, which is the case after readFileXML.
                    var innerXML = this.xml.isEmpty() ? System.IO.File.ReadAllText(txtArquivo.Text) : this.xml;
                    doc.LoadXml(innerXML);

                    // Replaces the whole product list, so links made earlier for the previous
                    // supplier are discarded and rebuilt against the new one.
                    selObj.Produtos = BLL.Movimento_ProdutoBLL.XMLToMov_Prod(doc, strField, selObj,
                        Entity.Movimento_Produto.TIPO.ENTRADA_DESEMISSAO_CUPOM, entradaConfig.IgnorarDescontoCusto,
                        entradaConfig.AdicionarDifalAntecipacaoIcmsCusto, entradaConfig.NaoIntegraIpiBcDifal);

                    fillGridCst();
                    fillGridCfop(innerXML);
                    fillGridProdutos();
                    fillItemXML();
                }
                catch
                {
                    // The error goes on to the caller; the finally still hides the splash first.
                    throw;
                }
                finally
                {
                    Entity.CommonVr.hideSplashScreen();
                }
            }

            // Lands on the products tab when a supplier exists, otherwise on the supplier tab.
            tabDados.SelectedItem = taiProdutos.IsEnabled ? taiProdutos : taiFornecedor;

            // With no registered supplier the splash is closed first so the new-supplier form is
            // not hidden behind it. That form is prefilled from fornecedorParaAdicionar.
            if (!possuiFornecedor)
            {
                Entity.CommonVr.hideSplashScreen();
                callNewFornecedor();
            }
        }

        private void fillCbFisica()
        {
            // Value "F" selects the individual-document mask; any other selection, including none,
            // uses the company-document mask.
            if (((Util.CustomClasses.ItemCombobox)cbFisica.SelectedItem ?? new Util.CustomClasses.ItemCombobox()).Value.Equals("F"))
                txtCNPJFor.Mask = "###.###.###-##";
            else
                txtCNPJFor.Mask = ">AA.AAA.AAA/AAAA-00";
        }

        private void setupGridCstCsosn()
        {
            // Headers are reset before the checks so that a header changed for an earlier XML does
            // not stay after loading one without CSOSN.
            colCstNota.Header = "CST Nota";
            colCstMov.Header = "CST Mov";

            // The note column says CSOSN when any mapping from the XML is of CSOSN type; the
            // movement column follows the branch's own tax regime instead.
            if (listCst.Any(i => i.Tipo.Equals(Entity.Cst.TIPO_CST.CSOSN.toInt())))
                colCstNota.Header = "CSOSN Nota";

            if (Entity.Login.get.Filial.isRegimeSimples())
                colCstMov.Header = "CSOSN Mov";
        }

        private void updateGridCst()
        {
            setupGridCstCsosn();

            // Each grid gets a filtered view over the same listCst, so the four tax grids always
            // reflect one shared list.
            gridCst.DataContext = listCst.Where(i => i.isIcmsOrCsosn());
            gridCst.RefreshData();

            gridPis.DataContext = listCst.Where(i => i.isPis());
            gridPis.RefreshData();

            gridCofins.DataContext = listCst.Where(i => i.isCofins());
            gridCofins.RefreshData();

            gridIpi.DataContext = listCst.Where(i => i.isIpi());
            gridIpi.RefreshData();
        }

        private void fillGridCst()
        {
            try
            {
                this.listCst = BLL.CstBLL.getListCstFromMovimento(selObj);
                updateGridCst();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// For each CFOP that carries a JSON list of operation mappings, the first mapping whose
        /// Operacoes contains the movement's operation Ide supplies CfopMov. Example: a mapping
        /// listing this operation with CfopDestino 1102 sets CfopMov to 1102. CFOPs without a JSON
        /// list keep the CfopMov the BLL gave them.
        /// </summary>
        private void updateGridCfop()
        {
            if (listCfop.isNotEmpty())
            {
                foreach (var cfop in listCfop)
                {
                    if (cfop.CfopOperacoes.isNotEmpty())
                    {
                        var cfopOperacoes = JsonConvert.DeserializeObject<List<Entity.Models.Input.CfopInputModels.CfopOperacoesInputModel>>(cfop.CfopOperacoes);
                        var cfopDestinoFirst = cfopOperacoes.FirstOrDefault(i => i.Operacoes.Contains(selObj.Operacao.Ide))?.CfopDestino ?? 0;
                        // A zero result means no mapping covers this operation; only a status
                        // message is set, so when several CFOPs lack one the bar shows the last.
                        if (cfopDestinoFirst.isNotZero())
                            cfop.CfopMov = cfopDestinoFirst;
                        else
                            bStatus.Content = string.Format("É necessário ter CFOP de entrada para operação do movimento cadastrada no CFOP {0}", cfop.Codigo);
                    }
                }
            }

            gridCfop.DataContext = listCfop;
            gridCfop.RefreshData();
        }

        /// <summary>
        /// Used while importing, where the XML text is available to the BLL; the overload without
        /// XML is used after a CFOP cell is edited.
        /// </summary>
        private void fillGridCfop(string xml)
        {
            try
            {
                this.listCfop = BLL.CfopBLL.getListCfopFromMovimento(selObj, xml);
                updateGridCfop();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the CFOP list from selObj alone, after a CFOP cell in the item grid changed.
        /// </summary>
        private void fillGridCfop()
        {
            try
            {
                this.listCfop = BLL.CfopBLL.getListCfopFromMovimento(selObj);
                updateGridCfop();
            }
            catch
            {
                throw;
            }
        }

        private void fillXML(string xml)
        {
            try
            {
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                
                // DoEvents lets the splash text and the cleared status bar render before the long
                // conversion blocks the UI thread.
                DevExpress.Xpf.Core.DXSplashScreen.SetState("Aguarde estou carregando o XML e localizando os produtos...");
                this.bStatus.resetContent();
                App.DoEvents();
                // An empty text, such as a download that returned nothing, is reported as
                // unreadable instead of reaching the converter.
                if (xml.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Não foi possível ler o XML. Verifique o arquivo ou o download pode estar indisponível.");

                // selObj is passed by ref, so the converter can fill or replace the working
                // movement, including supplier, note number and products.
                BLL.MovimentoBLL.XMLToMovEntrada(ref selObj, xml, strField, entradaConfig.IgnorarDescontoCusto, entradaConfig.AdicionarDifalAntecipacaoIcmsCusto, entradaConfig.NaoIntegraIpiBcDifal);
                // When the duplicate is refused, selObj has already been reset to a clone of the
                // original. Nothing below runs and the tabs stay disabled.
                if (verificaNotaDuplicada())
                {
                    fillGridCst();
                    fillGridCfop(xml);

                    // An XML supplier without Ide is not registered: it is kept in
                    // fornecedorParaAdicionar for the new-supplier form and the header is shown
                    // empty.
                    if (selObj.Cli_For.Ide.isEmpty())
                    {
                        fornecedorParaAdicionar = selObj.Cli_For;
                        fillFornec(new Entity.Cli_For());
                    }
                    else
                        fillFornec(selObj.Cli_For);

                    fillItemXML();
                    fillGridProdutos();
                    fillGridFinanc();

                    // Only reached after a successful load, so the tabs are enabled only once
                    // items and supplier have been filled.
                    tabDados.IsEnabled = true;
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// The check runs only when the note model and the supplier Ide are known; otherwise it
        /// returns true and the import goes on. For an existing note the splash is closed so the
        /// password dialog and message are visible. Permission or a released password lets the
        /// import continue after a notice, and anything else restores selObj and returns false.
        /// </summary>
        private bool verificaNotaDuplicada()
        {
            if (selObj.Nota_Entrada_Modelo.isNotZero() && selObj.Cli_For__Ide.isNotEmpty())
            {
                if (BLL.MovimentoBLL.valExisteNotaEntrada((Entity.Movimento_NFe.MODELO)selObj.Nota_Entrada_Modelo, selObj.Nota_Entrada_Serie, selObj.Nota_Entrada, selObj.Cli_For__Ide))
                {
                    Entity.CommonVr.hideSplashScreen();
                    if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PermiteEntradaNotaDuplicada, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)
                        || callLiberarPassword(Entity.Tela.PermiteEntradaNotaDuplicada))
                    {
                        MessageBox.Show("Já foi feito uma entrada referente a esta nota fiscal.");
                        return true;
                    }
                    else
                    {
                        selObj = (Entity.Movimento)movOriginal.Clone();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Counts, across selObj.Produtos, the items whose linked product has a code. fillItemXML
        /// shows it beside the count of entry/exit items, and validForm requires the two texts to
        /// match. Example: 5 items with 3 linked show 5 and 3 and block confirmation.
        /// </summary>
        private int getTotalRelacionados()
        {
            int totalRelacionados = 0;
            foreach (Entity.Movimento_Produto i in selObj.Produtos)
            {
                if (!string.IsNullOrEmpty(i.Produto.Codigo))
                    totalRelacionados++;
            }
            return totalRelacionados;
        }

        /// <summary>
        /// Returns the inner text of the first node in the list, or an empty string for an empty
        /// list.
        /// </summary>
        private string getXML__InnerText(XmlNodeList nodes)
        {
            if (nodes.Count > 0)
            {
                return ((XmlElement)nodes[0]).InnerText;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// The selected row handles are captured before the source is cleared so the grid can
        /// scroll back to the first of them. The new collection is built at ContextIdle priority,
        /// so code that runs right after this method still sees the previous collectionMovProd.
        /// </summary>
        private void fillGridProdutos()
        {
            int[] handles = gridProdutos.GetSelectedRowHandles();
            gridProdutos.ItemsSource = null;
            gridProdutos.RefreshData();

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(() =>
            {
                // A new ObservableCollection is made from ProdutosOnlyEntradaSaida on each
                // refresh, which is the collection confirmImportacao later copies back.
                this.collectionMovProd = new ObservableCollection<Entity.Movimento_Produto>(selObj.ProdutosOnlyEntradaSaida);
                this.gridProdutos.ItemsSource = this.collectionMovProd;
                gridProdutos.RefreshData();

                if (handles.Length.isGreaterThanZero())
                    gridProdutos.scrollToRowHandle(handles[0]);
            }));

            gridProdutos.DataContext = selObj.ProdutosOnlyEntradaSaida;
            gridProdutos.RefreshData();
        }

        private void callUpdateUltimaCompra()
        {
            try
            {
                App.initializeSplashScreen("Verificando últimas compras, aguarde...");
                // The last-purchase and final-unit-value columns are made visible before the BLL
                // fills them, so the grid shows the new values on refresh.
                gcbUltimaCompra.Visible = gcbPenultimaCompra.Visible = gcbAntepenultimaCompra.Visible = colValorUnitFinal.Visible = true;
                // The BLL works on the grid's collection, so the refreshed rows show the updated
                // values.
                BLL.Movimento_ProdutoBLL.updateUltimaCompra(this.collectionMovProd);

                gridProdutos.RefreshData();
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        private void fillGridFinanc()
        {
            this.gridFinanc.DataContext = selObj.FinanceiroOnlyAtivos;
            this.gridFinanc.RefreshData();
        }

        #endregion Locate

        #region Click e PressKey
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion Click e PressKey

        #region Manipulação de Grids - Produto
        /// <summary>
        /// After the search dialog closes, the product is loaded again through the BLL by the
        /// chosen Ide and handed to fillItemSearched, which does the grade, variant and row checks.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                using (ProdutoSearchUI uiSearch = new ProdutoSearchUI(string.Empty, superBuscaProdutoParameter,
                    Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.ENTRADA))
                {
                    uiSearch.ShowDialog();
                    Entity.Produto prod = BLL.ProdutoBLL.get(uiSearch.selectedObject.Ide);
                    fillItemSearched(prod);
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        void fillItemXML()
        {
            // Found counts only entry/exit items, while related counts every item with a linked
            // code; validForm compares the two texts.
            lblItensXML_Encontrados.Text = selObj.ProdutosOnlyEntradaSaida.Count.ToString();
            lblItensXML_Relacionados.Text = getTotalRelacionados().ToString();
        }

        /// <summary>
        /// Grade and variant pickers run first and may replace the product, or return an empty one
        /// when cancelled. An empty code skips linking and only the counters are refreshed.
        /// Otherwise the selected row's first-column text is used as the item line, and the
        /// matching movement product is linked or, when marked deleted, removed.
        /// </summary>
        void fillItemSearched(Entity.Produto prod)
        {
            try
            {
                verificaGrade(ref prod);
                verificaVariante(ref prod);

                if (prod.Codigo.isNotEmpty())
                {
                    validSelectedRow();

                    // The first column holds the item line number; its display text is parsed
                    // twice, once for the row handle and once for the line.
                    int item = int.Parse(gridProdutos.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString());
                    // Clearing the shortcut combo can raise cbeAtalho_SelectedIndexChanged; that
                    // nested call receives an empty product and only refreshes the counters.
                    cbeAtalho.EditValue = null;
                    Entity.Movimento_Produto mp = selObj.Produtos.FirstOrDefault(i => i.Linha.Equals(item)) ?? new Entity.Movimento_Produto();
                    if (mp.Ide.isNotEmpty() && mp.Status.isNotApagado())
                    {
                        mp.Produto = prod;

                        // When the product has a supplier link for this supplier with a box
                        // quantity above zero, that quantity is copied to the item's quantity per
                        // box.
                        if (mp.Produto.Fornecedores.Where(i => i.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault()?.Caixa_Com.isGreaterThanZero() ?? false)
                        {
                            if (mp.Produto.Fornecedores.Where(i => i.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault().Caixa_Com != mp.getQtde_Caixas_Com)
                                mp.getQtde_Caixas_Com = mp.Produto.Fornecedores.Where(i => i.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault().Caixa_Com;

                            // Non-fractional products get a whole box quantity. Example: a box
                            // quantity of 12.5 on a non-fractional product is converted with
                            // toInt.
                            if (!mp.Produto.Fracionado && mp.getQtde_Caixas_Com.hasDecimal())
                                mp.getQtde_Caixas_Com = mp.getQtde_Caixas_Com.toInt();
                        }
                    }
                    else if (mp.Status.isApagado())
                    {
                        // A row marked deleted, for example by a grade split, is removed from the
                        // list and the remaining lines are renumbered so line numbers stay
                        // contiguous.
                        selObj.Produtos.RemoveAt(selObj.Produtos.FindIndex(i => i.Ide.Equals(mp.Ide)));
                        selObj.recalculeLinhas_Produtos();
                    }

                    fillGridProdutos();
                }
                fillItemXML();

                gridProdutos.Focus();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        void validSelectedRow()
        {
            // Exactly one selected row is required; zero or several selected rows both fail.
            if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1))
                throw new Exception("Selecione um registro.");
        }

        void callNewProduto()
        {
            bStatus.Content = string.Empty;
          
            try
            {
                validSelectedRow();
                int item = int.Parse(gridProdutos.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString());
                // The BLL builds a product proposal from the XML item on that line, using the CST
                // mappings and the complementary-information option.
                Entity.Produto produto = BLL.ProdutoBLL.searchProdutoCreateInXml(selObj, item, listCst, chkInformacaoComplementar.IsChecked.Value, entradaConfig.IgnorarDescontoCusto, entradaConfig.AdicionarDifalAntecipacaoIcmsCusto);
                // The form receives a clone, so changes made in the form reach this window only
                // through ui.obj after OK.
                using (ProdutoUI ui = new ProdutoUI((Entity.Produto)Util.CustomClasses.Converter.Clone(produto), true){ closeOnDialog = true})
                {
                    if (ui.ShowDialog() == true)
                        fillItemSearched(ui.obj);
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }
        #endregion Manipulação de Grids - Produto

        #region Manipulação de Grids - Cliente
        private void callSearchCliente(string start_filtro)
        {
            try
            {
                // The previous Ide is captured before the search so the change of supplier can be
                // detected and the items converted again.
                Guid antigoFornecedor = selObj.Cli_For.Ide;

                using (CRM.Cliente_SearchUI uiSearch = new CRM.Cliente_SearchUI(start_filtro,
                    Entity.Cli_For.TIPO.ENTRADA_XML_WINDOW_SEARCH, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
                {
                    uiSearch.ShowDialog();
                    selObj.Cli_For = uiSearch.selectedObject;
                    verificaFornecedorAlterado(antigoFornecedor);
                    fillFornec(selObj.Cli_For);
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void verificaFornecedorAlterado(Guid antigoFornecedor)
        {
            // Any difference counts, including a change to or from an empty supplier.
            fornecedorAlterado = !antigoFornecedor.Equals(selObj.Cli_For.Ide);
        }
        #endregion Manipulação de Grids - Cliente

        #region Eventos de Selecionar Item

        private void gridControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                fillItem();
            }
            catch (Exception e1)
            {
                bStatus.Content = e1.getExceptionMessage();
            }
        }

        void fillItem()
        {
            try
            {
                // The visible index is used as a position in selObj.Produtos, so grid rows and
                // that list must stay in the same order.
                int rowIndex = int.Parse(gridProdutos.GetRowVisibleIndexByHandle(this.tableView1.FocusedRowData.RowHandle.Value).ToString());
                txtItem.EditValue = gridProdutos.GetCellDisplayText(gridProdutos.GetSelectedRowHandles().FirstOrDefault(), gridProdutos.Columns[0]?.FieldName.ToString()).toInt();
                // The shortcut combo lists the candidate products the XML conversion attached to
                // this item, so the user can link one directly.
                if (rowIndex.isGreaterThanEqualToZero() && selObj.Produtos[rowIndex].listProdutosXML.Count.isGreaterThanEqualToZero())
                {
                    lliAtalho.Visibility = Visibility.Visible;
                    cbeAtalho.ItemsSource = selObj.Produtos[rowIndex].listProdutosXML;
                }
                else
                {
                    lliAtalho.Visibility = Visibility.Collapsed;
                    cbeAtalho.ItemsSource = null;
                }
                // Resetting the index keeps the previous row's choice from showing, and from being
                // applied to this row.
                cbeAtalho.SelectedIndex = -1;
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }
        #endregion Eventos de Selecionar Item

        #region Eventos PreviewKeyUp

        private void cbeAtalho_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Delete && e.Key != Key.Back) return;
            var Combo = (ComboBoxEdit)sender;
            //If AllowNullInput is true and only one character is left before its deletion, use this character to reset the editor value. 
            if ((Combo.AllowNullInput) && (((TextEdit)Combo).SelectionLength == Combo.Text.Length))
            {
                Combo.EditValue = null;
                //The following line is intentionally used to suppress the method's default implementation 
                e.Handled = true;
            }
        }

        #endregion Eventos PreviewKeyDown

        #region Eventos LostFocus

        private void cbeAtalho_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit combo = (ComboBoxEdit)sender;
            // A null value becomes an empty product, which fillItemSearched treats as nothing
            // chosen.
            if (combo.EditValue == null)
                fillItemSearched(new Entity.Produto());
            else
                fillItemSearched(combo.SelectedItem as Entity.Produto);
        }

        #endregion Eventos LostFocus

        #region Manipulação do Xml

        /// <summary>
        /// Checks run in this order and the first failure is reported: destination CFOPs when the
        /// config blocks invalid ones, a supplier code, all XML items linked, no negative quantity,
        /// and a grade chosen for every grade product.
        /// </summary>
        private void validForm()
        {
            if(entradaConfig.BloquearImportacaoCfopMovInvalido && listCfop.Any(i => Entity.Cfop.isNotCfopEntrada(i.CfopMov)))
                throw new Util.Exceptions.ExceptionFP("O CFOP de destino deve ser de entrada.");

            if (Util.Extensions.LongExtension.isZero(selObj.Cli_For.Codigo))
                throw new Util.Exceptions.ExceptionFP("É obrigatório informar o fornecedor");

            // The counters are compared as label texts, so they must have been refreshed by
            // fillItemXML after the last link change.
            if (!lblItensXML_Encontrados.Text.Equals(lblItensXML_Relacionados.Text))
                throw new Util.Exceptions.ExceptionFP("Não foram relacionados todos os produtos do XML");

            if (selObj.Produtos.Exists(prod => prod.Qtde.isLessThanZero()))
                throw new Util.Exceptions.ExceptionFP("Quantidade total não pode ser zero ou negativa");

            // A grade product with no selected grade code cannot be confirmed; the first such
            // item's line is named in the message.
            var listMovProdutoSemEan = selObj.Produtos.Where(i => i.Produto.isGrade() && string.IsNullOrEmpty(i.Produto.SelectedGrade.Codigo)).ToList();
            if (listMovProdutoSemEan.Any())
                throw new Util.Exceptions.ExceptionFP(string.Format("É necessário associar a grade do item {0}", listMovProdutoSemEan.FirstOrDefault().Linha));
        }

        void confirmImportacao()
        {
            try
            {
                bStatus.Content = string.Empty;
                // Pending edits in the CST, CFOP and price-table grids are committed first so the
                // values being typed are part of validation and confirmation.
                this.tblViewCst.CommitEditing();
                this.tblViewCfop.CommitEditing();
                this.tblViewTblPreco.CommitEditing();
                validForm();
                App.initializeSplashScreen("Finalizando processo de importação...");
                // The grid collection is copied back because it is what the user edited; the BLL
                // then confirms with the CST and CFOP lists, the price table and the config.
                selObj.Produtos = this.collectionMovProd.ToList();
                BLL.MovimentoBLL.confirmImportXmlEntrada(selObj, this.listCst, this.listCfop, selTabela, entradaConfig);

                BLL.MovimentoBLL.fillChaveReferenciadaOnDevolucaoClienteFornecedor(selObj);
                // DialogResult becomes true only after confirmation and the referenced-key fill
                // both succeed.
                this.DialogResult = true;
                this.Close();

            }
            catch (Util.Exceptions.ExceptionFP e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.getExceptionMessage());
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }
        #endregion Manipulação do Xml

        #region Click

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmImportacao();
        private void newFornec_Click(object sender, RoutedEventArgs e) => callNewFornecedor();

        private void callNewFornecedor()
        {
            try
            {
                Guid antigoFornecedor = this.selObj.Cli_For.Ide;

                // The client form receives a clone of fornecedorParaAdicionar, which holds the XML
                // supplier's data when it was not registered, so the form starts prefilled.
                using (CRM.ClienteUI ui = new CRM.ClienteUI(Util.CustomClasses.Converter.Clone(fornecedorParaAdicionar) as Entity.Cli_For, true))
                {
                    if (ui.ShowDialog() == true)
                    {
                        selObj.Cli_For = ui.selectedObject;
                        verificaFornecedorAlterado(antigoFornecedor);
                        fillFornec(selObj.Cli_For);
                        // Once a supplier is created this way the button is disabled, so the XML
                        // supplier cannot be registered a second time from this window.
                        newFornec.IsEnabled = false;
                    }
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCodFor.Text);
        }

        private void txtCodFor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCliente(txtCodFor.Text);
            }
        }

        /// <summary>
        /// A numeric code is loaded through the BLL; empty or non-numeric text clears the supplier.
        /// Either way the change check and fillFornec run, so leaving the box with a different code
        /// converts the items again.
        /// </summary>
        private void txtCodFor_LostFocus(object sender, RoutedEventArgs e)
        {
            Guid antigoFornecedor = this.selObj.Cli_For.Ide;
            if (!string.IsNullOrEmpty(txtCodFor.Text))
            {
                if (long.TryParse(txtCodFor.Text, out _))
                    selObj.Cli_For = BLL.Cli_ForBLL.get(txtCodFor.getLongValue());
                else
                    selObj.Cli_For = new Entity.Cli_For();
            }
            else
                selObj.Cli_For = new Entity.Cli_For();
            verificaFornecedorAlterado(antigoFornecedor);
            fillFornec(selObj.Cli_For);
        }

        private void txtArquivo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!string.IsNullOrEmpty(txtArquivo.Text))
                {
                    callLocalizar();
                }
            }
        }

        /// <summary>
        /// Saves the current product-to-supplier links of selObj in a single BLL transaction.
        /// </summary>
        private void callSalvarAssociacoes()
        {
            try
            {
                BLL.Produto_FornecedoresBLL.salvarAssociacoesTransaction(this.selObj);
            }
            catch (Exception) { throw; }
        }

        private void callRemoverAssociacaoItem()
        {
            try
            {
                validSelectedRow();
                if (BLL.CommonBLL.callMessageBox(this, "Dessassociar item", "Deseja realmente desassociar este item?"))
                {
                    App.initializeSplashScreen("Removendo associação dos itens, aguarde...");
                    // Checked before the BLL call: when the same product and grade occur on more
                    // than one row, unlinking touches several rows and the whole grid is
                    // refreshed; otherwise only the selected rows are.
                    bool hasMoreThanOneRelation = selObj.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Ide.Equals(gridProdutos.getValueFromRow<Guid>("Produto__Ide"))
                        && i.ProdutoGrade__Ide.Equals(gridProdutos.getValueFromRow<Guid>("ProdutoGrade__Ide"))).Count() > 1;

                    // The BLL deletes the supplier link for that product and grade and returns the
                    // reset movement, which replaces selObj.
                    selObj = BLL.Produto_FornecedoresBLL.deleteByProdutoIdeAndResetMovimentoEntrada(new List<Guid>() { gridProdutos.getValueFromRow<Guid>("Produto__Ide") },
                        selObj, new List<Guid>() { gridProdutos.getValueFromRow<Guid>("ProdutoGrade__Ide") });

                    if (hasMoreThanOneRelation)
                        gridProdutos.RefreshData();
                    else
                    {
                        foreach (var handle in gridProdutos.GetSelectedRowHandles())
                            gridProdutos.RefreshRow(handle);
                    }
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        private void callRemoverAssociacaoTodas()
        {
            try
            {
                if (BLL.CommonBLL.callMessageBox(this, "Desassociar todos", "Deseja realmente desassociar todos os itens?"))
                {
                    App.initializeSplashScreen("Removendo associação dos itens, aguarde...");
                    // Sends the product Ide of every entry/exit item with a null grade list, so
                    // links are removed by product alone.
                    selObj = BLL.Produto_FornecedoresBLL.deleteByProdutoIdeAndResetMovimentoEntrada(selObj.ProdutosOnlyEntradaSaida.Select(i => i.Produto.Ide).ToList(),
                        selObj, null);
                    gridProdutos.RefreshData();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        private void callEditarProduto()
        {
            try
            {
                validSelectedRow();

                Entity.Movimento_Produto focusedRow = (Entity.Movimento_Produto)gridProdutos.SelectedItem ?? new Entity.Movimento_Produto();
                // Only linked items can be edited; an unlinked row has no product code.
                if (string.IsNullOrEmpty(focusedRow.Produto.Codigo))
                    throw new Util.Exceptions.ExceptionFP("O item selecionado ainda não foi associado");

                // The grade chosen for this item is kept aside because the form returns a freshly
                // loaded product, which would otherwise lose it.
                Entity.ProdutoGrade prodGradeAssociado = focusedRow.Produto.SelectedGrade;

                using (ProdutoUI ui = new ProdutoUI(BLL.ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(
                    gridProdutos.getValueFromRow<string>(tableView1, "Produto__Ide").toGuid())){ closeOnDialog = true})
                {
                    if (ui.ShowDialog() == true)
                    {
                        // After OK the saved product is put back on the row with the grade the
                        // item had before.
                        ui.obj.SelectedGrade = prodGradeAssociado;
                        ((Entity.Movimento_Produto)gridProdutos.SelectedItem ?? new Entity.Movimento_Produto()).Produto = ui.obj;
                        fillGridProdutos();
                    }
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// The classe, subclasse, grupo, familia and marca fields share one pattern: Down arrow or
        /// the search button opens a search, leaving the box loads by numeric code, and a fill
        /// method shows code 0 as an empty box.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            try
            {
                using (ClasseUIs.ClasseSearchUI uiSearch = new ClasseUIs.ClasseSearchUI(start_filtro, false))
                {
                    uiSearch.ShowDialog();
                    selClasse = uiSearch.selectedObject;
                    fillClasse();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchClasse(txtClasse.Text);
        }

        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text resets to an empty record, which fillClasse then shows as
            // an empty box.
            if (!string.IsNullOrEmpty(txtClasse.Text) && int.TryParse(txtClasse.Text, out _))
                selClasse = BLL.ClasseBLL.get(int.Parse(txtClasse.Text));
            else
                selClasse = new Entity.Classe();
            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.Text);
        }

        private void fillClasse()
        {
            txtClasse.Text = selClasse.Codigo == 0 ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Nome;
        }

        private void callSearchSubclasse(string start_filtro)
        {
            try
            {
                using (SubclasseSearchUI uiSearch = new SubclasseSearchUI(start_filtro))
                {
                    uiSearch.ShowDialog();
                    selSubclasse = uiSearch.selectedObject;
                    fillSubclasse();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchSubclasse(txtSubclasse.Text);
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            // The subclass, group and family search buttons always start with an empty filter; the
            // keyboard shortcut passes the typed text instead.
            callSearchSubclasse(string.Empty);
        }

        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtSubclasse.Text) && int.TryParse(txtSubclasse.Text, out _))
                selSubclasse = BLL.SubclasseBLL.get(int.Parse(txtSubclasse.Text));
            else
                selSubclasse = new Entity.Subclasse();
            fillSubclasse();
        }

        private void fillSubclasse()
        {
            txtSubclasse.Text = selSubclasse.Codigo == 0 ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }

        private void callSearchGrupo(string start_filtro)
        {
            try
            {
                using (GrupoSearchUI uiSearch = new GrupoSearchUI(start_filtro))
                {
                    uiSearch.ShowDialog();
                    selGrupo = uiSearch.selectedObject;
                    fillGrupo();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchGrupo(txtGrupo.Text);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(string.Empty);
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtGrupo.Text) && int.TryParse(txtGrupo.Text, out _))
                selGrupo = BLL.GrupoBLL.get(int.Parse(txtGrupo.Text));
            else
                selGrupo = new Entity.Grupo();
            fillGrupo();
        }

        private void fillGrupo()
        {
            txtGrupo.Text = selGrupo.Codigo == 0 ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Nome;
        }

        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFamilia.Text) && int.TryParse(txtFamilia.Text, out _))
                selFamilia = BLL.FamiliaBLL.get(int.Parse(txtFamilia.Text));
            else
                selFamilia = new Entity.Familia();
            fillFamilia();
        }

        private void fillFamilia()
        {
            txtFamilia.Text = selFamilia.Codigo == 0 ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Nome;
        }

        private void callSearchFamilia(string start_filtro)
        {
            try
            {
                using (FamiliaSearchUI uiSearch = new FamiliaSearchUI(start_filtro))
                {
                    uiSearch.ShowDialog();
                    selFamilia = uiSearch.selectedObject;
                    fillFamilia();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchFamilia(txtFamilia.Text);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(string.Empty);
        }

        private void callSearchMarca(string start_filtro)
        {
            try
            {
                using (MarcaUIs.MarcaUISearch uiSearch = new MarcaUIs.MarcaUISearch(start_filtro))
                {
                    uiSearch.ShowDialog();
                    selMarca = uiSearch.marcaSelected;
                    fillMarca();
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchMarca(txtMarca.Text);
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtMarca.Text) && int.TryParse(txtMarca.Text, out _))
                selMarca = BLL.MarcaBLL.get(int.Parse(txtMarca.Text));
            else
                selMarca = new Entity.Marca();
            fillMarca();
        }

        private void fillMarca()
        {
            txtMarca.Text = selMarca.Codigo == 0 ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.Text);
        }

        private void callSearchClassificao_Mercadologica(string start_filtro, ProdutoUI.TIPO_CLASSIFICACAO busca = ProdutoUI.TIPO_CLASSIFICACAO.MERCADOLOGICA)
        {
            try
            {
                using (Classificacao_Mercadologica_SearchUI uiSearch = new Classificacao_Mercadologica_SearchUI(start_filtro, false))
                {
                    uiSearch.ShowDialog();
                    // Only the MERCADOLOGICA search type updates the selection; any other value
                    // closes the dialog without storing anything.
                    if (busca.Equals(ProdutoUI.TIPO_CLASSIFICACAO.MERCADOLOGICA))
                    {
                        selClassMercad = uiSearch.selectedObject;
                        // The box shows the Ide, and an empty Ide becomes an empty string.
                        txtClassificacao_Mecadologica.EditValue = selClassMercad.Ide.emptyStringIfEmpty();
                        lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(selClassMercad);
                    }
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a breadcrumb label in which each level is added only when the level above it has
        /// a name. Example: names A, B, empty group and D give "A &gt; B"; the family is skipped
        /// because the group is empty.
        /// </summary>
        private string montaNomeClassificacaoMercadologica(Entity.Classificacao_Mercadologica obj)
        {
            string nomeClassificacao = obj.Classe.Nome;
            if (!string.IsNullOrEmpty(obj.Subclasse.Nome))
            {
                nomeClassificacao += " > " + obj.Subclasse.Nome;
                if (!string.IsNullOrEmpty(obj.Grupo.Nome))
                {
                    nomeClassificacao += " > " + obj.Grupo.Nome;
                    if (!string.IsNullOrEmpty(obj.Familia.Nome))
                        nomeClassificacao += " > " + obj.Familia.Nome;
                }
            }
            return nomeClassificacao;
        }

        private void txtClassificacao_Mecadologica_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchClassificao_Mercadologica(string.Empty);
        }

        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(string.Empty);
        }

        private void newClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Classificacao_MercadologicaUI ui = new Classificacao_MercadologicaUI())
                {
                    ui.ShowDialog();
                    // A form closed without saving returns an empty Ide and leaves the current
                    // selection unchanged.
                    if (ui.obj.Ide.Equals(Guid.Empty))
                        return;
                    selClassMercad = ui.obj;
                    txtClassificacao_Mecadologica.Text = selClassMercad.Ide.ToString();
                    lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(selClassMercad);
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void removeClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            // Clears the selection and its label, so a later defaults save stores an empty
            // classification.
            selClassMercad = new Entity.Classificacao_Mercadologica();
            lbltxtClassificacao_Mecadologica_Nome.Label = string.Empty;
        }

        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchAreaImpressao(txtArea_Impressao.Text);
        }

        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtArea_Impressao.Text) && int.TryParse(txtArea_Impressao.Text, out _))
            {
                selArea_Impressao = BLL.Area_ImpressaoBLL.get(int.Parse(txtArea_Impressao.Text));
                // A code that loads as 0 clears both the box and the label.
                txtArea_Impressao.Text = selArea_Impressao.Codigo == 0 ? string.Empty : selArea_Impressao.Codigo.ToString();
                lblArea_Impressao__Nome.Label = selArea_Impressao.Nome;
            }
            else
            {
                selArea_Impressao = new Entity.Area_Impressao();
                txtArea_Impressao.Text = string.Empty;
                lblArea_Impressao__Nome.Label = string.Empty;
            }
        }

        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            callSearchAreaImpressao(string.Empty);
        }

        private void newAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Area_ImpressaoUI ui = new Area_ImpressaoUI(true))
                {
                    ui.ShowDialog();
                    // The form's result is assigned without checking whether anything was saved.
                    selArea_Impressao = ui.selObject;
                    txtArea_Impressao.Text = selArea_Impressao.Codigo.ToString();
                    lblArea_Impressao__Nome.Label = selArea_Impressao.Nome;
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchAreaImpressao(string start_filtro)
        {
            try
            {
                using (Area_Impressao_SearchUI uiSearch = new Area_Impressao_SearchUI(start_filtro))
                {
                    uiSearch.ShowDialog();
                    selArea_Impressao = uiSearch.selectedObject;
                    txtArea_Impressao.Text = selArea_Impressao.Codigo.ToString();
                    lblArea_Impressao__Nome.Label = selArea_Impressao.Nome;
                }
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        #endregion Click

        #region Cadastro rapido

        private void newClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseUIs.ClasseUI ui = new ClasseUIs.ClasseUI())
                {
                    ui.ShowDialog();
                    // Quick-create forms for classe, subclasse, grupo and familia change the
                    // selection only when a record with a non-zero code came back.
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selClasse = ui.obj;
                        txtClasse.Text = selClasse.Codigo.ToString();
                        lblClasse__Nome.Label = selClasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newSubClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SubclasseUI ui = new SubclasseUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selSubclasse = ui.obj;
                        txtSubclasse.Text = selSubclasse.Codigo.ToString();
                        lblSubclasse__Nome.Label = selSubclasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (GrupoUI ui = new GrupoUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selGrupo = ui.obj;
                        txtGrupo.Text = selGrupo.Codigo.ToString();
                        lblGrupo__Nome.Label = selGrupo.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newFamilia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FamiliaUI ui = new FamiliaUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selFamilia = ui.obj;
                        txtFamilia.Text = selFamilia.Codigo.ToString();
                        lblFamilia__Nome.Label = selFamilia.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newMarca_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MarcaUIs.MarcaUI ui = new MarcaUIs.MarcaUI())
                {
                    ui.ShowDialog();
                    // Unlike the other quick-create handlers, the brand form's result is taken
                    // whatever it contains.
                    selMarca = ui.marca;
                    txtMarca.Text = selMarca.Codigo.ToString();
                    lblMarca__Nome.Label = selMarca.Nome;
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Writes the tab's selections onto selObj.Cli_For itself, so the working movement sees
        /// them at once. It saves the supplier with permission validation, then every price-table
        /// default and every CST mapping. After that comes the CFOP check, and last the conversion
        /// factor. A failure stops the remaining steps, but steps already saved stay saved.
        /// </summary>
        private void btnSalvarPadroes_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                Entity.Cli_For cliFor = this.selObj.Cli_For;
                cliFor.ClasseObj = selClasse;
                cliFor.SubclasseObj = selSubclasse;
                cliFor.GrupoObj = selGrupo;
                cliFor.FamiliaObj = selFamilia;
                cliFor.MarcaObj = selMarca;
                cliFor.Area_ImpressaoObj = selArea_Impressao;
                cliFor.Classificacao_MercadologicaObj = selClassMercad;
                cliFor.Indicador_Escala = indicadorEsacala;
                cliFor.TipoArredondamento = cbxTipoArredondamento.getIntValue(false);
                cliFor.ValorArredondamento = cbxValorArredondamento.getIntValue(false);
                BLL.Cli_ForBLL.saveWithValidPermissionTransaction(selObj.Cli_For, Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE.CRIACAO_CONFIGURACAO_POR_FORNECEDOR);

                if (this.selObj.Cli_For.TabelaPrecoPadrao.Any())
                {
                    foreach (var tblPrecoPadrao in this.selObj.Cli_For.TabelaPrecoPadrao)
                        BLL.CliForTabelaPrecoPadraoBLL.save(tblPrecoPadrao);
                }

                foreach (var cst in listCst)
                    BLL.CstBLL.save(cst);

                // This check runs after the supplier and CST mappings were already saved.
                if (entradaConfig.BloquearImportacaoCfopMovInvalido && listCfop.Any(i => !Entity.Cfop.isCfopEntrada(i.CfopMov)))
                    throw new Util.Exceptions.ExceptionFP("O CFOP de destino deve ser de entrada.");

                BLL.Cli_ForBLL.updateValoresFatorEntradaFornecedor(cbTipoFatorConversao.getIntValue(false), txtValorFator.getDecimalValueEditValue(), selObj.Cli_For.Ide);

                this.bStatus.Content = "Padrões para o fornecedor salvos com sucesso";
            }
            catch (Util.Exceptions.ExceptionFP ne)
            {
                bStatus.Content = ne.getExceptionMessage();
            }
            catch (Exception s)
            {
                MessageBox.Show(s.getExceptionMessage());
            }
        }
        #endregion Cadastro rapido

        #region SelectedIndexChanged

        private void cbIndicador_Escala_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            indicadorEsacala = cbIndicador_Escala.getStringValue();
        }

        #endregion SelectedIndexChanged

        #region Métodos auxiliares

        #region Grade e Variante

        void verificaGrade(ref Entity.Produto p)
        {
            try
            {
                // The grade picker opens only for grade products that have no grade chosen yet.
                if (p.isGrade() && p.SelectedGrade.Codigo.isEmpty())
                    callGradeProduto(ref p);
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void callGradeProduto(ref Entity.Produto produto)
        {
            try
            {
                // Requires a focused item row, because the chosen grades and quantity are applied
                // to that movement product.
                Entity.Movimento_Produto focusedRow = (Entity.Movimento_Produto)gridProdutos.GetFocusedRow();
                if (focusedRow == null || focusedRow.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Selecione ao menos um registro.");

                using (ProdutosUI_SearchGrade ui = new ProdutosUI_SearchGrade(produto, true, focusedRow.Qtde, true))
                {
                    if (ui.ShowDialog().Value)
                    {
                        // In grid display mode the item row is split into one row per chosen grade
                        // and the product is left as is. Otherwise the single chosen grade product
                        // replaces it.
                        if (ui.configTela.ModoExibicaoGrade)
                            BLL.Movimento_ProdutoBLL.splitMovimentoProduto(focusedRow, selObj.Produtos, ui.produtoSearchGradeParameter.ListProdutoGradeToEntrada, produto);
                        else
                            produto = ui.selProduto;
                    }
                    else
                        produto = new Entity.Produto();
                }
            }
            catch (Exception e)
            {
                // Errors go to the status bar and are not rethrown, so fillItemSearched carries on
                // with whatever product it holds.
                bStatus.Content = e.getExceptionMessage();
            }
        }

        void verificaVariante(ref Entity.Produto produto)
        {
            if (produto.isVariante())
            {
                Entity.Movimento_Produto focusedRow = (Entity.Movimento_Produto)gridProdutos.GetFocusedRow();
                if (focusedRow == null || focusedRow.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Selecione ao menos um registro.");

                using (VariacoesUISearch ui = new VariacoesUISearch(produto))
                {
                    ui.ShowDialog();
                    // The product becomes whatever the variant dialog holds after it closes.
                    produto = ui.selProduto;
                }
            }
        }
        #endregion Grade e Variante

        #region CRUD da tabela de preço


        void validAddTabelaPreco(decimal margem)
        {
            if (selTabelaPreco.Ide.Equals(Guid.Empty))
                throw new Util.Exceptions.ExceptionFP("Selecione uma tabela de preço válida");

            // Only a negative markup is rejected; zero is accepted.
            if (margem < 0)
                throw new Util.Exceptions.ExceptionFP("O markup deve ser maior que 0");
        }

        void callAddTabelaPrecoAndMargem()
        {
            try
            {
                string tabelaNome = cbxTabelaFornecedor.Text;
                decimal margem = txtMargemFornecedor.getDecimalValue();
                // The table is looked up by the combo's display text; no match leaves an empty
                // Ide, which validAddTabelaPreco rejects.
                selTabelaPreco = BLL.TabelaPrecoBLL.get(tabelaNome);
                validAddTabelaPreco(margem);

                // Entries are keyed by table: adding a table already in the list only updates its
                // margin. Example: table X at 20 added again with 30 keeps one row for X with
                // margin 30.
                if (this.selObj.Cli_For.TabelaPrecoPadrao.Any(i => i.TabelaPreco__Ide.Equals(selTabelaPreco.Ide)))
                {
                    Entity.CliForTabelaPrecoPadrao tabelaPreco = this.selObj.Cli_For.TabelaPrecoPadrao.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(selTabelaPreco.Ide));
                    tabelaPreco.Margem = margem;
                }
                else
                {
                    // New entries get their own Ide and are kept only in memory until
                    // btnSalvarPadroes_Click saves them.
                    Entity.CliForTabelaPrecoPadrao tabelaPreco = new Entity.CliForTabelaPrecoPadrao()
                    {
                        Ide = Guid.NewGuid(),
                        CliFor__Ide = selObj.Cli_For.Ide,
                        TabelaPreco = selTabelaPreco,
                        Margem = margem
                    };
                    this.selObj.Cli_For.TabelaPrecoPadrao.Add(tabelaPreco);
                }

                gridTblPreco.DataContext = this.selObj.Cli_For.TabelaPrecoPadrao;
                gridTblPreco.RefreshData();

                clearCadastroTabelaPreco();
            }
            catch
            {
                throw;
            }
        }

        private void btnAddTabelaPrecoWithMargem_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                callAddTabelaPrecoAndMargem();
            }
            catch (Exception excp)
            {
                bStatus.Content = excp.getExceptionMessage();
            }
        }

        void fillTblPrecoAndMargem()
        {
            // The combo is set by the table Ide and the margin editor by the stored margin, so the
            // user can edit and add the entry again.
            cbxTabelaFornecedor.EditValue = this.selCliForTblPrecoPadrao.TabelaPreco__Ide;
            txtMargemFornecedor.EditValue = this.selCliForTblPrecoPadrao.Margem;
        }

        void fillListTblPreco()
        {
            gridTblPreco.DataContext = this.selObj.Cli_For.TabelaPrecoPadrao;
            gridTblPreco.RefreshData();
        }

        void clearCadastroTabelaPreco()
        {
            cbxTabelaFornecedor.SelectedIndex = 0;//Necessário index 0 quando a lista é de strings
            txtMargemFornecedor.EditValue = 0.0M;
        }

        void isValidSelectedRowTblPrecoFornecedor()
        {
            this.gridTblPreco.validSelectedRow();
        }

        private void tblViewTblPreco_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                isValidSelectedRowTblPrecoFornecedor();

                Guid ide = gridTblPreco.getValueFromRow<Guid>(tblViewTblPreco, "Ide");
                selCliForTblPrecoPadrao = this.selObj.Cli_For.TabelaPrecoPadrao.Find(i => i.Ide.Equals(ide));
                fillTblPrecoAndMargem();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void gridTblPreco_KeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if (e.Key == Key.Delete)
                {
                    isValidSelectedRowTblPrecoFornecedor();
                    Guid ide = this.gridTblPreco.getValueFromRow<Guid>(tblViewTblPreco, "Ide");

                    // Entries with an Ide are deleted in the database right away, without waiting
                    // for the defaults save; the in-memory entry is removed in every case.
                    if (!ide.Equals(System.Guid.Empty)) BLL.CliForTabelaPrecoPadraoBLL.del(ide);
                    selCliForTblPrecoPadrao = this.selObj.Cli_For.TabelaPrecoPadrao.Find(i => i.Ide.Equals(ide));
                    this.selObj.Cli_For.TabelaPrecoPadrao.Remove(selCliForTblPrecoPadrao);
                    fillListTblPreco();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion CRUD da tabela de preço

        #region Cadastro em rede para ERPNet

        /// <summary>
        /// The product list for sanitizing is recreated each run. After the BLL registers all
        /// products, the list is queued for the background worker when sanitizing is checked; the
        /// grid is then refreshed from RunWorkerCompleted. Without sanitizing the grid is refreshed
        /// at once. The finally hides the splash as soon as the worker has started, before it ends.
        /// </summary>
        private void callCadastrarTodosProdutosTransaction()
        {
            try
            {
                listParaHigienizacaoFiscal = new List<Entity.Produto>();
                App.initializeSplashScreen("Cadastrando produtos...");
                BLL.ProdutoBLL.cadastraTodosOsProdutoTransaction(selObj, this.listCst, selObj.Cli_For.TabelaPrecoPadrao, 
                    chkInformacaoComplementar.IsChecked.Value, entradaConfig.IgnorarDescontoCusto, entradaConfig.AdicionarDifalAntecipacaoIcmsCusto);
                if (chkHigienizacaoFiscal.IsChecked.Value)
                {
                    // The worker is configured once; later runs reuse it with the same handlers.
                    if (workerImendes == null)
                        configWorkerImendes();

                    // Collected after registration, so the worker receives the products as the BLL
                    // left them in selObj.
                    listParaHigienizacaoFiscal.AddRange(selObj.Produtos.Select(i => i.Produto));

                    higienizacaoFiscal();
                }
                else
                    atualizacaoAposCadastroDeTodosProdutos();
            }
            catch
            {
                Entity.CommonVr.hideSplashScreen();
                throw;
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        #endregion Cadastro em rede para ERPNet

        #region Métodos Combobox
        private void fillCombosArredondamento()
        {
            BLL.ProdutoPrecoBLL.fillComboBoxFormaArredondamento(cbxTipoArredondamento);
            cbxValorArredondamento.fillByEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>(false, false, false);
        }

        private void cbxTipoArredondamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Value "0" disables the rounding-value combo and any other type enables it; a missing
            // selection is treated as an empty item.
            if (((Util.CustomClasses.ItemCombobox)cbxTipoArredondamento.SelectedItem ?? new Util.CustomClasses.ItemCombobox()).Value.Equals("0"))
                cbxValorArredondamento.IsEnabled = false;
            else
                cbxValorArredondamento.IsEnabled = true;
        }

        #endregion Métodos Combobox

        #endregion Métodos auxiliares
        #region ImportarXML
        private void DXRibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            // Runs after the window is first shown, so a key given to the constructor is loaded
            // with the splash and any dialogs over a visible window.
            if (!string.IsNullOrEmpty(chaveXml))
                callLocalizar();
        }
        #endregion

        #region DevExpress
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static so the TextEdit select-all handler is registered only once for the whole
        /// application.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// Rejects an edit when the BLL tax-cell check fails. It also rejects an empty value in any
        /// column except Complemento, a CFOP shorter than 4 characters, a CST shorter than 2 and a
        /// CSOSN shorter than 3. Example: CFOP "510" fails. Accepted edits mark the row as changed
        /// by the current user, and a quantity change recalculates the row's values.
        /// </summary>
        private void tableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if (e.Row == null || !(e.Row is Entity.Movimento_Produto)) return;
                Entity.Movimento_Produto mp = (Entity.Movimento_Produto)e.Row;

                BLL.Movimento_ProdutoBLL.validCellToEditImposto(mp, e.Cell.Property, e.Column.FieldName, e.Value?.ToString().toDecimal() ?? 0);

                string valor = e.Value?.ToString() ?? string.Empty;
                string editor = e.Column.FieldName;
                if ((string.IsNullOrEmpty(valor) ||
                    (editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCfop()) && valor.Length < 4) ||
                    (editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCst()) && valor.Length < 2) ||
                    (editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCsosn()) && valor.Length < 3))
                    && editor.isNotEquals("Complemento"))
                    throw new Util.Exceptions.ExceptionFP(string.Format("Preencha um {0} válido", e.Column.Header));

                // Committing here writes the value into the row before it is marked as changed, so
                // AlteradoXml is set only for values that passed the checks.
                this.tableView1.CommitEditing();
                mp.AlteradoXml = true;
                mp.AlteradoXmlPor = Entity.Login.get.User.Ide;

                if (e.Column.FieldName.Equals(Util.Tool.GETNAME((decimal i) => mp.Qtde)))
                {
                    // The cell still holds the old quantity while the event carries the new one;
                    // both are passed so the values can be scaled from one to the other.
                    decimal qtdeAntiga = e.Cell.Value?.ToString().toDecimal() ?? 0;
                    decimal qtdeNova = e.Value?.ToString().toDecimal() ?? 0;
                    mp.recalculaValoresByNewQtde(qtdeNova, qtdeAntiga);

                    // For loan entry and loan-return operations, the pending loan total follows
                    // the new quantity.
                    if (new List<string>() { Entity.Operacao.TIPO.ENTRADA_EMPRESTIMO.toStringDescription(), Entity.Operacao.TIPO.SAIDA_DEVOLUCAO_EMPRESTIMO.toStringDescription() }.Contains(selObj.Operacao.Tipo))
                        mp.EmprestimoTotalPendente = mp.Qtde;
                }

                gridProdutos.scrollToRowHandle(e.RowHandle);
            }
            catch (Exception excp)
            {
                // Any failure cancels the row edit, so the row keeps its previous values and the
                // message appears in the status bar.
                this.tableView1.CancelRowEdit();
                bStatus.Content = excp.getExceptionMessage();
            }
        }

        private void tableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                Entity.Movimento_Produto mp = (Entity.Movimento_Produto)e.Row;
                // Clearing a string cell yields null; the matching public writable string property
                // is set to an empty string instead, so it does not hold null.
                PropertyInfo propInfo = mp.GetType().GetProperty(e.Column.FieldName, BindingFlags.Public | BindingFlags.Instance);
                if (e.Value == null
                    && null != propInfo
                    && propInfo.PropertyType.Equals(typeof(string))
                    && propInfo.CanWrite)
                    propInfo.SetValue(mp, string.Empty);

                string valor = e.Value?.ToString() ?? string.Empty;
                string editor = e.Column.FieldName;
                // A CFOP edit rebuilds the CFOP list from selObj, and a CST or CSOSN edit rebuilds
                // the CST list, so the mapping grids follow the item grid.
                if (editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCfop()))
                    fillGridCfop();
                else if (editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCst()) || editor.Equals(BLL.Movimento_ProdutoBLL.getFieldCsosn()))
                    fillGridCst();

                gridProdutos.scrollToRowHandle(e.RowHandle);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Liberação senha
        /// <summary>
        /// Shows the password dialog owned by this window and returns its result. An error in the
        /// dialog is shown in the status bar and counts as not released.
        /// </summary>
        public bool callLiberarPassword(Entity.Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
            bool validaPermissaoNegativa = false)
        {
            bool validado = false;
            try
            {
                var idc = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa) { Owner = this };
                idc.ShowDialog();
                validado = idc.blnValidado;
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
            return validado;
        }

        #endregion

        #region Eventos DxBars

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => confirmImportacao();
        private void biCancelar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        private void biLerXml_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callLocalizar();
        private void biLocalizarProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callSearchProduto();

        private void biEditarProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callEditarProduto();
            }
            catch (Exception excp)
            {
                this.bStatus.Content = excp.getExceptionMessage();
            }
        }
        private void biCadastrarProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callNewProduto();
            }
            catch (Exception excp)
            {
                this.bStatus.Content = excp.getExceptionMessage();
            }
        }
        private void biCadastrarTodosProdutos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Registration runs only after the user confirms in the message box.
                if (BLL.CommonBLL.callMessageBox(this, "Cadastrar todos os produtos", "Deseja realmente cadastrar todos os produtos?"))
                    callCadastrarTodosProdutosTransaction();
            }
            catch (Exception excp)
            {
                bStatus.setExceptionMessage(excp);
            }
        }
        private void biSalvarAssociacoes_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // The splash is shown only when none is active already, and is hidden in both
                // catch and finally so a failed save does not leave it open.
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                    DevExpress.Xpf.Core.DXSplashScreen.SetState("Salvando associação dos produtos...");
                }
                callSalvarAssociacoes();
                bStatus.Content = "Associações salvas com sucesso";
            }
            catch (Exception excp)
            {
                Entity.CommonVr.hideSplashScreen();
                bStatus.Content = excp.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        private void tabDados_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Tabs without a name are ignored; for named tabs the product ribbon groups are
                // shown only on the products tab.
                if ((e.NewSelectedItem as DevExpress.Xpf.Core.DXTabItem).Name.isEmpty())
                    return;

                rpgProdutos.IsVisible = rpgFatorFornecedor.IsVisible = (e.NewSelectedItem as DevExpress.Xpf.Core.DXTabItem).Name.Equals(taiProdutos.Name);
            }
            catch (Exception e1)
            {
                bStatus.Content = e1.getCompleteExceptionMessage();
            }
        }

        private void cbeAtalho_GotFocus(object sender, RoutedEventArgs e)
        {
            fillItem();
        }

        private void biDesassociarItem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callRemoverAssociacaoItem();
        private void biDesassociarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callRemoverAssociacaoTodas();
        private void biUltimasCompras_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callUpdateUltimaCompra();
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => BLL.CommonBLL.openLinkBrowser("https://ajuda.example/publico/post/importacao-xml/b0ecb465-3288-4d56-829c-ff33ee983995");
        #endregion

        #region Fator Fornecedor

        /// <summary>
        /// The chosen factor type is stored on the supplier at once and the current and final
        /// values are recalculated for it.
        /// </summary>
        private void cbTipoFatorConversao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            selObj.Cli_For.TipoFator = cbTipoFatorConversao.getIntValue(false);
            fillDadosFatorConversaoFornecedor();
        }

        /// <summary>
        /// Runs the full confirmation validation first, so the factor applies only once a supplier
        /// is set and every item is linked. The BLL then applies the type, factor and final value
        /// to selObj before the grid is rebuilt.
        /// </summary>
        public void aplicarFatorConversaoFornecedor()
        {
            try
            {
                validForm();
                BLL.MovimentoBLL.aplicarFatorFornecedorXmlEntrada(cbTipoFatorConversao.getIntValue(false), txtValorFator.getDecimalValueEditValue(), txtFinal.getDecimalValueEditValue(), selObj);

                this.bStatus.Content = string.Empty;
                fillGridProdutos();
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        public void fillDadosFatorConversaoFornecedor()
        {
            // Totals are summed over entry/exit items only, the same set the grid shows.
            decimal valorTotal = selObj.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Total.toDecimal(",", "."));
            decimal qtde = selObj.ProdutosOnlyEntradaSaida.Sum(i => i.Qtde).toDecimal(",", ".");
            decimal totalFinal = selObj.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Final).toDecimal(",", ".");

            // The factor box is filled from the supplier's stored factor through the BLL for the
            // current type; the current and final values are then derived from the totals.
            txtValorFator.Text = BLL.MovimentoBLL.setValorFator(
                cbTipoFatorConversao.getIntValue(false), selObj.Cli_For.ValorFator).ToString();
            cbTipoFatorConversao.selectIndexFromIntValue(((Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.TipoFornecedorFatorEntrada)selObj.Cli_For.TipoFator).toInt());
            txtAtual.Text = BLL.MovimentoBLL.setValorAtualNotaTipoFator(qtde, valorTotal, totalFinal, cbTipoFatorConversao.getIntValue(false)).ToString();
            txtFinal.Text = BLL.MovimentoBLL.setCustoFinalNotaFatorEntradaFornecedor(cbTipoFatorConversao.getIntValue(false), qtde, txtValorFator.getDecimalValueEditValue(), valorTotal, totalFinal).ToString();

            setMaskFatorFornecedor();
        }

        /// <summary>
        /// Works the other way round: from the current value and a final value typed by the user,
        /// the BLL derives the factor.
        /// </summary>
        public void setValorFatorByValorFinal()
        {
            txtValorFator.Text = BLL.MovimentoBLL.setValorFatorFornecedorByValorFinalXml(cbTipoFatorConversao.getIntValue(false), txtAtual.getDecimalValueEditValue(), txtFinal.getDecimalValueEditValue()).ToString();
            setMaskFatorFornecedor();
        }

        public void setMaskFatorFornecedor()
        {
            // A fixed-value factor is shown as a number with two decimals and the final value is
            // read-only. Any other type is a percentage with four decimals and the final value can
            // be typed to back-compute the factor.
            if (cbTipoFatorConversao.getIntValue(false).Equals(Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.TipoFornecedorFatorEntrada.VALOR_FIXO.toInt()))
            {
                txtValorFator.Mask = "N2";
                txtFinal.IsReadOnly = true;
            }
            else
            {
                txtValorFator.Mask = "P4";
                txtFinal.IsReadOnly = false;
            }
        }

        private void txtValorFator_LostFocus(object sender, RoutedEventArgs e)
        {
            // The typed factor is normalized by the BLL for the current type and stored on the
            // supplier before all values are recalculated.
            selObj.Cli_For.ValorFator = BLL.MovimentoBLL.setValorFator(cbTipoFatorConversao.getIntValue(false), txtValorFator.getDecimalValueEditValue());
            fillDadosFatorConversaoFornecedor();
        }

        private void txtCustoFinal_LostFocus(object sender, RoutedEventArgs e) => setValorFatorByValorFinal();

        private void btnAplicarFatorConversao_Click(object sender, RoutedEventArgs e) => aplicarFatorConversaoFornecedor();

        private void biAplicarFatorFornecedor_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => aplicarFatorConversaoFornecedor();

        #endregion

        #region HigienizacaoFiscal
        private void higienizacaoFiscal()
        {
            // A run already in progress is not started again; RunWorkerAsync would throw for a
            // busy worker.
            if (!workerImendes.IsBusy)
                workerImendes.RunWorkerAsync();
        }
        private void configWorkerImendes()
        {
            // The bridge config is loaded into the login and validated before the worker exists.
            // When validation throws, workerImendes stays null and the next run tries to configure
            // it again.
            Entity.Login.get.Bridge = BLL.Configs.Bridge_ConfigBLL.get(false);
            BLL.Imendes.ImendesBLL.isValidRunImendes();
            workerImendes = new System.ComponentModel.BackgroundWorker();
            workerImendes.DoWork += new System.ComponentModel.DoWorkEventHandler(WorkerImendes_DoWork);
            workerImendes.WorkerReportsProgress = true;
            workerImendes.WorkerSupportsCancellation = true;
            workerImendes.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerImendes_RunWorkerCompleted);
        }
        private void WorkerImendes_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) => atualizacaoAposCadastroDeTodosProdutos();
        /// <summary>
        /// Runs on a background thread and reads the operations from the bridge config loaded in
        /// configWorkerImendes. Errors appear in a warning box instead of propagating, and progress
        /// 100 is always reported at the end.
        /// </summary>
        private void WorkerImendes_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                new BLL.Imendes.ImendesBLL().runSyncImendes(workerImendes, Entity.Login.get.Bridge.OperacaoCompraImendes,
                    Entity.Login.get.Bridge.OperacaoVendaImendes, Util.VersionMibeVio.version(), listParaHigienizacaoFiscal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Erro: {0} Higienização fiscal dos produtos não realizada", ex.getExceptionMessage()), "Higienizador fiscal", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                workerImendes.ReportProgress(100);
            }
        }

        /// <summary>
        /// Clears the shortcut combo and rebuilds the grid and counters so the newly registered
        /// products appear as linked.
        /// </summary>
        private void atualizacaoAposCadastroDeTodosProdutos()
        {
            cbeAtalho.EditValue = null;
            fillGridProdutos();
            fillItemXML();
            bStatus.Content = "Cadastro dos produtos finalizado";
        }
        #endregion
    }
}
