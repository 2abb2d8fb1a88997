/*
 * Runs the promotion tab of the product window. Picking a promotion type first hides every
 * optional field group and grid column, then shows only those that type uses. The grid is then
 * reloaded with the product's active promotions of that type, limited to the price tables the
 * logged-in user may use. Adding a promotion checks a serial and a positive calculated price,
 * builds a ProdutoPromocao from the form controls, passes it with the product to
 * ProdutoPromocaoBLL.addItemPromocao, and refreshes the grid and form. ExceptionFP messages go to
 * the status bar; any other exception opens a message box.
 */
using BLL;
using DAL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.ViewModel;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Media3D;
using System.Windows.Xps;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds the whole promotion layout for the selected type. It resets first and then
        /// reveals per type, so switching types never leaves the previous type's fields or columns
        /// showing.
        /// </summary>
        private void fillTipoPromocao()
        {
            try
            {
                clearFormPromocao(false);

                // Every optional group starts collapsed here. Each type branch below turns back on
                // only what it needs.
                grpPromocao.Visibility = lygData.Visibility = lygDiasEHora.Visibility = litQtdePromocao.Visibility = litQtdeAPagar.Visibility = litPromocaoDescontoPerc.Visibility = litPromocaoDescontoValor.Visibility = Visibility.Collapsed;

                // The column indices go back to the default order, DataIn at 1 through Valor at 8,
                // on every call. The COMPRE_X_E_GANHE_Y / PACK_QUANTITATIVO branch moves Qtde,
                // Perc and Valor to positions 1-3, and without this reset that order would remain
                // after picking another type.
                tblPromocao.Grid.Columns["DataIn"].Visible = false;
                tblPromocao.Grid.Columns["DataIn"].VisibleIndex = 1;

                tblPromocao.Grid.Columns["DataFn"].Visible = false;
                tblPromocao.Grid.Columns["DataFn"].VisibleIndex = 2;

                tblPromocao.Grid.Columns["HoraIn"].Visible = false;
                tblPromocao.Grid.Columns["HoraIn"].VisibleIndex = 3;

                tblPromocao.Grid.Columns["HoraFn"].Visible = false;
                tblPromocao.Grid.Columns["HoraFn"].VisibleIndex = 4;

                tblPromocao.Grid.Columns["getDia_Semana"].Visible = false;
                tblPromocao.Grid.Columns["getDia_Semana"].VisibleIndex = 5;

                tblPromocao.Grid.Columns["Qtde"].Visible = false;
                tblPromocao.Grid.Columns["Qtde"].VisibleIndex = 6;

                // QtdeAPagar is only hidden and gets no index. Only the
                // COMPRAR_ITEM_E_PAGAR_COM_OUTROS_ITENS branch shows it again.
                tblPromocao.Grid.Columns["QtdeAPagar"].Visible = false;

                tblPromocao.Grid.Columns["Perc"].Visible = false;
                tblPromocao.Grid.Columns["Perc"].VisibleIndex = 7;

                tblPromocao.Grid.Columns["Valor"].Visible = false;
                tblPromocao.Grid.Columns["Valor"].VisibleIndex = 8;

                // The quantity label is set from the selected type before any branching, so it is
                // updated even for PORCENTO.
                setLabellitQtdePromocao((ProdutoPromocao.TIPO)cbTipoPromocao.getIntValue());

                // For PORCENTO the whole promotion group stays collapsed. For any other type not
                // matched by a branch below, the group shows but every column stays hidden.
                if (!cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PORCENTO.toInt()))
                {
                    grpPromocao.Visibility = Visibility.Visible;

                    if (cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.COMPRE_X_E_GANHE_Y.toInt()) || cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PACK_QUANTITATIVO.toInt()))
                    {
                        tblPromocao.Grid.Columns["Qtde"].Visible = true;
                        tblPromocao.Grid.Columns["Perc"].Visible = true;
                        tblPromocao.Grid.Columns["Valor"].Visible = true;
                        tblPromocao.Grid.Columns["Qtde"].VisibleIndex = 1;
                        tblPromocao.Grid.Columns["Perc"].VisibleIndex = 2;
                        tblPromocao.Grid.Columns["Valor"].VisibleIndex = 3;

                        litQtdePromocao.Visibility = litPromocaoDescontoPerc.Visibility = litPromocaoDescontoValor.Visibility = Visibility.Visible;
                    }
                    else if (cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.APARTIR_DIA_E_HORA.toInt()))
                    {
                        tblPromocao.Grid.Columns["DataIn"].Visible = true;
                        tblPromocao.Grid.Columns["DataFn"].Visible = true;
                        tblPromocao.Grid.Columns["HoraIn"].Visible = true;
                        tblPromocao.Grid.Columns["HoraFn"].Visible = true;
                        tblPromocao.Grid.Columns["getDia_Semana"].Visible = true;
                        tblPromocao.Grid.Columns["Qtde"].Visible = true;
                        tblPromocao.Grid.Columns["Perc"].Visible = true;
                        tblPromocao.Grid.Columns["Valor"].Visible = true;

                        lygData.Visibility = lygDiasEHora.Visibility = Visibility.Visible;

                        litQtdePromocao.Visibility = litPromocaoDescontoPerc.Visibility = litPromocaoDescontoValor.Visibility = Visibility.Visible;
                    }
                    else if (cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.DIA_HORA.toInt()))
                    {
                        tblPromocao.Grid.Columns["DataIn"].Visible = true;
                        tblPromocao.Grid.Columns["DataFn"].Visible = true;
                        tblPromocao.Grid.Columns["HoraIn"].Visible = true;
                        tblPromocao.Grid.Columns["HoraFn"].Visible = true;
                        tblPromocao.Grid.Columns["getDia_Semana"].Visible = true;
                        tblPromocao.Grid.Columns["Perc"].Visible = true;
                        tblPromocao.Grid.Columns["Valor"].Visible = true;

                        lygData.Visibility = lygDiasEHora.Visibility = Visibility.Visible;

                        litPromocaoDescontoPerc.Visibility = litPromocaoDescontoValor.Visibility = Visibility.Visible;
                    }
                    else if (cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MENORES.toInt()) ||
                            cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MAIORES.toInt()))
                    {
                        tblPromocao.Grid.Columns["DataIn"].Visible = true;
                        tblPromocao.Grid.Columns["DataFn"].Visible = true;
                        tblPromocao.Grid.Columns["Qtde"].Visible = true;
                        tblPromocao.Grid.Columns["Perc"].Visible = true;
                        tblPromocao.Grid.Columns["Valor"].Visible = true;

                        lygData.Visibility = Visibility.Visible;

                        litQtdePromocao.Visibility = litPromocaoDescontoPerc.Visibility = litPromocaoDescontoValor.Visibility = Visibility.Visible;
                    }
                    else if (cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.COMPRAR_ITEM_E_PAGAR_COM_OUTROS_ITENS.toInt()))
                    {
                        tblPromocao.Grid.Columns["DataIn"].Visible = true;
                        tblPromocao.Grid.Columns["DataFn"].Visible = true;
                        tblPromocao.Grid.Columns["Qtde"].Visible = true;
                        tblPromocao.Grid.Columns["QtdeAPagar"].Visible = true;

                        lygData.Visibility = lygDiasEHora.Visibility = Visibility.Visible;

                        litQtdePromocao.Visibility = litQtdeAPagar.Visibility = Visibility.Visible;
                    }

                }

                // The layout is done before these calls run. The price is recalculated, the grid
                // is filtered to the new type, the weekday checkboxes are reset (all individual
                // days unchecked) and the campaign name is refreshed.
                callCalculatePricePromocao();
                fillGridPromocao();
                fillDia_Semana();
                fillCampanha();
            }
            catch (ExceptionFP a)
            {
                bStatus.Content = a.getExceptionMessage();
            }
            catch (Exception a)
            {
                MessageBox.Show(a.getExceptionMessage());
            }
        }

        private void cbTipoPromocao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoPromocao();
        }

        /// <summary>
        /// The grid is bound to a deferred LINQ query, not a copied list. It keeps promotions whose
        /// Tipo matches the combo and whose price table passes the user's group permission, and
        /// RefreshData makes the grid re-read it.
        /// </summary>
        private void fillGridPromocao()
        {
            Int32 tipoPromo = cbTipoPromocao.getIntValue();
            gridPromocao.ItemsSource = obj.Promocao_OnlyActive.Where(i => i.Tipo.Equals(tipoPromo) && Login.get.User.Permissao_Grupo.isValidTabelaPrecoUsuario(i.Tabela__Ide));
            gridPromocao.RefreshData();
        }

        /// <summary>
        /// These are preconditions for adding. Each failure throws ExceptionFP, which
        /// callAddPromocao shows in the status bar rather than in a dialog.
        /// </summary>
        private void isValidAddPromo()
        {
            if (KeysBLL.getSerial(Keys.TIPO.CODIGO_PROMOCAO_PRODUTO, Login.get.Filial).Serie.isEmpty()) throw new ExceptionFP("Não foi encontrado serial para o módulo de Promoção, verifique!");

            // The price is recalculated before the check so it reflects the current inputs. For
            // example, a discount that brings the calculated price to 0.00 is rejected.
            callCalculatePricePromocao();

            if (txtPromoPrecoCalculado.getDecimalValue() <= 0) throw new ExceptionFP("Preço calculado não pode ser menor ou igual a zero");
        }

        private void callAddPromocao()
        {
            try
            {
                isValidAddPromo();
                obj.Tipo_Promocao = cbTipoPromocao.getIntValue();
                // Every field is read from its control whatever the type, including fields hidden
                // for this type. DiaSemana is combined by Tool.getFlagDia_Semana from the "all
                // days" box and the seven weekday boxes.
                ProdutoPromocao uPromocao = new ProdutoPromocao
                {
                    Ide = Guid.NewGuid(),
                    Tipo = cbTipoPromocao.getIntValue(),
                    QtdeMaxima = (Int32)txtPromocaoQtdeMaxima.getIntValue(),
                    Produto__Codigo = obj.Codigo,
                    Produto__Ide = obj.Ide,
                    Tabela = (TabelaPreco)cbTabelaPromocao.SelectedItem,
                    DataIn = txtDataINPromo.getDateTimeValue(),
                    DataFn = txtDataFNPromo.getDateTimeValue(),
                    HoraIn = txtHoraINPromo.getHourValue(),
                    HoraFn = txtHoraFNPromo.getHourValue(),
                    Qtde = txtPromocaoQtde.getDecimalValue(),
                    QtdeAPagar = txtPromocaoQtdeAPagar.getDecimalValue(),
                    Perc = txtPromocaoDescontoPerc.getDecimalValue(),
                    Valor = txtPromocaoDescontoValor.getDecimalValue(),
                    DiaSemana = Tool.getFlagDia_Semana(chkTodos.IsChecked.Value, chkSegunda.IsChecked.Value, chkTerca.IsChecked.Value, chkQuarta.IsChecked.Value, chkQuinta.IsChecked.Value, chkSexta.IsChecked.Value, chkSabado.IsChecked.Value, chkDomingo.IsChecked.Value)
                };


                // The product and the new promotion go to the business layer together. The grid
                // refresh below shows the new row only because it re-reads
                // obj.Promocao_OnlyActive.
                ProdutoPromocaoBLL.addItemPromocao(obj, uPromocao);

                fillGridPromocao();

                // Here the form is cleared with true, where fillTipoPromocao passes false. Focus
                // then returns to the price-table combo so the next promotion can be typed in at
                // once.
                clearFormPromocao(true);

                cbTabelaPromocao.Focus();
            }
            catch (ExceptionFP a)
            {
                bStatus.Content = a.getExceptionMessage();
            }
            catch (Exception a)
            {
                MessageBox.Show(a.getExceptionMessage());
            }
        }

        /// <summary>
        /// Both branches uncheck every individual day, so toggling "all days" always clears earlier
        /// day picks. When "all days" is checked, the individual days are also disabled. A null
        /// IsChecked takes the else branch.
        /// </summary>
        private void fillDia_Semana()
        {
            if (chkTodos.IsChecked.HasValue && chkTodos.IsChecked.Value)
            {
                chkSegunda.IsEnabled = chkTerca.IsEnabled = chkQuarta.IsEnabled = chkQuinta.IsEnabled = chkSexta.IsEnabled = chkSabado.IsEnabled = chkDomingo.IsEnabled = false;
                chkSegunda.IsChecked = chkTerca.IsChecked = chkQuarta.IsChecked = chkQuinta.IsChecked = chkSexta.IsChecked = chkSabado.IsChecked = chkDomingo.IsChecked = false;
            }
            else
            {
                chkSegunda.IsEnabled = chkTerca.IsEnabled = chkQuarta.IsEnabled = chkQuinta.IsEnabled = chkSexta.IsEnabled = chkSabado.IsEnabled = chkDomingo.IsEnabled = true;
                chkSegunda.IsChecked = chkTerca.IsChecked = chkQuarta.IsChecked = chkQuinta.IsChecked = chkSexta.IsChecked = chkSabado.IsChecked = chkDomingo.IsChecked = false;
            }
        }

        /// <summary>
        /// The first active promotion linked to a campaign decides which campaign is loaded into
        /// campanhaProduto. The group's visibility follows the text box, so if no such promotion
        /// exists, a name already in the box stays and keeps the group visible.
        /// </summary>
        private void fillCampanha()
        {
            if (obj.Promocao_OnlyActive.Any(i => i.isCampanhaPromocional()))
            {
                this.campanhaProduto = CampanhaPromocionalBLL.get(obj.Promocao_OnlyActive.First(i => i.isCampanhaPromocional()).CampanhaPromocional__Ide, false);
                this.txtNomeCampanha.EditValue = this.campanhaProduto.Nome;
            }

            this.llyCampanha.Visibility = this.txtNomeCampanha.getStringValue().isEmpty() ? Visibility.Collapsed : Visibility.Visible;
        }

        private void chkTodos_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            fillDia_Semana();
        }

        private void btnAddPromocao_Click(object sender, RoutedEventArgs e)
        {
            callAddPromocao();
        }

        /// <summary>
        /// Enter in the quantity field takes the same add path as the button, including its
        /// validation and error display.
        /// </summary>
        private void txtPromocaoQtde_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callAddPromocao();
        }

        /// <summary>
        /// Works the other way from the normal calculation: it derives the discount value from the
        /// final price typed in, through calcularDescontoValorPromocaoByPrecoFinal.
        /// </summary>
        private void calcDesconto_Click(object sender, RoutedEventArgs e)
        {
            calcularDescontoValorPromocaoByPrecoFinal();
        }

        /// <summary>
        /// Runs on KeyUp, while the quantity field uses PreviewKeyDown. Enter here recalculates the
        /// discount from the typed final price and does not add a promotion.
        /// </summary>
        private void txtPromoPrecoCalculado_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) calcularDescontoValorPromocaoByPrecoFinal();
        }

    }
}
