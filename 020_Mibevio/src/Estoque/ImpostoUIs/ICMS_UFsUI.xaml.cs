/*
 * Edits the ICMS record for one pair of origin and destination states and its three rate fields.
 * Both constructors run the same checks and reset. The edit constructor then replaces the loaded
 * record with the one passed in. The obj field is the shared working record: clearForm and the
 * destination change handler reload it from the business layer for the selected pair, fillForm
 * copies it to the editors, and saveForm copies the editors back and saves it. A "Locked" Tag on
 * the combos makes the change handler skip its reload while fillForm sets them.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Entity;
using System;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Estoque.ImpostoUIs
{
    /// <summary>
    /// Interaction logic for ICMS_UFsUI.xaml
    /// </summary>
    public partial class ICMS_UFsUI : ThemedWindow, IDisposable
    {
        private ICMS_UFs_View formPai;

        /// <summary>
        /// Wraps TextEdit.SelectAll so it can be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();

        /// <summary>
        /// Static, so the flag is shared by every instance of this window.
        /// </summary>
        private static bool selectAllHandlerRegistered;

        public void Dispose()
        {
        }

        public ICMS_UFsUI(ICMS_UFs_View pai)
        {
            formPai = pai;
            initializeWindow();
        }

        public Entity.ICMS_UFs obj = new Entity.ICMS_UFs();
        /// <summary>
        /// The full initialization runs first, including the clearForm lookup for the branch's own
        /// state. Only then is obj replaced with o, so the editors end up showing o's values.
        /// </summary>
        public ICMS_UFsUI(Entity.ICMS_UFs o, ICMS_UFs_View pai)
        {
            initializeWindow();
            obj = o;
            fillForm();
            formPai = pai;
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);
            InitializeComponent();
            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ICMS_UFs, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.ICMS_UFs.logAcessou(), Tela.ICMS_UFs, false);
            // Checked after the permission check and the access log, and before clearForm, which
            // needs this state to preselect the origin combo.
            if (string.IsNullOrEmpty(Entity.Login.get.Filial.UF))
                throw new Util.Exceptions.ExceptionFP("Para acessar essa tela é obrigatório que a UF na sua filial esteja configurada");
            clearForm();
            // RegisterClassHandler applies to every TextEdit in the application, not only this
            // window, so it is registered only once for the application. SelectAll goes through
            // BeginInvoke so it runs after the focus change has finished; a direct call would have
            // its selection undone.
            if (!selectAllHandlerRegistered)
            {
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) => {((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll));}));
                selectAllHandlerRegistered = true;
            }
        }

        private void clearForm()
        {
            // Origin defaults to the branch's state and destination to the first entry.
            cbOrigem.selectIndexFromStringValue(Login.get.Filial.UF);
            cbDestino.SelectedIndex = 0;
            txtAliquota.EditValue = txtFCB.EditValue = txtAliquotaEstrangeira.EditValue = decimal.Zero;
            // Loads the record for the default pair. fillForm shows it only when its Ide is not
            // empty; otherwise the zeroed editors stay.
            obj = BLL.ICMS_UFsBLL.get(cbOrigem.getStringValue(), cbDestino.getStringValue());
            fillForm();
            bStatus.Content = string.Empty;
        }

        private void saveForm(bool close)
        {
            try
            {
                // The editors are copied into the current obj, which keeps the Ide from its last
                // load or from the constructor. save receives that same instance.
                obj.Origem = cbOrigem.getStringValue();
                obj.Destino = cbDestino.getStringValue();
                obj.Aliquota = txtAliquota.getDecimalValue();
                obj.FundoCombatePobreza = txtFCB.getDecimalValue();
                obj.AliquotaEstrangeira = txtAliquotaEstrangeira.getDecimalValue();
                obj.Status = Util.Enumerators.Registro.Status.Normal.toInt();
                // Permission is checked again at save time. A failure throws and skips the log,
                // the save and the close.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ICMS_UFs, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.ICMS_UFs.logGravou("ICMS UF origem " + obj.Origem + " - UF destino " + obj.Destino), Tela.ICMS_UFs, false);
                BLL.ICMS_UFsBLL.save(obj);
                bStatus.Content = "Gravado";
                if (close)
                    this.Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // ExceptionFP messages go to the status label; any other exception goes to a
                // message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void fillForm()
        {
            // An empty Ide means no stored record for the pair, so the editors keep their current
            // values.
            if (!obj.Ide.Equals(Guid.Empty))
            {
                // The Locked tags make cbDestino_EditValueChanged skip its reload while the combos
                // are set here. Both tags are cleared afterwards so that user changes trigger the
                // reload again.
                cbOrigem.Tag = "Locked";
                cbOrigem.selectIndexFromStringValue(obj.Origem);
                cbDestino.Tag = "Locked";
                cbDestino.selectIndexFromStringValue(obj.Destino);
                txtAliquota.EditValue = obj.Aliquota;
                txtFCB.EditValue = obj.FundoCombatePobreza;
                txtAliquotaEstrangeira.EditValue = obj.AliquotaEstrangeira;
                cbOrigem.Tag = null;
                cbDestino.Tag = null;
            }
        }

        private void MetroWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 resets to the
            // default pair.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void cbDestino_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // Tag is null except while fillForm runs. The record for the current origin and
                // destination pair replaces obj, and its rates fill the editors.
                if (((ComboBoxEdit)sender).Tag == null)
                {
                    obj = BLL.ICMS_UFsBLL.get(cbOrigem.getStringValue(), cbDestino.getStringValue());
                    txtAliquota.EditValue = obj.Aliquota;
                    txtFCB.EditValue = obj.FundoCombatePobreza;
                    txtAliquotaEstrangeira.EditValue = obj.AliquotaEstrangeira;
                }
            }
            catch (Exception ex)
            {
                // If the lookup throws, obj and the editors keep their previous values, and only
                // the status label changes.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens this screen's help page in the default browser.
            AbrirNavegador.padrao("https://help.example/publico/post/icms-destinatarios/284f133a-eca8-4e15-94a9-d5bdadcff610");
        }
    }
}
