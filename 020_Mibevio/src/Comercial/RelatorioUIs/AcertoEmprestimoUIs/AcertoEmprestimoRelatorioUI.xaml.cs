/*
 * Collects the filters for a set of loan reports and opens each report in an
 * AcertoEmprestimoRelatorioUIResult window. The constructor direction, either Entrada or Saida,
 * decides the title suffix, which menu supplies the report list and the operation type put into
 * every parameter. Choosing a report in cbTipo runs fillTipoRel. That method resets the client and
 * product selections, shows only the filter rows that report uses and toggles the favourite
 * buttons. Printing sends the selected report code to one of four call methods. Each one builds a
 * parameter from the login branch, the date range and the current selections, validates it and
 * opens the result window. Client and product lookups replace selCliente and selProduto, and
 * fillCliente and fillProduto copy them back into the text boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Estoque.ProdutoUIs;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs
{
    /// <summary>
    /// Interaction logic for AcertoEmprestimoRelatorioUI.xaml
    /// </summary>
    public partial class AcertoEmprestimoRelatorioUI : ThemedWindow
    {
        /// <summary>
        /// selCliente and selProduto start as empty entities rather than null, so fillCliente,
        /// fillProduto and the call methods can read Codigo at once. clearFilters resets them the
        /// same way.
        /// </summary>
        private Cli_For selCliente = new Cli_For();
        private Produto selProduto = new Produto();
        /// <summary>
        /// Set by initializeWindow from the constructor argument. The call methods map Saida to
        /// EMPRESTIMO_SAIDA and every other value to EMPRESTIMO_ENTRADA.
        /// </summary>
        private OperacaoTipoEntradaSaidaEnumerator selTipoEntradaOuSaida = OperacaoTipoEntradaSaidaEnumerator.Saida;
        /// <summary>
        /// Written only by removeFavorito, which loads the record it is about to delete into this
        /// field.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Holds the report choices bound to cbTipo. The second constructor searches this list for
        /// the report it should preselect.
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();
        /// <summary>
        /// Passed unchanged to every ProdutoSearchUI opened by callSearchProduto.
        /// </summary>
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        #region initialize
        /// <summary>
        /// Construtor da Tela
        /// </summary>
        public AcertoEmprestimoRelatorioUI(OperacaoTipoEntradaSaidaEnumerator tipoEntradaOuSaida)
        {
            initializeWindow(tipoEntradaOuSaida);
        }

        /// <summary>
        /// Construtor da Tela
        /// </summary>
        public AcertoEmprestimoRelatorioUI(OperacaoTipoEntradaSaidaEnumerator tipoEntradaOuSaida, int selectedTipoRelatorio)
        {
            initializeWindow(tipoEntradaOuSaida);

            // Matching compares each item's Value string with the number's text, so 12 selects the
            // item whose Value is "12". If nothing matches, FirstOrDefault gives null. fillTipoRel
            // then runs so the filter rows and favourite buttons follow the preselected report.
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        public void initializeWindow(OperacaoTipoEntradaSaidaEnumerator tipoEntradaOuSaida)
        {
            // Must come first, because every later step reads or writes controls defined in the
            // XAML.
            InitializeComponent();
            App.valCurrentUserActive();
            // The access log entry is written only after the current-user check and this
            // permission check have returned.
            BLL.PermissionValidatorBLL.valPermissao(Tela.AcessarRelatorioEmprestimoMedicao);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.AcessarRelatorioEmprestimoMedicao.logAcessou(), Tela.AcessarRelatorioEmprestimoMedicao);

            selTipoEntradaOuSaida = tipoEntradaOuSaida;
            // The chosen entry is cast back to MovimentoEmprestimo.DATA_FILTRO by the client and
            // product call methods.
            cbTipo_Data.fillByEnum<MovimentoEmprestimo.DATA_FILTRO>();

            // Only Entrada gets the entry suffix and the Entrada_Estoque report list. Any other
            // value is treated as exit and gets the VendasRelatorio list.
            if (tipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada))
            {
                titleUI.Text += " entrada";
                Title += " entrada";

                loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.Entrada_Estoque);
            }
            else
            {
                titleUI.Text += " saída";
                Title += " saída";

                loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(
                    MenuModuloSub.VendasRelatorio);
            }

            cbTipo.ItemsSource = loTipo;

            fillTipoRel();

            cbTipo.Focus();

            fillTipoRel();
            // Fills the date-shortcut combo. Its selection handler below writes the chosen range
            // into both date edits.
            Entity.Extensions.fillShortcutData(cbShortcutData);
            cbTipo.Focus();
        }

        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Overwrites txtDataIN and txtDataFN with the range of the chosen shortcut. Every call
            // method then reads its DateRangeVr from those two edits.
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }
        #endregion

        #region eventos

        #region callReports
        private void callReports()
        {
            try
            {
                // Disabling the button prevents a second click while the report is being built.
                // DoEvents lets the disabled state and the status text paint before the work
                // starts. The finally block re-enables the button even when building fails.
                btnImprimir.IsEnabled = false;
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();
                // Each report exists under a stock-menu code and a sales-menu code, and both lead
                // to the same call method. The dispatch therefore works for either direction's
                // report list. A code that matches none of them opens nothing.
                if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueEmprestimoPorCliente.Codigo) || cbTipo.getIntValue().Equals(MenuReportItem.EmprestimoPorCliente.Codigo))
                    callEmprestimoPorCliente();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutosEmprestadosEmAberto.Codigo) || cbTipo.getIntValue().Equals(MenuReportItem.ProdutosEmprestadosEmAberto.Codigo))
                    callEmprestimoPorProduto();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueTotalProdutosEmprestadosEmAberto.Codigo) || cbTipo.getIntValue().Equals(MenuReportItem.TotalProdutosEmprestadosEmAberto.Codigo))
                    callTotalizadorProduto();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.MedicaoEmprestimo.Codigo))
                    callEmprestimoMedicao();
            }
            catch (Exception erro)
            {
                // Any failure, including one thrown by a parameter's isValid, ends up here as
                // status-bar text instead of propagating.
                bStatus.Content = erro.getExceptionMessage();
            }
            finally
            {
                btnImprimir.IsEnabled = true;
                App.DoEvents();
            }
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            callReports();
        }
        #endregion

        #region call
        private void callEmprestimoMedicao()
        {
            // This parameter sets no TipoData. It still takes its range from txtDataIN and
            // txtDataFN, even though fillTipoRel hides the date row for this report.
            var parameter = new Entity.Parameters.Reports.Comercial.EmprestimoParameterMedicao(Login.get.Filial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Cliente = this.selCliente,
                TipoOperacao = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida) ? Operacao.TIPO.EMPRESTIMO_SAIDA : Operacao.TIPO.EMPRESTIMO_ENTRADA
            };
            // The return value is not used, so validation can only stop the report by throwing,
            // which callReports catches.
            parameter.isValid();
            new AcertoEmprestimoRelatorioUIResult(parameter).Show();
        }

        private void callEmprestimoPorCliente()
        {
            // Filters by selCliente. TipoData is the integer of the cbTipo_Data item cast to the
            // DATA_FILTRO enum.
            var parameter = new Entity.Parameters.Reports.Comercial.RelEmprestimoPorClienteParameter(Login.get.Filial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Cliente = selCliente,
                TipoOperacao = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida) ? Operacao.TIPO.EMPRESTIMO_SAIDA : Operacao.TIPO.EMPRESTIMO_ENTRADA,
                TipoData = (MovimentoEmprestimo.DATA_FILTRO)cbTipo_Data.getIntValue()
            };
            parameter.isValid();
            new AcertoEmprestimoRelatorioUIResult(parameter).Show();
        }

        private void callEmprestimoPorProduto()
        {
            // Filters by selProduto instead of a client. This matches fillTipoRel, which shows
            // only the product row for the two open-items-by-product reports.
            var parameter = new Entity.Parameters.Reports.Comercial.RelEmprestimoPorProdutoParameter(Login.get.Filial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Produto = selProduto,
                TipoOperacao = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida) ? Operacao.TIPO.EMPRESTIMO_SAIDA : Operacao.TIPO.EMPRESTIMO_ENTRADA,
                TipoData = (MovimentoEmprestimo.DATA_FILTRO)cbTipo_Data.getIntValue()
            };
            parameter.isValid();
            new AcertoEmprestimoRelatorioUIResult(parameter).Show();
        }

        private void callTotalizadorProduto()
        {
            // The totalizer filters by client, not by product, which is why fillTipoRel shows the
            // client row for it.
            var parameter = new Entity.Parameters.Reports.Comercial.RelEmprestimoTotalizadorProdutoParameter(Login.get.Filial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Cliente = this.selCliente,
                TipoOperacao = this.selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida) ? Operacao.TIPO.EMPRESTIMO_SAIDA : Operacao.TIPO.EMPRESTIMO_ENTRADA,
                TipoData = (MovimentoEmprestimo.DATA_FILTRO)cbTipo_Data.getIntValue()
            };
            parameter.isValid();
            new AcertoEmprestimoRelatorioUIResult(parameter).Show();
        }
        #endregion

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoRel();
        }

        private void clearFilters()
        {
            // Both selections return to empty entities, and the two fill methods then clear the
            // text boxes and labels.
            selCliente = new Cli_For();
            selProduto = new Produto();
            fillCliente();
            fillProduto();
        }

        private void fillTipoRel()
        {
            try
            {
                // Each report change first collapses the client, product and sequence rows and
                // shows the date row. The matching branch then reopens only what that report
                // needs. No branch here reopens llySequencia.
                llyCliente.Visibility = llyProduto.Visibility = llySequencia.Visibility = System.Windows.Visibility.Collapsed;
                llyData.Visibility = System.Windows.Visibility.Visible;
                // Clearing on every change stops a client or product picked for one report from
                // silently filtering the next one.
                clearFilters();

                if (cbTipo.getIntValue().Equals(MenuReportItem.EmprestimoPorCliente.Codigo))
                {
                    llyCliente.Visibility = System.Windows.Visibility.Visible;
                    // Looks up the current user's favourite for this report code. fillFavorito
                    // shows Add or Remove depending on whether a record came back.
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.EmprestimoPorCliente.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueEmprestimoPorCliente.Codigo))
                {
                    llyCliente.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.EstoqueEmprestimoPorCliente.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ProdutosEmprestadosEmAberto.Codigo))
                {
                    llyProduto.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.ProdutosEmprestadosEmAberto.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutosEmprestadosEmAberto.Codigo))
                {
                    llyProduto.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.EstoqueProdutosEmprestadosEmAberto.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.TotalProdutosEmprestadosEmAberto.Codigo))
                {
                    llyCliente.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.TotalProdutosEmprestadosEmAberto.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueTotalProdutosEmprestadosEmAberto.Codigo))
                {
                    llyCliente.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.EstoqueTotalProdutosEmprestadosEmAberto.Codigo));
                }
                else if (cbTipo.getIntValue().Equals(MenuReportItem.MedicaoEmprestimo.Codigo))
                {
                    // The measurement report hides the date row; it is shown again at the
                    // start of each report change.
                    llyData.Visibility = System.Windows.Visibility.Collapsed;
                    llyCliente.Visibility = System.Windows.Visibility.Visible;
                    fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.MedicaoEmprestimo.Codigo));
                }

            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }

        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty box clears the selection. Otherwise the client is loaded by the typed
                // text read as a long code.
                if (txtCliente.DisplayText.isNotEmpty())
                    selCliente = BLL.Cli_ForBLL.get(txtCliente.getLongValue());

                else
                    selCliente = new Cli_For();

                fillCliente();
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void callClienteSearch(string start_filtro)
        {
            try
            {
                // Opens the client search modally, owned by this window. After it closes, its
                // selectedObject replaces selCliente.
                using (var UI = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.EMPRESTIMO, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true))
                {
                    UI.Owner = this;
                    UI.ShowDialog();

                    selCliente = UI.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void fillCliente()
        {
            // A Codigo of zero means no client, so the box is emptied instead of showing "0". The
            // label still takes Nome.
            txtCliente.EditValue = selCliente.Codigo.ToString();
            lblCliente.Label = selCliente.Nome;

            if (selCliente.Codigo.isZero())
                txtCliente.EditValue = string.Empty;
        }

        private void txtCodProduto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Down arrow opens the product search. Up arrow resolves the typed code and opens the
            // grade picker. When no product is found, the exception is thrown without a catch in
            // this handler.
            if (e.Key.Equals(Key.Down))
                callSearchProduto(txtCodProduto.DisplayText);

            else if (e.Key.Equals(Key.Up))
            {
                selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
                if (selProduto.Ide.isNotEmpty())
                    callGradeProduto();
                else
                    throw new ExceptionFP("Não foi possível identificar o produto selecionado.");
            }
        }

        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Leaving the box re-resolves the product from its code. A grade product without a
                // chosen grade makes fillProduto throw, and that message lands in the status bar.
                selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
                fillProduto();
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void txtSearchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto(txtCodProduto.DisplayText);
        }

        private void callGradeProduto()
        {
            try
            {
                using (ProdutosUI_SearchGrade window = new ProdutosUI_SearchGrade(selProduto, false, 0, true))
                {
                    window.ShowDialog();
                    selProduto = window.selProduto;
                    // After the grade picker closes, the box shows the chosen grade's code instead
                    // of the base product code.
                    txtCodProduto.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                    fillProduto();
                }
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void callSearchProduto(string start_filtro)
        {
            try
            {
                var config = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada) ? Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO : Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO;
                using (var UI = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, config))
                {
                    UI.ShowDialog();

                    selProduto = UI.selectedObject;
                    txtCodProduto.EditValue = selProduto.Codigo.ToString();
                    fillProduto();
                }


            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void fillProduto()
        {


            // A grade product whose SelectedGrade has no code is rejected. Its base code stays
            // visible, the selection is cleared and the thrown message asks for Up arrow. A report
            // run now would therefore have no product filter.
            if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
            {
                txtCodProduto.EditValue = selProduto.Codigo;
                selProduto = new Produto();
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }
            else
                txtCodProduto.EditValue = selProduto.getCodigo.ToString();

            lblProdutoNome.Label = selProduto.getNome;

            // An empty Codigo means no product, so the box is cleared after the assignment above.
            if (selProduto.Codigo.isEmpty())
                txtCodProduto.EditValue = string.Empty;
        }
        #endregion

        #region relatorios favoritos
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // Exactly one of the two buttons is visible. Add shows when the favourite's Ide is
            // empty, and Remove shows otherwise.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            removeFavorito();
        }

        private void salvaFavorito()
        {
            try
            {
                // The favourite is keyed by the logged-in user's Ide and the selected report code.
                // After save, fillFavorito decides the button states from this object's Ide.
                var fav = new FuncionarioRelatorioFavorito();
                fav.Funcionario__Ide = Login.get.copyUser.Ide;
                fav.RelatorioId = cbTipo.getIntValue();

                BLL.FuncionarioRelatorioFavoritoBLL.save(fav);

                fillFavorito(fav);
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void removeFavorito()
        {
            try
            {
                // The record is fetched again by user and report code right before deleting, so
                // the deletion uses the stored Ide. Passing an empty favourite afterwards shows
                // the Add button again.
                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, cbTipo.getIntValue());

                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);

                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }
        #endregion

    }
}
