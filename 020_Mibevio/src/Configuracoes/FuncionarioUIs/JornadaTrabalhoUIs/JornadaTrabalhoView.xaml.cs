/*
 * Shows the jornadas de trabalho in a grid inside the main window's document frame, with a search
 * box and buttons for new, edit, delete and home. The last search text is kept in searchCriteria,
 * and updateGrid always reloads with it, so the filter survives the refresh after a delete. New
 * and edit open JornadaTrabalhoUI modally and pass it this view. Every action catches its own
 * exceptions and shows the message in the main window's bResult status area.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs.JornadaTrabalhoUIs
{
    /// <summary>
    /// The list of jornadas de trabalho: search by text, new, edit and delete.
    /// </summary>
    public partial class JornadaTrabalhoView : UserControl
    {
        /// <summary>
        /// The main window, used for its documentFrame when navigating and its bResult area when
        /// reporting errors.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// The page that the Home button navigates back to.
        /// </summary>
        Funcionario_View formPai;
        /// <summary>
        /// Holds the text of the last search, not the text currently in the box, until Enter or the
        /// search button is used.
        /// </summary>
        string searchCriteria = string.Empty;

        public JornadaTrabalhoView(Funcionario_View pai, Principal p)
        {
            formPai = pai;
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        public void updateGrid()
        {
            // Reads Login.get.User.Linhas as the last argument of the list call.
            gridControl.ItemsSource = BLL.JornadaTrabalhoBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        JornadaTrabalho selectedObject()
        {
            // Throws unless exactly one row is selected; the callers' catch blocks turn this into
            // the status message.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<JornadaTrabalho>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(formPai);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens an empty editor modally, and the using block disposes it after the dialog
                // closes.
                using (JornadaTrabalhoUI ui = new JornadaTrabalhoUI(this)) ui.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                JornadaTrabalho obj = selectedObject();
                // Reloads the record through JornadaTrabalhoBLL.get by its Codigo rather than
                // editing the grid's row object.
                using (JornadaTrabalhoUI ui = new JornadaTrabalhoUI(BLL.JornadaTrabalhoBLL.get(obj.Codigo), this)) ui.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                JornadaTrabalho obj = selectedObject();
                // The Apagar permission is checked before the confirmation box, so a refused user
                // never sees the prompt.
                BLL.PermissionValidatorBLL.valPermissao(Tela.JornadaTrabalho, TipoPermissionEnumerator.Apagar, null);
                // The confirmation is owned by the window hosting this control and shows the code
                // and description of the record.
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Jornada de trabalho: {1}", obj.Codigo, obj.Descricao), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // Deletes, then logs with the same text, then refreshes; if the delete throws,
                    // no log entry is written and the grid stays as it was.
                    BLL.JornadaTrabalhoBLL.delWithTransaction(obj.Ide);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.JornadaTrabalho.logApagou(String.Format("Código: {0} - Jornada de trabalho: {1}", obj.Codigo, obj.Descricao)), Tela.JornadaTrabalho);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callBuscar()
        {
            // A null Text becomes an empty criterion before the reload.
            searchCriteria = txtBuscar.Text ?? string.Empty;
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
