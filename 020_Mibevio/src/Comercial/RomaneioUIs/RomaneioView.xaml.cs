/*
 * Lists romaneios in a DevExpress grid that loads rows page by page and opens the edit, delete,
 * conclude and advanced-search actions for the selected row. Filter values live in static fields
 * because the static FetchRows callback reads them. Every action reloads the grid through
 * updateLinq, and any exception is shown in the parent window's bResult instead of being rethrown.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System;
using System.Linq;
using Util;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BLL;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Data;
using System.Windows.Controls.Primitives;
using MibeVio.Comercial.TransporteUIs;
using MibeVio.Comercial.TransporteUIs.RomaneioUIs;
using Entity;
using DevExpress.Xpf.Core;
using Entity.Enumerators;
using MibeVio.Estoque.TransporteUIs.RomaneioUIs;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial.TransporteUIs;

namespace MibeVio.Comercial.RomaneioUIs
{
    public partial class RomaneioView : UserControl
    {
        private Principal winPai;
        /// <summary>
        /// Static, so they are shared by every instance of this view. The constructor resets the
        /// dates and placa but leaves situacao as it was.
        /// </summary>
        private static DateTime dataIn, dataFn;
        private static int situacao;
        private static string placa;
        private RoutedEventHandler sourceUnloaded;

        public RomaneioView(Principal p)
        {
            App.valCurrentUserActive();
            InitializeComponent();

            this.winPai = p;

            dataIn = dataFn = DateTime.Now.Date;
            placa = string.Empty;

            this.txtSearch_DataIN.EditValue = txtSearch_DataFN.EditValue = dataIn;
        }

        /// <summary>
        /// The selection must hold exactly one row: none or several both throw, and the message
        /// reaches bResult through the caller's catch.
        /// </summary>
        void validSelectedRow() { if (gridControl.GetSelectedRowHandles().Length != 1) throw new Exception("Selecione um registro."); }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A null argument opens the edit window for a new romaneio; callEdit passes a
                // fully loaded record instead.
                var callEdition = new RomaneioUI(null);
                callEdition.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        
        private void callEdit()
        {
            try
            {
                validSelectedRow();

                var ID = gridControl.getStringValueFromSelectedItem("Ide").toGuid();
                var callEdition = new RomaneioUI(RomaneioBLL.getFull(ID));

                callEdition.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) { callEdit(); }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Runs before the selection check and the confirmation, so a block stops the
                // delete before the user is asked anything.
                CommonBLL.verifBlockedByModoBridge();

                validSelectedRow();
                // Clears an earlier error so it is not left showing beside the confirmation
                // dialog.
                winPai.bResult.Content = string.Empty;

                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), "Romaneio número: " + gridControl.getStringValueFromSelectedItem("Numero"),
                                                            "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None);
                if (result == MessageBoxResult.OK)
                {
                    RomaneioBLL.del(gridControl.getStringValueFromSelectedItem("Ide").toGuid());

                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        public void updateLinq()
        {
            try
            {
                // Checked first: if it throws, the filters are not read and the grid stays bound
                // to its old source.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarRomaneio, TipoPermissionEnumerator.Permitir);

                dataIn = txtSearch_DataIN.DisplayText.toDateTime();
                dataFn = txtSearch_DataFN.DisplayText.toDateTime();
                situacao = cbSituacao.getIntValue();

                var source = new InfiniteSource() { ElementType = typeof(Entity.Romaneio), };

                // Each search replaces the Unloaded handler, so only the current source is disposed
                // when the screen unloads; the previous source is disposed once it is replaced.
                var previous = sourceUnloaded;
                if (previous != null) this.Unloaded -= previous;
                // The lambda captures this call's source, so each handler disposes only the source
                // created with it.
                sourceUnloaded = (o, e) => { source.Dispose(); };
                this.Unloaded += sourceUnloaded;

                source.FetchRows += (o, e) =>
                {
                    var rows = FetchRows(e);
                    e.Result = rows.Rows;
                    e.HasMoreRows = rows.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // Runs only after the grid has switched to the new source, so the old one is no
                // longer bound when it is disposed. The lambda ignores its arguments, so null is
                // passed.
                previous?.Invoke(this, null);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Fetches one page of Login.get.User.Linhas rows, starting at e.Skip, in the grid's
            // current sort order.
            var items = RomaneioBLL.listForSearchRomaneioView(dataIn, dataFn, situacao, placa, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] rows = items.ToArray();
            // A full page means more rows may follow. With 50 lines per page, 50 rows returned
            // asks for another page and 37 stops the loading; when exactly 50 remain, one more
            // fetch returns no rows.
            return new FetchRowsResult(rows, items.Count == Login.get.User.Linhas);
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void BiHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new TransporteView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void BiConcluirRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                gridControl.validRegistroSelecionado();

                // Reloads the record by its Ide before concluding, so the grid row itself is not
                // passed on.
                RomaneioBLL.concluirMovimento(RomaneioBLL.get(gridControl.getStringValueFromSelectedItem("Ide").toGuid()));

                updateLinq();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getCompleteExceptionMessage();
            }
        }

        void callBuscaAvancada()
        {
            try
            {
                var callEdition = new RomaneioSuperBuscaUI(placa);
                // ShowDialog blocks until the dialog closes, so placa is read only after the user
                // is done with it.
                callEdition.ShowDialog();

                // The plate stays in the static field and filters every later search until it is
                // changed here again.
                placa = callEdition.Placa;

                updateLinq();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e) => callBuscaAvancada();
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateLinq();
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports the key as Key.System and puts the real key in
            // SystemKey, so Alt+S is matched through SystemKey.
            if (e.SystemKey == Key.S && Keyboard.Modifiers == ModifierKeys.Alt) callBuscaAvancada();
        }
    }
}
