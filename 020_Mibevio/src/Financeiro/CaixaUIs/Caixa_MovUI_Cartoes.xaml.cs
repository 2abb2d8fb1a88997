/*
 * Lets the user pick open card, pix or cheque entries of a cash register, filter them by emission
 * date, administrator type and administrator, and return the ids of the selected entries. The
 * constructor loads the entries once into listObjs and then preselects the rows whose ids the
 * caller passed in. Every filter rebinds the grid from that cached list without querying again,
 * and clears the selection. On confirm, the FC.Ide cells of the selected rows are parsed into
 * idesCartoes or idesCheques, chosen by the tipo string, and DialogResult is set to true so the
 * caller can read the public list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Entity.Enumerators.FinanceiroContaEnumerators;
using static Entity.Financeiro_Conta;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Interaction logic for Caixa_MovUI_Cartoes.xaml
    /// </summary>
    public partial class Caixa_MovUI_Cartoes : ThemedWindow
    {
        private Caixa selCaixa;
        /// <summary>
        /// Holds the TIPO value cast to char, as a one-character string. It is passed to the load
        /// query, and selecionaRegistros compares it with TIPO.T and TIPO.C converted the same way.
        /// </summary>
        private string tipo;
        public List<Guid> idesCartoes; // Lista de id's que serão retornados
        public List<Guid> idesCheques; // Lista de id's que serão retornados
        /// <summary>
        /// Written only by callFiltrar, from the two date editors, on each filter run.
        /// </summary>
        private DateTime dtIniFiltro;
        private DateTime dtFinFiltro;
        /// <summary>
        /// Full result of the single load in carregarItens. callFiltrar and btnLimparFiltro always
        /// start from this list, so filters never stack on each other.
        /// </summary>
        private List<Financeiro_ContaWrapper> listObjs;
        /// <summary>
        /// Starts as an empty instance so that callFiltrar's Ide.isNotEmpty check skips the
        /// administrator filter until one is chosen.
        /// </summary>
        private AdministradoraCartao selAdministradoraCartao;
        public Caixa_MovUI_Cartoes(Caixa caixa, Financeiro_Conta.TIPO tipo, List<Guid> ides, bool pix)
        {
            this.InitializeComponent();
            this.selAdministradoraCartao = new AdministradoraCartao();

            this.selCaixa = caixa;
            this.tipo = ((char)tipo).ToString();

            // A pix value of true selects FiltrarTipoPix.Somente and false selects Sem. The value
            // is fixed here and passed to both administrator lookups.
            filtroTipoPix = pix == true ? FiltrarTipoPix.Somente : FiltrarTipoPix.Sem;

            // Items must be bound before configTela runs, because configTela preselects rows by
            // walking the grid's visible rows.
            carregarItens(pix);
            configTela(tipo, ides, pix);
        }
        #region CARREGAR
        private void carregarItens(bool pix)
        {
            try
            {
                // The splash is hidden in finally, so it closes even when the load throws and the
                // exception propagates out of the constructor.
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen, null, SplashScreenClosingMode.Default);
                CommonVr.setSplashScreenState("Carregando itens...");

                // Queries by the logged-in branch, this register's code, the type string and the
                // pix flag. ToList materializes the result so that later filters work in memory.
                this.listObjs = Financeiro_ContaBLL.listRetiradaFinanceiroConta(Login.get.Filial.Codigo, this.selCaixa.Codigo, tipo, pix).ToList();

                this.gridCartoes.ItemsSource = this.listObjs;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        /// <summary>
        /// Only TIPO.C and TIPO.T are handled. For any other value the title is unchanged, no ids
        /// are kept and nothing is preselected.
        /// </summary>
        private void configTela(TIPO tipo, List<Guid> ides, bool pix)
        {
            this.gridCartoes.UnselectAll();

            if (tipo.Equals(TIPO.C)) // Cheques
            {
                // Cheques have no administrator or net value, so those columns are hidden and the
                // administrator filter group stays hidden.
                colAdminCartao.Visible = colAdminCartaoTipo.Visible = false;
                this.Title = "Lista de cheques em aberto";
                this.idesCheques = ides;
                this.verificaItensParaSelecao(this.idesCheques);
                colValorLiq.Visible = false;
            }
            else if (tipo.Equals(TIPO.T)) // Cartões/Pix
            {
                this.Title = pix == true ? "Lista de pix em aberto" : "Lista de cartões em aberto";
                this.idesCartoes = ides;
                this.verificaItensParaSelecao(this.idesCartoes);
                // Only in this branch is the administrator filter made visible.
                lyAdministradoraCartao.Visibility = gpAdministradoraCartao.Visibility = Visibility.Visible;
            }

            this.gridCartoes.Focus();
        }
        /// <summary>
        /// Reads the displayed FC.Ide text of each visible row, from index 0 to VisibleRowCount
        /// minus 1, and selects the row when its Guid is in lstIdes. lstIdes must not be null once
        /// the grid has rows.
        /// </summary>
        private void verificaItensParaSelecao(List<Guid> lstIdes)
        {
            int linha = 0;
            Guid ide = Guid.NewGuid();

            while (linha < this.gridCartoes.VisibleRowCount)
            {
                // Guid.Parse throws FormatException if the cell text is not a Guid. The exception
                // reaches the constructor's caller.
                ide = Guid.Parse(this.gridCartoes.GetCellDisplayText(linha, tableView1.Grid.Columns["FC.Ide"]).ToString());

                if (lstIdes.Contains(ide))
                    this.gridCartoes.SelectItem(linha);

                linha++;
            }

        }
        #endregion
        #region GRIDS
        /// <summary>
        /// Hides the loading panel and shows "Nenhum registro localizado" only when no row is
        /// visible. Otherwise the status is cleared.
        /// </summary>
        private void gridCartoes_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            this.gridCartoes.ShowLoadingPanel = false;

            if (this.gridCartoes.VisibleRowCount.Equals(0))
                this.bStatus.Content = "Nenhum registro localizado";
            else
                this.bStatus.Content = string.Empty;
        }
        /// <summary>
        /// Replaces the matching list instead of appending to it, so preselected ids the user
        /// deselected are not returned. For example, passing three ids and leaving two selected
        /// returns two.
        /// </summary>
        private void selecionaRegistros()
        {
            try
            {
                List<Guid> idesRetorno = new List<Guid>();

                foreach (int linha in this.gridCartoes.GetSelectedRowHandles())
                {
                    string ideString = this.gridCartoes.GetCellDisplayText(linha, tableView1.Grid.Columns["FC.Ide"]).ToString();
                    idesRetorno.Add(Guid.Parse(ideString));
                }

                if (tipo.Equals(((char)TIPO.T).ToString()))
                    this.idesCartoes = idesRetorno;
                else if (tipo.Equals(((char)TIPO.C).ToString()))
                    this.idesCheques = idesRetorno;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region BTNS
        /// <summary>
        /// Selected rows are validated before they are collected. An ExceptionFP is shown in the
        /// status bar and any other exception in a message box, and in both cases DialogResult
        /// stays unset.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.gridCartoes.validSelectedRows();
                this.selecionaRegistros();

                this.DialogResult = true;
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// The old status message is cleared first, so only a message from this run remains.
        /// </summary>
        private void btnFiltrar_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                this.callFiltrar();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Applies the filters in this order: administrator type, administrator, then emission date
        /// with inclusive bounds. With only a start date set, rows whose Emissao is at or after
        /// that date remain; with neither date set, the list narrowed by the earlier filters is
        /// shown.
        /// </summary>
        private void callFiltrar()
        {
            try
            {
                this.dtIniFiltro = txt_DataIN.getDateTimeValue();
                this.dtFinFiltro = txt_DataFN.getDateTimeValue();

                // Each Where(...).ToList() builds a new list, so listObjs itself is never changed
                // by filtering.
                List<Financeiro_ContaWrapper> lstParaFiltrar = this.listObjs;

                if (cbTipo.getStringValue().isNotEmpty())
                    lstParaFiltrar = lstParaFiltrar.Where(i => i.AdminCartao.Tipo.Equals(cbTipo.getStringValue())).ToList();

                if (selAdministradoraCartao.Ide.isNotEmpty())
                    lstParaFiltrar = lstParaFiltrar.Where(i => i.AdminCartao.Ide.Equals(selAdministradoraCartao.Ide)).ToList();

                if (dtIniFiltro.isNotDefaultDate() && dtFinFiltro.isNotDefaultDate())
                {
                    // Thrown before the grid is rebound, so the grid keeps its previous rows.
                    // btnFiltrar or the date KeyUp handlers show the message in the status bar.
                    if (dtFinFiltro < dtIniFiltro)
                        throw new ExceptionFP("A data final não pode ser superior à inicial");

                    this.gridCartoes.ItemsSource = lstParaFiltrar.Where(i => i.FC.Emissao >= dtIniFiltro && i.FC.Emissao <= dtFinFiltro).ToList();
                }
                else if (dtIniFiltro.isNotDefaultDate())
                    this.gridCartoes.ItemsSource = lstParaFiltrar.Where(i => i.FC.Emissao >= dtIniFiltro).ToList();
                else if (dtFinFiltro.isNotDefaultDate())
                    this.gridCartoes.ItemsSource = lstParaFiltrar.Where(i => i.FC.Emissao <= dtFinFiltro).ToList();
                else
                    this.gridCartoes.ItemsSource = lstParaFiltrar;

                this.gridCartoes.RefreshData();
                // The selection is cleared after every filter, including the rows preselected from
                // the caller's ids. Confirm then returns only the rows selected after filtering.
                this.gridCartoes.UnselectAll();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Pressing Enter in either date editor runs the same filter as the button. Other keys do
        /// nothing.
        /// </summary>
        private void callAtalhoFiltro(KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                    this.callFiltrar();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Resets every filter editor and rebinds the full list, dropping the current selection.
        /// selAdministradoraCartao is reset to an empty instance as well.
        /// </summary>
        private void btnLimparFiltro_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                this.txt_DataIN.EditValue = null;
                this.txt_DataFN.EditValue = null;
                this.cbTipo.selectIndexFromStringValue(string.Empty);
                this.selAdministradoraCartao = new AdministradoraCartao();
                this.txtAdministradoraCartao.EditValue = string.Empty;
                this.lblAdministradora.Label = string.Empty;

                this.gridCartoes.ItemsSource = this.listObjs;
                this.gridCartoes.RefreshData();
                this.gridCartoes.UnselectAll();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void txt_DataIN_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                this.callAtalhoFiltro(e);
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void txt_DataFN_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                this.callAtalhoFiltro(e);
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void btnSelecionarTodos_Click(object sender, RoutedEventArgs e)
        {
            this.gridCartoes.SelectAll();
        }
        private void btnLimparSelecao_Click(object sender, RoutedEventArgs e)
        {
            this.gridCartoes.UnselectAll();
        }
        #region AdministradoraCartao
        /// <summary>
        /// Set once in the constructor. Both the search dialog and the code lookup restrict
        /// administrators by it.
        /// </summary>
        private FiltrarTipoPix filtroTipoPix;
        /// <summary>
        /// Opens the search modally, seeded with the text currently in the code box. After it
        /// closes, the dialog's selectedObject becomes the active administrator filter. Errors are
        /// written to the status bar, not raised.
        /// </summary>
        private void callSearchAdministradoraCartao(string start_filtro)
        {
            try
            {
                using (AdministradoraCartaoUI_Search window = new AdministradoraCartaoUI_Search(start_filtro, filtroTipoPix, true, false))
                {
                    window.ShowDialog();

                    this.selAdministradoraCartao = window.selectedObject;

                    fillAdminCartao();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        private void fillAdminCartao()
        {
            this.txtAdministradoraCartao.EditValue = this.selAdministradoraCartao.Codigo.emptyIfZero();
            this.lblAdministradora.Label = this.selAdministradoraCartao.Nome;
        }
        private void searchAdministradoraCartao_Click(object sender, RoutedEventArgs e)
        {
            Extensions.resetContent(this.bStatus);
            callSearchAdministradoraCartao(this.txtAdministradoraCartao.getStringValue());
        }
        /// <summary>
        /// The Down arrow key opens the same search as the button.
        /// </summary>
        private void txtAdministradoraCartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchAdministradoraCartao(this.txtAdministradoraCartao.getStringValue());
        }
        /// <summary>
        /// Runs on every focus loss. It replaces the current administrator with the result of
        /// looking up the integer now in the box, filtered by filtroTipoPix, so the box text
        /// decides the filter even after a dialog pick.
        /// </summary>
        private void txtAdministradoraCartao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Extensions.resetContent(this.bStatus);
                this.selAdministradoraCartao = AdministradoraCartaoBLL.get(this.txtAdministradoraCartao.getIntValue(), filtroTipoPix);
                fillAdminCartao();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion
        #endregion
    }
}
