/*
 * Emails a movement's ticket as a PDF attachment. The window pre-fills recipient, subject, message
 * and mail server; on send, it copies those values into fields and generates and mails the PDF on
 * a BackgroundWorker. The ticket comes either from the built-in report or from a chosen print
 * layout. Subject, message and server can be saved as defaults for the next opening, and progress
 * and errors are written as lines in a history label instead of being thrown.
 */
using BLL;

using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.IO;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Core;
using System.Linq;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using Entity.Configs;

namespace MibeVio.Comercial
{
    public partial class SaidaUI_Enviar_EmailOrcamento : ThemedWindow
    {
        #region Propriedades
        /// <summary>
        /// Movement, subject and message belong to each window instance.
        /// </summary>
        Movimento mov;

        #endregion

        /// <summary>
        /// Loaded from Enviar_EmailOrcamento_ConfigBLL in the constructor and written back by
        /// salvaConfiguracoes.
        /// </summary>
        private Enviar_EmailOrcamento_Config configs = new Enviar_EmailOrcamento_Config();

        readonly BackgroundWorker worker = new BackgroundWorker();
        private string strHistory = String.Empty;
        /// <summary>
        /// Copies of the form values, taken on the UI thread before the worker starts, so DoWork
        /// never reads controls.
        /// </summary>
        private string EmailDest = String.Empty;
        string assuntoEmail = String.Empty;
        string mensagemEmail = String.Empty;

        /// <summary>
        /// Index 0 of listTickets is a Modelo Padrão entry with no Ide, which makes genTicketPDF
        /// use the built-in report.
        /// </summary>
        private LayoutImpressao layTicketSelected = new LayoutImpressao();
        List<LayoutImpressao> listTickets = new List<LayoutImpressao>();
        List<Servidor_Email> listServidorEmail = new List<Servidor_Email>();

        Servidor_Email servEmail = new Servidor_Email();

        bool enviarCopiaParaEmailFilial = false;
            
        public SaidaUI_Enviar_EmailOrcamento(Movimento obj)
        {
            // Rejects a movement without an Ide before any control is built.
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            mov = obj;
            lblHistorico.Text = String.Empty;
            strHistory = String.Empty;

            loadLayTicketsForCombobox(mov);

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // The recipient is the client's Email, else EmailNFe, else empty.
            txtEmail.Text = !string.IsNullOrEmpty(obj.Cli_For.Email) ? obj.Cli_For.Email : (!string.IsNullOrEmpty(obj.Cli_For.EmailNFe) ? obj.Cli_For.EmailNFe : string.Empty);

            configs = Enviar_EmailOrcamento_ConfigBLL.get();

            txtAssunto.Text = configs.Assunto;
            txtMensagem.Text = configs.Mensagem;

            listServidorEmail = Servidor_EmailBLL.listServidorEmail();
            // A Codigo 0 entry is placed first as the default server.
            listServidorEmail.Insert(0, new Servidor_Email() { Codigo = 0, Configuracao = "Padrão do MibeVio" });
            cbrServidor_Email.ItemsSource = listServidorEmail;
            // LastOrDefault picks the saved server when it appears after the default entry,
            // otherwise the default: with codes [0, 3, 5], a saved code of 5 selects 5 and a saved
            // code of 7 selects 0.
            cbrServidor_Email.SelectedItem = listServidorEmail.LastOrDefault(i => i.Codigo.Equals(configs.ServidorEmailPadraoOrcamento__Codigo) || i.Codigo.isZero());

            txtEmail.Focus();
        }

        void validForm()
        {
            if (string.IsNullOrEmpty(txtEmail.Text)) throw new ExceptionFP("E-mail é obrigatório");
            if (cbrServidor_Email.SelectedIndex < 0) throw new ExceptionFP("Selecione uma configuração de e-mail");
            // Sending a copy to the branch requires the branch's email to be filled in.
            if (chkEnviarCopiaParaEmailFilial.IsChecked.Value && Login.get.Filial.Email.isEmpty()) throw new ExceptionFP("Informe o email padrão no cadastro da filial");
        }

