/*
 * Builds the home panel: a welcome line, the latest release notice and news list, an
 * export/pending-items status panel, a digital certificate expiry warning and a promotional
 * banner. The constructor fills these in a fixed order. The host Principal supplies the flags and
 * the pending list read by exportXML and fillPendenciaSistema. The banner methods go through the
 * control's Dispatcher and keep the banner's target URL, or the "Sem URL" marker, in the image Tag
 * that the click handler reads.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using Util;
using Util.Exceptions;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interação lógica para Inicio_View.xam
    /// </summary>
    public partial class Inicio_View : UserControl
    {
        private Principal principal;

        private ButtonsPDV tileRelease = new ButtonsPDV();
        private ButtonsPDV tileExportXML = new ButtonsPDV();
        /// <summary>
        /// Last release loaded by syncPosts; exportXML checks its Ide to decide whether the release
        /// notice may be shown.
        /// </summary>
        private Post release = new Post();
        private List<Post> listNews = new List<Post>();
        public int indexNews = 0;

        public Inicio_View(Principal p)
        {
            InitializeComponent();
            principal = p;

            // syncPosts must run before exportXML, because exportXML then resets both panels and
            // shows at most one of them, so export progress takes precedence over the release notice.
            syncPosts();
            exportXML();
            avisoCertificado();
        }

        /// <summary>
        /// Shows at most one panel: the export panel while an export or pending-items run is
        /// active, otherwise the release notice when a release was loaded.
        /// </summary>
        public void exportXML()
        {

            // Both panels are hidden first, so a repeated call never leaves both of them visible.
            gridAvisoVersao.Visibility = Visibility.Hidden;
            gridExportXML.Visibility = Visibility.Hidden;

            if (principal.runExport || principal.runPendencias)
                gridExportXML.Visibility = Visibility.Visible;
            else if (Login.get.Filial.isInicializarNoticia() && release.Ide != Guid.Empty)
                gridAvisoVersao.Visibility = Visibility.Visible;
        }

        public void setStatusExportXML(string passo)
        {
            txtStatusImportacao.Text = passo;
            App.DoEvents();
        }

        public void syncPosts()
        {

            // The welcome text is set before the news check, so it appears even when news is
            // turned off for the branch.
            txbSejaBemVindo.Text = Login.get.User.getSejaBemVindo();

            if (!Login.get.Filial.isInicializarNoticia()) return;

            //mostrar último post ao usuário.
            release = BLL.PostBLL.getLastRelease();
            // A Guid.Empty Ide marks that no release was found, and the notice is then hidden.
            if (release.Ide != Guid.Empty) {

                // The running version is passed to each Post helper that builds the notice image,
                // title and number.
                var vVersaoMibevio = VersionMibeVio.version();

                gridAvisoVersao.Visibility = Visibility.Visible;

                imgTituloAvisoVersao.Source = DevExpress.Xpf.Core.DXImageHelper.GetImageSource(release.getImageAvisoVersao(vVersaoMibevio));
                txtTituloAvisoVersao.Text = release.getTituloAvisoVersao(vVersaoMibevio);
                txtNumeroAvisoVersao.Text = release.getTitulo(vVersaoMibevio, release.Titulo);
                hlkSaibaMaisAvisoVersao.NavigateUri = new Uri(release.getLink);

            } else
                gridAvisoVersao.Visibility = Visibility.Hidden;

            //mostrar as últimas notícias ao usuário
            listNews = BLL.PostBLL.listLatestNews();
            icNews.ItemsSource = listNews;
        }

        public void fillPendenciaSistema()
        {
            // The pending list is bound only when Principal allows it; otherwise the grid is
            // hidden and keeps its last source.
            if(principal.allowShowPendencias)
            {
                grid.Visibility = Visibility.Visible;
                grid.ItemsSource = principal.loPendencias;
                   
            } else
            {
                grid.Visibility = Visibility.Hidden;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink hyperlink = (Hyperlink)sender;
            String url = hyperlink.NavigateUri.ToString();
            // Opens the link through the system process launcher and marks the event handled, so
            // the Hyperlink does not also navigate inside the control.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
            e.Handled = true;
        }

        public void avisoCertificado()
        {
            if(Login.get.Filial.isCertificadoNaValidadeComAviso())
            {
                lgAvisoCertificado.Visibility = Visibility.Visible;

                txtAvisoCertificado.Text = "CERTIFICADO DIGITAL";
                txtValidade.Text = "Validade: " + Login.get.copyFilial.NFe_Cert_Validade.toStringFormat() + ".";

                // A non-negative day difference prints the days left, so 12 gives "12 dia(s)." and
                // -3 gives "Vencido!".
                txtDataVencimento.Text = Login.get.copyFilial.diferencaValidadeCertificadoAvisoDias().isGreaterThanEqualToZero() ?
                                            string.Format("{0} dia(s).", Login.get.copyFilial.diferencaValidadeCertificadoAvisoDias()) :
                                            "Vencido!";
            }
            else
                lgAvisoCertificado.Visibility = Visibility.Hidden;
            
        }

        private void seguro_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The "Sem URL" marker set by handleBannerUpdate means the banner has no target,
                // so the click does nothing.
                if (imgBannerPromocional.Tag != null && imgBannerPromocional.Tag.ToString().Equals("Sem URL"))
                    return;

                string url = "https://insurance.example/quote-request";

                // A URL stored in Tag replaces the default address, and the principal serial is
                // then appended as the serial query parameter.
                if (imgBannerPromocional.Tag.toString().isNotEmpty())
                    url = imgBannerPromocional.Tag.toString();

                Util.CustomClasses.AbrirNavegador.padrao(url + $"?serial={Login.get.SerialPrincipal.Serie}");
            }
            catch (Exception exc)
            {
                // Any failure, including one from opening the browser, is reported through
                // Principal instead of escaping the handler.
                principal.setResult(exc.getCompleteExceptionMessage());
            }
        }

        public void handleBannerVisibility(bool visible)
        {
            // Invoke runs synchronously at ContextIdle priority, so the caller waits until the UI
            // applies the change.
            this.Dispatcher.Invoke(() =>
            {
                imgBannerPromocional.Visibility = visible.toVisibility();
            }, DispatcherPriority.ContextIdle);
        }

        public void handleBannerUpdate(byte[] imagem, string urlBanner)
        {
            // A null image leaves the current banner and its Tag unchanged; an empty URL stores
            // the "Sem URL" marker.
            if (imagem != null)
                this.Dispatcher.Invoke(() =>
                {
                    imgBannerPromocional.EditValue = imagem;
                    imgBannerPromocional.Tag = urlBanner.isNotEmpty() ? urlBanner : "Sem URL";
                }, DispatcherPriority.ContextIdle);
        }
    }
}
