/*
 * Runs part of the product editing screen. It handles lookups for the unit of measure and the
 * factor unit, shows the CEST and tax burden derived from the NCM, and manages fixed versus
 * variable commission tiers, plus the decimal masks and fractional-sale switches. Unit events
 * resolve a record through the BLL or a search/create dialog into selUnidade or selUnidadeFator,
 * and a fill method writes its code and name back to the controls. Variable commission tiers live
 * in the shared selComissao list: the form fields feed add or edit, validation runs before any
 * change, deletion clears Ativo, and fillGridComissao recomputes values from the cost and rebinds
 * the grid. verificaTipoComissao allows only one commission mode to hold data at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Entity.Enumerators;
using Entity;
using DevExpress.Xpf.Editors;
using Util.Exceptions;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using Util.Extensions;
using Util;
using MibeVio.Estoque.UnidadesUI;
using ProdutoEnumerators = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : INotifyPropertyChanged
    {
        #region Eventos
        /**
         * Unidade Utilizada
         */

        private void txtUnidade_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtUnidade.Text))
            {
                // A typed code is resolved directly through the BLL, with no dialog; fillUnidade
                // then writes the resolved record's Codigo and Nome back to the controls.
                selUnidade = BLL.UnidadeMedidaBLL.getUnidade(txtUnidade.Text);
                txtUnidade.EditValue = txtUnidade.DisplayText.Replace("*", "");
                fillUnidade();
            }
            else
            {
                // An empty box gets a fresh UnidadeMedida, so fillUnidade writes that object's
                // default Codigo and Nome and the label no longer shows the previous unit.
                selUnidade = new UnidadeMedida();
                fillUnidade();
            }
        }

        
        private void callSearchUnidade(string filtro)
        {
            try
            {
                // The dialog opens already filtered by the typed text. The record it exposes after
                // ShowDialog returns becomes the selected unit, whatever it contains.
                using (Unidade_SearchUI wui = new Unidade_SearchUI(filtro))
                {
                    wui.ShowDialog();
                    selUnidade = wui.selectedObject;
                    fillUnidade();
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or from fillUnidade go to the status bar instead of
                // propagating out of the event.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtUnidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing the Down arrow opens the search dialog as a shortcut from the code box.
            if (e.Key.Equals(Key.Down))
            {
                callSearchUnidade(txtUnidade.Text);
            }
        }

        private void newUnidade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the unit registration window and adopts whatever record it exposes through
                // selObj as the selected unit.
                using (UnidadeUI nui = new UnidadeUI())
                {
                    nui.ShowDialog();
                    selUnidade = nui.selObj;
                    fillUnidade();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillUnidade()
        {
            // Any path that assigns selUnidade must call this afterwards, or the box and label
            // keep showing the old unit.
            txtUnidade.EditValue = selUnidade.Codigo;
            lblUnidade.Label = selUnidade.Nome;
        }

        private void searchUnidadeFator_Click(object sender, RoutedEventArgs e)
        {
            callSearchUnidadeFator(txtUnidadeFator.Text);
        }

        private void callSearchUnidadeFator(string filtro)
        {
            try
            {
                // Same flow as callSearchUnidade, but it targets the factor unit fields.
                using (Unidade_SearchUI wui = new Unidade_SearchUI(filtro))
                {
                    wui.ShowDialog();
                    selUnidadeFator = wui.selectedObject;
                    fillUnidadeFator();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillUnidadeFator()
        {
            // Counterpart of fillUnidade for the factor unit; it must follow any change to
            // selUnidadeFator.
            txtUnidadeFator.EditValue = selUnidadeFator.Codigo;
            lblUnidadeFator.Label = selUnidadeFator.Nome;
        }

        private void txtUnidadeFator_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtUnidadeFator.Text))
            {
                // Mirrors txtUnidade_LostFocus: a typed code is resolved, and an empty box resets
                // to a blank UnidadeMedida.
                selUnidadeFator = BLL.UnidadeMedidaBLL.getUnidade(txtUnidadeFator.Text);
                txtUnidadeFator.EditValue = txtUnidadeFator.DisplayText.Replace("*", "");
                fillUnidadeFator();
            }
            else
            {
                selUnidadeFator = new UnidadeMedida();
                fillUnidadeFator();
            }
        }

        private void newUnidadeFator_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Registers a new unit and takes it as the factor unit.
                using (UnidadeUI nui = new UnidadeUI())
                {
                    nui.ShowDialog();
                    selUnidadeFator = nui.selObj;
                    fillUnidadeFator();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtUnidadeFator_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the factor unit search.
            if (e.Key.Equals(Key.Down))
            {
                callSearchUnidadeFator(txtUnidadeFator.Text);
            }
        }

        /**
         * Carga Tributaria 
         */
        private void fillCargaTributaria()
        {
            // Nothing is computed without an NCM, so the label keeps its last value.
            if (txtNCM.getStringValue().isNotEmpty())
            {
                // The BLL value is divided by 100 because the "%" custom format multiplies by 100.
                // For example, 13.45 becomes 0.1345 and shows as "13.45 %".
                lblCargaTrib.Content = (BLL.Carga_TributariaBLL.old_getCarga_Trib(txtNCM.DisplayText, null) / 100).ToString("0.00 %");
            }
        }

        private void updateCEST()
        {
            // With an empty NCM, neither the CEST nor the tax burden is touched.
            if (txtNCM.getStringValue().isNotEmpty())
            {
                // The CEST is looked up by NCM and displayed, then the tax burden for the same NCM
                // is refreshed, so both always follow the current NCM.
                selCEST = BLL.CestBLL.getByNCM(txtNCM.getStringValue());
                fillCEST();
                fillCargaTributaria();
            }
        }

        private void txtNCM_LostFocus(object sender, RoutedEventArgs e)
        {
            // On leaving the NCM box, the CEST is filled only when the CEST is empty, so a CEST
            // already shown is not overwritten. The update button forces the lookup.
            if (string.IsNullOrEmpty(txtCEST.DisplayText))
                updateCEST();
        }

        private void updateNCM_Click(object sender, RoutedEventArgs e)
        {
            updateCEST();
        }

        /**
         * Comissão
         * **/
        private void verificaTipoComissao()
        {
            try
            {
                // Both commission panels are hidden first, and each branch makes visible only the
                // panel that fits the accepted or reverted type.
                bStatus.resetContent();
                grpComissaoFixa.Visibility = Visibility.Collapsed;
                grpComissaoVariavel.Visibility = Visibility.Collapsed;

                // Sums the four fixed commission fields of both sellers. The total is used only to
                // test whether any fixed commission was entered.
                decimal percentualComissao = (txtComissao_Perc.getDecimalValue() + txtComissao_Valor.getDecimalValue() +
                    txtComissaoPercVendedor2.getDecimalValue() + txtComissaoValorVendedor2.getDecimalValue());

                // getIntValue(false) reads the chosen type. Choosing FIXA is refused while any
                // active variable tier exists.
                if (cbTipoComissao.getIntValue(false) == ProdutoEnumerators.ProdutoTipoComissaoEnumerator.FIXA.toInt())
                {
                    if (selComissao.Where(c => c.Ativo).Count().isGreaterThanZero())
                    {
                        grpComissaoVariavel.Visibility = Visibility.Visible;
                        // The combo is switched back to VARIAVEL before throwing, so the screen
                        // stays in the mode that actually holds data. The ExceptionFP message ends
                        // up in the status bar.
                        cbTipoComissao.selectIndexFromIntValue(ProdutoEnumerators.ProdutoTipoComissaoEnumerator.VARIAVEL.toInt());
                        throw new ExceptionFP("Para escolher comissão fixa, é necessário deletar as comissões variáveis cadastradas para o produto!");
                    }

                    // Once FIXA is accepted, the fixed fields are reloaded from obj's stored
                    // values.
                    grpComissaoFixa.Visibility = Visibility.Visible;
                    txtComissao_Perc.EditValue = obj.Comissao_Perc.ToString();
                    txtComissao_Valor.EditValue = obj.Comissao_Valor.ToString();
                    txtComissaoPercVendedor2.EditValue = obj.ComissaoPercVendedor2.ToString();
                    txtComissaoValorVendedor2.EditValue = obj.ComissaoValorVendedor2.ToString();
                }
                else if (cbTipoComissao.getIntValue(false) == ProdutoEnumerators.ProdutoTipoComissaoEnumerator.VARIAVEL.toInt())
                {
                    // Choosing VARIAVEL is refused while any fixed field is nonzero, and the combo
                    // reverts to FIXA.
                    if (percentualComissao.isGreaterThanZero())
                    {
                        grpComissaoFixa.Visibility = Visibility.Visible;
                        cbTipoComissao.selectIndexFromIntValue(ProdutoEnumerators.ProdutoTipoComissaoEnumerator.FIXA.toInt());
                        throw new ExceptionFP("Para escolher comissão variável, é necessário zerar os valores da comissão fixa!");
                    }

                    grpComissaoVariavel.Visibility = Visibility.Visible;
                    // Shows the variable panel and prepares the cost used by the tier
                    // calculations.
                    fillCustoPadraoForComissao(null);
                }
                else
                {
                    // Any other type means no commission. It is refused if fixed values remain,
                    // checked first, or if active variable tiers remain, and the combo reverts to
                    // whichever mode still has data.
                    if (percentualComissao.isGreaterThanZero())
                    {
                        grpComissaoFixa.Visibility = Visibility.Visible;
                        cbTipoComissao.selectIndexFromIntValue(ProdutoEnumerators.ProdutoTipoComissaoEnumerator.FIXA.toInt());
                        throw new ExceptionFP("Para deixar sem comissão, é necessário zerar os valores da comissão fixa!");
                    }
                    else if (selComissao.Where(c => c.Ativo).Count().isGreaterThanZero())
                    {
                        grpComissaoVariavel.Visibility = Visibility.Visible;
                        cbTipoComissao.selectIndexFromIntValue(ProdutoEnumerators.ProdutoTipoComissaoEnumerator.VARIAVEL.toInt());
                        throw new ExceptionFP("Para deixar sem comissão, é necessário deletar as comissões variáveis cadastradas para o produto!");
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                // ExceptionFP carries the rule messages above and goes to the status bar. Anything
                // else goes to a message box.
                bStatus.setExceptionMessage(ex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void cbTipoComissao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            verificaTipoComissao();
        }

        private void calculaMargemComissao()
        {
            // Nothing is computed when the cost is zero.
            decimal custo = txtCusto.getDecimalValue();

            if (custo.isNotZero())
            {
                decimal margemInicial = txtMargemInicial.getDecimalValue();
                // The price is the cost marked up by the margin. For example, cost 50 with margin
                // 20 gives (1 + 0.20) × 50 = 60.
                decimal valorInicial = (1 + margemInicial / 100) * custo;
                // A value box is written only for a positive margin, so a zero or negative margin
                // leaves the previous value in place.
                if (margemInicial > 0)
                    txtValorInicial.Text = valorInicial.ToString();

                decimal margemFinal = txtMargemFinal.getDecimalValue();
                decimal valorFinal = (1 + margemFinal / 100) * custo;
                if (margemFinal > 0)
                    txtValorFinal.Text = valorFinal.ToString();
            }
        }

        private void txtMargemInicial_LostFocus(object sender, RoutedEventArgs e)
        {
            calculaMargemComissao();
        }

        private void txtMargemFinal_LostFocus(object sender, RoutedEventArgs e)
        {
            calculaMargemComissao();
        }

        private void btnAddComissaoVariavel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // txtIdeComissao holds the Ide of the row loaded from the grid, or Guid.Empty
                // after limpaCamposComissaoVariavel. That Ide decides between adding and editing.
                // Text that isn't a Guid throws and reaches the message box.
                Guid ide = Guid.Parse(txtIdeComissao.Text);

                decimal custo = App.getDecimalTextBox(txtCusto.DisplayText);
                decimal margemInicial = App.getDecimalTextBox(txtMargemInicial.DisplayText);
                decimal margemFinal = App.getDecimalTextBox(txtMargemFinal.DisplayText);
                decimal comissao = App.getDecimalTextBox(txtComissaoVar_Perc.DisplayText);
                decimal comissaoValor = App.getDecimalTextBox(txtComissaoVar_Valor.DisplayText);

                Produto_Comissao pcExistente = new Produto_Comissao();
                // Only an active row with that Ide counts as existing. A Guid.Empty Ide or a
                // deactivated row leads to the add path.
                pcExistente = selComissao.Where(l => l.Ide.Equals(ide) && l.Ativo == true).FirstOrDefault();
                if (pcExistente == null)
                {
                    // A new tier gets a fresh Ide and the product's code and Ide. Negative
                    // commissions are clamped to zero, and the values are derived from the current
                    // cost with the same markup formula as calculaMargemComissao.
                    Produto_Comissao pc = new Produto_Comissao()
                    {
                        Ide = Guid.NewGuid(),
                        Produto__Codigo = obj.Codigo,
                        Produto__Ide = obj.Ide,
                        Margem_Inicial = margemInicial,
                        Margem_Final = margemFinal,
                        Valor_Inicial = (1 + margemInicial / 100) * custo,
                        Valor_Final = (1 + margemFinal / 100) * custo,
                        Comissao_Perc = comissao > 0 ? comissao : 0,
                        Comissao_Valor = comissaoValor > 0 ? comissaoValor : 0,
                        ComissaoPercVendedor2 = txtComissaoVarPercVendedor2.getDecimalValue().getPositiveOrZero(),
                        ComissaoValorVendedor2 = txtComissaoVarValorVendedor2.getDecimalValue().getPositiveOrZero()
                    };

                    // Validation runs before Add, so a rejected tier never enters selComissao.
                    validAddComissaoVariavel(pc, custo);

                    selComissao.Add(pc);
                }
                else
                {
                    // The stored margins are kept so the edit validator can skip the overlap test
                    // when the margins didn't change.
                    decimal margemInicialAnterior = pcExistente.Margem_Inicial;
                    decimal margemFinalAnterior = pcExistente.Margem_Final;

                    // The new values are validated on a separate row first, so pcExistente is
                    // changed only when validation passes.
                    Produto_Comissao pcEditado = new Produto_Comissao()
                    {
                        Ide = pcExistente.Ide,
                        Margem_Inicial = margemInicial,
                        Margem_Final = margemFinal,
                        Comissao_Perc = comissao > 0 ? comissao : 0,
                        Comissao_Valor = comissaoValor > 0 ? comissaoValor : 0
                    };
                    // The validator reads only the margins, the commissions and the Ide, so
                    // pcEditado carries only those. Second-seller values are not validated.
                    validEditComissaoVariavel(pcEditado, custo, margemInicialAnterior, margemFinalAnterior);

                    // Validation passed, so the row in the list is updated in place. The grid
                    // shows the new values after fillGridComissao.
                    pcExistente.Margem_Inicial = margemInicial;
                    pcExistente.Margem_Final = margemFinal;
                    pcExistente.Valor_Inicial = (1 + margemInicial / 100) * custo;
                    pcExistente.Valor_Final = (1 + margemFinal / 100) * custo;
                    pcExistente.Comissao_Perc = comissao > 0 ? comissao : 0;
                    pcExistente.Comissao_Valor = comissaoValor > 0 ? comissaoValor : 0;
                    pcExistente.ComissaoPercVendedor2 = txtComissaoVarPercVendedor2.getDecimalValue().getPositiveOrZero();
                    pcExistente.ComissaoValorVendedor2 = txtComissaoVarValorVendedor2.getDecimalValue().getPositiveOrZero();
                }

                // The form is cleared, which resets the Ide to Guid.Empty so the next click adds a
                // new tier. The grid is then rebuilt.
                limpaCamposComissaoVariavel();
                fillGridComissao();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void limpaCamposComissaoVariavel()
        {
            // Guid.Empty signals "no row being edited" to btnAddComissaoVariavel_Click and the
            // Delete handler.
            txtIdeComissao.Text = Guid.Empty.ToString();
            // A chained assignment sets all eight tier fields to decimal zero.
            txtMargemInicial.EditValue = txtMargemFinal.EditValue = txtValorInicial.EditValue = 
                txtValorFinal.EditValue = txtComissaoVar_Perc.EditValue = txtComissaoVar_Valor.EditValue =
                txtComissaoVarPercVendedor2.EditValue = txtComissaoVarValorVendedor2.EditValue = 0m;
        }

        /// <summary>
        /// Checks run in this order: product code, cost, margin order, overlap with active tiers,
        /// and a nonzero commission. The first failure throws ExceptionFP. Equal start and end
        /// margins are allowed.
        /// </summary>
        private void validAddComissaoVariavel(Produto_Comissao comissao, decimal custo)
        {
            if (string.IsNullOrEmpty(obj.Codigo))
                throw new ExceptionFP("Não há código para o produto");
            if (custo.isZero())
                throw new ExceptionFP("Não há custo para o produto");
            if (comissao.Margem_Final < comissao.Margem_Inicial)
                throw new ExceptionFP("Margem Final deve ser maior que margem inicial");
            // Overlap is tested by whether the new row's start or end falls inside an active
            // row, or the new range fully contains an active one. Ends are inclusive, so 0–10
            // followed by 10–20 is rejected.
            if (selComissao
                    .Where
                    (
                        c =>
                            (c.Ativo == true) &&
                            (comissao.Margem_Inicial >= c.Margem_Inicial && comissao.Margem_Inicial <= c.Margem_Final ||
                            comissao.Margem_Final >= c.Margem_Inicial && comissao.Margem_Final <= c.Margem_Final ||
                            comissao.Margem_Inicial <= c.Margem_Inicial && comissao.Margem_Final >= c.Margem_Final)
                    ).Count() > 0)
                throw new ExceptionFP("Margens estão em conflito com outro registro");
            // At least one of the percentage or the value must be nonzero. Second-seller amounts
            // don't count toward this.
            if (comissao.Comissao_Perc.isZero() && comissao.Comissao_Valor.isZero())
                throw new ExceptionFP("Informe um valor para comissão");
        }

        /// <summary>
        /// Shares the rules of validAddComissaoVariavel but ignores the row being edited, matched
        /// by Ide.
        /// </summary>
        private void validEditComissaoVariavel(Produto_Comissao comissao, decimal custo, decimal margemInicialAnterior, decimal margemFinalAnterior)
        {
            if (string.IsNullOrEmpty(obj.Codigo))
                throw new ExceptionFP("Não há código para o produto");
            if (custo.isZero())
                throw new ExceptionFP("Não há custo para o produto");
            if (comissao.Margem_Final < comissao.Margem_Inicial)
                throw new ExceptionFP("Margem Final deve ser maior que margem inicial");
            // The overlap test runs only when a margin changed, so saving only new commission
            // amounts on an unchanged range always passes this step.
            if (margemInicialAnterior != comissao.Margem_Inicial || margemFinalAnterior != comissao.Margem_Final)
            {
                // Tests whether the edited start or end falls inside another active tier, with
                // inclusive ends. For example, editing a tier to 15–25 while another holds 10–20
                // is rejected because 15 lies inside 10–20.
                if (selComissao
                    .Where
                    (
                        c =>
                            c.Ativo == true &&
                            c.Ide != comissao.Ide &&
                            (comissao.Margem_Inicial >= c.Margem_Inicial && comissao.Margem_Inicial <= c.Margem_Final ||
                            comissao.Margem_Final >= c.Margem_Inicial && comissao.Margem_Final <= c.Margem_Final)
                    ).Count() > 0)
                    throw new ExceptionFP("Margens estão em conflito com outro registro");
            }
            // Same rule as for adding: some first-seller commission must be nonzero.
            if (comissao.Comissao_Perc.isZero() && comissao.Comissao_Valor.isZero())
                throw new ExceptionFP("Informe um valor para comissão");
        }

        private void gridComissao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try
                {
                    // Delete acts on the tier loaded into the form through txtIdeComissao, not
                    // necessarily on the grid row that has focus.
                    Guid ide = Guid.Parse(txtIdeComissao.Text);

                    Produto_Comissao pc = new Produto_Comissao();
                    pc = selComissao.Where(l => l.Ide.Equals(ide) && l.Ativo == true).FirstOrDefault();
                    if (pc != null)
                    {
                        // An active tier is only marked inactive, so it stays in selComissao.
                        // fillGridComissao filters it out of the grid, and the overlap checks and
                        // verificaTipoComissao ignore it.
                        pc.Ativo = false;
                        fillGridComissao();
                        limpaCamposComissaoVariavel();
                    }
                    else
                    {
                        selComissao.Remove(pc);
                        fillGridComissao();
                        limpaCamposComissaoVariavel();
                    }
                }
                catch (ExceptionFP ex)
                {
                    bStatus.Content = ex.Message;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.getExceptionMessage(), "Erro");
                }
            }
        }

        private void selectedRowGridComissao()
        {
            try
            {
                // Loads the selected grid row into the form. Its Ide puts the Add button into edit
                // mode for that row.
                Produto_Comissao pcSelected = gridComissao.getSelectedItem<Produto_Comissao>();
                txtIdeComissao.EditValue = pcSelected.Ide;
                txtMargemInicial.EditValue = pcSelected.Margem_Inicial;
                txtValorInicial.EditValue = pcSelected.Valor_Inicial;
                txtMargemFinal.EditValue = pcSelected.Margem_Final;
                txtValorFinal.EditValue = pcSelected.Valor_Final;
                txtComissaoVar_Perc.EditValue = pcSelected.Comissao_Perc;
                txtComissaoVar_Valor.EditValue = pcSelected.Comissao_Valor;
                txtComissaoVarPercVendedor2.EditValue = pcSelected.ComissaoPercVendedor2;
                txtComissaoVarValorVendedor2.EditValue = pcSelected.ComissaoValorVendedor2;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                // Exceptions whose message starts with either prefix become a "no row selected"
                // status text. All others go to a message box.
                if (ex.Message.StartsWith("O índice") || ex.Message.StartsWith("Index was"))
                    bStatus.Content = "Nenhuma linha selecionada.";
                else
                    MessageBox.Show(ex.getExceptionMessage());
            }
        }

        public void fillGridComissao()
        {
            // Does nothing while selComissao is null.
            if (selComissao != null)
            {
                // Every row, active or not, has its values recomputed from the current cost, so a
                // cost change shows up in the grid on the next refresh.
                decimal custo = App.getDecimalTextBox(txtCusto.DisplayText);
                foreach (var i in selComissao)
                {
                    i.Valor_Inicial = (1 + i.Margem_Inicial / 100) * custo;
                    i.Valor_Final = (1 + i.Margem_Final / 100) * custo;
                }
                // The grid is bound to a new list of active rows only, so deactivated tiers
                // disappear while staying in selComissao.
                gridComissao.ItemsSource = selComissao.Where(i => i.Ativo).ToList();
                gridComissao.RefreshData();
            }
        }

        private void gridComissao_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Both a double-click and a mouse release load the row.
            selectedRowGridComissao();
        }

        private void gridComissao_MouseUp(object sender, MouseButtonEventArgs e)
        {
            selectedRowGridComissao();
        }

        #endregion

        private void chkCasasDecimais_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // A change to either the decimal-places check box or the price decimals reapplies the
            // price mask.
            setMaskValor();
        }

        private void txtPrecoDecimais_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            setMaskValor();
        }

        private void txtQtdDecimais_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // A change to the quantity decimals reapplies the quantity mask.
            setMaskQtde();
        }

        private void chkFracionado_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The quantity mask is reapplied first, because fractional selling affects quantity
            // entry.
            setMaskQtde();

            // IsChecked is nullable, so only an explicit true counts as fractional.
            if (chkFracionado.IsChecked.HasValue && chkFracionado.IsChecked.Value)
            {
                // A fractional product allows sale by price, and its portion per package is
                // disabled and reset to zero.
                chkVendaPreco.IsEnabled = true;
                txtPorcaoPorEmbalagem.IsEnabled = false;
                txtPorcaoPorEmbalagem.EditValue = 0;
            }
            else
            {
                // A chained assignment unchecks and disables sale by price, and the portion per
                // package becomes editable again.
                chkVendaPreco.IsChecked = chkVendaPreco.IsEnabled = false;
                txtPorcaoPorEmbalagem.IsEnabled = true;
            }
        }
    }
}
