/*
 * Issues an NFS-e (service invoice) for one Movimento in a window. Once the window first renders,
 * validation, XML generation, signing, transmission and status polling run on a worker thread,
 * while the UI thread shows progress and history text. The logged-in branch's integration type
 * picks one of three routes: PlugNotas, a webservice with polling, or the national submission. The
 * worker and the UI share strStatus, strHistory and passo; each progress report only makes the
 * dispatcher copy those strings into the labels. When the run ends, asyncComplete reads
 * Descricao_Status to choose between print/e-mail buttons and resend/validator buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Entity;
using DevExpress.Xpf.Docking;
using BLL;
using BLL.NFe.XML;
using BLL.NFe.XML.NFSe;
using System.Xml.XPath;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Entity.Enumerators;
using System.Threading.Tasks;
using System.Reflection.Emit;
using System.Resources;
using Util;
using System.Windows.Threading;
using System.Threading;
using Newtonsoft.Json;
using BLL.PlugNotas;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interação lógica para SaidaUIEnviarNFSe.xaml
    /// </summary>
    /// 
    public partial class SaidaUIEnviarNFSe : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Movimento being invoiced; its Dados_NFe is mutated in place by every step and saved
        /// through MovimentoBLL.saveNfeTransaction.
        /// </summary>
        public Movimento selObject;
        /// <summary>
        /// Task of the run in progress, or null when none is running; callInitialTask uses it to
        /// keep two runs from overlapping.
        /// </summary>
        Task initialTask;

        /// <summary>
        /// One-line current status, written by the worker thread and copied to lblResult on the UI
        /// thread.
        /// </summary>
        private string strStatus = string.Empty;
        /// <summary>
        /// Accumulated step log shown in lblHistorico; reset at the start of each run in work.
        /// </summary>
        private string strHistory = string.Empty;

        /// <summary>
        /// When true, a successful authorization opens the print dialog and then closes this
        /// window.
        /// </summary>
        private bool blnAutoClose = false;

        private string xmlFinal = string.Empty;
        /// <summary>
        /// Step counter used as the "n&gt;" prefix of each history line; work resets it to 1.
        /// </summary>
        private int passo = 0;

        public SaidaUIEnviarNFSe(Movimento obj, bool autoclose)
        {
            selObject = obj;
            this.blnAutoClose = autoclose;
            InitializeWindow();
            this.configureTroco();
        }

        private void InitializeWindow()
        {
            // Runs before InitializeComponent, so any exception it raises stops construction
            // before any control exists.
            MovimentoBLL.isValidSendDfe(selObject);
            InitializeComponent();
            this.setupButtons(false, false, false);
            lblResult.Text = String.Empty;
            lblHistorico.Text = string.Empty;
            strHistory = string.Empty;
            strStatus = string.Empty;

        }

        /// <summary>
        /// The run starts only after the first render, so the window is already visible while the
        /// worker runs.
        /// </summary>
        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            callInitialTask();
        }

        /// <summary>
        /// Shows the change amount when it is nonzero. Hidden keeps the group box's layout space.
        /// With "n", 1234.5 prints as 1,234.50 under en-US.
        /// </summary>
        private void configureTroco()
        {
            decimal decResult = selObject.Recebido_Troco;
            if (decResult.isZero())
            {
                gpxTroco.Visibility = System.Windows.Visibility.Hidden;

            }
            else
            {
                gpxTroco.Visibility = System.Windows.Visibility.Visible;
                lblTroco.Text = decResult.ToString("n");
            }
        }

        /// <summary>
        /// Returns the running task instead of starting a second one. A send click during a run
        /// therefore does nothing new; after startInitialWork clears initialTask, the next call
        /// starts a fresh run.
        /// </summary>
        public Task callInitialTask()
        {
            if (initialTask != null) return initialTask;

            initialTask = startInitialWork();
            return initialTask;
        }

        /// <summary>
        /// Replaced in startInitialWork before the worker starts; work reports through this field
        /// rather than through its parameter.
        /// </summary>
        private IProgress<int> progressList = new Progress<int>();

        public async Task startInitialWork()
        {
            // Configure progress reporting to the window
            progressList = new Progress<int>((perc) =>
            {
                asyncProgress(perc);
            });
            // Launch the asynchronous operation
            await Task.Run(() => this.work(progressList));
            // The await resumes on the UI context, so asyncComplete can touch controls directly;
            // clearing initialTask afterwards lets the send button start a new run.
            this.asyncComplete();
            initialTask = null;
        }

        /// <summary>
        /// The reported percentage is ignored; each report only refreshes both labels from the
        /// shared strings and scrolls the history to the end.
        /// </summary>
        private void asyncProgress(int progress)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate ()
            {
                lblResult.Text = strStatus;
                lblHistorico.Text = strHistory;
                scrollViewer1.ScrollToEnd();
            });
        }

        private void asyncComplete()
        {
            // Only an Autorizado status counts as success. Cancelado, Pendente, Erro, or an
            // exception caught in work all leave the send and validator buttons visible.
            if (selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Autorizado.toStringDescription()))
            {
                this.setupButtons(false, true, false);


                if (blnAutoClose)
                {
                    NFe_Print nfePrint = new NFe_Print(selObject);
                    nfePrint.ShowDialog();
                    this.Close();
                }
            }
            else
            {
                this.setupButtons(true, false, true);

            }
        }

        /// <summary>
        /// The whole run is wrapped in one catch, so a validation or transmission exception ends as
        /// an error message in the labels and never reaches startInitialWork.
        /// </summary>
        private void work(IProgress<int> progress)
        {
            try
            {
                // Called with the default arguments, this hides every button for the whole run;
                // setupButtons marshals the change to the UI thread.
                this.setupButtons();


                passo = 1;
                // Chained assignment clears both strings, so history from a previous run does not
                // carry over.
                strStatus = strHistory = string.Empty;
                strStatus += $"Validando nota...";
                strHistory += $"{passo++}" + ">" + $"   Validando nota{Environment.NewLine}";

                progressList.Report(10);

                // Permission, emission and note validations run before anything is generated or
                // saved, so a failure here throws into the catch before any data is written.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoEmitirNfse, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                Movimento_NFeBLL.isValidEmissao(selObject);
                selObject.isValidNF();

                // Only the first attempt assigns the identifier, issue date, environment, DPS
                // number and series, and saves the initial XML. Because Ide is set in memory and
                // saved, later runs on the same object skip this block and keep these values.
                if (selObject.Dados_NFe.Ide.isEmpty())
                {
                    selObject.Dados_NFe.Ide = Guid.NewGuid();
                    selObject.Dados_NFe.Save_Machine_Name = selObject.Save_Machine_Name;
                    // Uses the exit date when one is set, otherwise the movement date.
                    selObject.Dados_NFe.Data_Emissao = selObject.Data_Saida.isDefaultDate() ? selObject.Data : selObject.Data_Saida;
                    selObject.Dados_NFe.Tipo_Ambiente = selObject.Filial.NfseAmbiente;
                    selObject.Dados_NFe.NfseDps = FilialBLL.upLastNfseDps(selObject.Filial.Codigo);

                    selObject.NFSeIdentificador = selObject.Dados_NFe.Ide;

                    selObject.Dados_NFe.Serie = selObject.Filial.NfseSerie.toInt();

                    selObject.Dados_NFe.XML_Documento = NfseWriter.EscreverXmlNFSe(selObject);
                    MovimentoBLL.saveNfeTransaction(selObject);

                }

                // The route follows the logged-in branch's integration type, not selObject.Filial;
                // any value other than PlugNotas or Webservice falls to the national route.
                if (Login.get.Filial.NfseTipoIntegracao.Equals(Filial.TIPO_INTEGRACAO_NFSE.PlugNotas.toInt()))
                    sendNfseTerceiros();
                else if (Login.get.Filial.NfseTipoIntegracao.Equals(Filial.TIPO_INTEGRACAO_NFSE.Webservice.toInt()))
                    sendNfseWebservice();
                else
                    sendNfseNacional();



            }
            catch (Exception e)
            {
                CommonVr.hideSplashScreen();
                // The error replaces the status line and is appended to history without a trailing
                // newline; the final Report(100) pushes both strings to the labels.
                strStatus = $"Error: {e.getExceptionMessage()}";
                strHistory = strHistory + $"Error: {e.getExceptionMessage()}";
                progressList.Report(100);
            }
        }


        /// <summary>
        /// Sends again only when there is no protocol yet or the last status was Erro; otherwise
        /// the note was already accepted, and the code only queries its result.
        /// </summary>
        private void sendNfseWebservice()
        {
            if (selObject.Dados_NFe.NfseProtocolo.isEmpty() ||
                selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Erro.toStringDescription()))
            {
                this.strStatus = $"Gerando XML... ";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Gerando XML{Environment.NewLine}";
                progressList.Report(20);
                var xml = NfAutorizacaoBLL.getXML(selObject);

                this.strStatus = $"Assinando nota... ";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Assinando nota{Environment.NewLine}";
                progressList.Report(30);
                xmlFinal = NfAutorizacaoBLL.AssinarXML(Login.get.Filial, xml, selObject);
                // The signed XML replaces the stored document before transmission, so the saved
                // record holds what was sent.
                selObject.Dados_NFe.XML_Documento = xmlFinal;

                //Envio da NFS-e
                this.strStatus = $"Transmitindo nota...";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Transmitindo nota{Environment.NewLine}";
                progressList.Report(40);
                NfAutorizacaoBLL.NfEnviarAutorizacao(selObject);
                // A zero Codigo_Status is taken as acceptance, which leads to a save and then
                // polling. Any other code is shown with the return message and is not saved here.
                if (selObject.Dados_NFe.Codigo_Status.isZero())
                {
                    MovimentoBLL.saveNfeTransaction(selObject);
                    consultaNfseWebservice();
                }
                else
                {
                    this.strStatus = $"Erro ao enviar: {selObject.Dados_NFe.Codigo_Status} - {selObject.Dados_NFe.Descricao_Status}";
                    strHistory = strHistory + $"Erro ao enviar: {selObject.Dados_NFe.Codigo_Status} - {selObject.Dados_NFe.Descricao_Status}{Environment.NewLine}{selObject.Dados_NFe.strMensagemRetorno}";
                    progressList.Report(100);
                }
            }
            else
            {
                this.consultaNfseWebservice();
            }
        }

        /// <summary>
        /// Same resend rule as the webservice route, but the XML comes from NfseWriter. After
        /// transmission the data is saved and reported as sent, with no polling step.
        /// </summary>
        private void sendNfseNacional()
        {
            if (selObject.Dados_NFe.NfseProtocolo.isEmpty() ||
                selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Erro.toStringDescription()))
            {
                this.strStatus = $"Gerando XML... ";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Gerando XML{Environment.NewLine}";
                progressList.Report(20);
                var xml = NfseWriter.EscreverXmlNFSe(selObject);

                this.strStatus = $"Assinando nota... ";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Assinando nota{Environment.NewLine}";
                progressList.Report(30);
                xmlFinal = NfAutorizacaoBLL.AssinarXML(Login.get.Filial, xml, selObject);
                selObject.Dados_NFe.XML_Documento = xmlFinal;

                //Envio da NFS-e
                this.strStatus = $"Transmitindo nota...";
                strHistory = strHistory + $"{passo++}" + ">" + $"   Transmitindo nota{Environment.NewLine}";
                progressList.Report(40);
                NfAutorizacaoBLL.NfEnviarAutorizacao(selObject);
                MovimentoBLL.saveNfeTransaction(selObject);
                this.strStatus = $"NFS-e enviada com sucesso e disponível para impressão";
                strHistory = strHistory + $"{passo++}" + ">" + $"   NFS-e enviada com sucesso e disponível para impressão{Environment.NewLine}";
                progressList.Report(100);
            }
            else
            {
                this.consultaNfseWebservice();
            }
        }

        /// <summary>
        /// Polls at most five times with a 15-second pause between tries: four pauses, about 60
        /// seconds of waiting plus call time. Autorizado and Cancelado save and stop; Pendente and
        /// Erro also save and stop. Any other status moves on to the next try.
        /// </summary>
        private void consultaNfseWebservice()
        {
            for (int i = 0; i < 5; i++)
            {
                this.strStatus = $"Consultando lote - Tentativa {i + 1}";
                strHistory += $"{passo++}" + ">" + $"   Consultando lote: {selObject.Dados_NFe.RpsLote} - Protocolo: {selObject.Dados_NFe.NfseProtocolo} - Tentativa {i + 1}{Environment.NewLine}";
                progressList.Report(50);
                NfAutorizacaoBLL.NfConsultarAutorizacao(selObject);
                if (selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Autorizado.toStringDescription()) ||
                    selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Cancelado.toStringDescription()))
                {
                    this.strStatus = $"Salvando dados autorização: {selObject.Dados_NFe.Codigo_Status} - {selObject.Dados_NFe.Descricao_Status}";
                    strHistory += $"{passo++}" + ">" + $"   Salvando dados autorização{Environment.NewLine}";
                    progressList.Report(50);
                    MovimentoBLL.saveNfeTransaction(selObject);

                    this.strStatus = $"Preparando impressão";
                    strHistory += $"{passo++}" + ">" + $"   Preparando impressão.{Environment.NewLine}";
                    progressList.Report(100);
                    this.strStatus = $"Nota Eletrônica autorizada";
                    strHistory += $"{passo++}" + ">" + $"   Nota Fiscal autorizada e disponível para impressão.{Environment.NewLine}";
                    progressList.Report(100);
                    break;
                }
                else if (selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Pendente.toStringDescription()) ||
                         selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Erro.toStringDescription()))
                {
                    MovimentoBLL.saveNfeTransaction(selObject);
                    this.strStatus = $"Retorno";
                    // Both return lines share the same step number; passo advances only on the
                    // second line.
                    strHistory += $"{passo}" + ">" + $"   Retorno: {selObject.Dados_NFe.Descricao_Status}{Environment.NewLine}";
                    strHistory += $"{passo++}" + ">" + $"   Retorno: {selObject.Dados_NFe.strMensagemRetorno}{Environment.NewLine}";
                    progressList.Report(100);
                    break;
                }
                // No sleep after the fifth try, so the loop ends as soon as its last query
                // returns.
                if (i < 4)
                    Thread.Sleep(15000);
            }
            // Refreshes the labels even when all five tries end without a matched status.
            progressList.Report(100);
        }

        /// <summary>
        /// PlugNotas route keyed on NfseId instead of the protocol. If sendNfse returns false, no
        /// polling happens and the labels keep the text from the 30 report.
        /// </summary>
        private void sendNfseTerceiros()
        {
            if (selObject.Dados_NFe.NfseId.isEmpty() ||
                selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Erro.toStringDescription()))
            {
                this.strStatus = $"Transmitindo NFS-e...";
                strHistory += $"{passo++}" + ">" + $"   Transmitindo NFS-e{Environment.NewLine}";
                progressList.Report(30);
                if (NfsePlugNotasBLL.sendNfse(selObject))
                {
                    this.strStatus = $"Salvando protocolo: {selObject.Dados_NFe.Codigo_Status} - {selObject.Dados_NFe.Descricao_Status}";
                    strHistory += $"{passo++}" + ">" + $"   Salvando protocolo: {selObject.Dados_NFe.Codigo_Status} - {selObject.Dados_NFe.Descricao_Status}{Environment.NewLine}";
                    progressList.Report(40);
                    MovimentoBLL.saveNfeTransaction(selObject);
                    consultaNfseTerceiros();
                }
            }
            else
            {
                this.consultaNfseTerceiros();
            }
        }

        /// <summary>
        /// Same five-try, 15-second polling as consultaNfseWebservice, but against PlugNotas. On
        /// authorization or cancellation it also downloads the XML.
        /// </summary>
        private void consultaNfseTerceiros()
        {
            for (int i = 0; i < 5; i++)
            {
                this.strStatus = $"Consultando protocolo: {selObject.Dados_NFe.NfseId} - Tentativa {i + 1}";
                strHistory += $"{passo++}" + ">" + $"   Consultando protocolo: {selObject.Dados_NFe.NfseId} - Tentativa {i + 1}{Environment.NewLine}";
                progressList.Report(50);
                NfsePlugNotasBLL.getNfseStatus(selObject.Dados_NFe);
                if (selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Autorizado.toStringDescription()) ||
                    selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Cancelado.toStringDescription()))
                {
                    this.strStatus = $"Baixando XML protocolo: {selObject.Dados_NFe.NfseId}";
                    strHistory += $"{passo++}" + ">" + $"   Baixando XML protocolo: {selObject.Dados_NFe.NfseId}{Environment.NewLine}";
                    progressList.Report(60);
                    // The downloaded XML goes into both XML_Documento and XML_Autorizacao before
                    // saving, so printing and the validator copy use the returned document.
                    selObject.Dados_NFe.XML_Documento = selObject.Dados_NFe.XML_Autorizacao = NfsePlugNotasBLL.getNfseXml(selObject.Dados_NFe);
                    MovimentoBLL.saveNfeTransaction(selObject);

                    this.strStatus = $"Preparando impressão";
                    strHistory += $"{passo++}" + ">" + $"   Preparando impressão.{Environment.NewLine}";

                    // No report is sent before this break; the Report(100) after the loop is what
                    // shows "Preparando impressão".
                    break;
                }
                else if (selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Pendente.toStringDescription()) ||
                       selObject.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.Erro.toStringDescription()))
                {
                    MovimentoBLL.saveNfeTransaction(selObject);
                    this.strStatus = $"Retorno";
                    // All three return lines share one step number; passo advances only on the
                    // last one.
                    strHistory += $"{passo}" + ">" + $"   Retorno: {selObject.Dados_NFe.NfseId}{Environment.NewLine}";
                    strHistory += $"{passo}" + ">" + $"   Retorno: {selObject.Dados_NFe.Descricao_Status}{Environment.NewLine}";
                    strHistory += $"{passo++}" + ">" + $"   Retorno: {selObject.Dados_NFe.strMensagemRetorno}{Environment.NewLine}";
                    progressList.Report(100);
                    break;
                }
                if (i < 4)
                    Thread.Sleep(15000);
            }
            progressList.Report(100);
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Hides instead of closing, so the window object and any running task stay alive.
                this.Hide();
            }
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            printDocumento();
        }

        private void printDocumento()
        {
            NFe_Print nfePrint = new NFe_Print(selObject);
            nfePrint.ShowDialog();
        }

        private void btnEnviar_Email_Click(object sender, RoutedEventArgs e)
        {
            SaidaUI_Enviar_EmailNFe nfe = new SaidaUI_Enviar_EmailNFe(selObject);
            nfe.ShowDialog();
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            callInitialTask();
        }

        private void hideAllButton()
        {

            // The e-mail button is collapsed together with the others; it only reappears with
            // btnImprimir.
            btnEnviar.Visibility = btnImprimir.Visibility = btnAbrirValidador.Visibility = btnEnviar_Email.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Posts to the dispatcher because work calls this from the worker thread. When several
        /// buttons are shown, the last Focus call wins: with send and validator shown, the
        /// validator button ends up focused.
        /// </summary>
        private void setupButtons(bool showEnviar = false, bool showImprimir = false, bool showValidador = false)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate ()
            {
                hideAllButton();

                if (showEnviar)
                {
                    btnEnviar.Visibility = System.Windows.Visibility.Visible;
                    btnEnviar.Focus();
                }

                if (showImprimir)
                {
                    btnImprimir.Visibility = btnEnviar_Email.Visibility = System.Windows.Visibility.Visible;
                    btnImprimir.Focus();
                }
                if (showValidador)
                {
                    btnAbrirValidador.Visibility = System.Windows.Visibility.Visible;
                    btnAbrirValidador.Focus();
                }
            });
        }

        /// <summary>
        /// Copies the payload for checking to the clipboard: the PlugNotas JSON for that
        /// integration, otherwise the stored XML. Failures are shown in lblResult instead of being
        /// thrown.
        /// </summary>
        private void btnAbrirValidador_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Login.get.Filial.NfseTipoIntegracao.Equals(Filial.TIPO_INTEGRACAO_NFSE.PlugNotas.toInt()))
                    CommonBLL.enviarClipboard(NfsePlugNotasBLL.getJsonNfse(selObject));
                else
                    CommonBLL.enviarClipboard(selObject.Dados_NFe.XML_Documento);
            }
            catch (Exception ex)
            {
                this.lblResult.Text = ex.getExceptionMessage();
            }
        }
    }

}
