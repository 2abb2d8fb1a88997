/*
 * Lists the per-product delivery rows of a Movimento in a grid, lets the user set a pickup date
 * and a delivery type on the selected rows, and saves them through
 * MovimentoProdutoEntregaBLL.confirmarTela. The constructor decides which delivery types the combo
 * and the bindable TiposEntrega list offer, then fillForm builds the rows once. Bulk changes edit
 * the row objects in place, so confirming sends the same collection the grid shows. The Confirmar
 * button's visibility follows the movement's Efetivado flag.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using static Entity.Tela;
using static Entity.Extensions;
using static Util.Extensions.BoolExtension;
using static Entity.EnumExtends<Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator>;
using static Util.Extensions.EnumExtension;
using DevExpress.Xpf.Editors;
using Entity.Enumerators.PermissionValidatorEnumerators;
using TipoEntregaEnumerator = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator;

namespace MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs
{
    public partial class EntregaProgramadaUIInformarDetalhe : ThemedWindow
    {
        /// <summary>
        /// Bound to the grid; confirmar sends its contents, including edits made in cells and by
        /// alterarEntrega.
        /// </summary>
        private ObservableCollection<MovimentoProdutoEntrega> movimentoProdutoEntregasObservableCollection;
        private Movimento movimento;

        public List<ItemCombobox> TiposEntrega { get; set; }

        public EntregaProgramadaUIInformarDetalhe(Movimento movimento)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            // The restriction applies only to movements without freight when the permission check
            // returns false; in that case both lists are cut down to Entrega, Entrega_Terceiro and
            // Acerto_Venda.
            var hasRule = movimento.isSemFrete() && !PermissionValidatorBLL.valPermissaoNegativaBoolean(NaoPermiteAlterarTipoEntregaProgramada, TipoPermissionEnumerator.Permitir);
            if (hasRule)
            {
                var tiposEntregaPermitidos = new[]
                {
                    TipoEntregaEnumerator.Entrega.toInt(),
                    TipoEntregaEnumerator.Entrega_Terceiro.toInt(),
                    TipoEntregaEnumerator.Acerto_Venda.toInt()
                };
                cbeTipoEntrega.Items.AddRange(getRangeItemComboBoxByEnum().Where(i => tiposEntregaPermitidos.Contains(i.ValueInt)).ToArray());
                TiposEntrega = getRangeItemComboBoxByEnum().Where(i => tiposEntregaPermitidos.Contains(i.ValueInt)).ToList();
            }
            else
            {
                // Without the restriction, both lists get every TipoEntregaEnumerator value.
                cbeTipoEntrega.fillByEnum<TipoEntregaEnumerator>();
                TiposEntrega = getRangeItemComboBoxByEnum().ToList();
            }

            // TiposEntrega is filled before this line; as a plain auto-property it raises no
            // change notification, so assigning it later would not update bindings.
            DataContext = this;
            this.movimento = movimento;
            btnConfirmar.Visibility = movimento.Efetivado.toVisibilityInverse();
            fillForm();
        }

        private void fillForm()
        {
            movimentoProdutoEntregasObservableCollection = new ObservableCollection<MovimentoProdutoEntrega>(MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(movimento));

            gridControl.ItemsSource = movimentoProdutoEntregasObservableCollection;
        }

        private void btnAlterarSelecionados_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid helper validates the selected rows, then the BLL applies the chosen
                // date and delivery type to them.
                MovimentoProdutoEntregaBLL.alterarEntrega(gridControl.getListSelectedItensAndValidateRows<MovimentoProdutoEntrega>(), txtDataRetirada.getDateTimeValue(), cbeTipoEntrega.getIntValue(false));
                // Redraws the grid so the values changed on the row objects appear.
                gridControl.RefreshData();
                bStatus.Content = "Concluído.";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void close()
        {
            DialogResult = false;
            Close();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => close();

        private void confirmar()
        {
            try
            {
                // The window closes with true only if confirmarTela does not throw; on error it
                // stays open and shows the message in the status bar.
                MovimentoProdutoEntregaBLL.confirmarTela(movimento, movimentoProdutoEntregasObservableCollection.ToList());

                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmar();

        /// <summary>
        /// F2 calls confirmar even while the Confirmar button is hidden.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                confirmar();
            else
            if (e.Key.Equals(Key.Escape))
                close();
        }

        private void tableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // A cleared Obs cell gives null; it is turned back into an empty string so the row
            // never keeps a null Obs from the grid.
            if (e.Column.FieldName.Equals(nameof(Entity.MovimentoProdutoEntrega.Obs)) &&
                e.Value == null)
                ((MovimentoProdutoEntrega)e.Row).Obs = string.Empty;
        }

        /// <summary>
        /// Grid selection decides which rows btnAlterarSelecionados_Click changes.
        /// </summary>
        private void btnSelecionarTodos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridControl.SelectAll();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnSelecionarNenhum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridControl.UnselectAll();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}
