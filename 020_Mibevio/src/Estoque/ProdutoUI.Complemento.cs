using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Grid;
using Entity;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.PromocaoUIs;
using MibeVio.Estoque.UnidadesUI;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Members of the product window that the other pieces call or wire (ProdutoUI.Template) and that no
    /// piece held: the taxable unit, the sync branches, the additional codes, the promotions tab
    /// and the description history.
    /// </summary>
    public partial class ProdutoUI
    {
        #region Unidade tributável
        private void fillUnidadeTributavel()
        {
            selUnidadeTributavel = selUnidadeTributavel ?? new UnidadeMedida();
            txtUnidadeTributavel.EditValue = selUnidadeTributavel.Codigo;
            lblUnidadeTributavel.Label = selUnidadeTributavel.Nome;
        }

        private void TxtUnidadeTributabel_LostFocus(object sender, RoutedEventArgs e)
        {
            selUnidadeTributavel = string.IsNullOrEmpty(txtUnidadeTributavel.Text) ? new UnidadeMedida() : UnidadeMedidaBLL.getUnidade(txtUnidadeTributavel.DisplayText.Replace("*", ""));
            fillUnidadeTributavel();
        }

        private void TxtUnidadeTributabel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchUnidadeTributavel(txtUnidadeTributavel.Text);
        }

        private void SearchUnidadeTributavel_Click(object sender, RoutedEventArgs e) => callSearchUnidadeTributavel(txtUnidadeTributavel.Text);

        private void callSearchUnidadeTributavel(string filtro)
        {
            try
            {
                using (Unidade_SearchUI wui = new Unidade_SearchUI(filtro))
                {
                    wui.ShowDialog();
                    selUnidadeTributavel = wui.selectedObject;
                    fillUnidadeTributavel();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void NewUnidadeTributavel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (UnidadeUI nui = new UnidadeUI())
                {
                    nui.ShowDialog();
                    selUnidadeTributavel = nui.selObj;
                    fillUnidadeTributavel();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        /// <summary>
        /// The branches a product syncs to; the list holding 0 (every branch) is selected at the
        /// start, and fillForm selects the product's own list.
        /// </summary>
        private void createFiliasCydaros()
        {
            cbListFilialCydaro.ItemsSource = FilialBLL.toComboBoxEditItem();
            cbListFilialCydaro.setSelectedFromListIntForFiltro(new List<int> { 0 });
        }

        #region Códigos adicionais
        /// <summary>
        /// The product's live additional codes, edited in the grid; saveForm hands them to
        /// ProdutoCodigoAdicionalBLL.setCodigoAdicionalForSaveProduto.
        /// </summary>
        private void fillCodigoAdicionalGrid()
        {
            itemsCodigoAdicional = new ObservableCollection<ProdutoCodigoAdicional>((obj.CodigoAdicional ?? new List<ProdutoCodigoAdicional>()).Where(i => i.Status.isNotApagado()));
            gridCodigoAdicional.ItemsSource = itemsCodigoAdicional;
        }

        private void tableViewCodigoAdicional_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            gridCodigoAdicional.SetCellValue(e.RowHandle, "Produto__Ide", obj.Ide);
        }

        private void tableViewCodigoAdicional_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                if (e.Value == null || e.Value.ToString().isEmpty())
                    throw new ExceptionFP("Informe o código adicional.");
                var codigo = (ProdutoCodigoAdicional)e.Row;
                var editado = new ProdutoCodigoAdicional(obj.Ide, e.Value.ToString()) { Ide = codigo == null ? Guid.Empty : codigo.Ide };
                ProdutoCodigoAdicionalBLL.isValidDuplicado(config == null || config.BloquearDuplicadoCodigoAdicional, editado, itemsCodigoAdicional);
            }
            catch (Exception ex)
            {
                e.IsValid = false;
                e.ErrorContent = ex.getExceptionMessage();
            }
        }

        private void tableViewCodigoAdicional_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Delete removes the focused code; a saved one is kept in obj.CodigoAdicional marked
        /// deleted, so saving deletes it.
        /// </summary>
        private void gridCodigoAdicional_KeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Delete)) return;
            if (!(gridCodigoAdicional.SelectedItem is ProdutoCodigoAdicional codigo)) return;
            if (codigo.Ide.isNotEmpty())
            {
                var salvo = obj.CodigoAdicional.FirstOrDefault(i => i.Ide.Equals(codigo.Ide));
                if (salvo != null) salvo.Status = Registro.Status.Apagado.toInt();
            }
            itemsCodigoAdicional.Remove(codigo);
        }

        /// <summary>
        /// Enter ends the edit of the code, so ValidateCell checks it.
        /// </summary>
        private void gridCodigoAdicional_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter) && tableViewCodigoAdicional.IsEditing)
                tableViewCodigoAdicional.CloseEditor();
        }
        #endregion

        #region Promoções
        /// <summary>
        /// The promotions tab shows the product's active promotions and its campaign.
        /// </summary>
        private void refreshTabPromocao()
        {
            fillGridPromocao();
            fillCampanha();
        }

        private void biAbrirCampanhaPromocional_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callAbrirCampanha();

        /// <summary>
        /// Opens the campaign of the product's promotions, or a new campaign when it has none.
        /// </summary>
        private void callAbrirCampanha()
        {
            try
            {
                var ui = campanhaProduto != null && campanhaProduto.Ide.isNotEmpty() ? new CampanhaPromocionalUI(campanhaProduto) : new CampanhaPromocionalUI();
                ui.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        private void btnHistoricoDescricao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (obj.Ide.isEmpty()) throw new ExceptionFP("Salve o produto antes.");
                new ProdutoUIHistoricoDescricao(obj.Ide).ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
