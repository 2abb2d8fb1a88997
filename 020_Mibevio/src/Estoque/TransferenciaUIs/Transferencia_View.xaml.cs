/*
 * Shows stock transfers in a grid filtered by a date range and an optional sequence number, with
 * menu actions to create, edit, delete and open a report. The constructor sets both dates to today
 * and loads the grid at once through updateLinq, which is also the public refresh used after a
 * transfer is saved. Edit and delete read the selected row's cells to get the transfer id. Delete
 * also requires that the transfer came from the logged-in branch and is not yet effected, then
 * asks for confirmation, deletes, reloads and logs. Errors are written to the parent window's
 * result label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Data;
using DevExpress.XtraPrinting;
using Entity;
using Util.Extensions;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using BLL;
using static Entity.Keys;

namespace MibeVio.Estoque.TransferenciaUIs
{
    /// <summary>
    /// Interaction logic for Transferencia_View.xaml
    /// </summary>
    public partial class Transferencia_View : UserControl
    {
        #region Variáveis
        /// <summary>
        /// Parent main window, used to show error and result messages.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Filter dates that validBusca parses from the date editors.
        /// </summary>
        DateTime dtmDataIN, dtmDataFN;
        string strFiltro = string.Empty;
        /// <summary>
        /// Sequence number that validBusca parses from the sequence editor.
        /// </summary>
        int seq;        
        #endregion

        //carga da tela
        public Transferencia_View(Principal p)
        {
            App.valCurrentUserActive(TIPO_SERIAL.NAO_VALIDAR);

            InitializeComponent();

            winPai = p;
            // Both editors and both fields start at today's date with the time stripped, so the
            // first load lists today's transfers.
            txtSearch_DataIN.EditValue = dtmDataIN = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = dtmDataFN = DateTime.Now.Date;
            txtSearch_DataIN.Focus();
            
            // Starts hidden; the async operation events below turn the loading panel on and off.
            gridControl.ShowLoadingPanel = false;
            updateLinq();
        }

        #region ITENS DE MENU
        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callNew();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the transfer editor as a separate, non-modal window. Any exception is rethrown to
        /// biNew_ItemClick, which reports it.
        /// </summary>
        private void callNew()
        {
            try
            {
                TransferenciaUI rui = new TransferenciaUI();
                rui.Show();
            }
            catch (Exception)
            {
                throw;
            }
        }        
        #endregion

        #region Métodos
        //utilizada para atualizar a grid quando salvar uma transferencia/registro
        public void updateLinq()
        {
            try
            {
                // If this check throws, the grid keeps its earlier data and the message goes to
                // the parent's result label.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTransferencia, TipoPermissionEnumerator.Permitir);

                // The date range and sequence are read straight from the editors here, not from
                // the fields.
                gridControl.ItemsSource = TransferenciaBLL.list(new Util.Collections.DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue()), txtSearch_Seq.getIntValue());
                gridControl.RefreshData();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Callers run this before reading GetSelectedRowHandles().GetValue(0), because with no row
        /// selected that index would not exist.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length < 1)
                throw new ExceptionFP("Selecione um registro.");
        }
        #endregion

        #region ITENS DE MENU
        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callEdit();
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
                // Reads the first column of the first selected row as the transfer id, loads the
                // full transfer by it and opens it in a non-modal editor.
                string guid = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                TransferenciaUI rui = new TransferenciaUI(TransferenciaBLL.get(guid.toGuid()));
                rui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Fails when the transfer's origin branch differs from the logged-in branch code, or when
        /// it is already effected. For example, a transfer from branch 2 viewed at branch 1 cannot
        /// be deleted.
        /// </summary>
        private void validDelete(Guid ide)
        {
            Entity.Transferencia tf = TransferenciaBLL.get(ide);
            if (tf.Filial_Origem != Login.get.copyFilial.Codigo)
                throw new ExceptionFP("Não é possível excluir transferências criadas por outra Filial.");

            if (tf.Efetivado)
                throw new ExceptionFP("Não é possível excluir transferências já efetivadas.");
        }

        private void callDelete()
        {
            try
            {
                validSelectedRow();

                // The delete permission is checked only after a row is known to be selected.
                PermissionValidatorBLL.valPermissao(Tela.Transferencia, TipoPermissionEnumerator.Apagar, null);

                // All four cells come from the same first selected row, looked up by column name.
                // Sequence and branches are used only for the confirmation text and the log.
                string guid = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ide"]).ToString();
                string seq = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Sequencia"]).ToString();
                string fil_Origem = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["FilialOrigem"]).ToString();
                string fil_Destino = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["FilialDestino"]).ToString();

                validDelete(guid.toGuid());

                // Sequence 15 from branch A to branch B gives "15: A - B".
                string NomeAcao = seq + ": " + fil_Origem + " - " + fil_Destino;

                MessageBoxResult rs = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show((FrameworkElement)Window.GetWindow(this), NomeAcao, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                // Only OK deletes. The reload and the log come after the delete call, so they run
                // only if it did not throw.
                if (rs == MessageBoxResult.OK)
                {
                    TransferenciaBLL.delTransaction(guid.toGuid());
                    this.updateLinq();
                    LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Transferencia.logApagou(seq), Tela.Transferencia, false);
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Eventos Grid
        /// <summary>
        /// Hides the loading panel, then shows "nothing found" when no rows are visible or clears
        /// the message otherwise.
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
            if (gridControl.VisibleRowCount == 0)
                winPai.setResult("Nenhum registro localizado");
            else
                winPai.setResult(string.Empty);
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            //mostra o painel de carregar os dados
            gridControl.ShowLoadingPanel = true;
        }

        /// <summary>
        /// callEdit catches its own exceptions, so a double-click on an empty grid only shows the
        /// "select a record" message.
        /// </summary>
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }
        #endregion

        #region Eventos
        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // No try here, since callDelete reports its own exceptions.
            callDelete();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validBusca();
                updateLinq();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void gridControl_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The Delete key in the grid runs the same confirmed path as the menu item.
            if (e.Key == Key.Delete)
                callDelete();
        }

        private void biRelatorios_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                Relatorios.TranferenciaUIs.RelTransferenciaUI rui = new Relatorios.TranferenciaUIs.RelTransferenciaUI();
                rui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Validações
        /// <summary>
        /// Rejects a blank date or a start later than the end; for example, start 10th and end 5th
        /// fails. Numeric sequence text is stored in seq, and any other text is cleared from the
        /// editor before updateLinq reads it.
        /// </summary>
        private void validBusca()
        {
            // Fails when either date is blank, so getDateTimeEdit never gets empty text.
            if (string.IsNullOrEmpty(txtSearch_DataIN.DisplayText) || string.IsNullOrEmpty(txtSearch_DataFN.DisplayText))
                throw new ExceptionFP("Informe ambas as datas de filtro.");

            dtmDataIN = App.getDateTimeEdit(txtSearch_DataIN.DisplayText);
            dtmDataFN = App.getDateTimeEdit(txtSearch_DataFN.DisplayText);

            if (dtmDataIN > dtmDataFN)
                throw new Util.Exceptions.ExceptionFP("A data final não pode ser menor que a inicial.");

            if (int.TryParse(txtSearch_Seq.DisplayText, out seq))
                seq = int.Parse(txtSearch_Seq.DisplayText);
            else
                txtSearch_Seq.Text = string.Empty;
        }
        #endregion
    }
}
