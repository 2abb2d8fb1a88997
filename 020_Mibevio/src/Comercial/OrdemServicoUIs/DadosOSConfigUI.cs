/*
 * Lets the user configure up to ten custom service-order fields, one slot at a time. Picking a
 * slot in cbCampo loads its stored settings through DadosOSConfigBLL.getCampo and locks the
 * picker, so only that slot is edited until the form is cleared. Saving matches the picker's
 * display text against the CAMPO descriptions, copies the editors into the matching CampoN of obj
 * and passes it to DadosOSConfigBLL.saveCampo with the slot number. Clearing returns the picker to
 * the empty entry, which re-enables the picker and disables the edit group. F2, F3 and F5 and the
 * ribbon items map to save-and-close, save-and-stay and clear.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ApiPlacasEnumerators = Entity.Enumerators.ApiPlacasEnumerators;
using Util.Extensions;

namespace MibeVio.Comercial.OrdemServicoUIs {
    public partial class DadosOSConfigUI : ThemedWindow, IDisposable {

        /// <summary>
        /// Holds one CampoConfigOs per slot, Campo1 to Campo10, which saveForm fills from the
        /// editors; nothing here loads stored values into it, and saveForm overwrites each of the
        /// four fields it touches.
        /// </summary>
        public MovimentoOsConfig obj;
        /// <summary>
        /// Last slot loaded by fillPersonalizado; it only feeds the editors, while saveForm writes
        /// into obj instead.
        /// </summary>
        public CampoConfigOs campoObj;

        #region [ INIT ]

        public DadosOSConfigUI() {
            this.obj = new MovimentoOsConfig();

            initializeWindow();
        }

        /// <summary>
        /// InitializeComponent must run first because every later step touches the XAML controls;
        /// clearForm runs last so the window opens on the empty slot with the edit group disabled.
        /// </summary>
        void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive(0);

            // The plate-lookup choice is offered only when the logged-in branch has a token for
            // it; otherwise its layout is collapsed and cbApiPlacas is never filled.
            if (Entity.Login.get.Filial.TokenApiPlacas.isNotEmpty()) {
                layApiPlacas.Visibility = Visibility.Visible;
                cbApiPlacas.fillByEnum<ApiPlacasEnumerators.ApiPlacasEnumerator>(false, true, false);
            }
            else {
                layApiPlacas.Visibility = Visibility.Collapsed;
            }

            // The fields by their number (saveCampo, getCampo) and the name saveForm matches, the
            // empty one first; the kinds CampoConfigOs.Tipo stores.
            cbCampo.fillByEnum<CAMPO>();
            cbTipo.fillByEnum<CampoConfigOs.CAMPO_TIPO>();

            BLL.CommonBLL.verifBlockedByModoBridge();

            // If valPermissao throws, the access entry below is not logged and the window is not
            // finished.
            BLL.PermissionValidatorBLL.valPermissao(Tela.ConfigurarCamposOS);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.ConfigurarCamposOS.logAcessou(), Entity.Tela.ConfigurarCamposOS);

            clearForm();
        } 
        #endregion

        #region [ ENUM]
        /// <summary>
        /// Slot numbers 0 to 10, where 0 with the empty description stands for no slot; saveForm
        /// compares these descriptions as text, so editing a description changes which branch a
        /// save takes.
        /// </summary>
        public enum CAMPO {
            [System.ComponentModel.Description("")]
            CAMPO_0,
            [System.ComponentModel.Description("Campo 1")]
            CAMPO_1,
            [System.ComponentModel.Description("Campo 2")]
            CAMPO_2,
            [System.ComponentModel.Description("Campo 3")]
            CAMPO_3,
            [System.ComponentModel.Description("Campo 4")]
            CAMPO_4,
            [System.ComponentModel.Description("Campo 5")]
            CAMPO_5,
            [System.ComponentModel.Description("Campo 6")]
            CAMPO_6,
            [System.ComponentModel.Description("Campo 7")]
            CAMPO_7,
            [System.ComponentModel.Description("Campo 8")]
            CAMPO_8,
            [System.ComponentModel.Description("Campo 9")]
            CAMPO_9,
            [System.ComponentModel.Description("Campo 10")]
            CAMPO_10,
        }
        #endregion

        #region [ LOAD ]

        /// <summary>
        /// Asks getCampo for the slot number held by cbCampo and copies name, type, plate-lookup
        /// kind and required flag into the editors. Tipo is stored as text, so toInt turns it back
        /// into the number the type combo selects by, e.g. "2" selects the entry with value 2.
        /// </summary>
        void fillPersonalizado() {
            this.campoObj = BLL.Configs.DadosOSConfigBLL.getCampo(this.cbCampo.getIntValue());

            txtNome.EditValue = this.campoObj.CampoNome;
            cbTipo.selectIndexFromIntValue(campoObj.Tipo.toInt());
            cbApiPlacas.selectIndexFromIntValue(campoObj.ApiPlacasTipo.toInt());
            chkObrigatorio.IsChecked = this.campoObj.CampoObrigatorio;

            txtNome.Focus();
        }

        #endregion

        #region [ ACTIONS ]

        /// <summary>
        /// Setting SelectedIndex to 0 picks the empty slot before fillCampoIdentificador runs,
        /// which then enables the picker and disables the edit group; the editors are blanked after
        /// the reset, so values loaded for any slot, including slot 0, are replaced.
        /// </summary>
        void clearForm() {
            cbCampo.SelectedIndex = 0;

            fillCampoIdentificador();

            txtNome.EditValue = string.Empty;
            cbTipo.EditValue = string.Empty;
            cbApiPlacas.EditValue = string.Empty;
            chkObrigatorio.IsChecked = false;

            this.bStatus.Content = string.Empty;

            this.cbCampo.Focus();
        }

        /// <summary>
        /// Finds the target slot by comparing cbCampo's display text with each enum description, so
        /// the text must match exactly, e.g. "Campo 3". If nothing matches, such as the empty
        /// entry, nothing is saved and the status is cleared; closing still closes the window.
        /// </summary>
        void saveForm(bool close) {
            try {

                // Each branch copies the same four editor values into its own slot of obj; Tipo
                // keeps the type's number as text, e.g. type value 2 becomes "2", which
                // fillPersonalizado reads back with toInt.
                if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_1.toStringDescription())) {
                    this.obj.Campo1.CampoNome = txtNome.DisplayText;
                    this.obj.Campo1.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo1.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo1.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    // The slot number passed here comes from cbCampo's value, not from the branch,
                    // so the branch only chooses which CampoN object carries the data.
                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo1, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_2.toStringDescription())) {
                    this.obj.Campo2.CampoNome = txtNome.DisplayText;
                    this.obj.Campo2.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo2.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo2.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo2, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_3.toStringDescription())) {
                    this.obj.Campo3.CampoNome = txtNome.DisplayText;
                    this.obj.Campo3.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo3.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo3.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo3, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_4.toStringDescription())) {
                    this.obj.Campo4.CampoNome = txtNome.DisplayText;
                    this.obj.Campo4.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo4.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo4.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo4, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_5.toStringDescription())) {
                    this.obj.Campo5.CampoNome = txtNome.DisplayText;
                    this.obj.Campo5.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo5.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo5.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo5, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_6.toStringDescription())) {
                    this.obj.Campo6.CampoNome = txtNome.DisplayText;
                    this.obj.Campo6.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo6.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo6.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo6, this.cbCampo.getIntValue());
                }
                else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_7.toStringDescription())) {
                    this.obj.Campo7.CampoNome = txtNome.DisplayText;
                    this.obj.Campo7.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo7.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo7.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo7, this.cbCampo.getIntValue());
                }else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_8.toStringDescription())) {
                    this.obj.Campo8.CampoNome = txtNome.DisplayText;
                    this.obj.Campo8.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo8.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo8.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo8, this.cbCampo.getIntValue());
                }else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_9.toStringDescription())) {
                    this.obj.Campo9.CampoNome = txtNome.DisplayText;
                    this.obj.Campo9.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo9.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo9.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo9, this.cbCampo.getIntValue());
                }else if (cbCampo.DisplayText.Equals(CAMPO.CAMPO_10.toStringDescription())) {
                    this.obj.Campo10.CampoNome = txtNome.DisplayText;
                    this.obj.Campo10.CampoObrigatorio = this.chkObrigatorio.IsChecked.Value;
                    this.obj.Campo10.Tipo = this.cbTipo.getIntValue().ToString();
                    this.obj.Campo10.ApiPlacasTipo = this.cbApiPlacas.getIntValue();

                    BLL.Configs.DadosOSConfigBLL.saveCampo(this.obj.Campo10, this.cbCampo.getIntValue());
                }
                else {
                    this.bStatus.Content = string.Empty;
                    if (close) {
                        this.Close();
                    }
                    return;
                }

                if (close) {
                    this.Close();
                }

                this.bStatus.Content = "Gravado.";
            }
            catch (Exception ex) {
                // Any failure while copying or saving is shown in the status bar instead of
                // propagating, and Close is skipped because it sits after saveCampo in the try
                // block.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Locks the picker once a real slot is chosen and opens the edit group at the same time:
        /// value 0 gives picker enabled and group disabled, value 3 gives picker disabled and group
        /// enabled. Switching to another slot therefore goes through clearForm.
        /// </summary>
        void fillCampoIdentificador() {
            this.cbCampo.IsEnabled = this.cbCampo.getIntValue().Equals(CAMPO.CAMPO_0.toInt());
            this.lygCamposEdicao.IsEnabled = !this.cbCampo.getIntValue().Equals(CAMPO.CAMPO_0.toInt());
        }

        #endregion

        #region [ EVENTS ]
        private void btnGravar_Click(object sender, RoutedEventArgs e) {
            saveForm(true);
        }
        private void btnLimpar_Click(object sender, RoutedEventArgs e) {

            cbCampo.Focus();
            clearForm();
            cbCampo.IsEnabled = true;
        }
        /// <summary>
        /// Order matters: the picker is locked and the edit group opened before the slot's stored
        /// values are copied into the editors by fillPersonalizado.
        /// </summary>
        private void cbCampo_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            fillCampoIdentificador();
            txtNome.selectAllAndFocus();
            fillPersonalizado();
        }
        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, F5 clears; other keys do
        /// nothing.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }
        /// <summary>
        /// The ribbon items repeat the key actions: Salvar closes after saving, SalvarContinue
        /// keeps the window open and Novo clears.
        /// </summary>
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(true);
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(false);
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();
        #endregion

        /// <summary>
        /// Dispose releases nothing, so a using block around this window has no effect on it.
        /// </summary>
        public void Dispose() { }
    }
}
