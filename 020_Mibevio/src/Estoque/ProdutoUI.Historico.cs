/*
 * Keeps a product window's numeric masks in step with its decimal-place settings, handles its
 * checkbox and code-generation buttons, and loads the product's stock movement history into a
 * grid. The mask methods copy a single format string, such as "n2", "n0" or "n" plus a count, onto
 * many editors through chained assignment, so every target receives the same string. History
 * loading runs from callVisualizarMovimento through validFormHistorico to
 * Movimento_ProdutoBLL.listByProduto. The grid's columns come from configureGridHistorico, and
 * both use the same configHistorico.Fields list. ExceptionFP messages go to the status bar, while
 * other exceptions open a message box.
 */
using DAL;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using Util;
using System.Data.OleDb;
using System.Windows.Controls;
using System.Data.Entity;
using Util.Exceptions;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BLL;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Ribbon;
using DALCore;
using MibeVio.Estoque.ProdutoUIs;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using ConstantManager;
using Util.Extensions;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DXRibbonWindow, INotifyPropertyChanged
    {
        #region Methods Private
        /// <summary>
        /// When chkCasasDecimais is checked, the mask is "n" followed by txtPrecoDecimais, so a
        /// value of 4 gives "n4", or "n3" when that value is null. When it is unchecked, the mask
        /// is always "n2".
        /// </summary>
        private void setMaskValor()
        {
            if (chkCasasDecimais.IsChecked == true)
            {
                string mask = txtPrecoDecimais.EditValue == null ? "n3" : "n" + (txtPrecoDecimais.EditValue).ToString();
                ((TextEditSettings)txtColPreco).Mask = txtComissao_Valor.Mask = txtCusto.Mask = txtValorInicial.Mask = txtValorFinal.Mask = txtComissaoVar_Valor.Mask = txtPromoPrecoCalculado.Mask = txtPromocaoDescontoValor.Mask
                = txtColValorInicial.Mask = txtColValorFinal.Mask = txtColComissaoValor.Mask = mask;

                // colPromocaoValor is given a new CalcEditSettings instead of having its mask
                // changed, and MaskUseAsDisplayFormat makes the grid display values with the same
                // mask used for editing.
                colPromocaoValor.EditSettings = new CalcEditSettings
                {
                    HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                    MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                    Mask = mask
                };
            }
            else
            {
                ((TextEditSettings)txtColPreco).Mask = txtComissao_Valor.Mask = txtCusto.Mask = txtValorInicial.Mask = txtValorFinal.Mask = txtComissaoVar_Valor.Mask = txtPromoPrecoCalculado.Mask = txtPromocaoDescontoValor.Mask
                = txtColValorInicial.Mask = txtColValorFinal.Mask = txtColComissaoValor.Mask = "n2";

                colPromocaoValor.EditSettings = new CalcEditSettings
                {
                    HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
                    MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                    Mask = "n2"
                };
            }
        }
        /// <summary>
        /// Decimals apply only when chkFracionado is explicitly true. A null IsChecked is treated
        /// as not fractional and gives "n0".
        /// </summary>
        private void setMaskQtde()
        {
            if (chkFracionado.IsChecked != null && chkFracionado.IsChecked.Value == true)
            {
                // A zero or negative decimal count falls back to 0. For example, 3 gives "n3" and
                // -1 gives "n0".
                int qtddecimais = (txtQtdDecimais).getIntValue().isLessThanEqualToZero() ? 0 : (txtQtdDecimais).getIntEditValue();
                string mask = String.Format("n{0}", qtddecimais);

                // Besides the editors, the maskGridEstoqueMinimo field, three grid summary formats
                // and the display formats of three promotion quantity columns all receive the same
                // mask.
                maskGridEstoqueMinimo = sumEstoqueIdeal.DisplayFormat = sumEstoqueMinimo.DisplayFormat = sumQtde.DisplayFormat =
                    txtCaixasCom.Mask = txtFator.Mask = ((DevExpress.Xpf.Grid.GridColumn)colPromocaoQtdeMaxima).ActualEditSettings.DisplayFormat = ((DevExpress.Xpf.Grid.GridColumn)colPromocaoQtdeAPagar).ActualEditSettings.DisplayFormat = ((DevExpress.Xpf.Grid.GridColumn)colPromocaoQtde).ActualEditSettings.DisplayFormat = txtPromocaoQtdeAPagar.Mask = txtPromocaoQtde.Mask =
                    txtEstoqueMin_Min.Mask = txtEstoqueMin_Ideal.Mask = txtNovoEstoque.Mask = mask;

            }
            else
            {
                maskGridEstoqueMinimo = sumEstoqueIdeal.DisplayFormat = sumEstoqueMinimo.DisplayFormat = sumQtde.DisplayFormat =
                    txtCaixasCom.Mask = txtFator.Mask = ((GridColumn)colPromocaoQtdeMaxima).ActualEditSettings.DisplayFormat = ((GridColumn)colPromocaoQtdeAPagar).ActualEditSettings.DisplayFormat = ((GridColumn)colPromocaoQtde).ActualEditSettings.DisplayFormat = txtPromocaoQtdeAPagar.Mask = txtPromocaoQtde.Mask =
                    txtEstoqueMin_Min.Mask = txtEstoqueMin_Ideal.Mask = txtNovoEstoque.Mask = "n0";
            }
        }
        /// <summary>
        /// Takes the price mask from obj.getMaskValor instead of the checkbox. It covers fewer
        /// targets than setMaskValor: txtPromoPrecoCalculado, txtPromocaoDescontoValor and
        /// colPromocaoValor are left unchanged.
        /// </summary>
        private void verificaDigitoProduto()
        {
            string maskValor = obj.getMaskValor;

            ((TextEditSettings)txtColPreco).Mask = txtComissao_Valor.Mask = txtCusto.Mask = txtValorInicial.Mask = txtValorFinal.Mask = txtComissaoVar_Valor.Mask = txtColValorInicial.Mask = txtColValorFinal.Mask = txtColComissaoValor.Mask = maskValor;
        }
        #endregion

        #region Handler Control
        /// <summary>
        /// Turning fractional quantities on defaults the quantity decimals to 3 and unlocks the
        /// conversion factor group and the sale-by-dimension combo.
        /// </summary>
        private void chkFracionado_Checked(object sender, RoutedEventArgs e)
        {
            txtQtdDecimais.IsEnabled = true;
            txtQtdDecimais.EditValue = 3;
            grbFatorConversao.IsEnabled = true;
            cbVendaPorDimensao.IsEnabled = true;
        }
        /// <summary>
        /// Turning fractional quantities off undoes the fractional setup: decimals go to 0, the
        /// factor is cleared, selUnidadeFator is replaced by an empty UnidadeMedida,
        /// fillUnidadeFator refills the unit list, and the dimension combo returns to its first
        /// entry.
        /// </summary>
        private void chkFracionado_Unchecked(object sender, RoutedEventArgs e)
        {
            txtQtdDecimais.IsEnabled = false;
            txtQtdDecimais.EditValue = 0;
            grbFatorConversao.IsEnabled = false;
            txtFator.EditValue = null;
            chkEditarFator.IsChecked = false;
            selUnidadeFator = new UnidadeMedida();
            fillUnidadeFator();
            cbVendaPorDimensao.IsEnabled = false;
            cbVendaPorDimensao.SelectedIndex = 0;
        }
        /// <summary>
        /// Checking the option always restarts the price decimals at 3, even if a different value
        /// was entered earlier.
        /// </summary>
        private void chkCasasDecimais_Checked(object sender, RoutedEventArgs e)
        {
            txtPrecoDecimais.EditValue = 3;
            txtPrecoDecimais.IsEnabled = true;
        }
        private void newCodigo_Fabricante1_Click(object sender, RoutedEventArgs e)
        {
            txtCodigo_Fabricante1.Text = ProdutoBLL.nextCodigo_Fabricante1().ToString();
        }
        private void newCodigo_Fabricante2_Click(object sender, RoutedEventArgs e)
        {
            txtCodigo_Fabricante2.Text = ProdutoBLL.nextCodigo_Fabricante2().ToString();
        }
        private void newCodigo_EAN_Click(object sender, RoutedEventArgs e)
        {
            // config.TipoEan is cast to Produto.TIPO_CODIGO_EAN to choose which kind of EAN code
            // is generated.
            txtCodigo_EAN.Text = ProdutoBLL.nextCodigo_EAN((Produto.TIPO_CODIGO_EAN)config.TipoEan);
        }
        /// <summary>
        /// The current product's code is passed along with the EAN, and a non-empty result names
        /// the other product using it. The warning only appears in the status bar; it does not
        /// clear the EAN or keep focus on the field.
        /// </summary>
        private void txtCodigo_EAN_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCodigo_EAN.DisplayText.isNotEmpty())
            {
                string produtoDuplicado = ProdutoBLL.checkEanDuplicado(txtCodigo.DisplayText, txtCodigo_EAN.DisplayText);

                if (produtoDuplicado.isNotEmpty())
                    bStatus.Content = $"Já existe um produto cadastrado com esse EAN. Produto: {produtoDuplicado}";
            }
        }
        /// <summary>
        /// Unchecking disables the price decimals editor but leaves its value at 3.
        /// </summary>
        private void chkCasasDecimais_Unchecked(object sender, RoutedEventArgs e)
        {
            txtPrecoDecimais.IsEnabled = false;
            txtPrecoDecimais.EditValue = 3;
        }
        #endregion

        #region Historico
        /// <summary>
        /// The checks run in a fixed order and the first failure throws. A zero filial code fails
        /// first, then a service-type product. The permission check runs next, and the composition
        /// lookup runs last.
        /// </summary>
        private void validFormHistorico()
        {
            if (selFilial.Codigo.isZero())
                throw new ExceptionFP($"Filial é obrigatório.");

            // The product type is compared as a string against the description text of
            // Produto.TIPO.Servico.
            if (obj.Tipo.Equals(Produto.TIPO.Servico.toStringDescription()))
                throw new ExceptionFP($"Desculpe, mas atualmente o histórico está indisponível para produtos do tipo serviço :(");

            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermitiVisualizarHistoricoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            ProdutoComposicao header = ProdutoComposicaoBLL.getHeaderComposicao(obj.Ide);

            // A product with a composition header, meaning a non-empty Ide, is accepted only when
            // BaixarEstoque is set.
            if (header.Ide.isNotEmpty() && !header.BaixarEstoque)
                throw new ExceptionFP("Não é permitido consultar histórico de produtos com composição e sem ordem de produção.");
        }
        private void callVisualizarMovimento()
        {
            try
            {
                // The splash screen opens before validation, so the success path and both catch
                // blocks each close it if it is still active.
                DXSplashScreen.Show<SplashScreen_View>();
                DXSplashScreen.SetState("Aguarde capturando informações...");

                validFormHistorico();

                // The period dates are parsed from the editors' display text and kept in fields,
                // not only in local variables.
                dataINMovimento = App.getDateTimeEdit(txtDataINMovimento.DisplayText);
                dataFNMovimento = App.getDateTimeEdit(txtDataFNMovimento.DisplayText);

                // Passing configHistorico.Fields limits the query to the fields that
                // configureGridHistorico turns into columns.
                gcMovimento.ItemsSource = Movimento_ProdutoBLL.listByProduto(dataIN: dataINMovimento, dataFN: dataFNMovimento, obj: obj, CDFilial: selFilial.Codigo, fields: configHistorico.Fields);
                gcMovimento.RefreshData();

                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
            catch (ExceptionFP err)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                bStatus.Content = err.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void btnVisualizarMovimento_Click(object sender, RoutedEventArgs e)
        {
            callVisualizarMovimento();
        }
        /// <summary>
        /// Only ExceptionFP is caught here, so any other exception from the grade dialog passes to
        /// the caller.
        /// </summary>
        private void btnSelecionaGrade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSelecionaGrades();
            }
            catch (ExceptionFP err)
            {
                bStatus.Content = err.getExceptionMessage();
            }
        }
        private void callSelecionaGrades()
        {
            // After the dialog closes, obj is replaced unconditionally by selProduto and the label
            // shows its name. The using block then disposes the dialog.
            using (ProdutosUI_SearchGrade produtos = new ProdutosUI_SearchGrade(obj, false, 0m, true))
            {
                produtos.ShowDialog();

                obj = produtos.selProduto;
                lblGrade__Nome.Label = obj.getNome;
            }
        }
        private void tableViewMovimento_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callDetailHistorico();
        }
        /// <summary>
        /// With an empty field list, the existing columns are left as they are. Otherwise all
        /// columns are cleared and rebuilt.
        /// </summary>
        private void configureGridHistorico()
        {
            try
            {
                if (configHistorico.Fields.Any())
                {
                    gcMovimento.Columns.Clear();

                    // When IdeMovimento is not among the configured fields, three hidden columns
                    // (Ide, Movimento.Tipo and Movimento.Ide) are added first, so those values
                    // stay bound to each row without being displayed.
                    if (!configHistorico.Fields.Any(field => field.Nome.Equals(Movimento_ProdutoField.IdeMovimento)))
                    {
                        gcMovimento.Columns.Add(new GridColumn()
                        {
                            FieldName = Tool.GETNAME(() => new Movimento().Ide),
                            Tag = Tool.GETNAME(() => new Movimento().Ide),
                            Width = 50,
                            HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Left,
                            AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                            Visible = false
                        });
                        gcMovimento.Columns.Add(new GridColumn()
                        {
                            FieldName = $"Movimento.{Tool.GETNAME(() => new Movimento().Tipo)}",
                            Tag = $"Movimento.{Tool.GETNAME(() => new Movimento().Tipo)}",
                            Width = 50,
                            HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Left,
                            AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                            Visible = false
                        });
                        gcMovimento.Columns.Add(new GridColumn()
                        {
                            FieldName = $"Movimento.{Tool.GETNAME(() => new Movimento().Ide)}",
                            Tag = $"Movimento.{Tool.GETNAME(() => new Movimento().Ide)}",
                            Width = 50,
                            HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Left,
                            AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                            Visible = false
                        });
                    }

                    // Each configured field adds one column, in list order. The width comes from
                    // parsing Tamanho as text, and an Alinhamento equal to ESQUERDA gives left
                    // alignment while any other value gives right alignment.
                    foreach (LayoutImpressaoField field in configHistorico.Fields)
                    {
                        gcMovimento.Columns.Add(new GridColumn()
                        {
                            Header = field.getHeaderTextMovimentoProdutoWrapper(),
                            FieldName = field.getFieldNameMovimentoProdutoWrapper(),
                            Tag = field.Nome,
                            Width = double.Parse(field.Tamanho.ToString()),
                            HorizontalHeaderContentAlignment = field.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt())
                            ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right,
                            AllowSorting = field.getAllowSort(),
                        });
                        // Index Count - 1 targets the column that was just added, whose
                        // ActualEditSettings receive the cell alignment and display format.
                        gcMovimento.Columns[gcMovimento.Columns.Count - 1].ActualEditSettings.HorizontalContentAlignment = field.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt())
                        ? EditSettingsHorizontalAlignment.Left
                        : EditSettingsHorizontalAlignment.Right;
                        gcMovimento.Columns[gcMovimento.Columns.Count - 1].ActualEditSettings.DisplayFormat = field.getDisplayFormat();
                    }
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs, any columns already added stay in place and the message
                // goes to the status bar.
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Selected Rows
        /// <summary>
        /// The grid is chosen by the codes "MOV", "FND" and "REL", and exactly one selected row is
        /// required. An unknown code passes without any check.
        /// </summary>
        private void validSelectedRow(string grid)
        {
            switch (grid)
            {
                case "MOV":
                    // The "MOV" case throws a plain Exception while the others throw ExceptionFP,
                    // so a caller that catches only ExceptionFP does not catch this one.
                    if (tableViewMovimento.Grid.GetSelectedRowHandles().Length != 1)
                        throw new Exception("Selecione um registro.");
                    break;
                case "FND":
                    if (tableviewFornecedor.Grid.GetSelectedRowHandles().Length != 1)
                        throw new ExceptionFP("Selecione um registro.");
                    break;
                case "REL":
                    if (tableViewProduto_Relacionado.Grid.GetSelectedRowHandles().Length != 1)
                        throw new ExceptionFP("Selecione um registro.");
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
