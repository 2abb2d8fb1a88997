/*
 * Prints a thermal-ticket summary of products sold for the logged-in branch over a date range,
 * with an optional cashier operator filter. The constructor checks that the user is active and has
 * permission, and logs the access before anything is shown. The operator can be typed as a code,
 * which is looked up when the box loses focus, or picked from a search dialog. Both paths keep
 * selOperador and its labels in step through fillOperador. Print and Enter both run confirmForm;
 * its errors go to the callers, which show them to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Entity;
using BLL;
using Util.Extensions;
using Util.Exceptions;
using MibeVio.Comercial.SaidaUIs;
using System.Linq;
using DevExpress.Xpf.WindowsUI;
using Entity.Parameters.Reports.Comercial;
using Util.Collections;
using MibeVio.Configuracoes.FuncionarioUIs;
using System.Windows.Input;
using Key = System.Windows.Input.Key;
using Entity.Reports;
using BLL.Reports;

namespace MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs
{
    public partial class ResumoProdutoVendidoRelatorioUI : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Operator filter sent in the report parameter; an empty Funcionario is used when nothing
        /// valid is entered.
        /// </summary>
        private Funcionario selOperador = new Funcionario();
        /// <summary>
        /// dtInicial and dtFinal only fill in the editors; the report reads the editors' text
        /// instead.
        /// </summary>
        private DateTime dtInicial;
        private DateTime dtFinal;

        private Keys.TIPO tipoKey;

        public ResumoProdutoVendidoRelatorioUI(Keys.TIPO tipoKey)
        {
            this.InitializeComponent();
            this.tipoKey = tipoKey;
            App.valCurrentUserActive(tipoKey);
            PermissionValidatorBLL.valPermissao(Tela.RelResumo_ProdutosVendidos, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Tela.RelResumo_ProdutosVendidos.logAcessou(), Entity.Tela.RelResumo_ProdutosVendidos);
            
            setDefaultDates();
            txtSearch_DataIN.Focus();
        }
        private void setDefaultDates()
        {
            // Default range is all of today, from 00:00:00 to 23:59:59.
            dtInicial = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            dtFinal = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            txtSearch_DataIN.EditValue = dtInicial;
            txtSearch_DataFN.EditValue = dtFinal;
        }

        public bool mensagemPdv(string msg, MessageBoxImage img = MessageBoxImage.None)
        {
            MessageBoxResult result = WinUIMessageBox.Show(GetWindow(this), string.Empty, msg, MessageBoxButton.OK, img);
            return result == MessageBoxResult.OK;
        }
        private void confirmForm()
        {
            try
            {
                // The range is built by parsing the editors' display text, so it uses whatever
                // dates the user typed.
                RelVendaProdutoParameter param = new RelVendaProdutoParameter
                (
                    Login.get.Filial,
                    new DateRangeVr(txtSearch_DataIN.DisplayText.toDateTime(), txtSearch_DataFN.DisplayText.toDateTime())
                )
                {
                    // Results are ordered by product name and filtered by issue date.
                    OperadorCaixa = selOperador,
                    Ordem = RelVendaProdutoParameter.ORDEM_REL_VENDA.NOME,
                    TipoData = Util.Enumerators.TipoData.EMISSAO
                };

                // Parameters are checked before the query runs.
                param.isValid();
                List<RelVendas> listRelVendaProduto = RelVendasBLL.list(param);
                // An empty result raises ExceptionFP, so the callers show it as an exclamation
                // message and the window stays open.
                if (!listRelVendaProduto.Any())
                    throw new ExceptionFP("Não foram encontrados registros para o relatório.");

                TicketBLL.printTermica_ProdutosVendidos(param, listRelVendaProduto);
                // The window closes only after a successful print.
                this.Close();
            }
            catch (Exception)
            {
                // Rethrown unchanged so each caller picks the type of message to show.
                throw;
            }

        }
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }
        private void DXWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is ignored while the close button has focus, so pressing Enter there does not
            // start a print.
            if ((e.Key.Equals(Key.Enter) && !btnFechar.IsFocused))
            {
                try
                {
                    confirmForm();
                }
                catch (ExceptionFP ex) { mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Exclamation); }
                catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
            }
        }
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmForm();
            }
            catch (ExceptionFP ex) { mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Exclamation); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        #region Grupo - Funcoes Botao
        private void fillOperador()
        {
            // The code and name labels are taken from the current selOperador.
            txtOperador.Text = selOperador.Codigo.ToString();
            lblOperador__Nome.Label = selOperador.Nome;

            // A code of 0 clears the text box instead of showing "0".
            if (selOperador.Codigo == 0)
                txtOperador.Text = string.Empty;
        }
        private void callSearchOperador(string start_filtro)
        {
            // The text typed so far is used as the dialog's starting filter.
            using (var win = new FuncionarioUI_Search(start_filtro))
            {
                var result = win.ShowDialog();
                // Whatever the dialog holds as selectedObject replaces the current operator.
                selOperador = win.selectedObject;
                fillOperador();
            }
        }
        #endregion

        #region Grupo - Search

        private void txtOperador_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow in the operator box opens the search dialog.
            if (e.Key == Key.Down)
            {
                callSearchOperador(txtOperador.Text);
            }
        }
        private void txtOperador_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtOperador.Text)) //Compara se o TextBox esta vazio
            {
                int codigoReturn;
                // Only numeric text is looked up: "12" loads operator 12, while "abc" or an empty
                // box resets to a blank Funcionario.
                if (int.TryParse(txtOperador.Text, out codigoReturn))
                    selOperador = FuncionarioBLL.get(int.Parse(txtOperador.Text)); //Pesquisa no banco de dado pelo codigo exato
                else
                    selOperador = new Funcionario();
            }
            else
                selOperador = new Funcionario();

            // The labels are refreshed afterwards so they match the resolved operator.
            fillOperador();
        }
        private void searchOperador_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperador(txtOperador.Text);
        }
        #endregion
    }
}
