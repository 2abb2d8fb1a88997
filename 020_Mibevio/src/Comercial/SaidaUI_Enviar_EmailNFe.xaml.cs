/*
 * Emails an authorized fiscal document of one Movimento, with optional PDF and boleto attachments.
 * The constructor sets the option visibility and fills the e-mail server list. btnEnviar_Click
 * validates the form, saves the chosen server as the default, copies the control values into
 * fields and starts callInitialTask. The send runs on a thread-pool thread: work builds the
 * report, sends it, sets Email_Enviado and saves the Movimento, appending each step to strHistory.
 * A Progress<int> created on the UI thread carries each step back to the label, and asyncComplete
 * re-enables the button when the send ends.
 */
#pragma warning disable 1591

namespace MibeVio.Comercial
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Entity;
    using Entity.Configs;
    using Util.Extensions;
    using Util.Exceptions;
    using System.Threading.Tasks;
    using DevExpress.XtraReports.UI;
    using MibeVio.Comercial.MdfeUIs;
    using BLL;
    using DevExpress.Xpf.Core;

    /// <summary>
    /// Lógica interna para SaidaUI_Enviar_EmailNFe.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    [SuppressMessage("ReSharper", "InvertIf")]
    public partial class SaidaUI_Enviar_EmailNFe : ThemedWindow
    {
        private Movimento mov;
        private bool enviarPdf;
        private bool enviarBoleto;
        private Task initialTask;
        /// <summary>
        /// Static, so every window of this type shares it; startInitialWork replaces it on each
        /// send.
        /// </summary>
        private static IProgress<int> progressList = new Progress<int>();
        /// <summary>
        /// Boleto PDFs for the current send only; work resets it before anything else, and it stays
        /// null when boletos are not requested.
        /// </summary>
        private byte[][] pdfs;

        public SaidaUI_Enviar_EmailNFe(Movimento obj)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            mov = obj;
            gpbNFe_Status.Visibility = Visibility.Collapsed;
            // The PDF checkbox and its link are shown only for the NFCe model.
            if (obj.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()))
            {
                chkEnviarPdf.Visibility = Visibility.Visible;
                hiperLinkPdf.Visibility = Visibility.Visible;
            }
            else
            {
                chkEnviarPdf.Visibility = Visibility.Collapsed;
                hiperLinkPdf.Visibility = Visibility.Collapsed;
            }
            // The boleto checkbox is visible only when the Movimento has at least one boleto
            // listed.
            chkEnviarBoleto.Visibility = (Financeiro_ContaBLL.listBoletasByMovimento(obj.Ide)).isNotEmpty().toVisibility();
            lblHistorico.Text = string.Empty;
            strHistory = string.Empty;
            // Servers are loaded and the saved default is selected before the recipient address is
            // filled in.
            fillEmail();
            txtEmail.Text = obj.Cli_For.getEmailNFe;
        }

        #region Threads

        /// <summary>
        /// Chama funcao para criar task
        /// </summary>
        /// <returns></returns>
        public Task callInitialTask()
        {
            // While a send is running, the same task is returned, so a second call does not start
            // a parallel send; startInitialWork clears the field when it finishes.
            if (initialTask != null)
            {
                return initialTask;
            }
            initialTask = startInitialWork();
            return initialTask;
        }

        /// <summary>
        /// Método para criar a task
        /// </summary>
        /// <returns></returns>
        public async Task startInitialWork()
        {
            // Created here, on the calling UI thread, so each Report from the worker runs
            // asyncProgress on the UI thread; the percentage itself is ignored.
            progressList = new Progress<int>((perc) =>
            {
                asyncProgress(perc);
            });
            IProgress<int> progress = progressList;
            // After the await the method resumes on the UI context, so asyncComplete can touch
            // controls safely.
            await Task.Run(() => work(progress));
            asyncComplete();
            initialTask = null;
        }

        private void asyncProgress(int progress)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }
        #endregion

        /// <summary>
        /// Log written by work on the background thread and copied into lblHistorico on the UI
        /// thread.
        /// </summary>
        string strHistory = String.Empty;
        string strEmailDest = String.Empty;
        /// <summary>
        /// Index into listServidorEmail, which has the same order as the combo items; it is
        /// captured at click time.
        /// </summary>
        int intServidorEmailIndex = 0;
        List<Servidor_Email> listServidorEmail = new List<Servidor_Email>();   
        public String strStatus = String.Empty;
        /// <summary>
        /// Loaded once with the window; it drives the preselected server and is saved back on each
        /// send.
        /// </summary>
        private EnviarEmailConfig enviarEmailConfig = BLL.Configs.EnviarEmailConfigBLL.get();

        /// <summary>
        /// Finaliza
        /// </summary>
        public void asyncComplete()
        {
            lblHistorico.Text = strHistory;
            btnEnviar.IsEnabled = true;
            App.DoEvents();
        }

        /// <summary>
        /// Each failed check throws ExceptionFP, which btnEnviar_Click shows in bStatus, so nothing
        /// is sent.
        /// </summary>
        private void validForm()
        {
            if (String.IsNullOrEmpty(txtEmail.Text))
            {
                throw new ExceptionFP("E-mail é obrigatório");
            }
            if (cbrServidor_Email.SelectedIndex < 0)
            {
                throw new ExceptionFP("Selecione uma configuração de e-mail");
            }
            if (!mov.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
            {
                throw new ExceptionFP("A nota deve estar autorizada para enviar e-mail");
            }
        }

        private void work(IProgress<int> progress)
        {
            try
            {
                pdfs = null;//Limpa os PDFs de boletos gerados anteriormente
                strHistory += "2>   Enviando e-mail" + Environment.NewLine;
                progress.Report(40);
                // Index 0 is the default entry inserted by fillEmail with Codigo 0.
                Servidor_Email servidor = listServidorEmail[intServidorEmailIndex];
                XtraReport xr = new XtraReport();
                // NFe uses NFe_Report when the operation has no layout; otherwise it uses the
                // stored layout bytes bound to this single Movimento. NFSe uses
                // NFSeNacionalReport, and any other model uses MdfeReport.
                if (mov.Dados_NFe.isNfe())
                {
                    if (Util.Extensions.GuidExtension.isEmpty(mov.Operacao.LayoutNFe__Ide))
                    {
                        xr = new NFe_Report(mov);
                    }
                    else
                    {
                        xr.fromByteArray(EtiquetaReportBLL.get(mov.Operacao.LayoutNFe__Ide).Report);
                        mov.Filial.Logo = Filial_FotoBLL.getLogo(mov.Filial.Codigo);
                        xr.DataSource = new List<Movimento>() { mov };
                        if (!mov.Dados_NFe.isAutorizada() && !mov.Dados_NFe.isContingencia())
                        {
                            xr.AfterPrint += (sender, e) => EtiquetaBLL.Report_AfterPrint(sender, e, mov.Movimento_NFe__getNFe_Situacao);
                        }
                    }
                }
                else if (mov.Dados_NFe.isNFSe())
                {
                    xr = new NFSeNacionalReport(mov);
                }
                else
                {
                    xr = new MdfeReport(mov);
                }

                if (enviarBoleto)
                {
                    pdfs = Financeiro_ContaBLL.genPDFBoletos(mov);
                }

                EmailNFeBLL.sendEmailNf(mov, strEmailDest, enviarPdf, xr, servidor, pdfs);
                // The flag is set only after sendEmailNf returns without an exception, and is then
                // persisted.
                mov.Dados_NFe.Email_Enviado = true;
                MovimentoBLL.saveNfeTransaction(mov, false);

                strHistory += "3>   E-mail enviado com sucesso" + Environment.NewLine;
                progress.Report(100);
            }
            catch (Exception ex)
            {
                // Any failure ends up here; Report(100) makes the error text reach the label.
                strHistory += "Error: " + ex.getExceptionMessage();
                progress.Report(100);
            }
        }
   
        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.validForm();
                // The chosen server becomes the saved default, so fillEmail preselects it the next
                // time the window opens.
                enviarEmailConfig.ServidorEmailPadraoNf__Codigo = cbrServidor_Email.toObj<Servidor_Email>().Codigo;
                BLL.Configs.EnviarEmailConfigBLL.save(enviarEmailConfig);
                enviarPdf = chkEnviarPdf.IsChecked.Value;
                enviarBoleto = chkEnviarBoleto.IsChecked.Value;
                gpbNFe_Status.Visibility = Visibility.Visible;
                this.btnEnviar.IsEnabled = false;//Desabilita botao para nao dar problema no duplo clique
                this.strHistory = "1>   Preparando envio do e-mail" + Environment.NewLine;
                this.lblHistorico.Text = this.strHistory;

                // The values are copied into fields because work runs off the UI thread and does
                // not read the controls.
                strEmailDest = this.txtEmail.Text;
                intServidorEmailIndex = this.cbrServidor_Email.SelectedIndex;

                App.DoEvents();

                // The returned task is not awaited; progress and completion come back through
                // asyncProgress and asyncComplete.
                this.callInitialTask();
            }
            catch (Exception ex)
            {
                // On a validation or setup error the button is enabled again, because no send was
                // started.
                btnEnviar.IsEnabled = true;
                bStatus.Content = ex.getExceptionMessage();
                App.DoEvents();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The list starts with a "Padrão do MibeVio" entry of Codigo 0, then the stored servers.
        /// If the saved code 7 sits at list position 3, index 3 is selected. When FindIndex finds
        /// no match it returns -1, and the selection falls back to entry 0.
        /// </summary>
        private void fillEmail()
        {
            this.listServidorEmail = BLL.Servidor_EmailBLL.listServidorEmail();
            this.listServidorEmail.Insert(0, new Servidor_Email
            {
                Codigo = 0,
                Configuracao = "Padrão do MibeVio"
            });
            this.cbrServidor_Email.ItemsSource = this.listServidorEmail;
            this.cbrServidor_Email.DisplayMember = "Configuracao";
            this.cbrServidor_Email.SelectedIndex = listServidorEmail.FindIndex(i => i.Codigo.Equals(enviarEmailConfig.ServidorEmailPadraoNf__Codigo));
            if (this.cbrServidor_Email.SelectedIndex.isLessThanZero())
            {
                this.cbrServidor_Email.SelectedIndex = 0;
            }
        }
    }
}
#pragma warning restore 1591
