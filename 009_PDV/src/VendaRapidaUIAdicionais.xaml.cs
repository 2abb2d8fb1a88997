/*
 * Lets the operator attach add-on lines to one parent product line of the quick sale screen and
 * remove them again. The constructor stores the parent screen and line, and initializeWindow loads
 * the add-ons offered for that product and price table into one grid and the parent's current
 * add-ons into the other. Adds arrive from the Enter key, the ribbon, a double-click or a typed
 * code; each builds a child line and may open a dialog to fill it in. Adding and removing each
 * replace the parent line with the object the business layer returns and then re-bind the grid.
 * Errors are written to the status bar bStatus instead of being thrown.
 */
using BLL;
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Entity;
using BLL.Configs;
using Util.Extensions;
using DevExpress.Xpf.Grid;
using Util.Exceptions;
using System.Windows.Interop;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace PDV
{
    public partial class VendaRapidaUIAdicionais : ThemedWindow
    {
        /// <summary>
        /// Parent screen that supplies the selected movement (selObject), the seller, the price
        /// table and the password release helper, whose user is read from userLiberou.
        /// </summary>
        private Venda_RapidaUI telaVenda;
        /// <summary>
        /// Replaced in the constructor, then reassigned after every add or remove with the object
        /// returned by the business layer.
        /// </summary>
        private Movimento_Produto movimentoProdutoPai = new Movimento_Produto();
        /// <summary>
        /// Last add-on line built or selected; the data dialog edits this same object before it is
        /// included.
        /// </summary>
        private Movimento_Produto movimentoProdutoAdicionalSelected = new Movimento_Produto();

        /// <summary>
        /// 0 and 2 open maximized, 1 opens normal; any other value keeps the window state from the
        /// XAML.
        /// </summary>
        int modoAbertura = 0;
        /// <summary>
        /// Add-ons offered for the parent's product and price table; typed codes are resolved
        /// against this list.
        /// </summary>
        List<Adicional> lstAdicionais = new List<Adicional>();

        public VendaRapidaUIAdicionais(Venda_RapidaUI telaVenda, Movimento_Produto movimentoProdutoPai)
        {
            App.valCurrentUserActive();
            this.telaVenda = telaVenda;
            this.movimentoProdutoPai = movimentoProdutoPai;
            // Must run after both fields are set, because it reads the parent line and the parent
            // screen's price table.
            this.initializeWindow();
        }

        private void updateGridAdicionados()
        {
            // Re-bound on each call because the parent line may be a new object after an add or
            // remove.
            this.gridProdutosAdicionados.ItemsSource = movimentoProdutoPai.AdicionaisKitECombinadosNaoCancelados;
            this.gridProdutosAdicionados.RefreshData();
        }

        private void initializeWindow()
        {
            // The theme is applied to the window before its XAML content is built.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            modoAbertura = Venda_Rapida_PDV_ConfigBLL.getModo_AberturaPDV();

            switch (modoAbertura)
            {
                case 0:
                case 2: { this.WindowState = System.Windows.WindowState.Maximized; break; }
                case 1: { this.WindowState = System.Windows.WindowState.Normal; break; }
            }
            txtNomeProd.EditValue = movimentoProdutoPai.getNome;
            lstAdicionais = AdicionalBLL.getListAdicionais(movimentoProdutoPai.Produto, telaVenda.selTabela.Ide);
            gridAdicionais.ItemsSource = lstAdicionais;
            gridAdicionais.RefreshData();
            // The price column is shown only when the PDV configuration allows prices to be shown.
            colPrecoAdicional.Visible = Login.get.PDV.ProdExibirPreco;
            updateGridAdicionados();
            configDadosImpressao();
            txtCodigo.Focus();
        }

        /// <summary>
        /// Window-wide shortcuts: Enter adds, Delete removes, Left and Right move between the
        /// grids, Escape closes, F2 reprints and F3 cancels the commission.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callAddAdicional();
            else if (e.Key.Equals(Key.Delete))
                callRemoveAdicional();
            else if (e.Key.Equals(Key.Left))
                gridAdicionais.Focus();
            else if (e.Key.Equals(Key.Right))
                gridProdutosAdicionados.Focus();
            else if (e.Key.Equals(Key.Escape))
                this.Close();
            else if (e.Key.Equals(Key.F2))
                this.callImprimirItem();
            else if (e.Key.Equals(Key.F3))
                this.callCancelarComissao();
        }

        private void biAdicionar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callAddAdicional(); }

        private void biRemover_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callRemoveAdicional(); }

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { this.Close(); }

        private void biCancelarComissao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { this.callCancelarComissao(); }

        private void biImprimirItem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { this.callImprimirItem(); }

        private void gridAdicionais_MouseDoubleClick(object sender, MouseButtonEventArgs e) { callAddAdicional(); }

        /// <summary>
        /// Validates, builds a child line for the selected add-on, optionally asks for more data,
        /// then includes it in the parent line.
        /// </summary>
        private void callAddAdicional()
        {
            try
            {
                validSelectedRow();
                Adicional a = this.gridAdicionais.SelectedItem as Adicional;
                Movimento_ProdutoBLL.validItemCancelado(movimentoProdutoPai);
                // Only add-ons of type ADICIONAL are checked against the count already posted;
                // COMBINADO and other types skip this check.
                if (a.Tipo.Equals(Adicional.TIPO_ADICIONAL.ADICIONAL.toInt()))
                    Movimento_ProdutoBLL.validQtdeAdicionaisLancados(this.movimentoProdutoPai);
                // In exchange mode the add-on is posted to the exchange movement (Troca) rather
                // than the sale; removal makes the same choice.
                Movimento m = telaVenda.selObject.isNotModoTroca() ? telaVenda.selObject : telaVenda.selObject.Troca;
                // The new line is linked to the parent through its Ide and uses the parent's
                // FilialEfetivaEstoque.
                this.movimentoProdutoAdicionalSelected = Movimento_MesaBLL.criaMovimentoProdutoAdicional(a.ProdutoAdicional, this.movimentoProdutoPai.Ide, a.Tipo, this.telaVenda.selVendedor, m, this.telaVenda.selTabela, 1, 0, "", false, true, null, this.movimentoProdutoPai.FilialEfetivaEstoque);

                // The dialog opens for COMBINADO add-ons, or when the add-on asks for a quantity
                // or an observation.
                if ((a.Tipo.Equals(Adicional.TIPO_ADICIONAL.COMBINADO.toInt()) || a.SolicitarQtde) || a.SolicitarObservacao)
                {
                    VendaRapidaUIAdicionaisSolicitaDados tela = new VendaRapidaUIAdicionaisSolicitaDados(this.movimentoProdutoAdicionalSelected,
                                                                                                         a.Tipo,
                                                                                                         a.SolicitarQtde,
                                                                                                         a.SolicitarObservacao);
                    // If the dialog is closed without confirming, the built line is dropped and
                    // the parent stays unchanged.
                    if (!tela.ShowDialog().Value)
                        return;
                }

                this.movimentoProdutoPai = Movimento_ProdutoBLL.incluirAdicional(m, this.movimentoProdutoPai, this.movimentoProdutoAdicionalSelected, false, true);
                this.updateGridAdicionados();
            }
            catch (Exception ex)
            {
                // Any failure, validation included, only shows its message, and the window stays
                // open.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void validSelectedRow()
        {
            // Exactly one row must be selected: with none, or with two or more, this throws.
            if (tableViewAdicionais.Grid.GetSelectedRowHandles().Length != 1)
                throw new ExceptionFP("Selecione um adicional.");
        }


        private void callRemoveAdicional()
        {
            try
            {
                validSelectedRowAdicionado();
                this.movimentoProdutoAdicionalSelected = this.gridProdutosAdicionados.SelectedItem as Movimento_Produto;
                this.movimentoProdutoPai = Movimento_ProdutoBLL.removeAdicional(telaVenda.selObject.isNotModoTroca() ? telaVenda.selObject : telaVenda.selObject.Troca, 
                                                                                movimentoProdutoPai, 
                                                                                movimentoProdutoAdicionalSelected);
                this.updateGridAdicionados();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void validSelectedRowAdicionado()
        {
            if (tableViewProdutosAdicionados.Grid.GetSelectedRowHandles().Length != 1)
                throw new ExceptionFP("Selecione um adicional para excluir.");
        }


        /// <summary>
        /// Enter is marked handled so the window-level KeyUp does not add the add-on a second time.
        /// </summary>
        private void txtCodigo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    e.Handled = true;
                    confirmCodigoAdicional();
                }
                else if (e.Key.Equals(Key.Up))
                    this.gridAdicionais.Focus();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
                // confirmCodigoAdicional disables the box before resolving the code; if the lookup
                // throws, this re-enables it so the operator can type again.
                this.txtCodigo.IsEnabled = true;
                this.txtCodigo.focusAndSelectAll();
            }

        }

        private void confirmCodigoAdicional()
        {
            // Clears any earlier message so it is not mistaken for the result of this code.
            this.bStatus.Content = string.Empty;
            if (this.txtCodigo.DisplayText.isNotEmpty())
            {

                // Disabled while the code is processed, so input cannot repeat during the add.
                this.txtCodigo.IsEnabled = false;

                Adicional a = AdicionalBLL.getAndValidAdicional(this.txtCodigo.DisplayText, lstAdicionais);
                // Selecting it in the grid lets the add follow the same path as a manual
                // selection.
                this.gridAdicionais.SelectedItem = a;
                // callAddAdicional catches its own errors, so the lines below still run and the
                // box is reset even when adding fails.
                this.callAddAdicional();

                this.txtCodigo.IsEnabled = true;
                this.txtCodigo.EditValue = string.Empty;
                this.txtCodigo.Focus();

            }
        }

        private void gridAdicionais_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down on the last visible row returns focus to the code box; with 5 rows, focused row
            // 4 jumps back.
            if (e.Key.Equals(Key.Down) && this.tableViewAdicionais.FocusedRowHandle.Equals(this.gridAdicionais.VisibleRowCount - 1))
                this.txtCodigo.Focus();
        }

        private void gridProdutosAdicionados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down) && this.tableViewProdutosAdicionados.FocusedRowHandle.Equals(this.gridProdutosAdicionados.VisibleRowCount - 1))
                this.txtCodigo.Focus();
        }

        private void callCancelarComissao()
        {
            try
            {
                this.bStatus.Content = string.Empty;
                // Needs a password release through the parent screen; on success the releasing
                // user (userLiberou) is passed on with the parent line.
                if (this.telaVenda.callLiberarPassword(Tela.CancelarComissao, TipoPermissionEnumerator.Permitir, false, true, string.Empty))
                {
                    MovimentoBLL.cancelarComissaoProdutoTransaction(telaVenda.selObject, this.movimentoProdutoPai, telaVenda.userLiberou);
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callImprimirItem()
        {
            try
            {
                // A reprint needs a print area on the product; without one it stops here with a
                // message.
                if (this.movimentoProdutoPai.Produto.Area_Impressao__Ide.isEmpty())
                    throw new ExceptionFP("Não existe área de impressão cadastrada no produto");

                // The password prompt appears only when the current user lacks the reprint
                // permission, because || stops at the first true check.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Reimpressao_Item, TipoPermissionEnumerator.Permitir) || this.telaVenda.callLiberarPassword(Tela.Reimpressao_Item, TipoPermissionEnumerator.Permitir, false, false, string.Empty))
                {
                    MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(telaVenda.selObject, movimentoProdutoPai, TIPO_IMPRESSAO_ITEM.Reimpresso, Login.get.PDV.AreasImpressao, false, true, false);
                }

                // Refreshes the print info after a reprint, and also when permission was refused.
                configDadosImpressao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void configDadosImpressao()
        {
            // The group is shown only when the parent line has a print date, though its labels are
            // filled either way.
            this.rpgDadosImpressao.IsVisible = movimentoProdutoPai.Impressao_Data.isNotDefaultDate();
            this.biHoraUltimaImpressao.Content = movimentoProdutoPai.Impressao_Data.ToString("dd/MM HH:mm");
            this.biUsuarioUltimaImpressao.Content = FuncionarioBLL.get(movimentoProdutoPai.Impressao_Por).getStrCodigoWithNome();
        }
    }
}
