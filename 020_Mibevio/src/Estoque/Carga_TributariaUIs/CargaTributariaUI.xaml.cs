/*
 * Edits one tax-burden record identified by its NCM code and saves it through Carga_TributariaBLL.
 * Both constructors run initializeWindow, which checks the active user, builds the controls, runs
 * the bridge-mode and access-permission checks, logs the access, loads the table choices and
 * clears the form. The editing constructor then loads the given record and locks its NCM and
 * table. The shared cargaTributaria field holds the record on screen: clearForm replaces it with a
 * new instance, leaving the NCM box loads it by code, and saveForm copies the controls into it
 * before saving. ExceptionFP validation errors go to the status bar and any other exception to a
 * message box.
 */
using System;
using Entity.Enumerators;
using Util.CustomClasses;
using Util.Extensions;
using Util.Exceptions;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using DevExpress.Xpf.Charts;
using BLL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using Util;
using DevExpress.Utils;
using CargaTributariaEnumerator = Entity.Enumerators.CargaTributariaEnumerator;

namespace MibeVio.Estoque.Carga_TributariaUIs
{
    public partial class CargaTributariaUI : ThemedWindow, IDisposable
    {
        #region Global
        public void Dispose() { }

        /// <summary>
        /// Record the window shows and saves; clearForm and each NCM lookup replace the instance
        /// rather than edit it.
        /// </summary>
        public Carga_Tributaria cargaTributaria = new Carga_Tributaria();
        bool closeOnSave;
        CargaTributaria_View formPai;
        #endregion

        #region Construct
        public CargaTributariaUI(CargaTributaria_View pai)
        {
            formPai = pai;
            initializeWindow();
        }
        
        public CargaTributariaUI(Carga_Tributaria cargaTrib,CargaTributaria_View pai) {
            // Initialization must come before fillForm, because clearForm inside it resets both
            // this field and the controls and would wipe the loaded record.
            initializeWindow();
            cargaTributaria = cargaTrib;
            fillForm(cargaTributaria);
            formPai = pai;
        }

        /// <summary>
        /// The user, bridge and permission checks run before any data is loaded, so a failing check
        /// throws out of the constructor and the window is never shown; the list view catches and
        /// reports it.
        /// </summary>
        void initializeWindow() {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            BLL.CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Carga_Tributaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Carga_Tributaria.logAcessou(), Tela.Carga_Tributaria);

            // The combo is filled before clearForm, which then selects the new record's default
            // Tabela in it.
            cbTabela.fillByEnum<CargaTributariaEnumerator.TipoTabelaTributaria>();

            clearForm();
        }

        void clearForm() {
            // A fresh instance means the next save writes a new record instead of overwriting the
            // one loaded last.
            cargaTributaria = new Carga_Tributaria();
            cbTabela.selectIndexFromIntValue(cargaTributaria.Tabela);
            // Re-enables NCM and table, which fillForm disables while a loaded record is shown.
            cbTabela.IsEnabled = true;
            txtNCM.Text = string.Empty;
            txtNCM.IsEnabled = true;
            txtAln.Text = string.Empty;
            txtAli.Text = string.Empty;
            txtAliqEstadual.Text = string.Empty;
            txtAliqMunicipal.Text = string.Empty;
            txtInicioVigencia.Text = string.Empty;
            txtFimVigencia.Text = string.Empty;
            bStatus.Content = string.Empty;
            txtNCM.Focus();
        }

        /// <summary>
        /// Checks run in order: NCM, national rate, import rate. An empty NCM returns false with a
        /// status message, and every other failure throws ExceptionFP, which saveForm shows in the
        /// status bar. The state and municipal rates and the validity dates are not checked.
        /// </summary>
        bool validForm() {

            //NCM
            if (string.IsNullOrEmpty(txtNCM.Text)) {
                bStatus.Content = "NCM é obrigatório.";
                return false;
            }

            // The length test rejects, for example, "1234567890" before it is parsed; nine
            // characters or fewer go on to the numeric range check.
            if (txtNCM.Text.Length > 9) { throw new ExceptionFP("NCM não pode ser maior que 999999999."); }

            int verifValueInt;
            // The parse accepts at most 999999999, matching the message; "-1"
            // parses but is still rejected by the sign test.
            if (!int.TryParse(txtNCM.Text, out verifValueInt) || verifValueInt < 0 || verifValueInt > 999999999) { throw new ExceptionFP("NCM deve estar entre 0 e 999999999."); }

            
            // A zero rate counts as missing, so 0 cannot be saved for the national or import rate;
            // focus moves to the field before the throw.
            if (txtAln.getDecimalValue().Equals(decimal.Zero))
            {
                txtAln.Focus();
                throw new ExceptionFP("Alíquota nacional é obrigatória");
            }

            if (txtAli.getDecimalValue().Equals(decimal.Zero))
            {
                txtAli.Focus();
                throw new ExceptionFP("Alíquota de importação é obrigatória");
            }

            return true;
        }

