/*
 * Lists the entries of one branch in a grid through the BLL, optionally filtered by status. The
 * user can authorize or deauthorize the selected entry, or rename it by editing the grid cell. The
 * constructor checks the current user and access permission, stores the branch code and loads the
 * active entries. Every later reload uses that stored branch code. Authorize and deauthorize
 * follow the same steps: require exactly one selected row, read its Ide and branch, change its
 * status, then reload the grid without a filter. ExceptionFP messages appear in the status bar and
 * other errors in a message box.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators;
using static Entity.Keys;
using System;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;

namespace MibeVio.Configuracoes.GourmetDroidUIs
{
    public partial class GourmetDroidUI_Gerenciar : DevExpress.Xpf.Core.ThemedWindow
    {
        public GourmetDroidUI_Gerenciar(int filial)
        {
            this.InitializeWindow(filial);
        }

        public void InitializeWindow(int filial)
        {
            App.valCurrentUserActive();
            // The permission check runs before InitializeComponent, so an exception here stops the
            // window before any control is built.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Configuracao_Droid, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            InitializeComponent();
            // Must be set before updateGrid, because the query reads FilialCod.
            this.FilialCod = filial;
            this.updateGrid(STATUS.ATIVO);
        }

        #region [ VARIAVEIS ]
        string strStatus = string.Empty;
        int    FilialCod = 0;
        #endregion

        #region[ METODOS ]
        /// <summary>
        /// A null status passes no filter to listAllDroid, so after authorize, deauthorize or quick
        /// search the grid no longer keeps the Active or Inactive choice the user made.
        /// </summary>
        private void updateGrid(STATUS? status = null)
        {
            gControl.ItemsSource = BLL.Usuarios_Ativos_LogBLL.listAllDroid(FilialCod, status);
        }
        /// <summary>
        /// Clears the status bar, then throws ExceptionFP when zero rows or more than one row are
        /// selected; the button handlers catch it and show the message in bStatus.
        /// </summary>
        private void validSelectedRow()
        {
            bStatus.Content = "";
            if (gControl.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro.");
        }
        private void autorizarDroid()
        {
            this.validSelectedRow();
            Guid        ide        = gControl.getValueFromRow<Guid>(tableView1, "Ide");
            // The branch is read from the selected row itself, not from FilialCod, so the update
            // targets the row's own branch.
            int filial = gControl.getValueFromRow<int>(tableView1, "Filial__Codigo");
            BLL.Usuarios_Ativos_LogBLL.updateUALogDroid(ide, Usuarios_Ativos_Log.STATUS.ATIVO, filial);
            this.updateGrid();
        }
        private void desautorizarDroid()
        {
            this.validSelectedRow();
            Guid ide = gControl.getValueFromRow<Guid>(tableView1, "Ide");
            int filial = gControl.getValueFromRow<int>(tableView1, "Filial__Codigo");
            BLL.Usuarios_Ativos_LogBLL.updateUALogDroid(ide, Usuarios_Ativos_Log.STATUS.DESATIVADO, filial);
            this.updateGrid();
        }
        #endregion

        private void biBuscaRapida_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.updateGrid();
        }
        private void BiAtivos_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.updateGrid(STATUS.ATIVO);
        }
        private void BiInativos_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.updateGrid(STATUS.INATIVO);
        }
        private void BiDesautorizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = "";
            try { this.desautorizarDroid(); }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show("Erro: " + ex.getExceptionMessage()); }
        }
        private void BiAutorizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = "";
            try { this.autorizarDroid(); }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show("Erro: " + ex.getExceptionMessage()); }
        }
        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }
        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the row being edited and Escape discards its pending edits.
            if (e.Key.Equals(Key.Return)) tableView1.UpdateRow();
            else if (e.Key.Equals(Key.Escape)) tableView1.CancelRowEdit();
        }
        private void tableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                // Returns early when the new value, as a string, equals the old value, so an
                // unchanged cell does not trigger a save.
                if (e.Value.toString().Equals(e.OldValue)) { return; }
                var r = e.Row;
                if (r != null && r is Entity.Usuarios_Ativos_Log)
                {
                    var item = r as Entity.Usuarios_Ativos_Log;
                    item.NomePersonalizado = item.NomePersonalizado.toString();

                    BLL.Usuarios_Ativos_LogBLL.save(item);
                }
            }
            catch (Exception ex)
            {
                // On any failure the row's unsaved changes are reverted, so the grid matches what
                // is stored, and the error text goes to the status bar.
                tableView1.CancelRowChanges();
                bStatus.Content = ex.Message;
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/gerenciar-ativacao-gourmetdroid/ca47c985-fd6a-4cbf-9c7e-da04e4a0e894");
    }
}
