/*
 * Lets the user pick a sector, maintain that sector's list of favourite products and choose how
 * the list is sorted, saving each change as it happens. The sector code box loads the sector and
 * its favourites into selSetor. The product box, search or new-product dialog fills selProduto. OK
 * or Enter in the order box combines both into a Favorito_Produto, saves it and reloads the list
 * from the database. The grid and the remove popup delete entries, and the sort combo re-sorts the
 * list and is stored on the sector and, on unload, as the branch default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Entity;
using Util.Exceptions;
using BLL;
using BLL.Configs;
using Util.Extensions;
using DevExpress.Xpf.Grid;
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using MibeVio.Estoque;

namespace MibeVio.Outros.GourmetUIs.FavoritoUIs
{


    public partial class FavoritoUI : DXRibbonWindow, IDisposable
    {

        #region Constructor

        public FavoritoUI()
        {
            initializeWindow();
            selSetor = new Setor();
        }

        #endregion

        #region Variables
        /// <summary>
        /// Current sector. Its Lst_F_Produto list is what the grid shows, and it is kept in display
        /// order so grid row numbers and list indexes match.
        /// </summary>
        public Setor selSetor;
        /// <summary>
        /// Product being edited. It is set by code lookup, search, the new-product dialog or a grid
        /// double-click, and consumed by addProduto.
        /// </summary>
        private Produto selProduto;
        /// <summary>
        /// Favourite built by addProduto and passed by ref to the save, so saveFormProduto logs the
        /// Ide the save leaves on it.
        /// </summary>
        private Favorito_Produto selObj;
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        #endregion

        #region Supports Methods

        /// <summary>
        /// Only refreshes the controls from selSetor; the caller must assign selSetor and load its
        /// favourites first.
        /// </summary>
        private void fillForm(Setor obj)
        {
            fillSetor();
            fillListProduto_Item();
        }

        #endregion

        #region IDisposable Members
        public void Dispose()
        {

        }
        #endregion

        #region Métodos

        /// <summary>
        /// Order matters: the user check runs before the controls exist, clearForm needs the
        /// controls from InitializeComponent, and access is logged only after the permission check
        /// has run.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            clearForm();
            PermissionValidatorBLL.valPermissao(Tela.Favorito, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Favorito.logAcessou(), Tela.Favorito);
            // The static flag keeps the class handler from being registered again for each window
            // opened, since it applies to every TextEdit in the application. SelectAll is queued
            // on the dispatcher so it runs after the focus change has been handled.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), FrameworkElement.GotFocusEvent, new RoutedEventHandler((s, e) => { ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll)); }));
            }

        }

        /// <summary>
        /// Resets to an empty sector and rebinds the grid before clearing the text boxes, and
        /// leaves focus on the sector code as the starting point.
        /// </summary>
        public void clearForm()
        {
            selSetor = new Setor();
            fillListProduto_Item();
            txtCodigoProduto.Text = txtCodSetor.Text = String.Empty;
            lblSetor.Label = lblProduto_Item.Label = String.Empty;
            cbOrdenacao.SelectedIndex = 0;
            bStatus.Content = String.Empty;
            txtCodSetor.Focus();
        }

        private void callSearchProduto_Item(String start_filtro)
        {
            try
            {
                bStatus.Content = String.Empty;

                // The dialog is disposed when the using block ends, whether or not a product was
                // chosen.
                using (ProdutoSearchUI telaProdutoSearch = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.GOURMET))
                {
                    // selectedObject is taken only when the search ended with a choice, so
                    // cancelling keeps the current product.
                    if (!telaProdutoSearch.ShowDialog().Value) return;
                    selProduto = telaProdutoSearch.selectedObject;
                    fillProduto_Item();
                }

            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void fillProduto_Item()
        {
            txtCodigoProduto.Text = selProduto.Codigo;
            lblProduto_Item.Label = selProduto.Nome;
        }

        private void fillSetor()
        {

            // A sector with an empty Ide counts as none chosen, so its code box stays blank.
            if (selSetor.Ide.Equals(Guid.Empty)) txtCodSetor.Text = String.Empty;
            else txtCodSetor.Text = selSetor.Codigo.toString();
            lblSetor.Label = selSetor.Nome;

        }

        private void txtSetor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = String.Empty;
                validaCampo();

                // An empty box and any text int.TryParse rejects both leave cod at 0, so the
                // sector is still looked up. Only a negative number such as "-5" skips the lookup
                // and keeps the previous sector.
                int cod;

                if (txtCodSetor.Text == string.Empty)
                    cod = 0;
                else
                    int.TryParse(txtCodSetor.Text, out cod);

                if (cod >= 0)
                {
                    selSetor = SetorBLL.get(cod);
                    selSetor.Lst_F_Produto = Favorito_ProdutoBLL.listProduto_Favorito(selSetor.Ide);
                }

                // With no real sector (code 0) the sort comes from the stored default order;
                // otherwise the sector's own saved order is used.
                if (selSetor.Codigo.Equals(0))
                    cbOrdenacao.selectIndexFromStringValue(Gourmet_ConfigBLL.getOrdemPadrao());
                else
                    cbOrdenacao.selectIndexFromStringValue(selSetor.Ordem);

                // Writes the sort choice back to the sector; saveFormSetor skips this when the
                // sector has no Ide.
                saveFormSetor();

                fillSetor();
                fillListProduto_Item();
                txtCodigoProduto.Focus();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }

        }

        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            atualizaProduto_Item();
        }

        /// <summary>
        /// Re-reads the product from the typed code so a code typed without leaving the box is
        /// still picked up. Lookup errors are only shown in the status bar, and addProduto then
        /// rejects a product whose code does not match the text.
        /// </summary>
        private void atualizaProduto_Item()
        {
            try
            {

                validaCampo();

                if (!string.IsNullOrEmpty(txtCodigoProduto.Text))
                {
                    selProduto = ProdutoBLL.get(txtCodigoProduto.Text);
                    fillProduto_Item();
                }
                else
                    selProduto = new Produto();

            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validaCampo();
                callSearchProduto_Item(txtCodigoProduto.Text);
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// Rejects a sector code whose value, as returned by App.getDecimalTextBox, exceeds
        /// Int32.MaxValue. For example "3000000000" throws before any int parsing is tried.
        /// </summary>
        private void validaCampo(Boolean validaCodigo = false)
        {
            if (!string.IsNullOrEmpty(txtCodSetor.Text))
            {
                Decimal cod;

                if (Decimal.TryParse(txtCodSetor.Text, out cod))
                    if (App.getDecimalTextBox(txtCodSetor.Text) > Int32.MaxValue)
                        throw new ExceptionFP("O setor excedeu o limite máximo.");

            }

            if (validaCodigo)
            {
                int cod;
                if (Int32.TryParse(txtCodSetor.Text, out cod))
                    throw new ExceptionFP("Informe o setor");
            }
        }

        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI telaProduto = new ProdutoUI())
                {
                    if (telaProduto.ShowDialog().Value)
                    {
                        selProduto = telaProduto.obj;
                        fillProduto_Item();
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            addProduto();
        }

        /// <summary>
        /// The order is taken from txtOrdem before validation. Failures raised as ExceptionFP also
        /// return focus to the product code; other exceptions, such as a non-numeric order failing
        /// to parse, only set the status text.
        /// </summary>
        private void addProduto()
        {
            try
            {
                var ordem = txtOrdem.Text;

                valida();

                atualizaProduto_Item();

                // Rejects the add when the loaded product does not match the typed code, for
                // example when the lookup failed and left an older product in selProduto.
                if (string.IsNullOrEmpty(txtCodigoProduto.Text) || selProduto == null || selProduto.Codigo != txtCodigoProduto.Text)
                    throw new ExceptionFP("Informe o produto.");

                selObj = new Favorito_Produto();

                // A blank order gets the next number after the highest: orders 1, 3 and 5 give 6,
                // and an empty list gives 1.
                if (ordem == string.Empty)
                    selObj.Ordem = selSetor.Lst_F_Produto.Count == 0 ? 1 : selSetor.Lst_F_Produto.Max(i => i.Ordem) + 1;
                else
                    selObj.Ordem = Int32.Parse(ordem);

                selObj.Produto = selProduto;
                selObj.Produto__Codigo = selProduto.Codigo;
                selObj.Produto__Ide = selProduto.Ide;
                saveFormProduto();

                // The list is reloaded from the database instead of adding selObj locally, then
                // re-sorted and rebound, so the grid shows the stored records.
                selSetor.Lst_F_Produto = Favorito_ProdutoBLL.listProduto_Favorito(selSetor.Ide);
                fillListProduto_Item();
                clearProduto_Item();
                txtCodigoProduto.Focus();

            }
            catch (ExceptionFP exf)
            {
                bStatus.Content = exf.getExceptionMessage();
                txtCodigoProduto.Focus();
                return;
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void valida()
        {
            if (!String.IsNullOrEmpty(txtOrdem.Text))
            {
                // Parsed as double so that values above Int32.MaxValue can be compared, for
                // example "5000000000", before Int32.Parse runs in addProduto.
                if (double.Parse(txtOrdem.Text) > Int32.MaxValue)
                    throw new ExceptionFP("O campo Ordem excedeu o seu limite");
            }
        }

        private void clearProduto_Item()
        {
            txtOrdem.Text = txtCodigoProduto.Text = String.Empty;
            lblProduto_Item.Label = String.Empty;
        }

        /// <summary>
        /// A null list skips sorting and binds the grid to null. An order string that matches none
        /// of the three descriptions leaves the list in its current order.
        /// </summary>
        private void fillListProduto_Item()
        {
            if (selSetor.Lst_F_Produto != null)
            {
                // With no real sector the combo's current value decides the sort; with a sector
                // its saved Ordem does.
                var ordem = selSetor.Codigo.Equals(0) ? cbOrdenacao.EditValue.toString() : selSetor.Ordem;

                if (ordem.Equals(EnumExtension.toStringDescription(Entity.Enumerators.SetorEnumerators.TipoOrdemSetorEnumerator.Codigo)))
                {
                    selSetor.Lst_F_Produto = montaListaPorCodigo(selSetor.Lst_F_Produto);

                }
                else
                  if (ordem.Equals(EnumExtension.toStringDescription(Entity.Enumerators.SetorEnumerators.TipoOrdemSetorEnumerator.Nome)))
                {
                    selSetor.Lst_F_Produto = selSetor.Lst_F_Produto.OrderBy(i => i.Produto.Nome).ToList<Favorito_Produto>();
                }
                else
                  if (ordem.Equals(EnumExtension.toStringDescription(Entity.Enumerators.SetorEnumerators.TipoOrdemSetorEnumerator.Ordem)))
                {
                    selSetor.Lst_F_Produto = selSetor.Lst_F_Produto.OrderBy(i => i.Ordem).ToList<Favorito_Produto>();
                }

            }
            gridFavorito.DataContext = selSetor.Lst_F_Produto;
            gridFavorito.RefreshData();

        }

        /// <summary>
        /// Codes that parse to a non-zero int come first in numeric order, then the rest in string
        /// order. For example "10", "2", "A1" and "0" become 2, 10, 0, A1, because TryParse leaves
        /// AuxVar at 0 for "A1".
        /// </summary>
        private List<Favorito_Produto> montaListaPorCodigo(List<Favorito_Produto> lst)
        {
            List<Favorito_Produto> result = new List<Favorito_Produto>();
            List<Favorito_Produto> result2 = new List<Favorito_Produto>();

            int AuxVar = 0;

            foreach (var obj in lst)
            {
                int.TryParse(obj.Produto__Codigo, out AuxVar);

                if (AuxVar == 0)
                    result.Add(obj);
                else
                    result2.Add(obj);
            }

            result = result.OrderBy(i => i.Produto__Codigo).ToList();
            result2 = result2.OrderBy(i => int.Parse(i.Produto__Codigo)).ToList();
            lst = result2.Concat(result).ToList();
            return lst;

        }

        private void saveFormSetor()
        {
            try
            {

                if (!selSetor.Ide.Equals(Guid.Empty))
                {
                    selSetor.Ordem = cbOrdenacao.EditValue.toString();
                    PermissionValidatorBLL.valPermissao(Tela.Favorito, TipoPermissionEnumerator.Gravar);
                    SetorBLL.save(selSetor);
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// Checks the write permission before saving and links the favourite to the current sector,
        /// which is why selSetor must be loaded first.
        /// </summary>
        private void saveFormProduto()
        {

            PermissionValidatorBLL.valPermissao(Tela.Favorito, TipoPermissionEnumerator.Gravar);
            selObj.Setor__Ide = selSetor.Ide;
            Favorito_ProdutoBLL.save(ref selObj);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Favorito.logGravou("Ide: " + selObj.Ide + ", Setor__Ide: " + selSetor.Ide.ToString() + ", Ordem: " + selSetor.Ordem), Tela.Favorito);
        }

        #endregion

        #region Grid
        private void gridAdicional_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEditlProduto_Item();
        }

        /// <summary>
        /// Loads the double-clicked favourite back into the product and order fields, so pressing
        /// OK submits it again with any changed order.
        /// </summary>
        private void callEditlProduto_Item()
        {

            try
            {
                validSelectedRow();
                // The product code is read from column 1 of the first selected row and matched
                // against the list, because grid row handles are not list indexes.
                String cellSelected = gridFavorito.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).toString();

                var produto = selSetor.Lst_F_Produto.Find(i => i.Produto__Codigo == cellSelected);
                if (produto != null)
                {
                    selProduto = produto.Produto;
                    txtOrdem.Text = produto.Ordem.toString();

                    fillProduto_Item();
                    txtCodigoProduto.Focus();
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }
        /// <summary>
        /// Requires exactly one selected row; none or several throw, and the caller shows the
        /// message.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void btnRemoveLinha_Click(object sender, RoutedEventArgs e)
        {
            var popupRemove = new MibeVio.Comercial.Popup_Remove(false);

            if (popupRemove.ShowDialog().Value)
            {
                removeLinha(popupRemove.Linha - 1);
            }
        }

        private void removeLinha(int linha)
        {
            // -1 means every favourite of the sector: the remove popup maps line 0 to -1. Only
            // indexes inside the list touch the database; anything else deletes nothing there.
            if (linha.Equals(-1))
                Favorito_ProdutoBLL.delAllProdutosBySetorTransaction(selSetor.Ide);
            else
                if (linha > -1)
                {
                    if ((linha <= (selSetor.Lst_F_Produto.Count - 1)))
                        Favorito_ProdutoBLL.delTransaction(selSetor.Lst_F_Produto[linha]);
                }

            // The local list is also trimmed and then re-sorted and rebound so the grid matches
            // the database.
            selSetor.removeLst_F_Produto(linha);
            fillListProduto_Item();

        }

        private void gridAdicional_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Delete == e.Key)
            {

                try
                {
                    // An empty list is skipped, so pressing Delete on an empty grid does nothing.
                    if (selSetor.Lst_F_Produto.Count > 0)
                    {
                        // Looks the row up by product code in column 1 rather than by row handle,
                        // because the display order follows the chosen sort and not the list
                        // order. FindIndex returns -1 when no code matches, and then nothing
                        // is removed.
                        String cellSelected = gridFavorito.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).toString()), tableView1.Grid.Columns[1]).toString();

                        var i = selSetor.Lst_F_Produto.FindIndex(i2 => i2.Produto__Codigo == cellSelected);
                        if (i > -1)
                            removeLinha(i);
                    }
                }
                catch (Exception exc)
                {
                    bStatus.Content = exc.getExceptionMessage();
                }
            }

        }

        #endregion Grid

        #region Setor

        private void searchSetor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validaCampo();
                callSearchSetor(txtCodSetor.Text);
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }

        }

        /// <summary>
        /// Takes whatever sector the dialog leaves in obj and refreshes only the sector fields; the
        /// favourites list is not loaded here.
        /// </summary>
        private void newSetor_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                var telaGourmetSetor = new Outros.GourmetUIs.SetorUIs.SetorUI();

                telaGourmetSetor.ShowDialog();
                selSetor = telaGourmetSetor.obj;
                fillSetor();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }

        }

        /// <summary>
        /// The chosen sector is fetched again by its code so its stored fields are used. If that
        /// lookup returns null, the object from the search dialog is used instead, and its
        /// favourites are then loaded by Ide.
        /// </summary>
        private void callSearchSetor(String start_filtro)
        {
            var telaGourmetSetor = new Outros.GourmetUIs.SetorUIs.SetorSearch(start_filtro);

            telaGourmetSetor.ShowDialog();

            if (telaGourmetSetor != null)
            {
                selSetor = SetorBLL.get(telaGourmetSetor.selObj.Codigo);

                if (selSetor == null)
                {
                    selSetor = new Setor();
                    selSetor = telaGourmetSetor.selObj;
                }

                selSetor.Lst_F_Produto = Favorito_ProdutoBLL.listProduto_Favorito(selSetor.Ide);
                fillForm(selSetor);
            }
        }

        /// <summary>
        /// For a real sector the new sort is saved on it at once; with no sector the change only
        /// re-sorts the grid. Either way the grid is re-sorted.
        /// </summary>
        private void cbOrdenacao_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {


            if (!selSetor.Codigo.Equals(0))
            {
                selSetor.Ordem = cbOrdenacao.EditValue.toString();
                saveFormSetor();
            }



            fillListProduto_Item();

        }


        /// <summary>
        /// Down arrow opens the sector search, seeded with the code typed so far.
        /// </summary>
        private void txtCodSetor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
                callSearchSetor(txtCodSetor.Text);
        }

        /// <summary>
        /// Down arrow opens the product search, seeded with the typed code.
        /// </summary>
        private void txtCodigoProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
                callSearchProduto_Item(txtCodigoProduto.Text);
        }

        /// <summary>
        /// Enter in the order box adds the favourite, the same as the OK button.
        /// </summary>
        private void txtOrdem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key)
                addProduto();
        }

        #endregion Setor

        /// <summary>
        /// Stores the sort left in the combo as the branch's default order, under the config key
        /// Tool.GETNAME builds from Gourmet_Config's OrdemPadrao member. This is the default the
        /// sector box falls back to when no sector is chosen.
        /// </summary>
        private void DXRibbonWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbOrdenacao.EditValue.toString().isNotEmpty())
                {
                    var config = new Entity.Configuracao();
                    config.Filial = Login.get.Filial.Codigo;
                    config.Tela = Entity.Configs.Gourmet_Config.TELA;
                    config.Config = Tool.GETNAME((string x) => new Entity.Configs.Gourmet_Config().OrdemPadrao);
                    config.Valor = cbOrdenacao.EditValue.toString();
                    ConfiguracaoBLL.save(config);
                }


            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// Lets the TextEdit SelectAll method be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by every FavoritoUI and set once per process.
        /// </summary>
        private static bool selectAllRegistrado;
    }
}
