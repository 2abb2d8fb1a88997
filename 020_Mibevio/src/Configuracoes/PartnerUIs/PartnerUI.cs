/*
 * Loads the single partner record and the back-office configuration into a form, and writes edits
 * back through the BLL. The constructor validates the current user, builds the UI, checks access
 * permission, logs the access and then fills the form. Save and the alternate-server checkbox
 * start disabled and only become enabled after the unlock answer is accepted. Toggling that
 * checkbox saves the back-office configuration immediately, separately from Save. Save reloads the
 * partner record, overwrites the form fields from their display text and stores the record. Logo
 * changes are limited by image size.
 */
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;

namespace MibeVio.Configuracoes.PartnerUIs
{
    public partial class PartnerUI : DevExpress.Xpf.Core.ThemedWindow
    {
        public PartnerUI()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Partner, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            // The access is logged only after the permission check has run.
            BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Partner.logAcessou(), Tela.Partner);
            this.fillForm();
        }
        private void fillForm()
        {
            var partner = BLL.PartnerBLL.get();

            txtNome.EditValue = partner.Nome;
            txtCNPJ.EditValue = partner.CNPJ;
            txtTelefone.EditValue = partner.Fone1;
            txtEmail.EditValue = partner.Email;
            txtEndereco.EditValue = partner.Endereco;
            txtNum.EditValue = partner.Numero;
            txtComp.EditValue = partner.Complemento;
            txtBairro.EditValue = partner.Bairro;
            txtCidade.EditValue = partner.Cidade;
            txtCep.EditValue = partner.CEP;
            txtUF.EditValue = partner.UF;
            chkBloquearBoleto.IsChecked = partner.Bloquear_Boleto;
            chkOcultarBanner.IsChecked = partner.OcultarBanner;
            chkAtivarMeuBanner.IsChecked = partner.AtivarMeuBanner;            

            // When no logo is stored, the image editor keeps its initial value instead of being
            // cleared.
            if (partner.Logo != null)
                imgLogo.EditValue = partner.Logo;

            // The chained assignment disables both controls until btnLiberar_Click accepts the
            // answer.
            btnSalvar.IsEnabled = chkUsarServidorAlternativo.IsEnabled = false;
            var configBackOffice = BackOfficeConfigBLL.get();
            chkUsarServidorAlternativo.IsChecked = configBackOffice.UsarServidorAlternativo;
        }
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                // Reloads the current record before overwriting it, so any partner fields that are
                // not on this form keep their stored values.
                var partner = BLL.PartnerBLL.get();

                partner.Nome = txtNome.DisplayText;
                partner.CNPJ = txtCNPJ.DisplayText;
                partner.Fone1 = txtTelefone.DisplayText;
                partner.Email = txtEmail.DisplayText;
                partner.Endereco = txtEndereco.DisplayText;
                partner.Numero = txtNum.DisplayText;
                partner.Complemento = txtComp.DisplayText;
                partner.Bairro = txtBairro.DisplayText;
                partner.Cidade = txtCidade.DisplayText;
                partner.CEP = txtCep.DisplayText;
                partner.UF = txtUF.DisplayText;
                partner.Bloquear_Boleto = (bool)chkBloquearBoleto.IsChecked;
                partner.OcultarBanner = (bool)chkOcultarBanner.IsChecked;
                partner.AtivarMeuBanner = (bool)chkAtivarMeuBanner.IsChecked;

                // An empty image editor clears the stored logo rather than leaving the old one in
                // place.
                if (imgLogo.HasImage)
                    partner.Logo = (byte[])imgLogo.EditValue;
                else
                    partner.Logo = null;

                BLL.PartnerBLL.save(partner);

                bStatus.Content = "Salvo com sucesso.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private delegate void SimpleDelegate();
        /// <summary>
        /// Rejects a new logo whose stream is longer than 250000 bytes. For example, a 300000-byte
        /// file is cancelled with a message, while a 200000-byte file is accepted. Values that are
        /// not a BitmapImage pass through unchecked.
        /// </summary>
        private void imgLogo_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            var img = (e.NewValue as System.Windows.Media.Imaging.BitmapImage);
            if (img == null)
                return;

            if (img.StreamSource.Length > 250000)
            {
                e.IsCancel = true;
                e.Handled = true;
                bStatus.Content = "Imagem muito grande. O tamanho máximo permitido é 250kb";
            }
        }
        private void btnLiberar_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Uppercases the typed text before comparing, so the match ignores case, and two
            // answers are accepted. A match enables both Save and the alternate-server checkbox.
            if (txtQuestion.DisplayText.ToUpper().Equals("TEACH") || txtQuestion.DisplayText.ToUpper().Equals("MARSHALL D. TEACH"))
            {
                btnSalvar.IsEnabled = chkUsarServidorAlternativo.IsEnabled = true;
                bStatus.Content = "Liberado com sucesso.";
            }
            else
            {
                // A wrong answer disables only Save; the alternate-server checkbox keeps whatever
                // enabled state an earlier correct answer gave it.
                btnSalvar.IsEnabled = false;
                bStatus.Content = "Senha incorreta.";
            }
        }
        private void chkUsarServidorAlternativo_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reloads the configuration, changes this one flag and saves it at once, without
                // waiting for the Save button.
                BackOfficeConfig backOfficeConfig = BackOfficeConfigBLL.get();
                backOfficeConfig.UsarServidorAlternativo = true;
                BackOfficeConfigBLL.save(backOfficeConfig);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void chkUsarServidorAlternativo_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BackOfficeConfig backOfficeConfig = BackOfficeConfigBLL.get();
                backOfficeConfig.UsarServidorAlternativo = false;
                BackOfficeConfigBLL.save(backOfficeConfig);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void chkOcultarBanner_Checked(object sender, RoutedEventArgs e)
        {
            // Hiding the banner forces the custom-banner option off and locks it, so both options
            // cannot be on together.
            this.chkAtivarMeuBanner.IsChecked = false;
            this.chkAtivarMeuBanner.IsEnabled = false;
        }

        private void chkOcultarBanner_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking only unlocks the option again; it stays unchecked until the user turns it
            // back on.
            this.chkAtivarMeuBanner.IsEnabled = true;
        }
    }
}
