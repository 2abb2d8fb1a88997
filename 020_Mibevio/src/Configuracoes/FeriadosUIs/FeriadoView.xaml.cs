/*
 * Lists holidays in a grid that loads rows page by page from a DevExpress InfiniteSource. The
 * constructor fills the branch combo, with "0 - Todas" first, and the month combo, puts the
 * current year in the year box and selects the logged-in user's branch. A search, run by the
 * Buscar button or Enter, checks the year and works out the date range. It copies the filters into
 * fields and binds a fresh source whose FetchRows callback reads those fields. Edit and delete act
 * on the selected row's Ide, and delete asks for confirmation before reloading the grid.
 */
using BLL;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;

namespace MibeVio.Configuracoes.FeriadosUIs
{
    public partial class FeriadoView : UserControl
    {
        private Principal winPai;
        DevExpress.Xpf.Data.InfiniteSource source;
        /// <summary>
        /// Search snapshot: dataIn, dataFn, filialSearch, mesInformado and listFiliais are written
        /// only by updateGrid. Every page fetch reads them, so scrolling keeps the filters of the
        /// last search even if the controls have changed since.
        /// </summary>
        private DateTime dataIn = Util.Tool.getDefaultDateTime(), dataFn = Util.Tool.getDefaultDateTime();
        private int filialSearch = 0, mesInformado = 0;
        public List<int> listFiliais = new List<int>();
        private DateTime date = DateTime.Now;
        public FeriadoView(Principal p)
        {
            App.valCurrentUserActive();
            this.InitializeComponent();
            cbSearchFilialCodigo.Items.Add(new ItemCombobox() { Text = "0 - Todas", Value = "0" });
            cbSearchFilialCodigo.Items.AddRange(FilialBLL.convertFilialToItemComboBox());
            txtSearchAno.EditValue = this.date.Year;
            cbMes.fillByEnum<Util.Enumerators.MesEnumerator>();
            // Preselects the logged-in user's branch, so the first search covers that branch
            // unless the user changes it.
            cbSearchFilialCodigo.selectIndexFromIntValue(Login.get.Filial.Codigo);
            winPai = p;
        }

        #region Eventos

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Filial_View(winPai));
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                new FeriadoUI(this).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callDeletar();
        }
        #endregion

        #region Metodos
        private void callEdit()
        {
            try
            {
                // Fails with a message when no row is selected, before the Ide of the selected row
                // is read.
                gridControl.validSelectedRow();
                new FeriadoUI(FeriadoBLL.get(gridControl.getGuidValueFromSelectedItem("Ide")), this).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void callDeletar()
        {
            try
            {
                gridControl.validSelectedRow();
                winPai.bResult.resetContent();
                // Permission is checked only after a row is confirmed selected and before the
                // confirmation box appears. A user without delete rights never sees the prompt.
                PermissionValidatorBLL.valPermissao(Tela.Feriados, TipoPermissionEnumerator.Apagar);
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Feriado - " + gridControl.getStringValueFromSelectedItem("Nome"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    FeriadoBLL.delete(gridControl.getGuidValueFromSelectedItem("Ide"));
                    Login.get.Feriados = null;
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void updateGrid()
        {
            try
			{
                winPai.bResult.resetContent();
                // Only years 1900 to 9999 are accepted. For example, 1899 throws ExceptionFP,
                // which the catch below shows in bResult. Only ExceptionFP is caught here, so
                // other exceptions reach the caller.
                if (txtSearchAno.EditValue != null && txtSearchAno.getIntValue() >= 1900 && txtSearchAno.getIntValue() <= 9999)
                {
                    // With no month, the range runs from 1 January to the end of the year. Example:
                    // first search with month 3 and year 2024 gives 1 Mar to 31 Mar; a later search
                    // with no month and year 2025 gives 1 Jan 2025 to 31 Dec 2025.
                    dataIn = new DateTime(txtSearchAno.getIntValue(), cbMes.getIntValue(false).isGreaterThanZero() ? cbMes.getIntValue(false) : 1, 1);
                    dataFn = cbMes.getIntValue(false).isGreaterThanZero()
                        ? dataIn.endOfMonth()
                        : dataIn.endOfYear();
                }
                else
                    throw new ExceptionFP("Ano está fora do período de busca.");

                // listFiliais is rebuilt on every search as 0 plus the selected branch. Branch 3
                // gives [0, 3], and "0 - Todas" gives [0, 0].
                listFiliais.Clear();
                listFiliais.Add(0);
                listFiliais.Add(cbSearchFilialCodigo.getIntValue(false));

                mesInformado = cbMes.getIntValue(false);
                filialSearch = cbSearchFilialCodigo.getIntValue(false);

                // The old source is kept until the grid is bound to the new one, so the grid never
                // points at a disposed source.
                var oldSource = this.source;
                this.source = new DevExpress.Xpf.Data.InfiniteSource()
                {
                    ElementType = typeof(Feriado)
                };

                // A single Unloaded handler is kept; on unload it disposes the source held at that
                // moment.
                this.Unloaded -= FeriadoView_Unloaded;
                this.Unloaded += FeriadoView_Unloaded;

                // Each page request is answered by FetchRows, using the snapshot fields and the
                // skip count the grid supplies.
                this.source.FetchRows += (o, e) => {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                gridControl.ItemsSource = this.source;
                oldSource?.Dispose();
            }
            catch (ExceptionFP ex)
			{
                winPai.bResult.setExceptionMessage(ex);
			}
        }

        DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            var list = FeriadoBLL.listFeriadoGrid(
                dataIn,
                dataFn,
                filialSearch,
                mesInformado,
                CommonBLL.customOrderBy(e, FeriadoBLL.getCustomOrderBy),
                e.Skip, Login.get.User.Linhas, this.listFiliais);

            var itemsArray = list.ToArray();

            // A page counts as full when it holds exactly the user's Linhas rows, and only then
            // are more rows requested. With Linhas 50, a 50-row page keeps paging and a 37-row
            // page ends it.
            return new DevExpress.Xpf.Data.FetchRowsResult(itemsArray, list.Count.Equals(Login.get.User.Linhas));
        }
        private void FeriadoView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Disposes whichever source is current at unload time, since each search replaces the
            // field.
            this.source?.Dispose();
        }
        #endregion

        private void txtSearch_Nome_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key.Equals(Key.Return))
                updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }
    }
}
