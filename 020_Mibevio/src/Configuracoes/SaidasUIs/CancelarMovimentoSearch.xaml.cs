/*
 * Dialog for choosing a MotivoCancelamento record of one cancellation type, listed in a DevExpress
 * grid that an InfiniteSource fills page by page. The constructor stores the type and calls
 * updateGrid, which creates the source once through setGrid, copies the search text into strNome
 * and refreshes. The static FetchRows then queries MotivoCancelamentoBLL with that text, the type
 * and the user's page size. Type, search text and source are static, so every open instance shares
 * them. A row chosen by double-click, the select button or Enter passes the required-reason
 * validation and is returned in selectedObject with DialogResult true.
 */
using System.Windows.Input;
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using System.Windows.Controls;
using System.ComponentModel;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Util;

namespace MibeVio.Configuracoes.SaidasUIs
{
    public partial class CancelarMovimentoSearch : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static because the static FetchRows reads them; setGrid and updateGrid write them.
        /// </summary>
        static InfiniteSource source;
        static List<MotivoCancelamento> issues;
        static FetchRowsResult fetchRowsResult;
        static bool gridCarregada;
        public static MotivoCancelamento.TIPO_CANCELAMENTO tipoMotivoDesconto = MotivoCancelamento.TIPO_CANCELAMENTO.SEM_MOTIVO;

        /// <summary>
        /// Holds the chosen record for the caller once DialogResult is true; otherwise it stays a
        /// new empty instance.
        /// </summary>
        public MotivoCancelamento selectedObject = new MotivoCancelamento();

        public static string strNome;

        public void Dispose()
        {
        }

        public CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO tipoDesconto)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            tipoMotivoDesconto = tipoDesconto;

            updateGrid();
        }

        public enum TIPO_BUSCA_VENDEDOR
        {
            PDV = 1,
            MIBEVIO = 2
        }

        #region Window Grid

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // When no reason of this type exists, the dialog closes at once with DialogResult
            // false.
            if (!MotivoCancelamentoBLL.existsByTipo(tipoMotivoDesconto.toInt()))
                callSair();
            else
                updateGrid();
        }

        public void updateGrid()
        {
            try
            {
                if (!gridCarregada)
                    setGrid();

                // strNome must be updated before RefreshRows, because the fetch reads it instead
                // of the text box.
                strNome = txtBuscar.Text;

                gridControl.ItemsSource = source;
                source.RefreshRows();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        public void setGrid()
        {
            try
            {

                // The flag is set first; the Unloaded handler clears it and disposes the source,
                // so the next updateGrid builds a fresh one.
                gridCarregada = true;

                source = new InfiniteSource
                {
                    ElementType = typeof(MotivoCancelamento),
                    AreSourceRowsThreadSafe = true
                };

                this.Unloaded += (o, e) =>
                {
                    gridCarregada = false;
                    source.Dispose();
                };

                source.FetchRows += (o, e) => {
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Skip is the number of rows already loaded, and Linhas from the user settings is the
            // page size.
            issues = MotivoCancelamentoBLL.list(strNome, e.getOrderBy(""), e.Skip, Login.get.User.Linhas, tipoMotivoDesconto.toInt());

            var rows = issues.ToArray();

            // A full page means more rows may follow: with Linhas 50, a 50-row result makes the
            // grid ask again from Skip 50, while 30 rows ends the list.
            return new FetchRowsResult(rows, issues.Count.Equals(Login.get.User.Linhas), null);
        }

        void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        void selectedRowDataGrid()
        {
            try
            {
                validPermissaoObrigatoriedade();

                // Only the Ide column is read from the selected row; the full record is then
                // loaded again from the BLL.
                selectedObject = MotivoCancelamentoBLL.get(gridControl.getGuidValueFromSelectedItem("Ide"));

                this.DialogResult = true;
                this.Hide();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void txtBuscar_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the search with the typed text; Down hands focus to the grid's first row.
            if (e.Key.Equals(Key.Return))
            {
                e.Handled = true;

                updateGrid();
            }
            else if (e.Key.Equals(Key.Down))
            {
                gridControl.selectFirstItem();
                e.Handled = true;
            }
        }

        void callSair()
        {
            try
            {
                // Setting DialogResult closes a dialog shown with ShowDialog, which raises Closing
                // and its validation; any exception is shown in the status bar.
                this.DialogResult = false;
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }
        #endregion

        #region Grid

        void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void GridControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter selects the focused row; Up on the first row (handle 0) returns focus to the
            // search box.
            if (e.Key.Equals(Key.Return))
            {
                e.Handled = true;
                selectedRowDataGrid();
            }
            else if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero())
                txtBuscar.Focus();
        }
        #endregion

        #region Validations
        /// <summary>
        /// A validation exception cancels the close and leaves its message in the status bar, so
        /// the window stays open.
        /// </summary>
        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                validPermissaoObrigatoriedade();
            }
            catch (Exception exc)
            {
                e.Cancel = true;
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// Throws ExceptionFP when a row is selected and the permission check for the screen
        /// matching the type returns true: the cancel screen for CANCELAR and DESEFETIVACAO, the
        /// discount screen for DESCONTO_ITENS; other types pass.
        /// </summary>
        private void validPermissaoObrigatoriedade()
        {
            //há registro selecionado no grid.
            if(this.gridControl.validRegistroSelecionadoBool())
            {
                //Motivo Cancelar Movimento
                if (tipoMotivoDesconto.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAR) || tipoMotivoDesconto.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.DESEFETIVACAO))
                {
                    if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                        throw new ExceptionFP("Obrigatório motivo para cancelar movimento.");
                }

                //Motivo de Desconto em Movimento
                if (tipoMotivoDesconto.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTO_ITENS) && 
                    PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoDescontoMovimento, TipoPermissionEnumerator.Permitir))
                    throw new ExceptionFP("Obrigatório motivo para desconto no movimento.");
            }
        }
        #endregion

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape goes through callSair, so it closes with DialogResult false and still
                // passes the Closing validation.
                if (e.Key.Equals(Key.Escape))
                {
                    e.Handled = true;
                    callSair();
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }
    }
}
