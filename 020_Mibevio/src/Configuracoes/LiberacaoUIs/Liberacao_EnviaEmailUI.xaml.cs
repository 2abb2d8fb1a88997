/*
 * Sends the license payment slip to an address the user types in, using a BackgroundWorker and
 * showing a running log. The click handler validates the input, disables the button, seeds the
 * log, copies the address into a field and starts the worker. The worker appends numbered steps to
 * the shared strHistory string and reports progress. The progress handler copies that string into
 * the label on the UI thread, and completion re-enables the button. Exceptions inside the worker
 * are written to the log and are not rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Entity;
using BLL;
using Util.Exceptions;

namespace MibeVio.Configuracoes.LiberacaoUIs
{
    public partial class Liberacao_EnviaEmailUI : DevExpress.Xpf.Core.ThemedWindow
    {
        #region ATTRIBUTES

        //Instancia objeto manipular e escrever no text do log
        private string strHistory = string.Empty;
        //Instancia objeto que faz o processo dentro de uma thread separada da thread principal
        readonly System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

        /// <summary>
        /// Filled on the UI thread before the worker starts, so worker_DoWork never reads txtEmail
        /// itself.
        /// </summary>
        private string strEmailDest = string.Empty;

        //Construtor
        public Liberacao_EnviaEmailUI()
        {
            InitializeComponent();
            // Replaces the window's resources with the dictionary stored under subWindowResources.
            this.Resources = (ResourceDictionary)Resources["subWindowResources"];

            // The handlers are wired once here. WorkerReportsProgress must be true, otherwise the
            // worker's ReportProgress calls throw InvalidOperationException.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            txtEmail.Focus();
        }

        #endregion ATTRIBUTES

        #region EVENTS

        private void validForm()
        {
            // Only an empty field is rejected; whitespace or a malformed address reaches the send
            // call.
            if (String.IsNullOrEmpty(txtEmail.Text)) throw new ExceptionFP("E-mail é obrigatório");
        }


        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                gpbNFe_Status.Visibility = Visibility.Visible;
                // Keeps a second click from calling RunWorkerAsync while the worker is still busy,
                // which would throw.
                btnEnviar.IsEnabled = false;
                strHistory = "1>   Preparando envio do e-mail" + System.Environment.NewLine;
                lblHistorico.Text = strHistory;
                strEmailDest = txtEmail.Text;

                App.DoEvents();
                worker.RunWorkerAsync();
            }
            catch (ExceptionFP Ex)
            {
                MessageBox.Show(Ex.getExceptionMessage());
                // Validation failed before the worker started, so nothing else would re-enable the
                // button.
                btnEnviar.IsEnabled = true;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.getExceptionMessage());
                btnEnviar.IsEnabled = true;
            }
            App.DoEvents();
        }

        /////////////<summary>
        /////////////Fechar Janela
        /////////////</summary>
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                strHistory += "2>   Criando cabeçalho e-mail" + System.Environment.NewLine;
                // The percentages only trigger a refresh; OnProgressChanged ignores the value and
                // shows the whole accumulated log.
                worker.ReportProgress(20);

                strHistory += "3>   Enviando e-mail" + System.Environment.NewLine;
                worker.ReportProgress(30);
                bool isSend = KeysBLL.enviarEmailBoletaLiberacao(strEmailDest);

                // A false result is logged as a failure line rather than an error, and the worker
                // still completes normally.
                if(isSend) strHistory += "4>   E-mail enviado com sucesso" + System.Environment.NewLine;
                else strHistory += "4>   Não foi póssivel enviar o e-mail, certifique-se de que inseriu um e-mail válido." + System.Environment.NewLine;
                worker.ReportProgress(100);
            }
            catch (Util.Exceptions.ExceptionFP Ex)
            {
                // No newline follows the error text, so it is the last line of the log.
                strHistory += "Erro: " + Ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
            catch (Exception Ex)
            {
                strHistory += "Error: " + Ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Runs on the UI thread, which is why it can touch lblHistorico while DoWork cannot.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after success, failure and logged exceptions alike.
            btnEnviar.IsEnabled = true;
        }

        #endregion EVENTS
    }
}
