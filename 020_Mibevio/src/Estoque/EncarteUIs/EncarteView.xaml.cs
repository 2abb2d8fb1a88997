/*
 * Lists Encarte records in a paged grid filtered by a date range and a description, and opens them
 * in EncarteUI windows for editing, creating or cloning. callSearch copies the filter controls
 * into the periodoBusca and descricao fields, binds the InfiniteSource built by setGrid and
 * refreshes it. The source then raises FetchRows, which reads those fields and asks EncarteBLL for
 * one page at a time. Errors from the actions are reported through the parent Principal window.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Estoque.EncarteUIs
{
    /// <summary>
    /// Interação lógica para EncarteView.xam
    /// </summary>
    public partial class EncarteView : UserControl
    {
        public EncarteView(Principal principal)
        {
            //VALIDAR USUARIO ATIVO
            App.valCurrentUserActive();

            // The parent window is kept for navigation to the product view and for showing errors
            // in its result bar.
            this.winPai = principal;

            initializeWindow();
        }


        #region VARIAVEIS
        private Principal winPai;

        /// <summary>
        /// Each EncarteView owns its source, created and wired to itself in setGrid, and the grid
        /// only binds it on the first search.
        /// </summary>
        private InfiniteSource source;
        private FetchRowsResult fetchRowsResult;
        private List<Encarte> issues;

        private DateRangeVr periodoBusca;
        private Encarte encarte;

        private string descricao;

        #endregion

        #region METODOS

        private void initializeWindow()
        {
            InitializeComponent();
            encarte = new Entity.Encarte();
            periodoBusca = new DateRangeVr();

            // Both filter fields open on today's date when the new Encarte's period dates count as
            // default; otherwise the entity's own dates are shown.
            txtSearch_DataIN.EditValue = encarte.Periodo.StartDate.isDefaultDate() ? DateTime.Now.Date : encarte.Periodo.StartDate;
            txtSearch_DataFN.EditValue = encarte.Periodo.EndDate.isDefaultDate() ? DateTime.Now.Date : encarte.Periodo.EndDate;

            setGrid();
        }

        private void setGrid()
        {
            InfiniteSource infiniteSource = new InfiniteSource();
            infiniteSource.ElementType = typeof(Encarte);
            infiniteSource.AreSourceRowsThreadSafe = true;
            source = infiniteSource;
            // The handler is attached once, and every RefreshRows issued by callSearch goes
            // through it.
            source.FetchRows += this.Source_FetchRows;
        }

        private void Source_FetchRows(object sender, FetchRowsEventArgs e)
        {
            fetchRowsResult = fetchRows(e);
            e.Result = fetchRowsResult.Rows;
            e.HasMoreRows = fetchRowsResult.HasMoreRows;
        }

        private FetchRowsResult fetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // Each call fetches one page: e.Skip rows are skipped, at most Login.get.User.Linhas
            // are returned, and the order follows the grid's current sort through customOrderBy.
            // The filters are whatever callSearch last stored.
            issues = BLL.EncarteBLL.list(periodoBusca, descricao, BLL.CommonBLL.customOrderBy(e, BLL.EncarteBLL.getCustomOrderBy), e.Skip, Login.get.User.Linhas);
            object[] loaded = issues.ToArray();
            // A full page means more may follow. With Linhas = 50, a batch of 50 makes the grid
            // ask again with Skip = 50, while a batch of 30 ends the list. If exactly 50 rows
            // exist, the second request returns 0 rows and ends it.
            return new FetchRowsResult(loaded, issues.Count.Equals(Login.get.User.Linhas), null);
        }

        #endregion


        #region EVENTS
        private void biNew_ItemClick(object sender, ItemClickEventArgs e) => callNovoEncarte();

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Produto_View(winPai));

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callAbrirEncarte();

        private void callAbrirEncarte()
        {
            try
            {
                gridControl.validSelectedRow();

                // The grid row only supplies the Ide. The full Encarte with its products is loaded
                // again and replaces the encarte field.
                var ide = gridControl.getSelectedItem<Encarte>().Ide;
                encarte = BLL.EncarteBLL.getEncarteWithProdutos(ide);

                // The editor is shown modelessly, so this method returns while it is still open.
                new EncarteUI(encarte).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void callNovoEncarte()
        {
            try
            {
                new EncarteUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callAbrirEncarte();

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearch();
            }
            catch (Exception ex)
            {
                // Search errors are shown only as the exception message through setResult, unlike
                // the other actions, which use bResult.
                winPai.setResult(ex.Message);
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // Alt+C is tested there. F5 and F3 mirror the New and Edit buttons.
            if (e.Key.Equals(Key.F5)) callNovoEncarte();
            else if (e.Key.Equals(Key.F3)) callAbrirEncarte();
            else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) callCloneEncarte();
        }

        private void biClone_ItemClick(object sender, ItemClickEventArgs e) => callCloneEncarte();

        private void callCloneEncarte()
        {
            try
            {
                // The result bar is cleared first so only this attempt's outcome is shown.
                winPai.bResult.resetContent();

                //Verificar
                BLL.CommonBLL.verifBlockedByModoBridge();
                //Validar Permissão
                BLL.PermissionValidatorBLL.valPermissao(Tela.ClonarEncarte, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                gridControl.validSelectedRow();
                Encarte encarte = gridControl.getSelectedItem<Encarte>();
                // This local encarte shadows the field, which keeps whatever callAbrirEncarte last
                // loaded.
                encarte = BLL.EncarteBLL.getEncarteWithProdutos(encarte.Ide);

                encarte.resetPropertiesForClone();

                // The clone is opened modally, so this method waits until the editor closes.
                new EncarteUI(encarte).ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void txtDescricao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    callSearch();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void callSearch()
        {
            periodoBusca.StartDate = txtSearch_DataIN.getDateTimeValue();
            // The end date is passed through endOfDay, while the start keeps the date as entered.
            periodoBusca.EndDate = txtSearch_DataFN.getDateTimeValue().endOfDay();
            // The range is checked before descricao or the grid are changed.
            periodoBusca.isValid();

            descricao = txtDescricao.getStringValue();

            // ItemsSource is assigned again on every search. RefreshRows then reloads from the
            // first page with the filters just stored.
            gridControl.ItemsSource = source;
            source.RefreshRows();
        }

        #endregion
    }
}
