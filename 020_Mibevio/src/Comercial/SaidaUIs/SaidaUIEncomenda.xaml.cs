/*
 * A WPF window for managing the orders of a movement's entry/exit products. It works on a deep
 * copy of the movement it is given. It splits those products into an ordered list and a
 * not-ordered list, each shown in its own grid. From there the user can create orders, edit order
 * details, mark orders delivered or undo delivery, undo orders, and save through the business
 * layer. The two lists, `isModoEdicao` and `movProdutoToUpdate` are shared by every action:
 * `callEditarDadosEncomenda` enters edit mode, `atualizarEncomenda` or `limparForm` leaves it, and
 * saving or creating orders is refused while it is on. Each action catches its own exceptions and
 * shows the message in the status bar.
 */
using BLL;
using Entity;
using Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using CustomClasses = Util.CustomClasses;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class SaidaUIEncomenda : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Deep copy of the movement passed to the constructor; every list and business-layer call
        /// here works on this copy, not on the caller's instance.
        /// </summary>
        public Movimento movimentoClone;
        /// <summary>
        /// Item source of the ordered grid. Actions after loading change this list in place and
        /// call `RefreshData`, so the grid keeps the same instance.
        /// </summary>
        public List<Movimento_Produto> listMovProdutoEncomendados = new List<Movimento_Produto>();
        /// <summary>
        /// Item source of the not-ordered grid. A partly ordered product sits in both lists, for
        /// example quantity 5 with 3 ordered.
        /// </summary>
        public List<Movimento_Produto> listMovProdutoNaoEncomendados = new List<Movimento_Produto>();

        /// <summary>
        /// True from `callEditarDadosEncomenda` until `atualizarEncomenda` or `limparForm`. It
        /// blocks saving and new orders, lets Enter apply the edit, and keeps the ordered grid's
        /// selection when the other grid gets focus.
        /// </summary>
        private bool isModoEdicao = false;
        /// <summary>
        /// Row whose order fields `atualizarEncomenda` overwrites; `limparForm` swaps it for an
        /// empty instance rather than null.
        /// </summary>
        private Movimento_Produto movProdutoToUpdate;

        public SaidaUIEncomenda(Movimento movimento)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            // Offers the two delivery types, with index 0 as the default here and in `limparForm`.
            cbTipo.Items.AddRange(new ItemCombobox[] { TipoEntregaEnumerator.Entrega.getItemFromEnum(), TipoEntregaEnumerator.Retirada.getItemFromEnum() });
            cbTipo.SelectedIndex = 0;
            this.movimentoClone = CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(movimento);
            fillForm();
            txtResponsavel.Focus();
        }

        #region comuns
        private void fillForm()
        {
            try
            {
                // Order data must be loaded onto the copy first, because both filters below read
                // `MovimentoProdutoEncomenda`.
                MovimentoProdutoEncomendaBLL.fillMovimentoProdutoEncomenda(movimentoClone);

                listMovProdutoEncomendados = movimentoClone.ProdutosOnlyEntradaSaida.Where(i => i.hasEncomenda()).ToList();
                // With no order the quantity counts as 0, so any product with a positive quantity
                // qualifies. Quantity 5 with an order of 3 lands here, as well as in the ordered
                // list through `hasEncomenda`.
                listMovProdutoNaoEncomendados = movimentoClone.ProdutosOnlyEntradaSaida.Where(i => i.Qtde > (i.MovimentoProdutoEncomenda?.Qtde ?? 0)).ToList();
                // Runs only after both lists are built, so the filter above compares against the
                // quantities before this adjustment.
                MovimentoProdutoEncomendaBLL.ajustaQtdeMovProdutoNaoEncomendado(movimentoClone);

                gridControlEncomendados.ItemsSource = listMovProdutoEncomendados;
                gridControlNaoEncomendados.ItemsSource = listMovProdutoNaoEncomendados;

                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;

                // The not-ordered panel is hidden only when everything is ordered. If both lists
                // are empty it stays visible.
                if (listMovProdutoNaoEncomendados.isEmpty() && listMovProdutoEncomendados.isNotEmpty())
                    lyNaoEncomendado.Visibility = Visibility.Collapsed;

                gridControlEncomendados.UnselectAll();
                gridControlNaoEncomendados.UnselectAll();
            }
            catch (Exception ex)
            {
                // A failure here leaves whatever lists and sources were set before the throw.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void saveForm()
        {
            try
            {
                // The permission check comes first, so a user without write rights never reaches
                // validation or the save.
                PermissionValidatorBLL.valPermissao(Tela.AcessarTelaDeEncomenda, TipoPermissionEnumerator.Gravar);

                isValidSaveForm();
                // Cancelled products are taken from the full `Produtos` list, not only the
                // entry/exit subset used for the two grids.
                MovimentoProdutoEncomendaBLL.saveProdutosEncomendadosList(listMovProdutoEncomendados, listMovProdutoNaoEncomendados, movimentoClone.Produtos.Where(i => i.isCancelado()).ToList());
                bStatus.Content = "Gravado com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Signals failure by throwing `ExceptionFP`; `saveForm` catches it and shows the message,
        /// so nothing is written.
        /// </summary>
        private void isValidSaveForm()
        {
            MovimentoBLL.validOperacaoBloqueadaModoBridge(movimentoClone, false);
            if (movimentoClone.Desefetivado) throw new ExceptionFP("Movimento desefetivado ou apagado!");
            // Form values from an unfinished edit are not yet on the order, so the user must apply
            // them first with Enter or the update button.
            if (isModoEdicao) throw new ExceptionFP("É necessário finalizar a edição da encomenda antes de salvar");
        }

        /// <summary>
        /// Shared by order creation and order update; throws on the first missing value.
        /// </summary>
        private void isValid()
        {
            if (movimentoClone.Ide.isEmpty()) throw new ExceptionFP("Grave o movimento antes");
            if (txtResponsavel.getStringValue().isEmpty()) throw new ExceptionFP("Responsável é obrigatório");
            // An unfilled date editor yields the default date, which counts as missing.
            if (txtDataEntrega.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Previsão entrega é obrigatória");
        }
        #endregion


        #region Metodos do formulario
        /// <summary>
        /// Also called at the end of order creation and order update, so each of them leaves the
        /// form blank and edit mode off.
        /// </summary>
        private void limparForm()
        {
            // An empty instance instead of null means later reads of the field do not fail on a
            // null reference.
            movProdutoToUpdate = new Movimento_Produto();
            isModoEdicao = false;
            txtResponsavel.Focus();

            // The chained assignment puts an empty string into all three editors, including the
            // date editor.
            txtResponsavel.EditValue
              = txtDataEntrega.EditValue
              = txtObservacao.EditValue
              = string.Empty;

            cbTipo.SelectedIndex = 0;

            gridControlEncomendados.UnselectAll();
            gridControlNaoEncomendados.UnselectAll();

            btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;

            bStatus.resetContent();
        }

        /// <summary>
        /// Refuses to run during an edit, then checks the selection and the form before any order
        /// is created.
        /// </summary>
        private void encomendarProdutos()
        {
            try
            {
                if (isModoEdicao) throw new ExceptionFP("É necessário finalizar a edição da encomenda antes de salvar");
                gridControlNaoEncomendados.validSelectedRows();
                isValid();

                List<Movimento_Produto> listMovProdutoToCreateEncomenda = gridControlNaoEncomendados.getListSelectedItensAndValidateRows<Movimento_Produto>();
                // Quantities already ordered are read first, since creating the orders sets each
                // order to the picked quantity; a merged order adds the picked one to its old one.
                var qtdeJaEncomendada = listMovProdutoEncomendados.Where(i => listMovProdutoToCreateEncomenda.Any(p => p.Ide.Equals(i.Ide))).ToDictionary(i => i.Ide, i => i.MovimentoProdutoEncomenda.Qtde);
                // Orders are created before the lists are moved, and errors here stop the action,
                // so a failure shows in the status bar while the products stay where they were.
                createProdutosEncomendados(listMovProdutoToCreateEncomenda);
                // A picked product already in the ordered list had a partial order, so that order
                // is merged instead of the row being added twice.
                foreach (var movimentoProduto in listMovProdutoToCreateEncomenda)
                {
                    if (!listMovProdutoEncomendados.Any(i => i.Ide.Equals(movimentoProduto.Ide)))
                        listMovProdutoEncomendados.Add(movimentoProduto);
                    else
                    {
                        // Example: old order 3, picked 2. Creation left the order at 2, this
                        // restores 3, and the adjust call brings it to 5.
                        var encomenda = listMovProdutoEncomendados.FirstOrDefault(i => i.Ide.Equals(movimentoProduto.Ide)).MovimentoProdutoEncomenda;
                        encomenda.Qtde = qtdeJaEncomendada[movimentoProduto.Ide];
                        MovimentoProdutoEncomendaBLL.ajustaQtdeEncomenda(encomenda, movimentoProduto);
                    }

                    // Removes by reference the picked row that was taken from the not-ordered
                    // grid.
                    listMovProdutoNaoEncomendados.Remove(movimentoProduto);
                }

                gridControlEncomendados.RefreshData();
                if(!listMovProdutoNaoEncomendados.Any())
                    lyNaoEncomendado.Visibility = Visibility.Collapsed;

                gridControlNaoEncomendados.UnselectAll();

                txtResponsavel.Focus();
                gridControlEncomendados.RefreshData();
                gridControlNaoEncomendados.RefreshData();
                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;
                // Clears the form and selection after the lists are updated, so the next order
                // starts blank.
                limparForm();
                bStatus.Content = "Os produtos selecionados foram encomendados";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Passes the form values to the business layer for each picked product.
        /// </summary>
        private void createProdutosEncomendados(List<Movimento_Produto> listMovProdutoToCreateEncomenda)
        {
            try
            {
                MovimentoProdutoEncomendaBLL.createListEncomenda(movimentoClone, listMovProdutoToCreateEncomenda,
                    txtResponsavel.getStringValue(), txtObservacao.getStringValue(), cbTipo.getIntValue(), txtDataEntrega.getDateTimeValue());
                gridControlEncomendados.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                // Rethrows after setting the status, so `encomendarProdutos` stops before moving
                // any rows. Its own catch then shows the same message.
                throw;
            }
        }

        /// <summary>
        /// Marks the selected orders as delivered. One already delivered row rejects the whole
        /// selection, so nothing is delivered.
        /// </summary>
        private void entregarProdutos()
        {
            try
            {
                gridControlEncomendados.validSelectedRows();
                List<MovimentoProdutoEncomenda> listMovimentoProdutoEncomenda = gridControlEncomendados.getListSelectedItensAndValidateRows<Movimento_Produto>().Select(i => i.MovimentoProdutoEncomenda).ToList();

                if (listMovimentoProdutoEncomenda.Any(i => i.isEntregue()))
                    throw new ExceptionFP("Encomenda selecionada já foi entregue");

                MovimentoProdutoEncomendaBLL.entregarProdutos(listMovimentoProdutoEncomenda);

                gridControlEncomendados.RefreshData();
                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;
                bStatus.Content = "Encomendas entregues com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Undoes delivery for the selected orders. One still-pending row rejects the whole
        /// selection.
        /// </summary>
        private void cancelarEntregaProdutoSelected()
        {
            try
            {
                gridControlEncomendados.validSelectedRows();
                List<MovimentoProdutoEncomenda> listMovimentoProdutoEncomenda = gridControlEncomendados.getListSelectedItensAndValidateRows<Movimento_Produto>().Select(i => i.MovimentoProdutoEncomenda).ToList();

                if (listMovimentoProdutoEncomenda.Any(i => i.isNotEntregue()))
                    throw new ExceptionFP("Não é possível cancelar encomenda pendente");

                MovimentoProdutoEncomendaBLL.desfazerProdutosEntregues(listMovimentoProdutoEncomenda);

                gridControlEncomendados.RefreshData();
                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;
                bStatus.Content = "Encomendas canceladas com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Moves the selected rows back to the not-ordered list before telling the business layer.
        /// </summary>
        private void desfazerEncomenda()
        {
            try
            {
                gridControlEncomendados.validSelectedRows();
                List<Movimento_Produto> ListProdutosEncomendados = gridControlEncomendados.getListSelectedItensAndValidateRows<Movimento_Produto>();

                foreach (var movimentoProduto in ListProdutosEncomendados)
                {
                    // A product already in the not-ordered list was partly ordered, so its
                    // quantity is adjusted instead of adding a duplicate row.
                    if (!listMovProdutoNaoEncomendados.Any(i => i.Ide.Equals(movimentoProduto.Ide)))
                        listMovProdutoNaoEncomendados.Add(movimentoProduto);
                    else
                        MovimentoProdutoEncomendaBLL.ajustaQtdeEncomenda(listMovProdutoNaoEncomendados.FirstOrDefault(i => i.Ide.Equals(movimentoProduto.Ide)).MovimentoProdutoEncomenda, movimentoProduto);

                    listMovProdutoEncomendados.Remove(movimentoProduto);
                }

                // Receives the ordered list as it stands after the removals, together with the
                // rows just undone.
                MovimentoProdutoEncomendaBLL.desfazerEncomenda(listMovProdutoEncomendados, ListProdutosEncomendados);
                // At least one row went back to the not-ordered list, so its panel is shown again
                // even if `fillForm` had hidden it.
                lyNaoEncomendado.Visibility = Visibility.Visible;
                gridControlEncomendados.RefreshData();
                gridControlNaoEncomendados.RefreshData();
                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Collapsed;
                bStatus.Content = "Encomendas foram desfeitas";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Applies the form to the order of the row picked for editing. Only in-memory objects
        /// change here; persisting needs `saveForm`.
        /// </summary>
        private void atualizarEncomenda()
        {
            try
            {
                isValid();
                movProdutoToUpdate.MovimentoProdutoEncomenda.PessoaResponsavel = txtResponsavel.getStringValue();
                movProdutoToUpdate.MovimentoProdutoEncomenda.Observacao = txtObservacao.getStringValue();
                movProdutoToUpdate.MovimentoProdutoEncomenda.DataPrevisaoEntrega = txtDataEntrega.toDateTime();
                movProdutoToUpdate.MovimentoProdutoEncomenda.Tipo = cbTipo.getIntValue();
                gridControlEncomendados.RefreshData();
                limparForm();
                isModoEdicao = false;
                bStatus.Content = "Dados da encomenda foram atualizados";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads the selected ordered row into the form and enters edit mode.
        /// </summary>
        private void callEditarDadosEncomenda()
        {
            try
            {
                bStatus.resetContent();
                gridControlEncomendados.validSelectedRow();
                movProdutoToUpdate = gridControlEncomendados.getSelectedItem<Movimento_Produto>();

                //Preenche campos do formulário
                txtResponsavel.EditValue = movProdutoToUpdate.MovimentoProdutoEncomenda.PessoaResponsavel;
                txtObservacao.EditValue = movProdutoToUpdate.MovimentoProdutoEncomenda.Observacao;
                txtDataEntrega.EditValue = movProdutoToUpdate.MovimentoProdutoEncomenda.DataPrevisaoEntrega;
                cbTipo.selectIndexFromIntValue(movProdutoToUpdate.MovimentoProdutoEncomenda.Tipo);
                txtResponsavel.Focus();

                isModoEdicao = true;
                btnAtualizarMovProdutoEncomenda.Visibility = Visibility.Visible;

                // Queued at `SystemIdle` so it runs after the dispatcher's pending higher-priority
                // work, such as selection and focus changes caused by the steps above.
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    gridControlNaoEncomendados.UnselectAll();
                }));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region  eventos

        /// <summary>
        /// Keyboard shortcuts mirror the toolbar actions. Enter applies an edit only while edit
        /// mode is on, so it does nothing otherwise.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) saveForm();
            else if (e.Key.Equals(Key.F3)) callEditarDadosEncomenda();
            else if (e.Key.Equals(Key.F4)) limparForm();
            else if (e.Key.Equals(Key.F5)) encomendarProdutos();
            else if (e.Key.Equals(Key.F6)) desfazerEncomenda();
            else if (e.Key.Equals(Key.F7)) entregarProdutos();
            else if (e.Key.Equals(Key.F8)) cancelarEntregaProdutoSelected();
            else if (e.Key.Equals(Key.Enter) && isModoEdicao) atualizarEncomenda();
            else if (e.Key.Equals(Key.Escape)) Close();
        }

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm();
        private void biLimpar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => limparForm();
        private void biEncomendarProdutos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => encomendarProdutos();
        private void biEntregarSelecionados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => entregarProdutos();
        private void biDesfazerEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => cancelarEntregaProdutoSelected();
        private void biDesfazerEncomenda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => desfazerEncomenda();
        private void btnAtualizarMovProdutoEncomenda_Click(object sender, RoutedEventArgs e) => atualizarEncomenda();
        private void biEditar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEditarDadosEncomenda();
        private void tblProdutoEncomendados_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) => callEditarDadosEncomenda();

        /// <summary>
        /// Setting `Handled` replaces default Tab navigation. Focus goes to the ordered grid,
        /// selecting row 0 when nothing is selected, or to the responsible field when there are no
        /// orders.
        /// </summary>
        private void tbProdutosNaoEncomendados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                e.Handled = true;
                if (listMovProdutoEncomendados.isNotEmpty())
                {
                    gridControlEncomendados.SelectItem(gridControlEncomendados.SelectedItem == null ? 0 : tbProdutoEncomendados.FocusedRowHandle);
                    gridControlEncomendados.Focus();
                }
                else
                    txtResponsavel.Focus();
            }
        }

        /// <summary>
        /// Tab from the ordered grid returns to the responsible field and resets the grid's current
        /// column to the first.
        /// </summary>
        private void tbProdutoEncomendados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                e.Handled = true;
                txtResponsavel.Focus();
                gridControlEncomendados.CurrentColumn = gridControlEncomendados.Columns[0];
            }
        }
        /// <summary>
        /// On focus, selects row 0 if nothing is selected, otherwise the focused row.
        /// </summary>
        private void tbProdutosNaoEncomendados_GotFocus(object sender, RoutedEventArgs e) => gridControlNaoEncomendados.SelectItem(gridControlNaoEncomendados.SelectedItem == null ? 0 : tbProdutosNaoEncomendados.FocusedRowHandle);
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/controle-de-encomenda/1ccc9320-db25-4d02-870c-354b8a2fef44");

        /// <summary>
        /// While editing, the ordered grid keeps its selection so the edited row stays marked.
        /// </summary>
        private void gridControlNaoEncomendados_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!isModoEdicao)
                gridControlEncomendados.UnselectAll();
        }

        /// <summary>
        /// Deferred to idle priority, like in `callEditarDadosEncomenda`, so the not-ordered
        /// selection is cleared after focus handling finishes.
        /// </summary>
        private void gridControlEncomendados_GotFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                gridControlNaoEncomendados.UnselectAll();
            }));
        }
        #endregion
    }
}
