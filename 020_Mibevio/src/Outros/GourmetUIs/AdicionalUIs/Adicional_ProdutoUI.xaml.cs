/*
 * A DevExpress window that edits the add-on items attached either to one product or to one
 * merchandising classification, depending on which constructor opens it. Every constructor goes
 * through initializeWindow, which checks the user, the Bridge-mode block and access permission,
 * logs the access, fixes the mode in setaComportamento and clears the form. The edit constructors
 * then set the target and call fillForm, which loads the target's Adicionais list from
 * AdicionalBLL and binds it to the grid. Adding, editing and removing work on that in-memory list,
 * and saveForm hands the whole target to the matching BLL. Closing the window refreshes the parent
 * view's grid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Entity.Enumerators;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using BLL;

namespace MibeVio.Outros.GourmetUIs.AdicionalUIs
{
    public partial class Adicional_ProdutoUI : ThemedWindow
    {
        /// <summary>Classe que chamou o formulário, utilizada para dar refresh na grid quando fechar</summary>
        private Adicional_Produto_View formPai_Produto;
        /// <summary>Classe que chamou o formulário, utilizada para dar refresh na grid quando fechar</summary>
        private Adicional_C_Mercadologica_View formPai_ClassMercad;

        /// <summary>
        /// Product chosen as the add-on in the editor fields; validation and add read it, and
        /// search, lost-focus, new-product and row editing set it.
        /// </summary>
        Produto produto_Item = new Produto();
        /// <summary>
        /// Target product in PRODUTO mode; its Adicionais list is what the grid shows, what the
        /// editor changes and what saveForm sends to ProdutoBLL. It is replaced, not cleared,
        /// whenever the target changes.
        /// </summary>
        Produto selObject_Produto = new Produto();
        /// <summary>
        /// Target classification in CLASSE_MERCAD mode, handled the same way as selObject_Produto.
        /// </summary>
        Classificacao_Mercadologica selObject_ClassMercad = new Classificacao_Mercadologica();
        /// <summary>
        /// Set once in setaComportamento; every switch in the window branches on it, and a value
        /// outside the two known modes makes those switches do nothing.
        /// </summary>
        private Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional comportamento;
        /// <summary>
        /// Shared by both product search dialogs, the target search and the add-on search, so the
        /// two open with the same settings.
        /// </summary>
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// Opens in product mode with an empty target, ready for a product code.
        /// </summary>
        public Adicional_ProdutoUI(Adicional_Produto_View pai)
        {
            this.initializeWindow(pai, Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO);
        }

        /// <summary>
        /// initializeWindow has already run clearForm with an empty product, so the given product
        /// is assigned after it and the form is filled again. The code box is then disabled so a
        /// typed code cannot replace the target.
        /// </summary>
        public Adicional_ProdutoUI(Entity.Produto o, Adicional_Produto_View pai)
        {
            this.initializeWindow(pai, Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO);
            this.selObject_Produto = o;
            this.fillForm();
            this.txtCodProduto.IsEnabled = false;
        }

        /// <summary>
        /// Opens in classification mode with an empty classification.
        /// </summary>
        public Adicional_ProdutoUI(Adicional_C_Mercadologica_View pai)
        {
            this.initializeWindow(pai, Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD);
        }

        /// <summary>
        /// Same order as the product edit constructor: clear, then assign the classification, fill,
        /// and lock the classification code box.
        /// </summary>
        public Adicional_ProdutoUI(Entity.Classificacao_Mercadologica o, Adicional_C_Mercadologica_View pai)
        {
            this.initializeWindow(pai, Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD);
            this.selObject_ClassMercad = o;
            this.fillForm();
            this.txtCodC_Mercadologica.IsEnabled = false;
        }

        /// <summary>
        /// Hides both groups and then shows only the one for the mode. The parent is cast to the
        /// view type that matches the mode, so a mismatched pair throws InvalidCastException; the
        /// public constructors always pass matching pairs.
        /// </summary>
        private void setaComportamento(Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional comportamento, UserControl pai)
        {
            this.comportamento = comportamento;
            this.grpClassMercad.Visibility = Visibility.Hidden;
            this.grpProduto.Visibility = Visibility.Hidden;


            switch (this.comportamento)
            {
                case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                    this.selObject_Produto = new Entity.Produto();
                    this.formPai_Produto = (Adicional_Produto_View)pai;
                    this.grpProduto.Visibility = Visibility.Visible;
                    break;

                case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                    this.formPai_ClassMercad = (Adicional_C_Mercadologica_View)pai;
                    this.grpClassMercad.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Shows a waiting message and calls App.DoEvents so it paints before the blocking save. A
        /// denied write permission or a BLL failure throws, lands in the status bar and keeps the
        /// window open. With close false (F3 or Save and Continue) the window stays on the same
        /// target after a successful save.
        /// </summary>
        private void saveForm(bool close)
        {
            try
            {
                this.bStatus.Content = "Aguarde salvando...";
                App.DoEvents();

                PermissionValidatorBLL.valPermissao(comportamento.Equals(Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO) ? Tela.Adicional_Produto : Tela.Adicional_C_Mercadologica, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

                switch (this.comportamento)
                {
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                        ProdutoBLL.saveAdicionais(this.selObject_Produto);
                        break;
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                        Classificacao_MercadologicaBLL.saveAdicionais(this.selObject_ClassMercad);
                        break;
                }

                this.bStatus.Content = "Gravado com sucesso!";
                if (close)
                    this.Close();
            }
            catch (Exception le)
            {
                this.bStatus.Content = le.getExceptionMessage();
            }
        }

        /// <summary>
        /// Refreshes the target header for the current mode and then the grid; it runs after every
        /// change of target.
        /// </summary>
        private void fillForm()
        {
            switch (this.comportamento)
            {
                case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                    this.fillProduto();
                    break;
                case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                    this.fillClasseMercad();
                    break;
            }

            this.fillListAdicionais();
        }

        /// <summary>
        /// The user and Bridge-mode checks run before the controls are built. InitializeComponent
        /// has to run before setaComportamento, which sets the visibility of the group controls.
        /// The type combo is filled before clearForm, which ends with an empty grid and a focused
        /// product code box.
        /// </summary>
        private void initializeWindow(UserControl pai, Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional comportamento)
        {
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();
            this.InitializeComponent();

            this.setaComportamento(comportamento, pai);

            if (comportamento.Equals(Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO))
            {
                PermissionValidatorBLL.valPermissao(Tela.Adicional_Produto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Adicional_Produto.logAcessou(), Tela.Adicional_Produto);
            }
            else if (comportamento.Equals(Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD))
            {
                PermissionValidatorBLL.valPermissao(Tela.Adicional_C_Mercadologica, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Adicional_C_Mercadologica.logAcessou(), Tela.Adicional_C_Mercadologica);
            }

            this.cbTipo.fillFrom_TIPO_ADICIONAL();

            clearForm();
        }

        #region METODOS
        /// <summary>
        /// Resets both targets whatever the mode, so switching is not needed. fillForm then shows
        /// an empty grid, and both code boxes are enabled again, since fillListAdicionais only ever
        /// disables them.
        /// </summary>
        public void clearForm()
        {
            selObject_Produto = new Produto();
            selObject_ClassMercad = new Classificacao_Mercadologica();

            fillForm();

            this.txtCodProduto.Text = String.Empty;
            this.lblC_Mercadologica.Label = String.Empty;
            this.lblProduto_Nome.Label = String.Empty;
            this.txtCodProduto.IsEnabled = true;
            this.txtCodC_Mercadologica.IsEnabled = true;
            this.txtCodProduto.Focus();
            this.bStatus.Content = String.Empty;
        }
        #endregion

        #region EVENTOS DO FORM
        /// <summary>
        /// Runs only while the box is enabled, so a target that already has add-ons cannot be
        /// swapped by typing. A couvert product is rejected: the target is reset and the form
        /// refilled before throwing, so the rejected product does not stay selected, and the
        /// message goes to the status bar.
        /// </summary>
        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(this.txtCodProduto.Text) && this.txtCodProduto.IsEnabled)
                {
                    this.selObject_Produto = ProdutoBLL.get(this.txtCodProduto.DisplayText);

                    if (selObject_Produto.Produto_Couvert)
                    {
                        this.selObject_Produto = new Produto();
                        this.fillForm();
                        throw new Util.Exceptions.ExceptionFP("Produtos marcados para couvert não podem ter adicionais");
                    }

                    this.fillForm();
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchProduto(this.txtCodProduto.Text);
        }

        /// <summary>
        /// Opens the product search modally, prefiltered by the typed text, and takes its
        /// selectedObject as the new target.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            this.bStatus.Content = String.Empty;

            try
            {
                Estoque.ProdutoSearchUI ui = new Estoque.ProdutoSearchUI(start_filtro, superBuscaProdutoParameter);
                ui.ShowDialog();
                this.selObject_Produto = ui.selectedObject;
                fillForm();
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens product registration and takes the new product as the target only when the dialog
        /// returns true.
        /// </summary>
        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Estoque.ProdutoUI ui = new Estoque.ProdutoUI())
                {
                    bool? ok = ui.ShowDialog();
                    if ((bool)ok)
                    {
                        this.selObject_Produto = ui.obj;
                        fillForm();
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Add-ons are read from the store only when the product has a code, so an empty new
        /// product keeps its own list. The lookup passes the product's Ide. Each call assigns a
        /// fresh list to Adicionais, replacing whatever list the target held before.
        /// </summary>
        private void fillProduto()
        {
            if (!string.IsNullOrEmpty(this.selObject_Produto.Codigo))
                this.selObject_Produto.Adicionais = AdicionalBLL.listJoinByProdutoCodigo(this.selObject_Produto.Ide, Adicional.MODELO_ADICIONAL.PRODUTO);

            this.txtCodProduto.Text = this.selObject_Produto.Codigo.ToString();
            this.lblProduto_Nome.Label = this.selObject_Produto.Nome;
        }

        /// <summary>
        /// Loads add-ons only for a stored classification, one whose Ide is not Guid.Empty.
        /// </summary>
        private void fillClasseMercad()
        {
            if (!this.selObject_ClassMercad.Ide.Equals(Guid.Empty))
                this.selObject_ClassMercad.Adicionais = AdicionalBLL.listJoinByClassMercadIde(this.selObject_ClassMercad.Ide);

            this.lblC_Mercadologica.Label = montaNomeC_Mercadologica(this.selObject_ClassMercad);
        }

        /// <summary>
        /// Builds a path with each level added only when the level above it was added, so it stops
        /// at the first empty name. Example: Classe "A", Subclasse "B", Grupo empty, Familia "D"
        /// gives "A &gt; B"; Familia is skipped because Grupo is empty.
        /// </summary>
        private string montaNomeC_Mercadologica(Classificacao_Mercadologica obj)
        {
            string c_mercad = obj.Classe.Nome;

            if (!string.IsNullOrEmpty(obj.Subclasse.Nome))
            {
                c_mercad = c_mercad + " > " + obj.Subclasse.Nome;
                if (!string.IsNullOrEmpty(obj.Grupo.Nome))
                {
                    c_mercad = c_mercad + " > " + obj.Grupo.Nome;
                    if (!string.IsNullOrEmpty(obj.Familia.Nome))
                        c_mercad = c_mercad + " > " + obj.Familia.Nome;
                }
            }

            return c_mercad;
        }

        /// <summary>
        /// Opens the classification search with an empty filter and takes its selectedObject as the
        /// new target; any exception is rethrown to the caller.
        /// </summary>
        private void callSearchClassMercad()
        {
            try
            {
                Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI ui = new Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI(string.Empty, false);
                ui.ShowDialog();
                this.selObject_ClassMercad = ui.selectedObject;
                fillForm();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The grid is bound to a filtered view of the list, so the row cannot be used as an index.
        /// Instead, the Ordem text shown in the selected row is matched against the full Adicionais
        /// list. Example: a row showing "3" loads the entry whose Ordem is 3. If nothing matches,
        /// the editor is left as it was. Pressing OK afterwards updates that entry through
        /// addProduto_Adicional.
        /// </summary>
        private void callEditProduto_Adicional()
        {
            try
            {
                validSelectedRow();
                string cellSelected = gridAdicional.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ordem"]).ToString();

                Adicional adicional = new Adicional();
                switch (this.comportamento)
                {
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                        adicional = this.selObject_Produto.Adicionais.Find(i => i.Ordem.ToString() == cellSelected);
                        break;
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                        adicional = this.selObject_ClassMercad.Adicionais.Find(i => i.Ordem.ToString() == cellSelected);
                        break;
                }

                if (adicional != null)
                {
                    this.produto_Item = adicional.ProdutoAdicional;
                    this.fillProduto_Adicional();
                    this.cbTipo.selectIndexFromStringValue(adicional.Tipo.ToString());
                    chkSolicitar_Observacao.IsChecked = adicional.SolicitarObservacao;
                    chkSolicitar_Quantidade.IsChecked = adicional.SolicitarQtde;
                    chkAutoIncluir.IsChecked = adicional.AutoIncluir;
                    chkPermiteRemover.IsChecked = adicional.PermiteRemover;

                    this.cbTipo.Focus();
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires a chosen add-on product and, in product mode, rejects the target product as its
        /// own add-on; both cases throw ExceptionFP.
        /// </summary>
        private void validaAddProduto_Adicional()
        {
            this.bStatus.Content = string.Empty;

            if (String.IsNullOrEmpty(this.produto_Item.Codigo))
                throw new Util.Exceptions.ExceptionFP("Informe o produto adicional");

            if (this.comportamento.Equals(Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO) && this.produto_Item.Codigo == this.selObject_Produto.Codigo)
                throw new Util.Exceptions.ExceptionFP("Não é possível incluir um produto adicional que já foi inserido como produto");
        }

        /// <summary>
        /// AdicionalBLL validates the choice and the flags first and throws if they are not
        /// accepted. A non-deleted entry with the same product code is updated in place and keeps
        /// its Ordem. Otherwise a new entry with the next Ordem is appended. listAdicional refers
        /// to the target's own list, so Add changes the target directly. Entries with status
        /// DELETADO are ignored, so adding a product again after removing it creates a new entry.
        /// </summary>
        private void addProduto_Adicional()
        {
            try
            {
                AdicionalBLL.isValidProdutoParaIncluirNovoAdicional(produto_Item, selObject_Produto, selObject_ClassMercad, this.convertComportamentoInTela(), cbTipo.getIntValue(), (bool)chkAutoIncluir.IsChecked, (bool)chkSolicitar_Observacao.IsChecked, (bool)chkSolicitar_Quantidade.IsChecked);

                List<Adicional> listAdicional = new List<Adicional>();
                switch (this.comportamento)
                {
                    case AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                        listAdicional = selObject_Produto.Adicionais;
                        break;
                    case AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                        listAdicional = selObject_ClassMercad.Adicionais;
                        break;
                }

                // Only entries with a status other than DELETADO count as existing, so the update
                // branch never touches a removed entry.
                if (listAdicional.Where(i => i.Adicional__Codigo.Equals(produto_Item.Codigo)).Any(i => !i.Status.Equals(Util.Enumerators.Registro.Status.DELETADO.toInt())))
                {
                    Adicional adicional = listAdicional.Where(i => i.Adicional__Codigo.Equals(produto_Item.Codigo)).FirstOrDefault(i => !i.Status.Equals(Util.Enumerators.Registro.Status.DELETADO.toInt()));
                    adicional.Tipo = cbTipo.getIntValue();
                    adicional.SolicitarObservacao = chkSolicitar_Observacao.IsChecked ?? false;
                    adicional.SolicitarQtde = chkSolicitar_Quantidade.IsChecked ?? false;
                    adicional.AutoIncluir = chkAutoIncluir.IsChecked ?? false;
                    adicional.PermiteRemover = chkPermiteRemover.IsChecked ?? false;
                }
                else
                {
                    // Stays 0 only if the mode matches neither case.
                    int ordem = 0;
                    switch (this.comportamento)
                    {
                        case AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                            ordem = selObject_Produto.getNextOrdemParaAdicional();
                            break;
                        case AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                            ordem = selObject_ClassMercad.getNextOrdemParaAdicional();
                            break;
                    }

                    // The new entry carries both the product and the classification targets
                    // whatever the mode; the one not in use is the empty object left by clearForm.
                    Adicional novoProduto_Adicional = new Adicional { Ordem = ordem, Tipo = cbTipo.getIntValue(), SolicitarObservacao = (chkSolicitar_Observacao.IsChecked ?? false), SolicitarQtde = (chkSolicitar_Quantidade.IsChecked ?? false), ProdutoAdicional = this.produto_Item, Produto = selObject_Produto, ClassificacaoMercadologica = selObject_ClassMercad, AutoIncluir = chkAutoIncluir.IsChecked ?? false, PermiteRemover = chkPermiteRemover.IsChecked ?? false };
                    listAdicional.Add(novoProduto_Adicional);
                }

                // The grid is rebound, moved to the last row so an appended entry is visible, and
                // the editor is reset for the next add-on.
                fillListAdicionais();
                tableView1.MoveLastRow();

                clearCadastroProduto_Adicional();
                this.txtCodigoAdicionalProduto_Item.Focus();
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Maps the mode to the screen used for permission checks; any mode other than PRODUTO maps
        /// to the classification screen.
        /// </summary>
        private Tela convertComportamentoInTela()
        {
            return comportamento.Equals(AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO) ? Tela.Adicional_Produto : Tela.Adicional_C_Mercadologica;
        }

        /// <summary>
        /// Editor defaults: all option boxes unchecked except PermiteRemover, which starts checked,
        /// and the first item of the Tipo combo.
        /// </summary>
        private void clearCadastroProduto_Adicional()
        {
            this.txtCodigoAdicionalProduto_Item.Text = string.Empty;
            this.lblAdicional_Produto_Item.Label = string.Empty;

            chkSolicitar_Observacao.IsChecked = chkSolicitar_Quantidade.IsChecked = chkAutoIncluir.IsChecked = false;
            chkPermiteRemover.IsChecked = true;
            this.cbTipo.SelectedIndex = 0;
        }

        /// <summary>
        /// The product grid shows AdicionaisAtivos and the classification grid shows
        /// AdicionaisNaoApagados, both taken from the target entity. The code box is locked as soon
        /// as the full list has any entry, deleted ones included, and only clearForm unlocks it.
        /// RefreshData makes the grid read the source again so changes to existing entries appear.
        /// </summary>
        public void fillListAdicionais()
        {
            try
            {
                switch (this.comportamento)
                {
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                        this.gridAdicional.ItemsSource = this.selObject_Produto.AdicionaisAtivos;
                        if (this.selObject_Produto.Adicionais.Any())
                            this.txtCodProduto.IsEnabled = false;

                        break;
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                        this.gridAdicional.ItemsSource = this.selObject_ClassMercad.AdicionaisNaoApagados;
                        if (this.selObject_ClassMercad.Adicionais.Any())
                            this.txtCodC_Mercadologica.IsEnabled = false;
                        break;
                }

                this.gridAdicional.RefreshData();
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same as the target search, but the selected product goes into the add-on editor fields.
        /// </summary>
        private void callSearchProduto_Adicional(string start_filtro)
        {
            this.bStatus.Content = string.Empty;

            Estoque.ProdutoSearchUI ui = new Estoque.ProdutoSearchUI(start_filtro, superBuscaProdutoParameter);
            ui.ShowDialog();
            this.produto_Item = ui.selectedObject;
            this.fillProduto_Adicional();
        }

        /// <summary>
        /// Shows the add-on product's code and name in the editor fields.
        /// </summary>
        private void fillProduto_Adicional()
        {
            this.txtCodigoAdicionalProduto_Item.Text = produto_Item.Codigo;
            this.lblAdicional_Produto_Item.Label = produto_Item.Nome;
        }

        /// <summary>
        /// Looks up the typed add-on code when the box loses focus; an empty box keeps the current
        /// add-on product. Errors show their plain Message.
        /// </summary>
        private void txtAdicionalProduto_Item_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(this.txtCodigoAdicionalProduto_Item.Text))
                {
                    this.produto_Item = ProdutoBLL.get(this.txtCodigoAdicionalProduto_Item.Text);
                    this.fillProduto_Adicional();
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void searchAdicionalProduto_Item_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchProduto_Adicional(this.txtCodigoAdicionalProduto_Item.Text);
        }

        /// <summary>
        /// Opens product registration and uses the new product as the add-on only when the dialog
        /// returns true.
        /// </summary>
        private void newAdicionalProduto_Item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Estoque.ProdutoUI ui = new Estoque.ProdutoUI())
                {
                    bool? ok = ui.ShowDialog();
                    if ((bool)ok)
                    {
                        this.produto_Item = ui.obj;
                        fillProduto_Adicional();
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region EVENTOS DE BOTÕES

        /// <summary>
        /// Adds a new add-on, or updates the existing one for the same product.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.addProduto_Adicional();
        }

        #endregion

        #region EVENTOS NA BARRA DE FERRAMENTAS
        private void biSalvar_ItemClick(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        #endregion

        #region EVENTOS DO GRID DE ADICIONAL

        /// <summary>
        /// The removal popup supplies the line number, which removeLinha treats as an Ordem; the
        /// grid selection is not used here.
        /// </summary>
        private void btnRemoveLinha_Click(object sender, RoutedEventArgs e)
        {
            MibeVio.Comercial.Popup_Remove popup = new Comercial.Popup_Remove(false);
            if (popup.ShowDialog().Value)
            {
                removeLinha(popup.Linha);
            }
        }

        private void searchC_Mercadologica_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchClassMercad();
        }

        /// <summary>
        /// Opens the classification registration dialog.
        /// </summary>
        private void newC_Mercadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Estoque.Classificacao_MercadologicaUIs.Classificacao_MercadologicaUI ui = new Estoque.Classificacao_MercadologicaUIs.Classificacao_MercadologicaUI();
                bool? ok = ui.ShowDialog();
                // The dialog closes without a DialogResult, so the classification is taken only
                // when it was saved (it has an Ide), and the form is refilled with its add-ons.
                if (!ui.obj.Ide.Equals(Guid.Empty))
                {
                    this.selObject_ClassMercad = ui.obj;
                    this.fillForm();
                }
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Keyboard shortcuts: F2 saves and closes, F3 saves and stays, F5 clears.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                this.saveForm(true);
            else if (e.Key == Key.F3)
                this.saveForm(false);
            else if (e.Key == Key.F5)
                this.clearForm();
        }

        /// <summary>
        /// Loads the double-clicked entry into the editor.
        /// </summary>
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.callEditProduto_Adicional();
        }

        /// <summary>
        /// Exactly one selected row is required; none or several throw with a prompt to select a
        /// record.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        /// <summary>
        /// Removal is done by the target entity using Ordem. The grid is then rebound, and since it
        /// shows filtered views, the removed entry drops out of it.
        /// </summary>
        private void removeLinha(int ordem)
        {
            try
            {
                switch (this.comportamento)
                {
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                        this.selObject_Produto.removeAdicionais(ordem);
                        break;
                    case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                        this.selObject_ClassMercad.removeAdicionais(ordem);
                        break;
                }
                this.fillListAdicionais();
            }
            catch (System.Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Delete uses the same Ordem lookup as row editing and runs only when the list has
        /// entries. Text that is not a number makes Int32.Parse throw, and the message ends up in
        /// the status bar.
        /// </summary>
        private void gridAdicional_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Delete == e.Key)
            {
                try
                {
                    validSelectedRow();
                    switch (this.comportamento)
                    {
                        case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO:
                            if (this.selObject_Produto.Adicionais.Count > 0)
                            {
                                var cellSelected = gridAdicional.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ordem"]).ToString();
                                this.removeLinha(Int32.Parse(cellSelected));
                            }
                            break;
                        case Entity.Enumerators.AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD:
                            if (this.selObject_ClassMercad.Adicionais.Count > 0)
                            {
                                var cellSelected = gridAdicional.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ordem"]).ToString();
                                this.removeLinha(Int32.Parse(cellSelected));
                            }
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    this.bStatus.Content = ex.getExceptionMessage();
                }
            }
        }

        #endregion

        #region 
        /// <summary>
        /// Only the parent for the current mode is set, so one parent grid is refreshed, also when
        /// the window closes without saving.
        /// </summary>
        private void win_Closed(object sender, EventArgs e)
        {
            if (this.formPai_Produto != null)
                this.formPai_Produto.updateGrid();
            else if (this.formPai_ClassMercad != null)
                this.formPai_ClassMercad.updateGrid();
        }
        #endregion

        #region [API DESK CONECTADO]
        /// <summary>
        /// The Down arrow opens the add-on search, filtered by the typed text.
        /// </summary>
        private void txtCodigoAdicionalProduto_Item_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
                this.callSearchProduto_Adicional(this.txtCodigoAdicionalProduto_Item.Text);
        }

        /// <summary>
        /// The Down arrow opens the target product search, filtered by the typed text.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
                this.callSearchProduto(this.txtCodProduto.Text);
        }
        #endregion

        /// <summary>
        /// Opens the help page in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/agora-temos-configuracao-no-gourmet-para-auto/d64f520c-0d52-40b1-8df0-ecc160799fc4");
        }

        /// <summary>
        /// The current target must pass the same validation as a save before the search opens.
        /// Write permission is checked only after the user confirms destinations. The add-ons to
        /// copy are read again from AdicionalBLL by the Ides of the selected grid rows. The
        /// destinations are the multi-selection list when one was returned, otherwise the single
        /// selected item, and the argument for the other mode is passed as null.
        /// </summary>
        private void biCopiar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();

                if (comportamento.Equals(AdicionalEnumerators.ComportamentoTelaAdicional.PRODUTO))
                {
                    ProdutoBLL.isValidSaveAdicionais(selObject_Produto);
                    using (var ui = new Estoque.ProdutoSearchUI(string.Empty, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PARAMETRIZADA, true))
                    {
                        if (ui.ShowDialog().Value)
                        {
                            PermissionValidatorBLL.valPermissao(Tela.Adicional_Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

                            List<Adicional> listAdicional = AdicionalBLL.listByProdutosAdicionais(gridAdicional.listIdesFromSelectedRows());

                            AdicionalBLL.copiarAdicionaisTransaction(listAdicional, comportamento, ui.retornouLista ? ui.produtosSelecionados : new List<Produto> { ui.selectedObject }, null);
                            this.bStatus.Content = "Copiado com sucesso";
                        }
                    }
                }
                else if (comportamento.Equals(AdicionalEnumerators.ComportamentoTelaAdicional.CLASSE_MERCAD))
                {
                    Classificacao_MercadologicaBLL.isValidSaveAdicionais(selObject_ClassMercad);
                    using (var ui = new Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI(string.Empty, true))
                    {
                        if (ui.ShowDialog().Value)
                        {
                            PermissionValidatorBLL.valPermissao(Tela.Adicional_C_Mercadologica, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

                            List<Adicional> listAdicional = AdicionalBLL.listByProdutosAdicionais(gridAdicional.listIdesFromSelectedRows());

                            AdicionalBLL.copiarAdicionaisTransaction(listAdicional, comportamento, null, ui.multiplaSelecao ? ui.listClassificacaoSelecionadas : new List<Classificacao_Mercadologica> { ui.selectedObject });
                            this.bStatus.Content = "Copiado com sucesso";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
    }
}
