/*
 * Part of the stock-entry window. It opens modal dialogs that convert or size an item's quantity,
 * reopens the last imported movement in a new window and adjusts an item's CFOP/CST. It also
 * toggles the NF-e contingency flag, copies the record's Ide to the clipboard and fills the
 * record-info bar. Dialog results are written into txtQtde and passed to fillItemCalculate. Most
 * handlers report failures through bStatus.
 */
using BLL;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;

using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;
using MibeVio.Comercial.SaidaUIs;
using DevExpress.XtraReports;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs {
    public partial class EntradaUI : ThemedWindow {

        /// <summary>
        /// Opens at most one dialog per call. The conversion-factor dialog wins whenever the
        /// product's Fator is above zero; otherwise the dimension dialog opens if the product sells
        /// by dimension. With Fator 0 and isVendaPorDimensao true, only the dimension dialog
        /// appears.
        /// </summary>
        private void callFatorConversaoOrVendaPorDimensaoUI() {
            try {
                // The flags are set while a dialog is open, so a nested call during ShowDialog
                // skips that dialog instead of opening it twice.
                if (!flagFatorConversao && (selProduto.Fator > decimal.Zero)) {
                    flagFatorConversao = true;
                    // The conversion dialog is seeded with txtQtdeTotal's value, while the
                    // dimension dialog below gets txtQtde's value.
                    FatorConversaoUI fatorConversaoUI = new FatorConversaoUI(selProduto, txtQtdeTotal.getDecimalValue());
                    fatorConversaoUI.Owner = this;
                    bool dialogResult = fatorConversaoUI.ShowDialog().Value;
                    if (dialogResult) {
                        txtQtde.EditValue = fatorConversaoUI.qtdeConvertida;
                        fillItemCalculate(false);
                    }
                    flagFatorConversao = false;
                } else if (!flagVendaPorDimensao && selProduto.isVendaPorDimensao()) {
                    flagVendaPorDimensao = true;
                    SaidaUIInformarDimensoes saidaUIInformarDimensoes = new SaidaUIInformarDimensoes(selProduto, txtQtde.getDecimalValue());
                    saidaUIInformarDimensoes.Owner = this;
                    bool dialogResult = saidaUIInformarDimensoes.ShowDialog().Value;
                    if (dialogResult) {
                        txtQtde.EditValue = saidaUIInformarDimensoes.QtdeCalculada;
                        // The three dimensions are copied into fields so they stay available after
                        // the dialog closes, together with the calculated quantity.
                        dimensaoLargura = saidaUIInformarDimensoes.dimensaoLargura;
                        dimensaoAltura = saidaUIInformarDimensoes.dimensaoAltura;
                        dimensaoProfundidade = saidaUIInformarDimensoes.dimensaoProfundidade;
                        fillItemCalculate(false);
                    }
                    flagVendaPorDimensao = false;
                }
            } catch (Exception ex) {
                // Both flags are cleared here so a failure inside a dialog does not block later
                // calls. This method hands the error to getExceptionMessage rather than bStatus.
                this.flagFatorConversao = false;
                this.flagVendaPorDimensao = false;
                ex.getExceptionMessage();
            }
        }

        private void txtQtde_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            // focadoQuantidade is cleared only when focus moves to an element outside the quantity
            // editor. Moving into the editor's own child elements, or losing focus to nothing,
            // keeps it set.
            if (e.NewFocus != null && !LayoutHelper.IsChildElementEx(sender as DependencyObject, e.NewFocus as DependencyObject)) {
                focadoQuantidade = false;
            }
        }

        private void biAbrirUltimoMovimentoImportado_ItemClick(object sender, ItemClickEventArgs e) {
            bStatus.resetContent();
            try {
                Movimento objeto = MovimentoBLL.get(selObject.UltimoMovimentoImportado__Ide);
                EntradaUI entradaUI = new EntradaUI(objeto);
                entradaUI.Show();
                // blnAlterado is reset after Show so the freshly loaded movement starts out
                // unmodified.
                entradaUI.blnAlterado = false;
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void selecionarBotaoDataRecebimento() {
            // Each button's visibility is inverted, so calling this twice restores the original
            // state.
            btnHabilitarEdicaoDataRecebimento.Visibility = btnHabilitarEdicaoDataRecebimento.Visibility.isVisible().toVisibilityInverse();
            btnConfirmarNovaDataRecebimento.Visibility = btnConfirmarNovaDataRecebimento.Visibility.isVisible().toVisibilityInverse();
        }

        private void biAjusteCfopCstItem_ItemClick(object sender, ItemClickEventArgs e) => ajustarCfopCstItem();
        private void ajustarCfopCstItem() {
            try {
                // If the permission check throws, no dialog opens and the message goes to bStatus.
                PermissionValidatorBLL.valPermissao(Tela.AjustarCfopCstDoItem);
                // The local selProduto hides the field of the same name. First throws when no item
                // has the selected row's Ide, which ends in the catch.
                Movimento_Produto selProduto = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Ide.Equals(gridControl.getIdeFromSelectedItemAndValidateRow())).First();
                AjustaCfopCstItemUI ajustaCfopCstItemUI = new AjustaCfopCstItemUI(selProduto, selObject);
                if (ajustaCfopCstItemUI.ShowDialog().Value)
                    gridControl.RefreshData();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAtivarContingenciaNFe_ItemClick(object sender, ItemClickEventArgs e) {
            // The flag is set on Login.get rather than on this window. The two buttons swap so
            // only the opposite action is offered.
            Login.get.AtivarContingenciaNFe = true;
            biDesativarContingenciaNFe.IsVisible = true;
            biAtivarContingenciaNFe.IsVisible = false;
        }

        private void biDesativarContingenciaNFe_ItemClick(object sender, ItemClickEventArgs e) {
            Login.get.AtivarContingenciaNFe = false;
            biDesativarContingenciaNFe.IsVisible = false;
            biAtivarContingenciaNFe.IsVisible = true;
        }

        private void biIde_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                CommonBLL.enviarClipboard(biIde.Content.ToString());
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void preenchimentoInformacoesDoMovimento(Movimento movimento) {
            // An empty Ide hides the info bar and blanks the Ide, machine-name and MAC labels.
            if (movimento.Ide.isEmpty()) {
                InfoReg.IsVisible = false;
                biIde.Content = biMicro.Content = biMac.Content = string.Empty;
            } else {
                InfoReg.IsVisible = true;
                biIde.Content = movimento.Ide.ToString();
                biMicro.Content = movimento.Save_Machine_Name;
                biMac.Content = movimento.Save_Machine_Mac;
            }
        }
    }
}