        private void loadLayTicketsForCombobox(Movimento obj)
        {
            listTickets.Add(new LayoutImpressao { Nome = "Modelo Padrão" });
            listTickets.AddRange(LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.NAO_FISCAL));
            cbxModeloTicket.ItemsSource = listTickets;
            cbxModeloTicket.RefreshData();
            // Preselects the operation's ticket layout when it has one; if no listed layout
            // matches, Find yields null.
            if (!obj.Operacao.Layout_Ticket.Ide.isEmpty()) cbxModeloTicket.SelectedItem = listTickets.Find(i => i.Ide.Equals(obj.Operacao.Layout_Ticket.Ide));
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MemoryStream ms = new MemoryStream();

                // Step numbering continues from the first line written by btnEnviar_Click.
                strHistory = strHistory + "2>   Gerando PDF" + Environment.NewLine;
                worker.ReportProgress(40);

                ms = genTicketPDF();

                strHistory = strHistory + "3>   Enviando e-mail" + Environment.NewLine;
                worker.ReportProgress(60);

                MovimentoBLL.sendMailTicket(mov, EmailDest.Replace(',', ';'), ms.ToArray(), servEmail, assuntoEmail, mensagemEmail, enviarCopiaParaEmailFilial);

                strHistory = strHistory + "4>   E-mail enviado com sucesso" + Environment.NewLine;
                worker.ReportProgress(100);

            }
            catch (ExceptionFP ex)
            {
                // Errors only add a line to the history; the worker ends normally, and
                // RunWorkerCompleted re-enables the buttons either way.
                strHistory = strHistory + "Erro: " + ex.Message;
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strHistory = strHistory + "Error: " + ex.Message;
                worker.ReportProgress(100);
            }
        }

        void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after success or error, letting the user retry or close.
            btnEnviar.IsEnabled = btnFechar.IsEnabled = true;
        }

        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = String.Empty;
                validForm();
                salvaConfiguracoes();

                // With no selection, the Modelo Padrão entry at index 0 is used.
                layTicketSelected = (LayoutImpressao)cbxModeloTicket.SelectedItemValue ?? listTickets[0];
                lblHistorico.Text = String.Empty;
                strHistory = String.Empty;
                servEmail = cbrServidor_Email.SelectedItem as Servidor_Email;

                gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
                // Both buttons stay disabled until RunWorkerCompleted, so a second send cannot
                // start while the worker is busy.
                btnEnviar.IsEnabled = btnFechar.IsEnabled = false;
                strHistory = "1>   Preparando envio do e-mail" + Environment.NewLine;
                lblHistorico.Text = strHistory;
                EmailDest = txtEmail.Text;
                assuntoEmail = txtAssunto.Text;
                mensagemEmail = txtMensagem.Text;
                enviarCopiaParaEmailFilial = chkEnviarCopiaParaEmailFilial.IsChecked.Value;

                App.DoEvents();

                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void salvaConfiguracoes()
        {
            // Saves only when the box is checked; it runs after validForm, so input that fails
            // validation is never stored.
            if (chkSalvarConfiguracoes.IsChecked.GetValueOrDefault())
            {
                configs.Assunto = txtAssunto.Text;
                configs.Mensagem = txtMensagem.Text;
                configs.ServidorEmailPadraoOrcamento__Codigo = cbrServidor_Email.toObj<Entity.Servidor_Email>().Codigo;
                Enviar_EmailOrcamento_ConfigBLL.save(configs);
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private MemoryStream genTicketPDF()
        {
            MemoryStream ms = new MemoryStream();

            // An empty Ide means the Modelo Padrão entry: the built-in ticket report is exported
            // and the stream rewound to its start. Otherwise the layout is reloaded by its Ide and
            // its generated ticket is turned into a stream.
            if (layTicketSelected.Ide.isEmpty())
            {
                var report = new MibeVio.Comercial.SaidaUIs.Ticket_ReportUI_Source(mov);
                report.ExportToPdf(ms);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
            }
            else
            {
                LayoutImpressao layout = LayoutImpressaoBLL.get(layTicketSelected.Ide);
                ms = Util.Tool.genMemoryStream(TicketBLL.generateTicketForPrint(mov, layout), true);
            }

            return ms;


        }
    }
}
