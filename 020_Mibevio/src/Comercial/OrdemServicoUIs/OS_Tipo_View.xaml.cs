/*
 * Lists OS_Tipo records filtered by a name search, with commands to go back, create, edit, edit by
 * double-clicking a row, and delete. updateLinq loads the whole filtered list into the grid in one
 * call, after checking that viewing is not denied. Create, edit and delete are refused in bridge
 * mode. Delete asks for confirmation, then checks the delete permission, writes a log entry,
 * deletes and reloads. OS_TipoUI windows opened from here call updateLinq again when they close,
 * so the list reflects their saves. Errors raised by the commands are shown in the main window's
 * result area.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;

namespace MibeVio.Comercial.OrdemServicoUIs
{
    /// <summary>
    /// Interação lógica para OS_Tipo_View.xaml
    /// </summary>
    public partial class OS_Tipo_View : UserControl
    {
        Principal winPai;
        /// <summary>
        /// Holds the text of the last search, taken from the search box each time updateLinq runs.
        /// </summary>
        string strCriteria;
        private bool returnToSaidasView = true;

        public OS_Tipo_View(Principal p, bool returnToSaidaView = true)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
            this.returnToSaidasView = returnToSaidaView;
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (returnToSaidasView)
                    winPai.documentFrame.Navigate(new Saidas_View(winPai, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.ORDEM_SERVICO));
                else
                    winPai.documentFrame.Navigate(new SaidaUIs.OrdemServicoView(winPai));
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // In bridge mode this throws before the window opens, and the catch below shows
                // the message.
                validCadastro();

                var ui = new OS_TipoUI(this);
                ui.Show();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callEdit();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                // Unlike the service-order status view, editing here is also refused in bridge
                // mode.
                validCadastro();

                gridControl.validSelectedRow();

                // Guid.Parse throws if the Ide text is not a valid GUID; like the other errors
                // here it reaches the click handler that called this method.
                Guid ide = Guid.Parse(gridControl.getStringValueFromSelectedItem("Ide"));

                var os_Tipo = OS_TipoBLL.get(ide);

                var ui = new OS_TipoUI(os_Tipo, this);
                ui.Show();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callDelete();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }


        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown lets Enter run the search in the tunnelling phase, before the search
            // box handles the key itself.
            if (e.Key == Key.Return)
                updateLinq();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
            // No visible rows after a finished load means nothing matched, which is reported to
            // the user.
            if (gridControl.VisibleRowCount == 0)
                winPai.setResult("Nenhum registro localizado");
            else
                winPai.setResult(string.Empty);
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            // Shows the loading panel while the grid loads; gridControl_AsyncOperationCompleted
            // hides it again.
            gridControl.ShowLoadingPanel = true;
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                // A double-click goes through the same path as the edit button, including the
                // bridge-mode check and the row check.
                callEdit();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        public void updateLinq()
        {
            try
            {
                // Throws when viewing is denied; the catch below shows the message and the grid
                // keeps its previous rows.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTipoOs);

                strCriteria = txtSearch_Nome.getStringValue();
                // The whole result for the text is loaded at once and replaces the previous
                // ItemsSource.
                gridControl.ItemsSource = OS_TipoBLL.list(strCriteria);
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        void validSelectedRow()
        {
            gridControl.validSelectedRow();
        }

        void callDelete()
        {
            try
            {
                validCadastro();

                validSelectedRow();

                // The Ide is read and validated before the confirmation dialog, which shows the
                // record's name as its text.
                Guid id = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
                string nome = gridControl.getStringValueFromSelectedItem("Nome");

                MessageBoxResult r = WinUIMessageBox.Show(Window.GetWindow(this), nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);

                if (r == MessageBoxResult.OK)
                {
                    // Checked only after the user confirms; a failure skips the log entry and the
                    // delete.
                    PermissionValidatorBLL.valPermissao(Tela.Tipo_OS, TipoPermissionEnumerator.Apagar);

                    LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Tipo_OS.logApagou(id.ToString()), Tela.Tipo_OS);

                    OS_TipoBLL.del(id);
                    // Reloads with the text in the box, so a deleted row disappears while the
                    // current filter stays.
                    updateLinq();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        void validCadastro()
        {
            // Bridge mode blocks every command that calls this; the ExceptionFP message is shown
            // by the calling click handler.
            if (Login.get.ModoBridge)
                throw new ExceptionFP("Operação bloqueada no modo bridge.");
        }

    }
}
