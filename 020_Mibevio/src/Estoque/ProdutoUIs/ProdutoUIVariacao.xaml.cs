/*
 * Edits the child products (variations) of a variant parent product in a grid. The constructor
 * checks the screen permission, rejects a parent that is not a variant, loads its variation types,
 * shows only the columns whose type is set, fills the combo sources and loads the existing rows
 * into loProdutoVariacao. Children are added from the code box, the search dialog or the clone
 * dialog, then saved together with the parent. Every close of the window runs a save first, and a
 * failed save can keep the window open through Cancel.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interação lógica para ProdutoUIVariacao.xaml
    /// </summary>
    public partial class ProdutoUIVariacao : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Variacao options for each of the three variation types, filled by preencheComboBox.
        /// </summary>
        public ObservableCollection<Variacao> listVariacoesCollection1 { get; set; }
        public ObservableCollection<Variacao> listVariacoesCollection2 { get; set; }
        public ObservableCollection<Variacao> listVariacoesCollection3 { get; set; }
        /// <summary>
        /// Child product currently resolved from the code box or the clone dialog; adicionaProduto
        /// turns it into a grid row.
        /// </summary>
        public Produto produto = new Produto();
        public List<Produto> listProdutoSelecionados = new List<Produto>();
        public Produto produtoPai = new Produto();
        public List<Variacao> listVariacoes = new List<Variacao>();
        /// <summary>
        /// Working list of rows; after a removal the grid shows a filtered view, but CANCELADO rows
        /// stay here so the save can send them.
        /// </summary>
        private ObservableCollection<ProdutoVariacao> loProdutoVariacao = new ObservableCollection<ProdutoVariacao>();
        /// <summary>
        /// Set true only when a save during closing fails and the user answers No; the Closing
        /// handler copies it into e.Cancel.
        /// </summary>
        public Boolean Cancel = false;
        public String searchstring = String.Empty;
        /// <summary>
        /// Passed unchanged to every search dialog this window opens.
        /// </summary>
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// Read from produtoPai on each access, so they reflect the types loaded in the
        /// constructor.
        /// </summary>
        public String tipoVariacao1 => produtoPai.getNomeTipoVariacao1;
        public String tipoVariacao2 => produtoPai.getNomeTipoVariacao2;
        public String tipoVariacao3 => produtoPai.getNomeTipoVariacao3;

        public ProdutoUIVariacao(Produto obj)
        {
            InitializeComponent();
            // The permission check runs before any data is loaded; a non-variant parent makes the
            // constructor throw, so the caller gets the exception instead of a window.
            PermissionValidatorBLL.valPermissao(Tela.ProdutoVariacao);
            DataContext = this;
            produtoPai = obj;
            if (obj.isNotVariante())
                throw new ExceptionFP("Produto não é do tipo variante.");
            produtoPai.TipoVariacao1 = TipoVariacaoBLL.get(obj.TipoVariacao1__Ide);
            produtoPai.TipoVariacao2 = TipoVariacaoBLL.get(obj.TipoVariacao2__Ide);
            produtoPai.TipoVariacao3 = TipoVariacaoBLL.get(obj.TipoVariacao3__Ide);
            // A column shows only when its type id is set, so a parent with two types shows
            // colVar1 and colVar2 and hides colVar3.
            colVar1.Visible = obj.TipoVariacao1__Ide.isNotEmpty();
            colVar2.Visible = obj.TipoVariacao2__Ide.isNotEmpty();
            colVar3.Visible = obj.TipoVariacao3__Ide.isNotEmpty();
            preencheComboBox(obj);
            fillVariacoes(obj);
        }

        void fillVariacoes(Produto produto)
        {
            // Builds a new collection on each call and rebinds the grid to it.
            loProdutoVariacao = new ObservableCollection<ProdutoVariacao>(ProdutoVariacaoBLL.listByVariante(produto.Ide));
            gridControl.ItemsSource = loProdutoVariacao;
            gridControl.RefreshData();
        }

        void preencheComboBox(Produto produto)
        {
            // Loads all variations once, then splits them by the parent's three type ids.
            listVariacoes = VariacaoBLL.listAll();
            listVariacoesCollection1 = new ObservableCollection<Variacao>(listVariacoes.Where(i => i.TipoVariacao__Ide.Equals(produto.TipoVariacao1__Ide)).ToList());
            listVariacoesCollection2 = new ObservableCollection<Variacao>(listVariacoes.Where(i => i.TipoVariacao__Ide.Equals(produto.TipoVariacao2__Ide)).ToList());
            listVariacoesCollection3 = new ObservableCollection<Variacao>(listVariacoes.Where(i => i.TipoVariacao__Ide.Equals(produto.TipoVariacao3__Ide)).ToList());
        }

        private void callProdutoSearch(String filtro)
        {
            try
            {
                using (ProdutoSearchUI _produtoSearchUI = new ProdutoSearchUI(filtro, superBuscaProdutoParameter))
                {
                    _produtoSearchUI.ShowDialog();
                    var listProdutoSelecionados = new List<Produto>();
                    // The single selection is added only when it has an Ide, then any
                    // multi-selected products follow, so both modes go through one addProdutos
                    // call.
                    if (_produtoSearchUI.selectedObject.Ide.isNotEmpty())
                        listProdutoSelecionados.Add(_produtoSearchUI.selectedObject);
                    listProdutoSelecionados.AddRange(_produtoSearchUI.produtosSelecionados);
                    // The finally block hides the splash even when the error happens before it was
                    // shown.
                    App.initializeSplashScreen("Adicionando produto variação.");
                    loProdutoVariacao = ProdutoVariacaoBLL.addProdutos(listProdutoSelecionados, loProdutoVariacao, produtoPai);
                }
                gridControl.RefreshData();
                tableView1.MoveLastRow();
            }
            catch (Exception f)
            {
                // Errors are shown in the status bar and not rethrown.
                bStatus.Content = f.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        void fillProdutoFilho()
        {
            txtProduto.EditValue = produto.Codigo;
            lblProduto__Nome.Label = produto.getNome;
        }

        private void txtProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down opens the search with the typed text as filter; Return resolves the code and
            // adds it at once.
            if (e.Key.Equals(Key.Down))
                callProdutoSearch(txtProduto.getStringValue());
            else if (e.Key.Equals(Key.Return))
            {
                montaProduto();
                adicionaProduto();
            }
        }

        /// <summary>
        /// Resolves the typed code on leaving the box so the Add button uses the current product.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e) => montaProduto();

        void montaProduto()
        {
            produto = ProdutoBLL.get(txtProduto.getStringValue());
            fillProdutoFilho();
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e) => callProdutoSearch(txtProduto.getStringValue());

        private void saveProdutoVariacao(Boolean continuar = false, Boolean hasError = false)
        {
            try
            {
                // Pushes a cell still being edited into its row; without this the last edit would
                // not be saved.
                tableView1.CommitEditing();
                ProdutoVariacaoBLL.saveProdutoVariacaoTransaction(loProdutoVariacao, produtoPai);
                // CANCELADO rows leave the collection only after a successful save, so the
                // transaction still receives them and a failed save keeps them for the next one.
                loProdutoVariacao.Where(i => i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt())).ToList().ForEach(i => loProdutoVariacao.Remove(i));
                bStatus.Content = "Gravado.";
                Cancel = false;
            }
            catch (Exception ex)
            {
                // hasError is true only when the save comes from closing, so the prompt appears
                // only there.
                if (hasError)
                {
                    var result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), "Deseja mesmo sair?", "Alguns itens não foram salvos.", MessageBoxButton.YesNo);
                    Cancel = result.Equals(MessageBoxResult.No);
                }
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // On a failed save with continuar false the window still closes; the close then
                // fires Closing, which saves again with continuar true, so Close is not called a
                // second time.
                gridControl.RefreshData();
                if (!continuar)
                    this.Close();
            }

        }

        /// <summary>
        /// Saves and keeps the window open, like F3.
        /// </summary>
        private void btnSalvarEContinue_Click(object sender, ItemClickEventArgs e) => saveProdutoVariacao(true);

        private void biSalvarClick(object sender, ItemClickEventArgs e) => saveProdutoVariacao();

        private void btnRemover_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Works on the selected row's Ide after the row is validated.
                ProdutoVariacaoBLL.removeItem(loProdutoVariacao, gridControl.getIdeFromSelectedItemAndValidateRow());
                // Rebinds to a filtered view that hides CANCELADO rows while they stay in
                // loProdutoVariacao for the next save.
                gridControl.ItemsSource = loProdutoVariacao.Where(i => !i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt()));
                gridControl.RefreshData();
                bStatus.Content = "Produto removido da lista";
            }
            catch (Exception f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e) => adicionaProduto();
        void adicionaProduto()
        {
            try
            {
                // The BLL builds the row from the current list, the child and the parent; the
                // inputs are cleared only when that succeeds, so a rejected product stays in the
                // box.
                loProdutoVariacao.Add(ProdutoVariacaoBLL.addProduto(loProdutoVariacao, produto, produtoPai));
                gridControl.RefreshData();
                tableView1.MoveLastRow();
                txtProduto.EditValue = String.Empty;
                lblProduto__Nome.Label = String.Empty;
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            // Every close, including Escape and the close after a save, tries to save; a success
            // resets Cancel to false so the window closes.
            saveProdutoVariacao(true, true);
            e.Cancel = Cancel;
        }

        void callClonarProduto()
        {
            try
            {
                // The dialog receives the parent's Ide; the returned product is only shown in the
                // code box and needs Add to become a row.
                using (ProdutoUI_Clonar _produtoClonarUI = new ProdutoUI_Clonar(produtoPai.Ide))
                {
                    _produtoClonarUI.ShowDialog();
                    produto = _produtoClonarUI.selProduto;
                    fillProdutoFilho();
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }
        private void btnClonar_Click(object sender, ItemClickEventArgs e) => callClonarProduto();

        /// <summary>
        /// Any key pressed in a variation combo opens its dropdown.
        /// </summary>
        private void ComboBoxEdit_PreviewKeyDown(object sender, KeyEventArgs e) => ((ComboBoxEdit)sender).IsPopupOpen = true;

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays open, and Escape closes, which still saves
            // through the Closing handler.
            if (e.Key.Equals(Key.F2))
                saveProdutoVariacao();
            else if (e.Key.Equals(Key.F3))
                saveProdutoVariacao(true);
            else if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        private void biAbrirProduto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Reads the child's code from the selected row, loads that product and opens its
                // form without blocking this window.
                ProdutoUI _ProdutoUI = new ProdutoUI(ProdutoBLL.get(gridControl.getStringValueFromSelectedItemAndValidateRow("ProdutoFilho.getCodigo_PadraoFilial")));
                _ProdutoUI.Show();
            }
            catch (Exception f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
        }
    }
}
