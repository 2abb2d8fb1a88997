/*
 * Cancels the fiscal document attached to a Movimento and shows a numbered progress log while it
 * runs. Each constructor prepares the form for the document model, and confirmForm validates the
 * input, copies it into fields and starts a BackgroundWorker. On the worker thread, worker_DoWork
 * picks one of four cancel routines from the model and the logged-in Filial's NFS-e settings. Each
 * routine appends lines to strHistory and calls ReportProgress, so OnProgressChanged can copy the
 * log to the screen. When the work ends, the send button is enabled again. The two-argument
 * constructor sends the request immediately with the given justification.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using BLL;
using Entity.Enumerators;
using Util.Extensions;
using Entity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using BLL.NFe.XML;
using BLL.NFe.XML.NFSe;
using Util.Exceptions;
using DAL;
using BLL.PlugNotas;
using System.Xml.Serialization;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI_CancelarNFe.xaml
    /// </summary>
    public partial class SaidaUI_CancelarNFe : ThemedWindow
    {
        /// <summary>
        /// Its handlers are attached once, in initializeWindow, which each constructor calls
        /// exactly once.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private Entity.Movimento mov;
        /// <summary>
        /// Shared log: the worker routines append to it, each progress report copies it to
        /// lblHistorico, and confirmForm resets it before each run.
        /// </summary>
        private string strHistory = string.Empty;
        private string strJustificativa = string.Empty;
        /// <summary>
        /// Read only by the national NFS-e routine; confirmForm replaces it only when a reason is
        /// picked, otherwise this default or the last picked code is sent.
        /// </summary>
        private int codigoMotivoNfse = (int)MotivoCancelamentoNfseEnumerator.ErroEmissao;

        public SaidaUI_CancelarNFe(Entity.Movimento obj)
            : base()
        {
            initializeWindow(obj);
        }

        /// <summary>
        /// If validation fails here, the exception escapes the constructor, because confirmForm
        /// rethrows.
        /// </summary>
        public SaidaUI_CancelarNFe(Entity.Movimento obj, string justificativa)
        {
            initializeWindow(obj);
            ResizeMode = ResizeMode.NoResize;

            txtJustificativa.Text = justificativa;
            layCabecalho.Visibility = Visibility.Collapsed;
            confirmForm();
        }

        /// <summary>
        /// Shared setup for both constructors: loads the XAML, stores the Movimento, wires the
        /// worker events and shows the controls that fit the document model.
        /// </summary>
        private void initializeWindow(Entity.Movimento obj)
        {
          InitializeComponent();
          mov = obj;
          gpbNFe_Status.Visibility = Visibility.Collapsed;
          lblHistorico.Text = string.Empty;
          strHistory = string.Empty;
          worker.DoWork += worker_DoWork;
          worker.WorkerReportsProgress = true;
          worker.ProgressChanged += OnProgressChanged;
          worker.RunWorkerCompleted += worker_RunWorkerCompleted;
          llyMotivoCancelamentoNfse.Visibility = Visibility.Collapsed;
          lblJustificativa.Visibility = txtJustificativa.Visibility = Visibility.Visible;


            // CF-e shows the status group and log at once; for other models they stay hidden until
            // confirmForm shows them.
            if (mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
            {
                Title = "Cancelar CF-e";
                gpbNFe_Status.Visibility = lblHistorico.Visibility = Visibility.Visible;

            }
            else //NF-e/NFC-e
            {
                gpbNFe_Status.Visibility = lblHistorico.Visibility = Visibility.Collapsed;

                // Only this case gets the reason combo, filled from
                // MotivoCancelamentoNfseEnumerator.
                if (mov.isNFSe()) //NFS-e
                {
                    Title = "Cancelar NFS-e";
                    cbMotivoCancelamentoNfse.fillByEnum<MotivoCancelamentoNfseEnumerator>();
                    llyMotivoCancelamentoNfse.Visibility = Visibility.Visible;
                }
                txtJustificativa.Focus();
            }
        }

        /// <summary>
        /// Throws ExceptionFP at the first broken rule. A non-CF-e model needs a justification of
        /// 15 or more characters (14 is rejected) and NFe_Situacao "A". CF-e skips both checks and
        /// needs Codigo_Status 6000 instead.
        /// </summary>
        private void validForm()
        {
            if (txtJustificativa.Text.Length < 15 && !mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                throw new ExceptionFP("Justificativa deve ter mais de 15 caracteres");

            else if (!mov.Dados_NFe.NFe_Situacao.Equals("A") && !mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");

            else if (!mov.Dados_NFe.Codigo_Status.Equals(6000) && mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                throw new ExceptionFP("Cupom Fiscal deve estar Autorizado para ser cancelado");
        }

        /// <summary>
        /// Runs on the worker thread. NFS-e goes to PlugNotas, the national routine or the
        /// webservice routine, chosen by the Filial settings in that order; every other model, CF-e
        /// included, goes to callCancelNF.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFSe))
            {
                if (Login.get.Filial.NfseTipoIntegracao == (int)Filial.TIPO_INTEGRACAO_NFSE.PLUG_NOTAS)
                    callCancelNfseTerceiros();
                else if (Login.get.Filial.isNfseNacional())
                    callCancelNfseNacional();
                else
                    callCancelNfseWebsevice();
            }
            else callCancelNF();
        }

        /// <summary>
        /// Builds, signs and sends the request, then records the cancellation and saves it only
        /// when the returned Codigo_Status is in getRetornosCancelamentoNfeCfe; any other status is
        /// only logged as its code and description.
        /// </summary>
        private void callCancelNF()
        {
            try
            {
                strHistory += "2>   Gerando XML de cancelamento" + Environment.NewLine;
                worker.ReportProgress(10);

                string XMLCancelamento = NfCancelamentoBLL.getXMLCancelamento(strJustificativa, mov);

                strHistory += "3>   Assinando XML" + Environment.NewLine;
                worker.ReportProgress(20);

                string XMLCancelSigned = string.Empty;
                // A CF-e is sent unsigned, and the same unsigned text is later stored in XML_Canc.
                if (!mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                    XMLCancelSigned = NfCancelamentoBLL.AssinarXML(Login.get.Filial, XMLCancelamento, mov);
                else
                    XMLCancelSigned = XMLCancelamento;


                strHistory += "4>   Enviando pedido de cancelamento" + Environment.NewLine;
                worker.ReportProgress(30);

                // The empty instance is replaced by whatever the send returns.
                Movimento_NFe mov_NFe_Ret = new Movimento_NFe();
                // For a CF-e the send also receives "CFe" followed by the access key.
                if (!mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                    mov_NFe_Ret = NfCancelamentoBLL.NFCancelamentoEnviar(XMLCancelSigned, mov.Dados_NFe.Lote, mov);
                else
                    mov_NFe_Ret = NfCancelamentoBLL.NFCancelamentoEnviar(XMLCancelSigned, mov.Dados_NFe.Lote, mov, "CFe" + mov.Dados_NFe.Chave_Acesso);

                Movimento_NFe mov_NFe = mov.Dados_NFe;

                if (Movimento_NFe.getRetornosCancelamentoNfeCfe().Contains(mov_NFe_Ret.Codigo_Status))
                {
                    string label = "Protocolo";
                    string value = string.Empty;

                    // All cancellation fields are set before the single save below, so they are
                    // stored together.
                    mov_NFe.Cancelado = true;

                    if (mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                    {
                        // A CF-e takes its date, time and cancellation data straight from the
                        // return and logs the cancellation key instead of a protocol.
                        mov_NFe.Data_Cancelamento = mov_NFe_Ret.Data_Cancelamento;
                        mov_NFe.Hora_Cancelamento = mov_NFe_Ret.Hora_Cancelamento;
                        mov_NFe.NumeroCupomCancelamento = mov_NFe_Ret.NumeroCupomCancelamento;
                        mov_NFe.ChaveAcessoCancelamento = mov_NFe_Ret.ChaveAcessoCancelamento;
                        mov_NFe.NumeroSerieSatCancelamento = mov_NFe_Ret.NumeroSerieSatCancelamento;
                        mov_NFe.AssinaturaQRCodeCupomCancelado = mov_NFe_Ret.AssinaturaQRCodeCupomCancelado;
                        mov_NFe.DigestValueCFeCancelamento = mov_NFe_Ret.DigestValueCFeCancelamento;

                        label = "Chave cancelamento";
                        value = mov_NFe.ChaveAcessoCancelamento;
                    }
                    else
                    {
                        // Data_Hora_Recebimento is read by position as "yyyy-MM-ddTHH:mm..."; e.g.
                        // "2024-03-05T14:30:12-03:00" gives date 2024-03-05 and time "14:30:12",
                        // because Substring(11, 8) keeps eight characters.
                        mov_NFe.Data_Cancelamento = new DateTime(int.Parse(mov_NFe_Ret.Data_Hora_Recebimento.Substring(0, 4)), int.Parse(mov_NFe_Ret.Data_Hora_Recebimento.Substring(5, 2)), int.Parse(mov_NFe_Ret.Data_Hora_Recebimento.Substring(8, 2)));
                        mov_NFe.Hora_Cancelamento = mov_NFe_Ret.Data_Hora_Recebimento.Substring(11, 8);
                        mov_NFe.Protocolo_Cancelamento = mov_NFe_Ret.Protocolo_Cancelamento;
                        value = mov_NFe.Protocolo_Cancelamento;
                    }

                    mov_NFe.XML_Canc = XMLCancelSigned;
                    mov_NFe.XML_Retorno_Canc = mov_NFe_Ret.XML_Retorno_Canc;

                    mov.Dados_NFe = mov_NFe;
                    MovimentoBLL.saveNfeTransaction(mov);

                    strHistory += "5>   " + label + ": " + value + Environment.NewLine;
                    strHistory += string.Format("5>   {0} - {1}{2}", mov_NFe_Ret.Codigo_Status, mov_NFe_Ret.Descricao_Status, Environment.NewLine);
                }

                else
                {
                    strHistory += string.Format("5>   {0} - {1}{2}", mov_NFe_Ret.Codigo_Status, mov_NFe_Ret.Descricao_Status, Environment.NewLine);
                }

                // Every path, including both catch blocks, ends with ReportProgress(100), so the
                // last log line reaches the screen.
                worker.ReportProgress(100);

            }
            catch (ExceptionFP ex)
            {
                // Errors become log lines rather than exceptions, so RunWorkerCompleted sees a
                // normal finish and only re-enables the button.
                strHistory += "Erro: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strHistory += "Error: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Writes the XML into mov.Dados_NFe.XML_Canc step by step and ignores the send's return
        /// value. The outcome is read from mov.Dados_NFe after the send.
        /// </summary>
        private void callCancelNfseWebsevice()
        {
            try
            {
                strHistory += "2>   Gerando XML de cancelamento" + Environment.NewLine;
                worker.ReportProgress(10);

                mov.Dados_NFe.XML_Canc = NfCancelamentoBLL.getXMLCancelamento(strJustificativa, mov);

                strHistory += "3>   Assinando XML" + Environment.NewLine;
                worker.ReportProgress(20);

                mov.Dados_NFe.XML_Canc = NfCancelamentoBLL.AssinarXML(Login.get.Filial, mov.Dados_NFe.XML_Canc, mov);

                strHistory += "4>   Enviando pedido de cancelamento" + Environment.NewLine;
                worker.ReportProgress(30);

                NfCancelamentoBLL.NFCancelamentoEnviar(mov.Dados_NFe.XML_Canc, mov.Dados_NFe.Lote, mov);

                // With cMsg equal to 1 the document is saved and its status logged; any other
                // value logs cMsg and strMensagemRetorno without saving.
                if (mov.Dados_NFe.cMsg.Equals(1))
                {
                    MovimentoBLL.saveNfeTransaction(mov);
                    strHistory += string.Format("5>   {0} - {1}{2}", mov.Dados_NFe.Codigo_Status, mov.Dados_NFe.Descricao_Status, Environment.NewLine);

                }
                else
                    strHistory += string.Format("5>   {0} - {1}{2}", mov.Dados_NFe.cMsg, mov.Dados_NFe.strMensagemRetorno, Environment.NewLine);

                worker.ReportProgress(100);

            }
            catch (Exception ex)
            {
                strHistory += "Erro: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Uses NfseWriter with the chosen reason code and saves after the send with no status
        /// check; only an exception skips the save.
        /// </summary>
        private void callCancelNfseNacional()
        {
            try
            {
                strHistory += "2>   Gerando XML de cancelamento" + Environment.NewLine;
                worker.ReportProgress(10);

                mov.Dados_NFe.XML_Canc = NfseWriter.getXmlCancelamento(mov, codigoMotivoNfse, strJustificativa);

                strHistory += "3>   Assinando XML" + Environment.NewLine;
                worker.ReportProgress(20);

                mov.Dados_NFe.XML_Canc = NfCancelamentoBLL.AssinarXML(Login.get.Filial, mov.Dados_NFe.XML_Canc, mov);

                strHistory += "4>   Enviando pedido de cancelamento" + Environment.NewLine;
                worker.ReportProgress(30);

                NfCancelamentoBLL.NFCancelamentoEnviar(mov.Dados_NFe.XML_Canc, mov.Dados_NFe.Lote, mov);

                MovimentoBLL.saveNfeTransaction(mov);
                strHistory += string.Format("5>   {0} - {1}{2}", mov.Dados_NFe.Codigo_Status, mov.Dados_NFe.Descricao_Status, Environment.NewLine);

                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strHistory += "Erro: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        private void callCancelNfseTerceiros()
        {
            try
            {
                strHistory += "2>   Enviando pedido de cancelamento" + Environment.NewLine;
                worker.ReportProgress(30);

                NfsePlugNotasBLL.sendCancelamentoNfse(mov.Dados_NFe, strJustificativa);
                MovimentoBLL.saveNfeTransaction(mov);

                strHistory += "3>   Protocolo: " + mov.Dados_NFe.Protocolo_Cancelamento + Environment.NewLine;
                strHistory += string.Format("3>   Nota: {0} - {1}{2}", mov.Dados_NFe.Numero_Nota, mov.Dados_NFe.Descricao_Status, Environment.NewLine);
                
                worker.ReportProgress(100);

            }
            catch (Exception ex)
            {
                strHistory += "Error: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread. The percentage is not used; the whole log
        /// replaces the label and is scrolled to the end.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        /// <summary>
        /// Re-enabling the button allows a retry after a refused or failed cancellation; the window
        /// stays open.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnEnviar.IsEnabled = true;
        }

        /// <summary>
        /// Validation and start-up errors are shown in a message box here instead of propagating.
        /// </summary>
        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmForm();
            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void confirmForm()
        {
            try
            {
                validForm();

                gpbNFe_Status.Visibility = Visibility.Visible;
                lblHistorico.Visibility = Visibility.Visible;
                // The button stays disabled until the run completes, which keeps RunWorkerAsync
                // from being called while the worker is busy; that call would throw.
                btnEnviar.IsEnabled = false;

                // The reason and its NFS-e code are copied into fields before the worker starts,
                // because the background thread must not read the controls.
                strJustificativa = txtJustificativa.Text;
                if (cbMotivoCancelamentoNfse.SelectedItem != null) codigoMotivoNfse = cbMotivoCancelamentoNfse.getIntValue();
                strHistory = "1>   Preparando pedido de cancelamento" + Environment.NewLine;
                lblHistorico.Text = strHistory;
                App.DoEvents();

                worker.RunWorkerAsync();

            }
            catch (Exception)
            {
                // Rethrows unchanged, so each caller decides how to report the error.
                throw;
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
