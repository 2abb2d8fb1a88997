/*
 * Shows the usage release of one branch, with its serial, release id, validity dates and days
 * left, plus buttons to pay or to confirm a payment. The constructor checks the user and a
 * negative permission, loads the branch's main serial and calls fillLiberacao. That method runs
 * again after the payment dialog and after a confirmation, so the fields are refreshed from
 * KeysBLL.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Models.View.LiberacaoViewModels;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.LiberacaoUIs
{
    public partial class LiberacaoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        Filial filial = new Filial();
        Keys serialPrincipal = new Keys();

        public LiberacaoUI(Filial filial)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Both checks run before InitializeComponent and before any data is loaded.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteInformarLicenca);
            InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.filial = filial;
            // Must run before fillLiberacao, which throws ExceptionFP out of the constructor when
            // this serial has an empty Serie.
            serialPrincipal = KeysBLL.getSerial(Keys.TIPO.SERIE, this.filial);
            fillLiberacao();
        }
        private void fillLiberacao()
        {
            if (serialPrincipal.Serie.isEmpty())
                throw new ExceptionFP("Filial sem serial informado!");

            txtFilial.EditValue = filial.Codigo;
            lblFilial__Nome.Label = filial.Nome;

            VerificarLiberacaoViewModel vlvm = KeysBLL.getLiberacao(filial, this.serialPrincipal);

            txtLiberacao.EditValue = vlvm.IdeLiberacao.ToString();

            // Default dates are shown as empty fields rather than as a date.
            if (vlvm.ValidadeInicial.isNotDefaultDate())
                txtDataIN.EditValue = vlvm.ValidadeInicial;
            else
                txtDataIN.EditValue = null;

            if (vlvm.ValidadeFinal.isNotDefaultDate())
            {
                txtDataFN.EditValue = vlvm.ValidadeFinal;
                // Days left count from today's midnight, so an end date 10 days ahead at midnight
                // shows 10, and one later in that day shows a fraction.
                txtDias.EditValue = (vlvm.ValidadeFinal - DateTime.Now.Date).TotalDays;
            }
            else
            {
                txtDataFN.EditValue = null;
                txtDias.EditValue = null;
            }

            Partner partner = PartnerBLL.get();
            // When the partner blocks bank slips the payment button is hidden; nothing here makes
            // it visible again.
            if (partner.Bloquear_Boleto)
                btnEfetuarPagamento.Visibility = Visibility.Hidden;

            VerificarSituacaoEmpresaConfig veconfig = VerificarSituacaoEmpresaConfigBLL.get(filial);
            // Validity dates and days left are hidden while the company situation config blocks
            // the partner.
            lygValidades.Visibility = lyiDias.Visibility = veconfig.BloquearPartner ? Visibility.Collapsed : Visibility.Visible;

            // Fetches the serial again only to display its Serie.
            txtSerie.EditValue = KeysBLL.getSerial(Keys.TIPO.SERIE, this.filial).Serie;
        }
        private void btnEfetuarPagamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LiberacaoPagamentoUI viewPagLiberacao = new LiberacaoPagamentoUI(this.filial, this.serialPrincipal);
                viewPagLiberacao.Owner = this;
                viewPagLiberacao.ShowDialog();

                // Refreshes after the dialog closes, since its Closing handler may have confirmed
                // a Pix payment.
                fillLiberacao();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                // Errors other than ExceptionFP are passed to Liberacao_AvisoUI.checkErroInternet.
                Liberacao_AvisoUI.checkErroInternet(ex);
            }
        }

        private void btnConfirmarPagamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                DevExpress.Xpf.Core.DXSplashScreen.SetState("Aguarde estamos verificando se existe uma Liberação de Uso válida");

                VerificarLiberacaoViewModel resum = KeysBLL.confirmarPagamentoLiberacao(this.filial, this.serialPrincipal);
                
                // Branches that check the company situation report blocked or released from the
                // latest situation; others report the end date from the confirmation.
                if (this.filial.isVerificarSituacaoEmpresa())
                {
                    VerificarSituacaoEmpresaConfig situacaoEmpresa = VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(filial, true, this.serialPrincipal);

                    CommonVr.hideSplashScreen();

                    lygValidades.Visibility = lyiDias.Visibility = situacaoEmpresa.BloquearPartner ? Visibility.Collapsed : Visibility.Visible;

                    // Thrown after the panels are updated, so the message appears but
                    // fillLiberacao is skipped.
                    if (situacaoEmpresa.BloquearPartner)
                        throw new ExceptionFP("Sistema está bloqueado");

                    MessageBox.Show("Sistema está liberado");
                }
                else
                {
                    CommonVr.hideSplashScreen();
                    MessageBox.Show("Sistema liberado até " + resum.ValidadeFinal.ToShortDateString());
                }
                fillLiberacao();
            }
            catch (ExceptionFP ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                Liberacao_AvisoUI.checkErroInternet(ex);
            }
            finally
            {
                // Closes the splash if any path left it open.
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