        /// <summary>
        /// The close argument decides whether the window closes after a successful save: Salvar and
        /// F2 pass true, Salvar e continuar and F3 pass false.
        /// </summary>
        void saveForm(bool close) {
            try{
                if (validForm()) {
                    // Values are copied only after validation passes, so a rejected save leaves
                    // the record unchanged.
                    cargaTributaria.Tabela = cbTabela.getIntValue();
                    cargaTributaria.NCM = txtNCM.Text;
                    cargaTributaria.Aliq_Nacional = txtAln.getDecimalValue();
                    cargaTributaria.Aliq_Importado = txtAli.getDecimalValue();
                    cargaTributaria.AliqEstadual = txtAliqEstadual.getDecimalValue();
                    cargaTributaria.AliqMunicipal = txtAliqMunicipal.getDecimalValue();
                    cargaTributaria.InicioVigencia = txtInicioVigencia.getDateTimeValue();
                    cargaTributaria.FimVigencia = txtFimVigencia.getDateTimeValue();
                    
                    Carga_TributariaBLL.save(cargaTributaria);

                    bStatus.Content = "Gravado com sucesso!";
                    // When closeOnSave is set, the record is read back by NCM before closing, so
                    // the public field holds the stored version; otherwise the close argument
                    // decides.
                    if (closeOnSave) {
                        cargaTributaria = Carga_TributariaBLL.get(cargaTributaria.NCM);

                        Close();
                    }
                    else if (close) {
                        Close();
                    }
                }
            }catch (ExceptionFP exFP) {
                bStatus.Content = exFP.getExceptionMessage();
            }catch(Exception ex){
                // Any exception other than ExceptionFP, including one from the save call, shows in
                // a message box instead of the status bar.
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void fillForm(Carga_Tributaria cargaTrib)
        {
            // A record with an empty NCM is not shown, and the controls keep their current values.
            if (cargaTrib.NCM.isNotEmpty())
            {
                cbTabela.selectIndexFromIntValue(cargaTrib.Tabela);
                txtNCM.Text = cargaTrib.NCM.ToString();
                txtAln.Text = cargaTrib.Aliq_Nacional.ToString();
                txtAli.Text = cargaTrib.Aliq_Importado.ToString();
                txtAliqEstadual.EditValue = cargaTrib.AliqEstadual;
                txtAliqMunicipal.EditValue = cargaTrib.AliqMunicipal;
                txtInicioVigencia.EditValue = cargaTrib.InicioVigencia.toDateTimeOrNull();
                txtFimVigencia.EditValue = cargaTrib.FimVigencia.toDateTimeOrNull();

                // Locks NCM and table while a loaded record is on screen; clearForm unlocks them.
                txtNCM.IsEnabled = cbTabela.IsEnabled = false;
            }
        }
        #endregion

        #region Events

        private void txtNCM_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtNCM.getStringValue().isNotEmpty())
            {
                // Replaces the field with whatever get returns for the typed code, even when
                // fillForm then shows nothing, so a later save writes to that instance.
                cargaTributaria = BLL.Carga_TributariaBLL.get(txtNCM.Text);

                fillForm(cargaTributaria);
            }
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and stays open, and F5 starts a new record.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.F2) saveForm(true);
            else if (e.Key == Key.F3) saveForm(false);
            else if (e.Key == Key.F5) clearForm();
        }
        #endregion

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            clearForm();
        }

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            saveForm(false);
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            saveForm(true);
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/carga-tributaria/d176cf08-0017-44e7-a1db-0ebb097fdad1");
        }

        private void cbTabela_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Casts the combo's integer value to the table enum and uses its description as the
            // code field's label, so the label follows the selected table.
            lblCodigo.Label = ((CargaTributariaEnumerator.TipoTabelaTributaria)cbTabela.getIntValue()).toStringDescription();
        }
    }
}
