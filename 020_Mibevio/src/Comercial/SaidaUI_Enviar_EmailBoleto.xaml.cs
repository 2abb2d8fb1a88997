/*
 * Sends boletos by e-mail on a BackgroundWorker, for a movement, a financial account, a list of
 * contracts, or as a test of a mail server. Constructors fill the recipient field and call
 * initializeWindow, which loads the mail servers and hooks up the worker. The send button
 * validates input, copies the recipient and the chosen server index into fields, starts the worker
 * and stores the chosen server as the default. The worker builds a progress log in strHistory, the
 * progress handler copies it to the screen on the UI thread, and the completed handler re-enables
 * the send button.
 */
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Comercial
{
    public partial class SaidaUI_Enviar_EmailBoleto
    {
        /// <summary>
        /// Recipient typed for a contract send; when it is empty, each contract goes to its own
        /// client's e-mail.
        /// </summary>
        public string destinatarioFromUnicoContrato = default;

        private Movimento selObj = new Movimento();
        private Financeiro_Conta selFin = new Financeiro_Conta();
        public List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>();
        public FinanceiroContaContrato contrato = new FinanceiroContaContrato();
        private Servidor_Email selEmailTeste = new Servidor_Email();
        private List<Servidor_Email> listServidorEmail = new List<Servidor_Email>();
        /// <summary>
        /// One worker per window; btnEnviar stays disabled while it runs, so a second send cannot
        /// start before completion.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Progress log written by the worker thread and read by OnProgressChanged on the UI
        /// thread.
        /// </summary>
        private string strHistory = string.Empty;
        private string strEmailDest = string.Empty;
        /// <summary>
        /// Index into listServidorEmail, captured on the UI thread because the worker must not read
        /// the combo box itself.
        /// </summary>
        private int indexServidorEmail = 0;
        private bool gerarBoletosComVencimentoOriginal = default;
        /// <summary>
        /// Loaded when the window is created; btnEnviar_Click writes the chosen server back into it
        /// and saves it.
        /// </summary>
        private Entity.Configs.EnviarEmailConfig enviarEmailConfig = BLL.Configs.EnviarEmailConfigBLL.get();

        public SaidaUI_Enviar_EmailBoleto(Movimento obj)
        {
            InitializeComponent();

            selObj = obj;
            // Prefers the customer's NF-e address, then the general one, and otherwise leaves the
            // field empty.
            txtEmail.Text = (obj.Cli_For.EmailNFe.isNotEmpty()) ? obj.Cli_For.EmailNFe : obj.Cli_For.Email.isNotEmpty() ? obj.Cli_For.Email : string.Empty;

            initializeWindow();
        }

        public SaidaUI_Enviar_EmailBoleto(Financeiro_Conta obj)
        {
            InitializeComponent();

            selFin = obj;
            txtEmail.Text = (obj.Cliente.EmailNFe.isNotEmpty()) ? obj.Cliente.EmailNFe : obj.Cliente.Email.isNotEmpty() ? obj.Cliente.Email : string.Empty;

            initializeWindow();
        }

        public SaidaUI_Enviar_EmailBoleto(List<FinanceiroContaContrato> contratos, bool gerarBoletosComVencimentoOriginal)
        {
            InitializeComponent();
            this.contratos = contratos;

            // With one contract, its client's address is prefilled and can be edited. With
            // several, the field is hidden and stays empty, so every contract is mailed to its own
            // client.
            if (contratos.Count.Equals(1)) txtEmail.Text = contratos.FirstOrDefault().FinanceiroConta.Cliente.Email;
            else liDestinatario.Visibility = Visibility.Collapsed;

            this.gerarBoletosComVencimentoOriginal = gerarBoletosComVencimentoOriginal;

            initializeWindow();
        }


        public SaidaUI_Enviar_EmailBoleto(Servidor_Email obj)
        {
            InitializeComponent();

            // Called before selecting the server because it is what fills listServidorEmail.
            initializeWindow();

            selEmailTeste = obj;
            // Locks the combo on the server under test; if no entry matches Codigo, nothing is
            // selected.
            cbrServidorEmail.SelectedItem = listServidorEmail.Where(i => i.Codigo.Equals(obj.Codigo)).FirstOrDefault();
            cbrServidorEmail.IsEnabled = false;
        }

        private void initializeWindow()
        {
            gpbNFe_Status.Visibility = Visibility.Collapsed;
            lblHistorico.Text = string.Empty;
            strHistory = string.Empty;

            listServidorEmail = Servidor_EmailBLL.listServidorEmail();
            // The entry with Codigo 0 at index 0 stands for the built-in server.
            listServidorEmail.Insert(0, new Servidor_Email() { Codigo = 0, Configuracao = "Padrão do MibeVio" });

            cbrServidorEmail.ItemsSource = listServidorEmail;
            // Example: a saved default code 5 found at list position 3 selects index 3. A code no
            // longer in the list gives -1, which is reset to the built-in entry below.
            cbrServidorEmail.SelectedIndex = listServidorEmail.FindIndex(i => i.Codigo.Equals(enviarEmailConfig.ServidorEmailPadraoBoleto__Codigo));

            if (cbrServidorEmail.SelectedIndex.isLessThanZero()) cbrServidorEmail.SelectedIndex = 0;

            // Handlers are attached once per window, because each constructor calls this method
            // exactly once.
            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            //Foca no campo e-mail
            txtEmail.Focus();
        }

        private void validForm()
        {
            if (string.IsNullOrEmpty(txtEmail.Text)) throw new ExceptionFP("E-mail é obrigatório");
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                strHistory += "2>   Enviando e-mail " + Environment.NewLine;
                // The percentage is not displayed; each report only refreshes the log.
                worker.ReportProgress(40);

                // A nonzero Codigo means test mode. Commas in the recipient list become semicolons
                // here and in the sends below.
                if (selEmailTeste.Codigo.isNotZero()) Servidor_EmailBLL.sendMailTeste(selEmailTeste, strEmailDest.Replace(',', ';'));
                else
                {
                    Servidor_Email servidorEmail = listServidorEmail[indexServidorEmail];

                    // Runs once per contract; the list is empty unless the contract constructor
                    // was used.
                    foreach (FinanceiroContaContrato contrato in contratos)
                        Financeiro_ContaBLL.sendMailBoletosFromContrato(contrato, destinatarioFromUnicoContrato.isNotEmpty() ? destinatarioFromUnicoContrato : contrato.FinanceiroConta.Cliente.Email, servidorEmail, gerarBoletosComVencimentoOriginal);

                    if (selObj.Ide.isNotEmpty()) Financeiro_ContaBLL.sendMailBoletos(selObj, strEmailDest.Replace(',', ';'), servidorEmail);
                    else if (selFin.Ide.isNotEmpty()) Financeiro_ContaBLL.sendMailBoletos(selObj, selFin, strEmailDest.Replace(',', ';'), servidorEmail);
                }

                strHistory += "3>   E-mail enviado com sucesso " + Environment.NewLine;
                worker.ReportProgress(100);
            }
            catch (ExceptionFP ex)
            {
                // Errors end the log instead of propagating, so the worker still completes
                // normally and the button is re-enabled.
                strHistory += "Erro: " + ex.Message;
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strHistory += "Error: " + ex.Message;
                worker.ReportProgress(100);
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Replaces the label with the whole log and scrolls to its newest line.
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnEnviar.IsEnabled = true;
        }

        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Contract sends skip validForm, since with several contracts the address field is
                // hidden and empty.
                if (contratos.Any())
                {
                    gpbNFe_Status.Visibility = Visibility.Visible;

                    btnEnviar.IsEnabled = false;
                    strHistory = "1>   Preparando envio dos emails" + Environment.NewLine;
                    lblHistorico.Text = strHistory;
                    indexServidorEmail = cbrServidorEmail.SelectedIndex;
                    destinatarioFromUnicoContrato = txtEmail.Text;
                    App.DoEvents();

                    worker.RunWorkerAsync();
                }
                else
                {
                    // Throws on an empty address; the catch shows the message and the finally
                    // block re-enables the button.
                    validForm();

                    gpbNFe_Status.Visibility = Visibility.Visible;

                    btnEnviar.IsEnabled = false;
                    strHistory = "1>   Preparando envio do e-mail" + Environment.NewLine;
                    lblHistorico.Text = strHistory;
                    strEmailDest = txtEmail.Text;
                    indexServidorEmail = cbrServidorEmail.SelectedIndex;
                    App.DoEvents();

                    worker.RunWorkerAsync();
                }

                if (!selEmailTeste.Codigo.isNotZero())
                {
                    // Saved right after the worker starts, not after it succeeds. It is skipped in
                    // test mode and whenever validation threw.
                    enviarEmailConfig.ServidorEmailPadraoBoleto__Codigo = cbrServidorEmail.toObj<Servidor_Email>().Codigo;
                    BLL.Configs.EnviarEmailConfigBLL.save(enviarEmailConfig);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Re-enables the button only when the worker is not running; otherwise the
                // completed handler re-enables it.
                if (!worker.IsBusy) btnEnviar.IsEnabled = true;
                App.DoEvents();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
