/*
 * Imports the products of an XML document into a working copy of an outgoing movement and lets the
 * user link each XML line to a registered product before confirming. The constructor clones the
 * caller's movement, empties its products and referenced documents, validates it, and loads the
 * XML at once if one was passed. A typed key or a chosen file feeds fillXML, which fills selObj
 * through MovimentoBLL.XMLToMovSaida and refreshes the counters and grid. Product search,
 * new-product creation and the shortcut combo all end in fillItemSearched, which links a product
 * to the selected line by its Linha and sets its tax fields. Most errors are written to bStatus,
 * not rethrown.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using MibeVio.Estoque;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for SaidaUI_ImportXML.xaml
    /// </summary>
    public partial class SaidaUI_ImportXML : DXRibbonWindow, IDisposable
    {
        /// <summary>
        /// Signature used to queue TextEdit.SelectAll on the dispatcher from the focus handler.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static because RegisterClassHandler attaches to every TextEdit in the application, so
        /// each new window would otherwise add another copy of the same handler.
        /// </summary>
        private static bool selectAllHandlerRegistered;

        public void Dispose()
        {
        }
        #region Attributes & Properties
        /// <summary>
        /// Working movement; XMLToMovSaida may replace it through its ref parameter, and after a
        /// successful confirmation it holds the object returned by confirmImportXML_Saida.
        /// </summary>
        public Movimento selObj = new Movimento();
        /// <summary>
        /// Rebuilt on every fillGridProdutos call from the filtered product list; the grid is bound
        /// to this instance.
        /// </summary>
        ObservableCollection<Movimento_Produto> collectionMovProd = new ObservableCollection<Movimento_Produto>();
        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// Passed to XMLToMovSaida on every load, so all XML loads in this window use the type
        /// given to the constructor.
        /// </summary>
        Movimento_Produto.TIPO tipoMovimentoProduto;
        #endregion
        #region Constructors
        /// <summary>
        /// Order matters: permission and access log (skipped when notaAjuste is true), default
        /// customer data, clone, clear, then validation of the clone.
        /// </summary>
        public SaidaUI_ImportXML(Movimento obj, Movimento_Produto.TIPO tipoProduto = Movimento_Produto.TIPO.Saida, string xml = "", bool notaAjuste = false)
        {
            InitializeComponent();
            // The user session is checked before any permission check or data access.
            App.valCurrentUserActive(Login.get.TipoSerial);
            if (!notaAjuste)
            {
                PermissionValidatorBLL.valPermissao(Tela.Permite_ImportarProdutosXML_Saida, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Permite_ImportarProdutosXML_Saida.logAcessou(), Tela.Permite_ImportarProdutosXML_Saida);
            }
            // Fills default customer data on the caller's own object before cloning, so both the
            // caller's movement and the clone carry it.
            obj.Cli_For = Cli_ForBLL.fillDadosPadrao(obj.Cli_For);
            // Deep clone, so later edits to selObj's lines do not reach the caller's movement;
            // only Cli_For above is changed on it.
            this.selObj = obj.deepCloneByExpressionTree();
            // Products and referenced documents are emptied so that the XML alone supplies them.
            this.selObj.Produtos.Clear();
            this.selObj.DocumentosReferenciados.Clear();
            this.tipoMovimentoProduto = tipoProduto;

            // Ajusta labels para DevExpress Import XML quando for uma devolução de fornecedor
            if (obj.isDevolucaoFornecedor())
            {
                this.gcbIpi.Header = $"IPI Devolução";
                this.colpIPI.Header = $"IPI Devol (%)";
                this.colvIPI.Header = $"IPI Devol";
            }

            // Throws ExceptionFP out of the constructor, so the window is never shown for an
            // invalid movement.
            validOpenWindow();
            // The shortcut combo stays hidden until fillItem finds candidate products for the
            // selected line.
            lliAtalho.Visibility = Visibility.Collapsed;
            if (!selectAllHandlerRegistered)
            {
                // Every TextEdit that gains focus, in any window, selects all its text; the call
                // is queued so it runs after the focus change has finished.
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) => { TextEdit txt = (TextEdit)s; txt.Dispatcher.BeginInvoke(new SimpleDelegate((txt).SelectAll)); }));
                selectAllHandlerRegistered = true;
            }
            // With an empty xml the window opens blank and the user must type a key or pick a
            // file.
            if (xml.isNotEmpty()) fillXML(xml);
        }
        #endregion
        #region Validations
        /// <summary>
        /// Rejects a movement with no operation code, customer or seller, or one already marked
        /// Efetivado.
        /// </summary>
        void validOpenWindow()
        {
            CommonBLL.verifBlockedByModoBridge();
            if (selObj.Operacao.Codigo.isZero()) throw new ExceptionFP("Não foi possível identificar a operação selecionada.");
            if (selObj.Cli_For.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o cliente selecionado");
            if (selObj.Vendedor.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o vendedor selecionado.");
            if (selObj.Efetivado) throw new ExceptionFP("Movimento já efetivado.");
        }
        #endregion
        #region Windows Events
        /// <summary>
        /// Example: a 44-character text that is not an existing file path goes to downloadXml; any
        /// other text, including a valid path, opens the file dialog instead.
        /// </summary>
        void callLocalizar()
        {
            try
            {
                if (txtArquivo.Text.Length == 44 && !System.IO.File.Exists(txtArquivo.Text))
                {
                    downloadXml();
                }
                else
                {
                    readFileXML();
                }
            }
            catch (Exception ex1)
            {
                // Errors end up in the status bar, so the window stays open for another attempt.
                bStatus.Content = ex1.Message;
            }
        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            callLocalizar();
        }
        /// <summary>
        /// Both NFeBLL calls use the current branch; the first returns the downloaded content, and
        /// the second takes the key, that content and a true flag, and returns the XML passed to
        /// fillXML.
        /// </summary>
        private void downloadXml()
        {
            try
            {
                if (!DXSplashScreen.IsActive) DXSplashScreen.Show<SplashScreen_View>();
                DXSplashScreen.SetState("Aguarde fazendo download do XML...");

                // removeAcentuacao is applied to the typed text before it is used as the key.
                string accessKey = txtArquivo.Text.removeAcentuacao();
                string xmlFromDownload = NFeBLL.getXmlDownloadNfe(Login.get.Filial, accessKey);
                string nfeXml = NFeBLL.nfeDownloadXML(Login.get.Filial, accessKey, xmlFromDownload, true);

                fillXML(nfeXml);
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
            finally
            {
                // fillXML closes the splash in its own finally, so this check usually finds it
                // already closed.
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
            }
        }
        /// <summary>
        /// Ignores the current txtArquivo text and always asks for a file; Cancel leaves the text
        /// and the loaded data unchanged.
        /// </summary>
        private void readFileXML()
        {
            System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog()
            {
                Multiselect = false,
                DefaultExt = ".xml",
                Filter = "XML (*.xml)|*.xml|All files(*.*)|*.*",
                CheckFileExists = true,
                CheckPathExists = true
            };
            
            System.Windows.Forms.DialogResult result = op.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtArquivo.Text = op.FileName;
                // Reads the whole file as text into fillXML.
                fillXML(System.IO.File.ReadAllText(txtArquivo.Text));
            }
        }
        
        /// <summary>
        /// Faço o preenchimento dos atributos de movimento em XML e de produtos em XML(listProdutosXML)
        /// </summary>
        /// <param name="xml"></param>
        void fillXML(string xml)
        {
            // Reuses the splash if downloadXml already opened it, and only updates its message.
            try
            {
                if (!DXSplashScreen.IsActive) DXSplashScreen.Show<SplashScreen_View>();
                DXSplashScreen.SetState("Aguarde estou carregando o XML e localizando os produtos...");
                // Clears any earlier message so the status bar shows only this load's outcome.
                bStatus.Content = string.Empty;
                // Lets the splash and status repaint before the conversion blocks the UI thread.
                App.DoEvents();
                MovimentoBLL.XMLToMovSaida(ref selObj, xml, tipoMovimentoProduto);

                // The found count covers only the filtered lines shown in the grid; fillItemXML
                // compares it as text against the related count.
                lblItensXML_Encontrados.Text = selObj.ProdutosOnlyEntradaSaidaAjusteComplementar.Count.ToString();
                fillItemXML();
                fillGridProdutos();
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
            }
        }
        /// <summary>
        /// Preencho o total itens relacionados no movimento
        /// </summary>
        /// <returns>Total itens</returns>
        int getTotalRelacionados()
        {
            // Counts over all of selObj.Produtos, not the filtered list. Example: 5 lines, 3 with
            // a non-empty Produto.Codigo, gives 3.
            int total = 0;
            foreach (Movimento_Produto item in selObj.Produtos)
            {
                if (!string.IsNullOrEmpty(item.Produto.Codigo)) total += 1;
            }
            return total;
        }
        /// <summary>
        /// Returns the inner text of the first node, or an empty string for an empty list; the
        /// first node must be an XmlElement or the cast throws.
        /// </summary>
        string getXML__InnerText(System.Xml.XmlNodeList nodes)
        {
            if (nodes.Count > 0)
            {
                return ((System.Xml.XmlElement)nodes[0]).InnerText;
            }
            else return string.Empty;
        }
        /// <summary>
        /// The grid is emptied now and rebound later at ContextIdle with a fresh collection.
        /// fillItem runs after the rebind so the shortcut combo matches the row selected then. The
        /// DataContext assignment below runs before that queued action.
        /// </summary>
        void fillGridProdutos()
        {
            gridProdutos.ItemsSource = null;
            gridProdutos.RefreshData();
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                collectionMovProd = new ObservableCollection<Movimento_Produto>(selObj.ProdutosOnlyEntradaSaidaAjusteComplementar);
                gridProdutos.ItemsSource = collectionMovProd;
                gridProdutos.RefreshData();
                fillItem();
            }));

            this.gridProdutos.DataContext = this.selObj.ProdutosOnlyEntradaSaidaAjusteComplementar;
            gridProdutos.RefreshData();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        private void btnLocalizarProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Whatever the dialog returns in selectedObject is reloaded by code through ProdutoBLL
        /// before it is linked.
        /// </summary>
        void callSearchProduto()
        {
            using (ProdutoSearchUI searchUI = new ProdutoSearchUI(string.Empty, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA))
            {
                searchUI.ShowDialog();
                Produto p = ProdutoBLL.get(searchUI.selectedObject.Codigo);
                fillItemSearched(p);
            }
        }
        /// <summary>
        /// Example: found "4" and related "4" gives the first brush; related "3" gives the second,
        /// which marks lines still unlinked.
        /// </summary>
        void fillItemXML()
        {
            lblItensXML_Relacionados.Text = getTotalRelacionados().ToString();

            if (lblItensXML_Encontrados.Text.Equals(lblItensXML_Relacionados.Text))
            {
                System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
                System.Windows.Media.Brush brush = (System.Windows.Media.Brush)bc.ConvertFromString("#10cfbd");
                llyRelacionados.Background = brush;
            }
            else
            {
                System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
                System.Windows.Media.Brush brush = (System.Windows.Media.Brush)bc.ConvertFromString("#6d5cae");
                llyRelacionados.Background = brush;
            }
        }
        /// <summary>
        /// Faço o controle de quando o produto for "grade".
        /// </summary>
        /// <param name="p"></param>
        void verificaGrade(ref Produto p)
        {
            // Opens the grade choice only for a grade product that has no grade selected yet; a
            // product whose grade is already set passes through unchanged.
            try
            {
                if (p.isGrade().Equals(true) && string.IsNullOrEmpty(p.SelectedGrade.Codigo))
                {
                    callGradeProduto(ref p);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Método utilizado para quando for grade, tratar os atributos da grade.
        /// </summary>
        /// <param name="p"></param>
        void callGradeProduto(ref Produto p)
        {
            // On cancel or on any error, p becomes a new Produto, which fillItemSearched then
            // tests by Codigo before linking anything.
            try
            {
                MibeVio.Estoque.ProdutoUIs.ProdutosUI_SearchGrade grade = new MibeVio.Estoque.ProdutoUIs.ProdutosUI_SearchGrade(p);
                using (grade)
                {
                    // The cast of the nullable dialog result throws when it has no value, and that
                    // falls into the catch below.
                    bool result = (bool)grade.ShowDialog();
                    p = result ? grade.selProduto : new Produto();
                }
            }
            catch (Exception ex1)
            {
                p = new Produto();
                bStatus.Content = ex1.getExceptionMessage();
            }
        }
        void verificaVariante(ref Produto produto)
        {
            // A variant product needs a focused grid row with a non-empty Ide before the variant
            // dialog opens; the chosen variant replaces the product.
            if (produto.isVariante().Equals(true))
            {
                Movimento_Produto mov = (Movimento_Produto)this.gridProdutos.GetFocusedRow();

                if (mov == null || mov.Ide.isEmpty()) throw new ExceptionFP("Selecione ao menos um registro.");

                using (Estoque.VarianteUIs.VariacoesUISearch varUISearch = new Estoque.VarianteUIs.VariacoesUISearch(produto))
                {
                    varUISearch.ShowDialog();
                    produto = varUISearch.selProduto;
                }
            }
        }
        /// <summary>
        /// Links prod to the selected grid line and derives that line's box quantity, CFOP and ICMS
        /// fields. A product with an empty Codigo skips the linking but still refocuses the grid
        /// and refreshes the related count.
        /// </summary>
        void fillItemSearched(Produto prod)
        {
            try
            {
                verificaGrade(ref prod);
                verificaVariante(ref prod);

                if (!string.IsNullOrEmpty(prod.Codigo))
                {
                    validSelectedRow();

                    // The first grid column holds the line number. Example: display text "3" gives
                    // item 3, which is matched against Linha in selObj.Produtos.
                    int item = int.Parse(gridProdutos.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]));
                    cbeAtalho.EditValue = null;
                    // Find returns null when no line has this Linha, and the resulting exception
                    // reaches the status bar.
                    selObj.Produtos.Find(i => i.Linha.Equals(item)).Produto = prod;

                    string codXML = selObj.Produtos.Find(e => e.Linha == item).Produto__Codigo_XML;
                    string codEan = selObj.Produtos.Find(e => e.Linha == item).ProdutoXML.Codigo_EAN /* GTIN */;

                    // The filter includes Linha, so this normally finds the same line as above;
                    // with no match, the changes below go to a new object that is not in the list.
                    Movimento_Produto mp = selObj.Produtos.FindAll(i => i.Produto__Codigo_XML.Equals(codXML) && i.ProdutoXML.Codigo_EAN.Equals(codEan) && i.Linha.Equals(item)).FirstOrDefault() ?? new Movimento_Produto();
                    mp.Produto = prod;

                    // Applies only when the product has a supplier record for this movement's
                    // Cli_For whose Caixa_Com is greater than zero. That value is copied to the
                    // line, and for non-fractional products any decimal part is removed with
                    // toInt.
                    if (mp.Produto.Fornecedores.Where(e => e.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault()?.Caixa_Com.isGreaterThanZero() ?? false)
                    {
                        if (mp.Produto.Fornecedores.Where(e => e.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault().Caixa_Com != mp.getQtde_Caixas_Com)
                        {
                            mp.getQtde_Caixas_Com = mp.Produto.Fornecedores.Where(e => e.Cli_For__Ide.Equals(selObj.Cli_For.Ide)).FirstOrDefault().Caixa_Com;
                        }

                        if (!mp.Produto.Fracionado && mp.getQtde_Caixas_Com.hasDecimal()) mp.getQtde_Caixas_Com = mp.getQtde_Caixas_Com.toInt();
                    }

                    mp.Vendedor = selObj.Vendedor;

                    // The CFOP is set only for outgoing operations, looked up by the product's tax
                    // class, the operation code and the customer's UF.
                    if (selObj.Operacao.Tipo.Equals(Operacao.TIPO.Saida.toStringDescription())) mp.CFOP = ClasseImpostoOperacaoBLL.get(mp.Produto.ClasseImposto.Ide, selObj.Operacao.Codigo, selObj.Cli_For.UF).Cfop.Codigo;

                    // Under the Simples regime CST is cleared and CSOSN is set, and for outgoing
                    // operations the ICMS desoneration and all FCP fields are zeroed. Otherwise
                    // CSOSN is cleared and CST is set. Adjustment or complement lines keep their
                    // existing code.
                    if (Login.get.Filial.isRegimeSimples())
                    {
                        mp.ICMS_CST = string.Empty;
                        if (mp.isNotAjusteComplementar()) mp.CSOSN = "900";

                        if (selObj.Operacao.Tipo.Equals(Operacao.TIPO.Saida.toStringDescription()))
                        {
                            mp.vICMSDeson = mp.vFCP = mp.pFCP = mp.vBCFCP = mp.vBCFCPSTRet = mp.vBCFCPUFDest = mp.pFCPUFDest = mp.vFCPUFDest = mp.pFCPSTRet = mp.vFCPSTRet = 0;
                        }
                    }
                    else
                    {
                        mp.CSOSN = string.Empty;
                        if (mp.isNotAjusteComplementar()) mp.ICMS_CST = "90";
                    }

                    // Rebinds the grid so the new product and tax values show.
                    fillGridProdutos();
                }
                gridProdutos.Focus();
                fillItemXML();
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
        }
        void validSelectedRow()
        {
            // Exactly one row must be selected; zero or several rows both throw.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Exception("Selecione um registro.");
        }
        /// <summary>
        /// The product is built by ProdutoBLL from the selected XML line. The form edits a deep
        /// clone, and only a saved result is linked. Exceptions propagate to btnNovoProduto_Click.
        /// </summary>
        void callNewProduto()
        {
            validSelectedRow();
            int item = int.Parse(gridProdutos.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]));
            Produto prod = ProdutoBLL.searchProdutoCreateInXml(selObj, item);

            MibeVio.Estoque.ProdutoUI p = new MibeVio.Estoque.ProdutoUI((Produto)prod.deepClone(), true);
            p.closeOnDialog = true;
            using (p)
            {
                var result = p.ShowDialog();
                if (result == true)
                {
                    fillItemSearched(p.obj);
                }
            }
        }

        private void btnNovoProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callNewProduto();
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
        }
        private void gridControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            fillItem();
        }
        /// <summary>
        /// Shows the shortcut combo only when the selected line has candidate products in
        /// listProdutosXML. A Linha with no match makes FindIndex return -1, and that error is
        /// shown in the status bar.
        /// </summary>
        void fillItem()
        {
            try
            {
                validSelectedRow();
                int item = int.Parse(gridProdutos.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]));
                // focusedRow is the position in selObj.Produtos of the line whose Linha matches
                // the selected row.
                int focusedRow = selObj.Produtos.FindIndex(i => i.Linha.Equals(item));
                txtItem.EditValue = item;

                if (this.selObj.Produtos[focusedRow].listProdutosXML.Count > 0)
                {
                    lliAtalho.Visibility = Visibility.Visible;
                    cbeAtalho.DataContext = this.selObj.Produtos[focusedRow].listProdutosXML;
                }
                else
                {
                    lliAtalho.Visibility = Visibility.Collapsed;
                    cbeAtalho.DataContext = null;
                }
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
        }

        private void cbeAtalho_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                ComboBoxEdit combo = (ComboBoxEdit)sender;

                // Clears the combo only when the whole text is selected and null input is allowed;
                // Handled stops the combo's own key processing.
                if (combo.AllowNullInput && combo.SelectionLength == combo.Text.Length)
                {
                    combo.EditValue = null;
                    e.Handled = true;
                }
            }
        }

        private void cbeAtalho_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit combo = (ComboBoxEdit)sender;

            // A null value links an empty Produto, so no product is assigned but the counters and
            // focus still refresh.
            if (combo.EditValue == null) fillItemSearched(new Produto());
            else fillItemSearched(ProdutoBLL.fillForMovimento(combo.SelectedItem as Produto));
        }

        void validForm()
        {
            // Reads the related count from its label, so fillItemXML must have run after the last
            // change.
            if (!(int.Parse(lblItensXML_Relacionados.Text) > 0)) throw new ExceptionFP("Ao menos 1 produto deve ser relacionado no XML.");
            // Any line in selObj.Produtos with zero or negative Qtde blocks confirmation, except
            // for NF-e adjustment or complement operations.
            if (this.selObj.Produtos.Exists(x => x.Qtde <= 0) && selObj.Operacao.isNotNFeAjusteOuComplementar()) throw new ExceptionFP("Qtde total não pode ser zero ou negativa.");
        }
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                // The dialog closes with true only when confirmation returns without throwing;
                // failures leave the window open with the message.
                this.selObj = MovimentoBLL.confirmImportXML_Saida(selObj);
                DialogResult = true;
                Close();
            }
            catch (ExceptionFP ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
            catch (Exception ex1)
            {
                bStatus.Content = ex1.getExceptionMessage();
            }
        }
        private void txtArquivo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter with non-empty text behaves like the Localizar button.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (!string.IsNullOrEmpty(txtArquivo.Text))
                {
                    callLocalizar();
                }
            }
        }
        private void TableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                // Rows that are not Movimento_Produto are ignored without validation.
                if (e.Row == null) return;
                if (!(e.Row is Movimento_Produto)) return;
                Movimento_Produto movProd = (Movimento_Produto)e.Row;

                if (this.selObj.Operacao.isNotNFeAjusteOuComplementar())
                {
                    // Tax-cell validation is skipped for adjustment or complement operations; an
                    // empty value is validated as 0.
                    movProd.validCellToEditImposto(e.Cell.Property, e.Column.FieldName, e.Value?.ToString().toDecimal() ?? 0);
                }

                this.tableView1.CommitEditing();
                // Marks the line as edited by the current user once the edit is committed.
                movProd.AlteradoXml = true;
                movProd.AlteradoXmlPor = Login.get.User.Ide;

                // Testo se for a coluna Qtde, recalculo os totais
                if (e.Column.FieldName.Equals(Tool.GETNAME<decimal>(i => movProd.Qtde)))
                {
                    // Example: editing Qtde from 2 to 5 passes 5 as the new value and 2 as the old
                    // one to recalculaValoresByNewQtde.
                    decimal valOld = e.Cell.Value?.ToString().toDecimal() ?? 0;
                    decimal valNew = e.Value?.ToString().toDecimal() ?? 0;
                    movProd.recalculaValoresByNewQtde(valNew, valOld);
                }
            }
            catch (Exception ex1)
            {
                // A failed validation or recalculation undoes the row edit.
                this.tableView1.CancelRowEdit();
                bStatus.Content = ex1.getExceptionMessage();
            }
        }
        #endregion

        /// <summary>
        /// Faço a inclusão da propriedade Value_Null na grid quando o usuário excluir, pois o DevExpress não faz esse controle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Movimento_Produto mpn = (Movimento_Produto)e.Row;

            // Only a public, writable instance property of type string is reset; cleared values of
            // other types stay null.
            System.Reflection.PropertyInfo pi = mpn.GetType().GetProperty(e.Column.FieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            if (e.Value == null && pi != null && pi.PropertyType.Equals(typeof(string)) && pi.CanWrite) pi.SetValue(mpn, string.Empty);
        }
    }
}
