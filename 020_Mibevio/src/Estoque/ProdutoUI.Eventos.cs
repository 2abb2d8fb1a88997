using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Handlers of the product register that its template wiring (OnApplyTemplate) names: the
    /// movement history, the validity dates grid and the integration ids.
    /// </summary>
    public partial class ProdutoUI
    {
        private void biAbrirMovimento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callDetailHistorico();

        private void tableValidade_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e) =>
            newItemValidade = e.Row as ProdutoValidade ?? new ProdutoValidade();

        /// <summary>
        /// A validity row needs a date.
        /// </summary>
        private void tableValidade_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            if (e.Row is ProdutoValidade item && item.Validade.Equals(Util.Tool.getDefaultDateTime()))
                e.SetError("Insira uma data válida.");
        }

        /// <summary>
        /// A validity row accepted by the grid becomes one of the product's; the product's save
        /// writes it.
        /// </summary>
        private void tableValidade_RowUpdated(object sender, RowEventArgs e)
        {
            if (!(e.Row is ProdutoValidade item)) return;
            item.Ide = item.Ide.genGuidIfEmpty();
            item.Produto__Ide = obj.Ide;
            item.Produto__Codigo = obj.Codigo;
            item.DataAlteracao = DateTime.Now;
            if (!obj.ProdutoValidade.Contains(item)) obj.ProdutoValidade.Add(item);
        }

        /// <summary>
        /// A double click on the Mercos or NuvemShop id opens it for editing.
        /// </summary>
        private void txtIdMercos_MouseDoubleClick(object sender, MouseButtonEventArgs e) => txtIdMercos.IsEnabled = true;

        private void llyNuvemShop_MouseDoubleClick(object sender, MouseButtonEventArgs e) =>
            txtIdNuvemShop.IsEnabled = txtVariacaoIdNuvemShop.IsEnabled = true;

        private void txtIdNuvemShop_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) saveIdNuvemShop_Click(sender, e);
        }

        private void saveIdNuvemShop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                obj.IdNuvemShop = txtIdNuvemShop.getLongValue();
                ProdutoBLL.updateIdNuvemShop(obj.Ide, obj.IdNuvemShop);
                bStatus.Content = "Id NuvemShop salvo.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void saveVariacaoIdNuvemShop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                obj.IdVariantNuvemShop = txtVariacaoIdNuvemShop.getLongValue();
                ProdutoBLL.updateIdVariantNuvemShop(obj.Ide, obj.IdVariantNuvemShop);
                bStatus.Content = "Id da variação NuvemShop salvo.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A new last-purchase row starts for the logged-in branch, dated today.
        /// </summary>
        private void tblDadoUltimaCompra_AddingNewRow(object sender, System.ComponentModel.AddingNewEventArgs e) =>
            e.NewObject = new ProdutoUltimaCompra { Produto__Ide = obj.Ide, Filial__Codigo = Login.get.Filial.Codigo, Data = DateTime.Now };

        /// <summary>
        /// A last-purchase row typed by hand is checked and saved at once: a new one is added to
        /// the product's list, an edited one is saved again.
        /// </summary>
        private void tblDadoUltimaCompra_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            if (!(e.Row is ProdutoUltimaCompra row)) return;
            try
            {
                row.Produto__Ide = obj.Ide;
                if (row.Ide.isNotEmpty() && dadosUltimaCompra.Exists(i => i.Ide.Equals(row.Ide)))
                    ProdutoUltimaCompraBLL.updateDadosManual(row);
                else
                    ProdutoUltimaCompraBLL.validAndAddRow(row, dadosUltimaCompra);
                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                e.SetError(ex.getExceptionMessage());
            }
        }

        private void tblDadoUltimaCompra_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = ExceptionMode.NoAction;
            bStatus.Content = e.ErrorText;
        }

        /// <summary>
        /// Delete removes the focused last-purchase row.
        /// </summary>
        private void tblDadoUltimaCompra_KeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Delete) || tblDadoUltimaCompra.IsEditing || !(gcDadoUltimaCompra.CurrentItem is ProdutoUltimaCompra row)) return;
            try
            {
                ProdutoUltimaCompraBLL.del(row);
                gcDadoUltimaCompra.ItemsSource = dadosUltimaCompra.Where(i => i.Status.isNotApagado()).ToList();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
