/*
 * Lists the active-user log entries of one branch and lets the operator authorize or revoke bridge
 * access for a selected entry. The constructor reads the bridge configuration and throws instead
 * of building the window while bridge mode is enabled; otherwise the window starts showing only
 * ATIVO entries. Authorizing and revoking both pass through validSelectedRow, which needs exactly
 * one selected row and an accepted password dialog, before the BLL call and a grid reload.
 * ExceptionFP messages go to the status bar and any other exception to a message box. Inline grid
 * edits are saved immediately, and the row's changes are cancelled if saving fails.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// Lógica interna para BridgeUI.xaml
    /// </summary>
    public partial class BridgeUI : ThemedWindow
    {

        /// <summary>
        /// Bridge configuration read once in the constructor; only its Ativado flag is consulted.
        /// </summary>
        private Bridge_Config selObject;

        /// <summary>
        /// Branch code from the constructor, used both for the listing and for the bridge password
        /// lookup.
        /// </summary>
        private int FilialCod = 0;

        private bool ModoBridge;

        /// <summary>
        /// When bridge mode is enabled this throws before InitializeComponent runs, so the caller
        /// must be ready to catch it and no window is built.
        /// </summary>
        public BridgeUI(int filial)
        {
            selObject = BLL.Configs.Bridge_ConfigBLL.get();

            ModoBridge = selObject.Ativado;

            if (!ModoBridge)
                InitializeWindow(filial);
            else
                throw new Exception("Necessário desativar modo bridge.");

        }

        /// <summary>
        /// InitializeComponent must run before updateLinq, because gControl only exists once the
        /// XAML is loaded.
        /// </summary>
        public void InitializeWindow(int filial)
        {
            InitializeComponent();


            App.valCurrentUserActive();

            this.FilialCod = filial;
            
            updateLinq(Entity.Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription());
        }


        /// <summary>
        /// Zero or several selected rows throw ExceptionFP, and so does a password dialog that ends
        /// without a true result.
        /// </summary>
        private void validSelectedRow()
        {
            bStatus.Content = "";

            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Util.Exceptions.ExceptionFP("Selecione um registro.");

            bool inputSenha = inputsenha();
            
            if (!inputSenha)
                throw new Util.Exceptions.ExceptionFP("Senha bridge inválida");

        }

        /// <summary>
        /// TryParse leaves senha at 0 when CryptoSenhaBridge is not numeric, so for example an
        /// empty value raises "não cadastrada" without opening the dialog. Otherwise the result is
        /// the DialogResult that InputSenha sets, with null (closed without a result) read as
        /// false.
        /// </summary>
        private bool inputsenha()
        {
            bStatus.Content = string.Empty;

            int senha;

            int.TryParse(BLL.FilialBLL.get(FilialCod).CryptoSenhaBridge, out senha);

            if (senha.isZero()) throw new Util.Exceptions.ExceptionFP("Senha bridge não cadastrada na filial");

            BridgeUIs.InputSenha win = new BridgeUIs.InputSenha(FilialCod);

            win.ShowDialog();

            return win.DialogResult.GetValueOrDefault();
        }

        private void autorizarBridge()
        {
            validSelectedRow();

            // Ide and branch are read from the selected row's own Filial__Codigo column, not from
            // FilialCod.
            Guid ide = gControl.getValueFromRow<Guid>(tableView1, "Ide");
            Int32 filial = gControl.getValueFromRow<Int32>(tableView1, "Filial__Codigo");

            BLL.Usuarios_Ativos_LogBLL.autorizarBridge(ide, filial);

            // Reloads with the default empty status, so the grid is no longer limited to ATIVO as
            // it is when the window opens.
            updateLinq();
        }

        private void desautorizarBridge()
        {
            validSelectedRow();

            Guid ide = gControl.getValueFromRow<Guid>(tableView1, "Ide");
            Int32 filial = gControl.getValueFromRow<Int32>(tableView1, "Filial__Codigo");

            // Revoking is a status update to INATIVO through updateUALogBridge, not a separate BLL
            // operation like autorizarBridge.
            BLL.Usuarios_Ativos_LogBLL.updateUALogBridge(ide, Entity.Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription(), filial, true);

            updateLinq();
        }


        private void biBuscaRapida_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {updateLinq();}

        private void biAutorizados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {updateLinq(Entity.Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription());}

        private void biDesautorizados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        { updateLinq(Entity.Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription()); }

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {this.Close();}

        /// <summary>
        /// status is passed to the BLL unchanged, and the result replaces the whole grid source.
        /// </summary>
        private void updateLinq(String status = "")
        {
            gControl.ItemsSource = BLL.Usuarios_Ativos_LogBLL.listAllActive(FilialCod, status);
        }
        private void biAutorizarBrid_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            bStatus.Content = "";

            try
            {
                autorizarBridge();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        private void biDesautorizarBrid_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            bStatus.Content = "";

            try
            {
                desautorizarBridge();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        private void BiCopiarToken_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            bStatus.Content = "";

            try
            {
                // Uses the grid's validSelectedRow rather than this class's method, so copying the
                // token asks for no password; any error, clipboard ones included, goes to the
                // status bar.
                this.gControl.validSelectedRow();
                BLL.CommonBLL.enviarClipboard(this.gControl.getStringValueFromSelectedItem("Token"));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        { AbrirNavegador.padrao("https://docs.example/publico/post/gerenciar-ativacao-do-bridge/3a753c28-63a7-4f60-a61b-3c6e8cdf91e3"); }

        /// <summary>
        /// Enter commits the row being edited and Escape discards the edit.
        /// </summary>
        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                tableView1.UpdateRow();
            }
            else if (e.Key.Equals(Key.Escape))
            {
                tableView1.CancelRowEdit();
            }
        }

        private void tableView1_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try
            {
                // Skips the save when the new value's text equals the previous value.
                if (e.Value.toString().Equals(e.OldValue))
                    return;

                object obj = e.Row;
                if (obj == null || !(obj is Usuarios_Ativos_Log))
                    return;
                
                Usuarios_Ativos_Log newObj = obj as Usuarios_Ativos_Log;

                // NomePersonalizado is run through the same toString extension before the entity
                // is saved.
                newObj.NomePersonalizado = newObj.NomePersonalizado.toString();

                BLL.Usuarios_Ativos_LogBLL.save(newObj);
            }
            catch (Exception ex)
            {
                // On any failure the row's pending edits are rolled back and the message is shown
                // in the status bar.
                tableView1.CancelRowChanges();
                bStatus.Content = ex.Message;
            }
        }

    }
}
