/*
 * Sends one fiscal document for a Movimento (NF-e, NFC-e, CF-e, and MDF-e when none of those
 * apply) from a themed window. The constructor checks permissions and conflicting documents, then
 * InitializeWindow starts a BackgroundWorker whose worker_DoWork validates the document, creates
 * or re-dates its record, builds and signs the XML, and transmits it or hands it to the multi-NF
 * flow. Progress is held in the shared strStatus and strHistory strings, which
 * refreshHistoryAndStatus copies onto the labels through the Dispatcher. In multi-NF mode a
 * System.Timers.Timer repeats checkEnvioMultiNf until the stored record stops being pending or a
 * timeout is passed. worker_RunWorkerCompleted then either restarts the worker or chooses buttons
 * and printing from the final status code.
 */
using BLL;
using BLL.NFe.XML;
using DevExpress.Xpf.Core;
using MibeVio.Comercial.MdfeUIs;
using MibeVio.Comercial.SaidaUIs;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento_NFe;
using Entity.Enumerators;
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI_EnviarNFe.xaml
    /// </summary>
    public partial class SaidaUI_EnviarNFe : ThemedWindow
    {
        /// <summary>
        /// The movement being sent. Its Dados_NFe is changed in place by the worker, the timer and
        /// the button handlers, and checkEnvioMultiNf replaces it with a fresh copy read from the
        /// database.
        /// </summary>
        public Movimento selObject;
        /// <summary>
        /// A single worker instance whose handlers are wired once in InitializeWindow.
        /// trySendMultiNf and worker_RunWorkerCompleted reuse it through RunWorkerAsync, which
        /// throws if the worker is still busy.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Set only by enviarContingencia for NF-e. worker_RunWorkerCompleted reads it and clears
        /// it before starting the worker again, so the send runs once more instead of ending.
        /// </summary>
        private bool restartWorker = false;
        /// <summary>
        /// Current one-line status and the numbered step log. The worker or timer thread writes
        /// them, and refreshHistoryAndStatus copies them to lblResult and lblHistorico on the UI
        /// thread.
        /// </summary>
        private string strStatus = string.Empty;
        private string strHistory = string.Empty;
        /// <summary>
        /// Options copied from the constructor arguments. They decide auto-close, printing,
        /// contingency sending, multi-NF polling, the movement-sequence line, automatic e-mail,
        /// forced close and automatic boleto printing.
        /// </summary>
        private bool blnAutoClose = false;
        private bool blnNaoImprimir = false;
        private bool printChaveAcesso = false;
        private bool blnEnviarContingencia;
        private bool blnMultiNf;
        private bool blnPrintMovSequencia;
        private bool blnEnviarEmail;
        private bool blnForceCloseOnEnd;
        private bool imprimirBoletoAutomaticamente;
        /// <summary>
        /// Boleto PDFs built only when automatic boleto printing is on. They are passed to the NF-e
        /// e-mail and stay null otherwise.
        /// </summary>
        private byte[][] pdfs;

        /// <summary>
        /// xml_final holds the signed XML, or for CF-e the XML returned by the SAT response.
        /// xml_sat holds the unsigned generated XML. btnAbrirValidador_Click copies one of them,
        /// depending on the model.
        /// </summary>
        private string xml_final = string.Empty;
        private string xml_sat = string.Empty;

        /// <summary>
        /// Button layouts applied by setupButtons. Any value other than SUCESSO, TENTAR_NOVAMENTE
        /// or SEM_RESPOSTA shows only btnVoltar.
        /// </summary>
        enum TIPO_BUTTONS
        {
            SUCESSO,
            TENTAR_NOVAMENTE,
            VOLTAR,
            SEM_RESPOSTA
        }

        /// <summary>
        /// Start at Util.Tool.getDefaultDateTime(). The duplicate-recovery code tests
        /// dataEmissaoOriginal with isNotDefaultDate, so a send that never set it skips the retries
        /// that use the original date.
        /// </summary>
        DateTime dataEmissaoOriginal = Util.Tool.getDefaultDateTime();
        DateTime dataEmissaoAtual = Util.Tool.getDefaultDateTime();

        /// <summary>
        /// Public flag that imprimirBoleto sets once it has tried to show boletos, even when no
        /// boleto HTML was generated.
        /// </summary>
        public bool boletoImpresso = false;
        /// <summary>
        /// Step counter written as the "N&gt;" prefix of each history line. It is reset to 1 at the
        /// start of every worker run and only grows afterwards.
        /// </summary>
        private int passo = 0;

        /// <summary>
        /// Number of multi-NF status checks made in the current wait. checkEnvioMultiNf compares it
        /// against TimeoutRetornoMultiNf.
        /// </summary>
        private int timerCounter = 0;

        /// <summary>
        /// Disposed whenever polling ends. trySendMultiNf replaces it with a new instance before
        /// sending again.
        /// </summary>
        private System.Timers.Timer timerMultiNf = new System.Timers.Timer();

        /// <summary>
        /// All validation happens before any field is assigned. An exception here means no window
        /// is built and no worker is started.
        /// </summary>
        public SaidaUI_EnviarNFe(Movimento obj, bool autoclose, bool naoimprimir = false, bool print_chave_acesso = false, bool enviarContingencia = false, bool multiNf = false, bool printMovSequencia = false, bool enviarEmailAutomatico = false, bool forceCloseOnEnd = false, bool imprimirBoletoAutomatico = false)
        {
            // Applies the logged user's theme to the window before InitializeComponent runs in
            // InitializeWindow.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            // The permission screen checked depends on the model: NF-e has its own, and NFC-e and
            // CF-e share one. MDF-e gets no check here.
            if (obj.isNfe())
                BLL.PermissionValidatorBLL.valPermissaoNegativa(
                    Tela.NaoEmitirNfe,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir
                );
            else if (obj.isNfce() || obj.isCfe())
                BLL.PermissionValidatorBLL.valPermissaoNegativa(
                    Tela.NaoEmitirNfceCfe,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir
                );

            // True when the requested model would sit beside another document of the same movement
            // that is already authorized or pending. That means NFC-e over an NF-e, NF-e over an
            // NFC-e or CF-e, or CF-e over an NF-e. In each case the requested model's own
            // identifier must still be empty.
            if ((
                    obj.isNfce() && GuidExtension.isEmpty(obj.NFCe_Identificador) && GuidExtension.isNotEmpty(obj.NFe_Identificador) &&
                    (obj.NFe.isAutorizada() || obj.NFe.isPendente())
                ) || (
                    obj.isNfe() && GuidExtension.isEmpty(obj.NFe_Identificador) && (
                            (GuidExtension.isNotEmpty(obj.NFCe_Identificador) || GuidExtension.isNotEmpty(obj.CFeIdentificador)) &&
                            (
                                obj.NFCe.isAutorizada() || obj.NFCe.isPendente() ||
                                obj.CFe.isAutorizada() || obj.CFe.isPendente()
                            )   
                        )
                ) || (
                    obj.isCfe() && GuidExtension.isEmpty(obj.CFeIdentificador) && GuidExtension.isNotEmpty(obj.NFe_Identificador) &&
                    (obj.NFe.isAutorizada() || obj.NFe.isPendente())
                )
            )
            {
                // When this obligation check returns true, the user must pass callLiberarPassword.
                // A failed or cancelled password throws ExceptionFP and the window is never shown.
                bool isPermitido = BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(
                    Tela.NaoPermiteEmitirNfceComNfe,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir
                );
                if (isPermitido && !callLiberarPassword(Tela.NaoPermiteEmitirNfceComNfe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    throw new ExceptionFP("Não é possível emitir nota fiscal");
            }

            // The options are stored before InitializeWindow starts the worker, because
            // worker_DoWork reads them on its first run.
            this.selObject = obj;
            blnAutoClose = autoclose;
            blnForceCloseOnEnd = forceCloseOnEnd;
            blnNaoImprimir = naoimprimir;
            this.printChaveAcesso = print_chave_acesso;
            blnEnviarContingencia = enviarContingencia;
            blnMultiNf = multiNf;
            blnPrintMovSequencia = printMovSequencia;
            blnEnviarEmail = enviarEmailAutomatico;
            imprimirBoletoAutomaticamente = imprimirBoletoAutomatico;

            InitializeWindow();
            // Runs after the worker has already been started, so the change panel may be filled
            // while sending is in progress.
            configureTroco();
        }

        /// <summary>
        /// Validates that the movement may send a DFe before creating any controls, so a rejected
        /// movement throws without building the UI. The method then wires the worker events and
        /// starts the first send immediately.
        /// </summary>
        void InitializeWindow()
        {
            MovimentoBLL.isValidSendDfe(selObject);
            InitializeComponent();

            // The title follows the movement's model, and any model other than NF-e, NFC-e or CF-e
            // is titled as MDF-e.
            if (selObject.isNfe())
                this.Title = "Enviar NF-e";
            else if (selObject.isNfce())
                this.Title = "Enviar NFC-e";
            else if (selObject.isCfe())
                this.Title = "Enviar CF-e";
            else
                this.Title = "Enviar MDF-e";

            setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.VOLTAR);

            lblResult.Text = string.Empty;
            lblHistorico.Text = string.Empty;
            strHistory = string.Empty;
            strStatus = string.Empty;

            // The handlers are attached only here. Later RunWorkerAsync calls reuse them, so
            // adding them elsewhere would make each run execute twice.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.WorkerSupportsCancellation = true;

            // Sending starts as soon as the window is constructed; no user action is needed.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Shows the change owed (Recebido_Troco) only when it is not zero. The "n" format groups
        /// thousands and keeps two decimals in the current culture, so 1234.5 shows as "1,234.50"
        /// under an English culture.
        /// </summary>
        void configureTroco()
        {
            decimal troco = selObject.Recebido_Troco;
            if (troco == 0)
                gpxTroco.Visibility = Visibility.Collapsed;
            else
            {
                gpxTroco.Visibility = Visibility.Visible;
                lblTroco.Text = troco.ToString("n");
            }
        }

        /// <summary>
        /// Runs on the worker thread. UI changes go through setupButtons or ReportProgress, and the
        /// percentage passed to ReportProgress is never read; it only triggers a label refresh.
        /// Every exception is caught here and turned into status text, so worker_RunWorkerCompleted
        /// always sees a normal completion and decides from Codigo_Status.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.VOLTAR);
                passo = 1;
                // Each run, including restarts, begins a fresh log. For example, with the sequence
                // line enabled the history reads "1> Mov. …" and then "2> Validando nota".
                strStatus = strHistory = string.Empty;

                if (blnPrintMovSequencia)
                {
                    strStatus = "Mov. " + MovimentoBLL.getTypeSeqOrIde(selObject.getSeqOrIde).ToLower() + " " + selObject.getSeqOrIde + "...";
                    strHistory = string.Format("{0}>   Mov. {1} {2} {3}", passo, MovimentoBLL.getTypeSeqOrIde(selObject.getSeqOrIde).ToLower(), selObject.getSeqOrIde, Environment.NewLine);
                    passo++;
                }

                strStatus += "Validando nota...";
                strHistory += string.Format("{0}>   Validando nota", passo) + Environment.NewLine;
                worker.ReportProgress(10);
                // These validations throw on invalid data, and the throw ends the run in the catch
                // blocks before any record is saved or XML is built.
                selObject.isValidNF();
                Movimento_NFeBLL.isValidNfeOnlyForEntrada(selObject);
                Movimento_NFeBLL.isValidEmissao(selObject);
                passo++;

                strStatus = "Gerando XML...";
                strHistory += string.Format("{0}>   Gerando XML", passo) + Environment.NewLine;
                worker.ReportProgress(20);

                string xml;

                // CF-e cannot be sent in contingency, so this combination stops before any record
                // is created.
                if (selObject.setTipo_NFe_Emissao.Equals(MODELO.CFe) && blnEnviarContingencia)
                    throw new ExceptionFP("Não é possível emissão de CF-e-SAT em contingência.");

                // An empty Ide means no document record exists yet, so one is created and numbered
                // here. An existing record takes the else-if branch and only gets a new emission
                // date.
                if (selObject.Dados_NFe.Ide.isEmpty())
                {
                    DateTime dtAux;

                    try
                    {
                        try
                        {
                            // When the save fails, the new Dados_NFe and the identifier of the
                            // matching model are cleared. The movement then no longer points at a
                            // document that was not stored, and the rethrow sends the error to the
                            // outer catch.
                            MovimentoBLL.saveNfeTransaction(selObject, blnMultiNf);
                        }
                        catch
                        {
                            selObject.Dados_NFe = new Movimento_NFe();
                            if (selObject.isMdfe())
                                selObject.MDFeIdentificador = new Guid();
                            else if (selObject.isNfe())
                                selObject.NFe_Identificador = new Guid();
                            else if (selObject.isCfe())
                                selObject.CFeIdentificador = new Guid();
                            else if (selObject.isNfce())
                                selObject.NFCe_Identificador = new Guid();
                            throw;
                        }

                    }
                    finally
                    {
                        // In the finally, so it runs whether or not the save succeeded. Both
                        // emission dates start equal to the saved Data_Emissao, and the
                        // duplicate-recovery code compares against them.
                        Financeiro_ContaBLL.updateNumeroNFeSequenciaInFinanceiroConta(selObject);

                        dataEmissaoOriginal = dtAux = selObject.Dados_NFe.Data_Emissao;
                        dataEmissaoAtual = dtAux;
                    }
                }
                // caso seja diferente do que estiver no banco do BD, para nao ficar como um documento emitido
                else if (!selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CONTINGENCIA.toStringDescription()) &&
                    !selObject.setTipo_NFe_Emissao.Equals(MODELO.CFe))
                {
                    // Re-sending an existing non-contingency, non-CF-e document keeps its stored
                    // date as the original and re-dates it to now. atualizaDataEmissao also
                    // regenerates the access key from the new date.
                    dataEmissaoOriginal = selObject.Dados_NFe.Data_Emissao;
                    dataEmissaoAtual = DateTime.Now;
                    atualizaDataEmissao(dataEmissaoAtual);

                    // In multi-NF mode the existing record is marked pending again so that the
                    // external flow picks it up.
                    if (blnMultiNf)
                        setMultiNfe();
                }

                if (selObject.Dados_NFe.isNfe())
                {
                    // NF-e only: the emission type becomes the branch's SVC contingency type when
                    // contingency is active at login. Otherwise it is reset to NORMAL unless the
                    // record is already FSDA. The key is then regenerated because the emission
                    // type changed.
                    if (Login.get.AtivarContingenciaNFe)
                        selObject.Dados_NFe.Tipo_Emissao = selObject.Filial.getTipoContingenciaSVC();
                    else if (!selObject.Dados_NFe.isTipoEmissaoFSDA)
                        selObject.Dados_NFe.Tipo_Emissao = (int)TIPO_EMISSAO.NORMAL;

                    selObject.Dados_NFe.Chave_Acesso = selObject.genChave_AcessoNF();
                }

                // Multi-NF sends the document through polling instead of direct transmission. This
                // path is taken unless contingency was requested for a non-CF-e model.
                if (blnMultiNf && (!blnEnviarContingencia || selObject.Dados_NFe.getModelo.Equals(MODELO.CFe)))
                {
                    // Se moov retornar indisponíveis fica EMITIDA_EM_CONTINGENCIA e não conseguiria depois usar a nota
                    if (selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CONTINGENCIA.toStringDescription()))
                    {
                        passo++;
                        strStatus = "Documento fiscal emitido em contingência.";
                        strHistory += string.Format("{0}>   {1}", passo, strStatus) + Environment.NewLine;
                        worker.ReportProgress(90);
                        return;
                    }

                    // The first check runs right away with the counter at 1. The timer, if
                    // configured, carries out the later checks.
                    timerCounter = 0;
                    passo++;
                    strStatus = "Aguardando o retorno do Multi-NF...";
                    strHistory += string.Format("{0}>   {1}", passo, strStatus) + Environment.NewLine;
                    worker.ReportProgress(90);

                    checkEnvioMultiNf();

                    configTimerMultiNf(true);
                    return;
                }

                // The unsigned XML is kept in xml_sat for the CF-e validator before the path
                // splits into SAT emission or signing and transmission.
                xml = NfAutorizacaoBLL.getXML(selObject);
                xml_sat = xml;
                passo++;

                if (selObject.setTipo_NFe_Emissao == MODELO.CFe)
                {
                    strStatus = "Transmitindo cupom...";
                    strHistory += string.Format("{0}>   Transmitindo cupom", passo) + Environment.NewLine;
                    worker.ReportProgress(40);

                    // Only response code 6000 causes the SAT result to be copied into Dados_NFe
                    // and saved. For any other code nothing is stored, and
                    // worker_RunWorkerCompleted judges the unchanged status.
                    CFeRespostaSat resp = CFeBLL.EmissaoCFe(xml);
                    passo++;
                    if (resp.Codigo.Equals(6000))
                    {
                        Movimento_NFe nfe = resp.MovimentoNFe;
                        xml_final = resp.Xml;
                        selObject.Dados_NFe.Codigo_Status = resp.Codigo;
                        selObject.Dados_NFe.Descricao_Status = resp.Mensagem;
                        selObject.Dados_NFe.Tipo_Ambiente = nfe.Tipo_Ambiente;
                        selObject.Dados_NFe.Serie = nfe.Serie;
                        selObject.Dados_NFe.Numero_Nota = nfe.Numero_Nota;
                        // The SAT emission date is used as both the emission and the authorization
                        // date.
                        selObject.Dados_NFe.Data_Emissao = selObject.Dados_NFe.Data_Autorizacao = nfe.Data_Emissao;
                        selObject.Dados_NFe.Lote = nfe.Lote;
                        selObject.Dados_NFe.Chave_Acesso = nfe.Chave_Acesso;
                        selObject.Dados_NFe.Modelo = nfe.Modelo;
                        selObject.Dados_NFe.NumeroSerieSatEmissao = nfe.NumeroSerieSatEmissao;
                        selObject.Dados_NFe.Digest_Value = nfe.Digest_Value;
                        selObject.Dados_NFe.AssinaturaQRCodeCupom = nfe.AssinaturaQRCodeCupom;
                        selObject.Dados_NFe.XML_Documento = xml;
                        selObject.Dados_NFe.XML_Autorizacao = xml_final;
                        saveReturnNF();
                    }
                }
                else
                {
                    strStatus = "Assinando nota... ";
                    strHistory += string.Format("{0}>   Assinando nota", passo) + Environment.NewLine;
                    worker.ReportProgress(30);

                    // The signed XML replaces XML_Documento before transmission, and it is what
                    // the validator button later copies.
                    string xml_assinado = NfAutorizacaoBLL.AssinarXML(Login.get.Filial, xml, selObject, true);
                    xml_final = xml_assinado;
                    selObject.Dados_NFe.XML_Documento = xml_final;
                    passo++;

                    if (!blnEnviarContingencia)
                    {
                        strStatus = "Transmitindo nota...";
                        strHistory += string.Format("{0}>   Transmitindo nota", passo) + Environment.NewLine;
                        worker.ReportProgress(40);

                        // The record's isAssincrona flag chooses between the asynchronous and
                        // synchronous authorization calls. Both leave the reply in Codigo_Status
                        // and Descricao_Status.
                        if (selObject.Dados_NFe.isAssincrona)
                            NfAutorizacaoBLL.NFeEnviarAutorizacaoAssincrona(selObject);
                        else
                            NfAutorizacaoBLL.NfEnviarAutorizacao(selObject);

                        // Codes 100 and 150 are the only values this path treats as success, and
                        // both lead to saveReturnNF.
                        if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                            saveReturnNF();
                        else if ((selObject.Dados_NFe.Codigo_Status == 204 || selObject.Dados_NFe.Codigo_Status == 539) && !selObject.setTipo_NFe_Emissao.Equals(MODELO.MDFE))
                        {
                            passo++;
                            strStatus = "Nota identificada como duplicada";
                            strHistory += string.Format("{0}>   Nota Fiscal identificada como duplicada.", passo) + Environment.NewLine;
                            worker.ReportProgress(100);

                            passo++;
                            strStatus = "Conectando no servidor da SEFAZ";
                            strHistory += string.Format("{0}>   Tentando atualizar nota duplicada.", passo) + Environment.NewLine;
                            worker.ReportProgress(100);

                            // Queries the protocol of the already-registered document. The result
                            // overwrites Codigo_Status, which every following test reads.
                            string xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                            BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);

                            // Only year and month are compared. An original date in March and a
                            // current date in April of the same year give different "yyMM" strings
                            // and cause a retry with the original date, while two dates in the
                            // same month do not.
                            bool dataEmissaoOriginalDiferente = dataEmissaoOriginal.isNotDefaultDate() &&
                                selObject.Dados_NFe.Data_Emissao.ToString("yyMM") != dataEmissaoOriginal.ToString("yyMM");

                            if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                saveReturnNF();
                            else
                            {
                                if (dataEmissaoOriginalDiferente)
                                {
                                    atualizaDataEmissao(dataEmissaoOriginal);

                                    xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                                    BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);
                                }
                                
                                if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                    saveReturnNF();
                                else // Se ainda nao funcionou, tenta pegar a data da emissao da nota automatica (data_emissao)
                                {
                                    // Falls back to the movement's own Data when its month differs
                                    // from the date now on the document.
                                    if (selObject.Dados_NFe.Data_Emissao.ToString("yyMM") != selObject.Data.ToString("yyMM"))
                                    {
                                        atualizaDataEmissao(selObject.Data);

                                        xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                                        BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);
                                    }

                                    if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                        saveReturnNF();
                                    else // caso nao retorne 100, tenta alterar tipo de emissao pra contingencia e tentar atualizar a nota
                                    {
                                        // Flips the emission type: a NORMAL NFC-e becomes
                                        // CONTINGENCIA_DFE, and every other case becomes NORMAL.
                                        // The current date is then restored so that the key is
                                        // rebuilt under the new type.
                                        selObject.Dados_NFe.Tipo_Emissao = (selObject.Dados_NFe.Tipo_Emissao.Equals((int)TIPO_EMISSAO.NORMAL) && selObject.Dados_NFe.isNfce()) ?
                                            (int)TIPO_EMISSAO.CONTINGENCIA_DFE : (int)TIPO_EMISSAO.NORMAL;

                                        atualizaDataEmissao(dataEmissaoAtual);

                                        xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                                        BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);

                                        if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                            saveReturnNF();
                                        else
                                        {
                                            // Recomputed because the earlier steps changed
                                            // Data_Emissao, so the month comparison must use the
                                            // date now on the document.
                                            dataEmissaoOriginalDiferente = dataEmissaoOriginal.isNotDefaultDate() &&
                                                selObject.Dados_NFe.Data_Emissao.ToString("yyMM") != dataEmissaoOriginal.ToString("yyMM");

                                            if (dataEmissaoOriginalDiferente)
                                            {
                                                atualizaDataEmissao(dataEmissaoOriginal);

                                                xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                                                BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);
                                            }

                                            if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                                saveReturnNF();
                                            else // Se ainda nao funcionou, tenta pegar a data da emissao da nota automatica (data_emissao)
                                            {
                                                if (selObject.Dados_NFe.Data_Emissao.ToString("yyMM") != selObject.Data.ToString("yyMM"))
                                                {
                                                    atualizaDataEmissao(selObject.Data);

                                                    xml_protocolo = BLL.NFeBLL.getXML_ConsultaProtocolo(selObject);
                                                    BLL.NFeBLL.nfeConsultaProtocolo(selObject, xml_protocolo);
                                                }

                                                if (selObject.Dados_NFe.Codigo_Status == 100 || selObject.Dados_NFe.Codigo_Status == 150)
                                                    saveReturnNF();
                                                else
                                                {
                                                    // After every retry has failed, the last status code
                                                    // and description are shown. The buttons are left to
                                                    // worker_RunWorkerCompleted.
                                                    strStatus = "Erro ao enviar: " + selObject.Dados_NFe.Codigo_Status.ToString() + " - " + selObject.Dados_NFe.Descricao_Status;
                                                    strHistory += "Erro ao enviar: " + selObject.Dados_NFe.Codigo_Status.ToString() + " - " + selObject.Dados_NFe.Descricao_Status;

                                                    worker.ReportProgress(100);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        else if (selObject.Dados_NFe.isStatusInutilizado())
                        {

                            // The reply marks the number as voided. The record is flagged
                            // Inutilizada and saved so that it is not left looking like an emitted
                            // document.
                            passo++;
                            strStatus = (selObject.Dados_NFe.Descricao_Status ?? "");
                            strHistory += string.Format("{0}>   {1} - {2}", passo, selObject.Dados_NFe.Codigo_Status, selObject.Dados_NFe.Descricao_Status) + Environment.NewLine;

                            // necessario marcar como inutilizado, caso a sefaz responda esse status no rejeicao duplicidade
                            // do envio com possibilidade de desenvide
                            selObject.Dados_NFe.Inutilizada = true;
                            MovimentoBLL.saveNfeTransaction(selObject, false);
                            worker.ReportProgress(100);
                        }
                        else
                        {
                            // Any other status ends the run with the code and description. Because
                            // the code is not an authorized one, worker_RunWorkerCompleted shows
                            // the retry layout.
                            strStatus = "Erro ao enviar: " + selObject.Dados_NFe.Codigo_Status.ToString() + " - " + selObject.Dados_NFe.Descricao_Status;
                            strHistory += "Erro ao enviar: " + selObject.Dados_NFe.Codigo_Status.ToString() + " - " + selObject.Dados_NFe.Descricao_Status;
                            worker.ReportProgress(100);
                        }
                    }
                    else
                    {
                        // The contingency flag from the constructor skips transmission.
                        // enviarContingencia is called without forced printing, and for NF-e it
                        // asks for the worker to be restarted.
                        strStatus = "Enviando em modo contingência...";
                        strHistory += string.Format("{0}>   Gerando contingência {1}", passo, Environment.NewLine);
                        worker.ReportProgress(40);
                        enviarContingencia(false);
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                // Business errors discard an unnumbered CF-e, close any splash screen and show
                // only the exception message.
                this.clearCamposCFe();
                CommonVr.hideSplashScreen();
                strStatus = ex.getExceptionMessage();
                strHistory += "Erro: " + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // Unexpected errors follow the same cleanup but are prefixed "Error:". One
                // specific connection-reset message is replaced by an instruction about the branch
                // SSL setting.
                this.clearCamposCFe();
                CommonVr.hideSplashScreen();
                strStatus = "Error: " + ex.getExceptionMessage();
                strHistory += "Error: " + ex.getExceptionMessage();

                if (ex.getExceptionMessage().Equals("Foi forçado o cancelamento de uma conexão existente pelo host remoto"))
                {
                    strStatus = "Ative o modo envio por SSL automatico no cadastro da Filial e reinicie o sistema.";
                    strHistory = strHistory + ". " + strStatus;
                }

                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Sets up polling only when the PDV interval is above zero and the record is still
        /// pending. An interval of 5 gives 5000 ms. With AutoReset false the timer fires once, and
        /// OnTimedEventMultiNf decides whether to go on.
        /// </summary>
        private void configTimerMultiNf(bool starTimer = false)
        {
            int tempoTimerMs = Login.get.PDV.IntervaloConsultaMultiNf * 1000;
            if (tempoTimerMs.isGreaterThanZero() && selObject.Dados_NFe.PendenteMultiNf)
            {
                timerMultiNf.Interval = tempoTimerMs;
                timerMultiNf.Elapsed += OnTimedEventMultiNf;
                timerMultiNf.AutoReset = false; // Configurado dentro do event para n duplicar
                if (starTimer)
                    timerMultiNf.Start();
            }
        }

        /// <summary>
        /// Reloads the record by Ide, so it sees changes that the external flow wrote to the
        /// database. It updates the status on every attempt. It only ends the wait once the record
        /// is no longer pending or timerCounter passes TimeoutRetornoMultiNf; with a timeout of 3,
        /// attempts 1 to 3 keep waiting and attempt 4 gives up.
        /// </summary>
        private void checkEnvioMultiNf()
        {
            timerCounter++;
            strStatus = string.Format("{0}  {1}ª tentativa...", "Aguardando o retorno do Multi-NF:", timerCounter);
            refreshHistoryAndStatus();

            // Replaces the whole Dados_NFe object, so values set earlier in this window are
            // dropped in favour of the stored ones.
            selObject.Dados_NFe = Movimento_NFeBLL.get(selObject.Dados_NFe.Ide);

            if (!selObject.Dados_NFe.PendenteMultiNf)
            {
                disposeTimer();

                passo++;
                string strAux = string.Empty;
                if (selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                {
                    // On authorization, NFC-e goes to the thermal printer and CF-e to its own
                    // print, unless printing is suppressed. If printing is suppressed, the success
                    // buttons are shown instead.
                    returnDfeAutorizado();

                    if (selObject.setTipo_NFe_Emissao == MODELO.NFCe && !blnNaoImprimir)
                        TicketBLL.printTermicaNfce(selObject, printChaveAcesso);
                    else if (selObject.setTipo_NFe_Emissao == MODELO.CFe && !blnNaoImprimir)
                        TicketBLL.printCfe(selObject);
                    else if (blnNaoImprimir)
                        setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.SUCESSO);

                    // The close is queued on the UI thread, because this method can run on the
                    // timer's thread.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        if (blnAutoClose)
                            this.Close();
                    }));
                }
                else if (!selObject.Dados_NFe.getModelo.Equals(MODELO.CFe) && !selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) && selObject.Dados_NFe.Numero_Nota.isZero())
                {
                    strStatus = string.Format("O documento fiscal {0}-{1} se encontra {2}.", selObject.Dados_NFe.Serie, selObject.Dados_NFe.Numero_Nota, selObject.Dados_NFe.getNFe_Situacao.ToLower());
                    strHistory += string.Format("{0}>   {1}{2}", passo, strStatus, Environment.NewLine);
                    setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.TENTAR_NOVAMENTE);
                }
                else
                {
                    // A zero code is left out of the message. Code 0 gives "Erro ao enviar:
                    // desc." and code 123 gives "Erro ao enviar: 123 - desc.".
                    strAux = selObject.Dados_NFe.Codigo_Status.isZero() ? string.Empty : selObject.Dados_NFe.Codigo_Status.ToString();
                    strStatus = "Erro ao enviar: " + strAux + (strAux.isEmpty() ? string.Empty : " -") + " " + selObject.Dados_NFe.Descricao_Status + ".";
                    strHistory += string.Format("{0}>   {1}{2}", passo, strStatus, Environment.NewLine);
                    setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.TENTAR_NOVAMENTE);
                }
            }
            else if (timerCounter > Login.get.PDV.TimeoutRetornoMultiNf)
            {
                disposeTimer();

                passo++;
                strStatus = "Não houve resposta do Multi-NF, tente novamente mais tarde.";
                strHistory += string.Format("{0}>   {1}{2}", passo, strStatus, Environment.NewLine);
                setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.SEM_RESPOSTA);
            }
            else
                return;

            refreshHistoryAndStatus();
        }

        /// <summary>
        /// Queued at Background priority on the UI thread, so it can be called from any thread. It
        /// reads strStatus and strHistory when it runs, not when it is queued.
        /// </summary>
        private void refreshHistoryAndStatus()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblResult.Text = strStatus;
                lblHistorico.Text = strHistory;
                scrollViewer1.ScrollToEnd();
            }));
        }

        /// <summary>
        /// Called when polling ends, when the window closes, and from the timer event itself. After
        /// this the timer cannot be started again until trySendMultiNf creates a new one.
        /// </summary>
        private void disposeTimer()
        {
            timerMultiNf.AutoReset = false;
            timerMultiNf.Stop();
            timerMultiNf.Dispose();
        }

        /// <summary>
        /// Runs on a thread-pool thread, because the timer has no synchronizing object. AutoReset
        /// is turned back on only while another check is still wanted, and errors are shown in a
        /// message box.
        /// </summary>
        private void OnTimedEventMultiNf(Object source, ElapsedEventArgs e)
        {
            try
            {
                checkEnvioMultiNf();

                // caso n esteja pendente ou tenha passado do timeout
                if (!selObject.Dados_NFe.PendenteMultiNf || timerCounter > Login.get.PDV.TimeoutRetornoMultiNf)
                {
                    disposeTimer();
                    return;
                }

                timerMultiNf.AutoReset = true;
            }
            catch (Exception ex)
            {
                timerMultiNf.AutoReset = true;
                MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Outside multi-NF mode, a CF-e that never got a number is detached from the movement
        /// after a failure, so that a later send starts a new one.
        /// </summary>
        private void clearCamposCFe()
        {
            if (!blnMultiNf && selObject.CFe.Numero_Nota.Equals(0))
            {
                selObject.CFe = new Movimento_NFe();
                selObject.CFeIdentificador = new Guid();
            }
        }

        /// <summary>
        /// Writes the authorized message in CF-e wording or in generic note wording, using the
        /// current passo.
        /// </summary>
        private void returnDfeAutorizado()
        {
            if (selObject.setTipo_NFe_Emissao == MODELO.CFe)
            {
                strStatus = "Cupom Fiscal Eletrônico autorizado";
                strHistory += string.Format("{0}>   Cupom Fiscal Eletrônico autorizado e disponível para impressão.", passo) + Environment.NewLine;
            }
            else
            {
                strStatus = "Nota Eletrônica autorizada";
                strHistory += string.Format("{0}>   Nota Fiscal autorizada e disponível para impressão.", passo) + Environment.NewLine;
            }
        }

        /// <summary>
        /// Saves the authorization data first and then sends the optional e-mail. An e-mail failure
        /// therefore reaches the worker's catch blocks after the authorization is already stored.
        /// </summary>
        private void saveReturnNF()
        {
            passo++;
            strStatus = "Salvando dados autorização: " + selObject.Dados_NFe.Codigo_Status.ToString() + " - " + selObject.Dados_NFe.Descricao_Status;
            strHistory += string.Format("{0}>   Salvando dados autorização ", passo) + Environment.NewLine;
            worker.ReportProgress(50);
            MovimentoBLL.saveNfeTransaction(selObject, false);

            passo++;
            strStatus = "Preparando impressão";
            strHistory += string.Format("{0}>   Preparando impressão.", passo) + Environment.NewLine;
            worker.ReportProgress(50);

            passo++;
            this.returnDfeAutorizado();
            worker.ReportProgress(50);

            validaEnviaNfeEmail();
            worker.ReportProgress(100);
        }

        /// <summary>
        /// Runs only when automatic e-mail is on and the client has an NF-e e-mail address. The
        /// report is an NF-e, NFSe or, in any other case, MDF-e report.
        /// </summary>
        private void validaEnviaNfeEmail()
        {
            if (blnEnviarEmail && selObject.Cli_For.getEmailNFe.isNotEmpty())
            {
                XtraReport report = null;
                if (selObject.Dados_NFe.isNfe())
                    report = new NFe_Report(selObject);
                else if (selObject.Dados_NFe.isNFSe())
                    report = new NFSeNacionalReport(selObject);
                else
                    report = new MdfeReport(selObject);

                if (imprimirBoletoAutomaticamente)
                    pdfs = Financeiro_ContaBLL.genPDFBoletos(selObject);
                
                EmailNFeBLL.sendEmailNf(selObject, selObject.Cli_For.getEmailNFe, true, report, pdfsBoletos: pdfs);
                passo++;
                strStatus = "E-mail enviado";
                strHistory += string.Format("{0}>   E-mail enviado.", passo) + Environment.NewLine;
            }
        }

        /// <summary>
        /// The progress value is ignored; every report simply refreshes both labels.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            refreshHistoryAndStatus();
        }

        /// <summary>
        /// Raised on the UI thread after each worker run. A pending restart consumes the flag and
        /// runs again. Otherwise the final Codigo_Status picks the outcome: success with printing,
        /// back while multi-NF is still pending, or retry.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (restartWorker)
            {
                restartWorker = false;
                worker.RunWorkerAsync();
            }
            else
            {
                if (Movimento_NFe.listStatusAutorizada.Contains(selObject.Dados_NFe.Codigo_Status))
                {
                    setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.SUCESSO);

                    // With auto-close on, an NF-e is printed through the operation's custom layout
                    // when one is set. Otherwise the print dialog opens and boletos are printed
                    // after it closes.
                    if (selObject.isNfe() && blnAutoClose)
                    {
                        if (GuidExtension.isNotEmpty(selObject.Operacao.LayoutNFe__Ide))
                            EtiquetaBLL.printLayoutNFe(selObject, EtiquetaReportBLL.get(selObject.Operacao.LayoutNFe__Ide));
                        else
                        {
                            NFe_Print print = new NFe_Print(selObject);
                            print.ShowDialog();
                            imprimirBoleto();
                        }
                    }
                    else if (selObject.isNfce() || selObject.isCfe())
                    {
                        // NFC-e and CF-e print through the permission-checked path and may close
                        // at once. With printing suppressed, focus moves to the print button
                        // instead.
                        if (!blnNaoImprimir)
                        {
                            NFe_Print.checkPermissaoImpressaoNfceCfe(selObject, printChaveAcesso);
                            if (blnAutoClose) this.Close();
                        }
                        else
                            this.btnImprimir.Focus();
                    }
                }
                else if (blnMultiNf && selObject.Dados_NFe.PendenteMultiNf)
                    setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.VOLTAR);
                else
                    setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS.TENTAR_NOVAMENTE);

                // Closes after any completion that was not a restart, whatever the result.
                if (blnForceCloseOnEnd)
                    this.Close();
            }
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e) => printDocumento();

        /// <summary>
        /// Chooses the print route by model: the layout for NF-e with a layout set, the print
        /// dialog for NF-e or MDF-e, and the permission-checked print for NFC-e or CF-e. Boletos
        /// are then printed in every case. Failures only add to the history.
        /// </summary>
        private void printDocumento()
        {
            try
            {
                if (selObject.isNfe() && GuidExtension.isNotEmpty(selObject.Operacao.LayoutNFe__Ide))
                    EtiquetaBLL.printLayoutNFe(selObject, EtiquetaReportBLL.get(selObject.Operacao.LayoutNFe__Ide));
                else if (selObject.isNfe() || selObject.isMdfe())
                {
                    NFe_Print print = new NFe_Print(selObject);
                    print.ShowDialog();
                }
                else if (selObject.isNfce() || selObject.isCfe())
                    NFe_Print.checkPermissaoImpressaoNfceCfe(selObject, printChaveAcesso);
                imprimirBoleto();
            }
            catch (Exception ex)
            {
                strHistory += Environment.NewLine + ex.getExceptionMessage() + Environment.NewLine;
                refreshHistoryAndStatus();
            }
        }

        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            try { disposeTimer(); }
            catch { throw; }
        }

        /// <summary>
        /// Needs a fresh timer because earlier polling disposed the old one. The record is marked
        /// pending again before the worker reruns the whole send. Outside multi-NF mode it throws,
        /// and btnTentarNovamente_Click shows the message.
        /// </summary>
        private void trySendMultiNf()
        {
            if (blnMultiNf)
            {
                timerMultiNf = new System.Timers.Timer();
                setMultiNfe();
                worker.RunWorkerAsync();
            }
            else
                throw new Exception("Multi-NF está desabilitado!");
        }

        /// <summary>
        /// Marks the record pending only when it is not already authorized. The stored status and
        /// emission type are cleared so that the external flow starts from a blank result.
        /// </summary>
        private void setMultiNfe()
        {
            if (!Movimento_NFeBLL.checkDfeIsAutorizado(selObject))
            {
                selObject.Dados_NFe.PendenteMultiNf = true;
                selObject.Dados_NFe.Codigo_Status = 0;
                selObject.Dados_NFe.Descricao_Status = string.Empty;
                selObject.Dados_NFe.Tipo_Emissao = 0;
                Movimento_NFeBLL.updatePendenteMultiNf(selObject.Dados_NFe);
            }
        }

        private void btnTentarNovamente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                trySendMultiNf();
            }
            catch (Exception ex)
            {
                passo++;
                strStatus = ex.getExceptionMessage();
                strHistory += string.Format("{0}>   {1}{2}", passo, ex.getExceptionMessage(), Environment.NewLine);
                refreshHistoryAndStatus();
            }
        }

        private void btnEnviar_Email_Click(object sender, RoutedEventArgs e)
        {
            SaidaUI_Enviar_EmailNFe wind = new SaidaUI_Enviar_EmailNFe(selObject);
            wind.ShowDialog();
        }

        /// <summary>
        /// Switches the NF-e to FSDA emission, regenerates its key, stops any multi-NF wait, saves
        /// and prints without transmitting.
        /// </summary>
        private void btnContingenciaFSDA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selObject.Dados_NFe.Tipo_Emissao = (int)TIPO_EMISSAO.FSDA;
                selObject.Dados_NFe.Chave_Acesso = selObject.genChave_AcessoNF();
                selObject.Dados_NFe.PendenteMultiNf = false;
                MovimentoBLL.saveNfeTransaction(selObject, false);
                printDocumento();
            }
            catch (Exception ex)
            {
                strHistory += Environment.NewLine + ex.getExceptionMessage() + Environment.NewLine;
                refreshHistoryAndStatus();
            }
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Escape hides the window instead of closing it. Enter triggers DFe contingency only while
        /// that button is visible and does not itself have keyboard focus.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Hide();
            else if (e.Key == Key.Return && this.btnEnviar_Contingencia.Visibility == Visibility.Visible && !btnEnviar_Contingencia.IsKeyboardFocused)
            {
                try
                {
                    enviarContingencia();
                }
                catch (Exception ex)
                {
                    passo++;
                    strStatus = ex.getExceptionMessage();
                    strHistory += string.Format("{0}{1}>   {2}{3}", Environment.NewLine, passo, ex.getExceptionMessage(), Environment.NewLine);
                    refreshHistoryAndStatus();
                }
            }
        }

        /// <summary>
        /// CF-e opens the external web validator with the unsigned xml_sat. Other models copy the
        /// signed xml_final and open the in-app validator window, passing true only for NF-e and
        /// NFC-e.
        /// </summary>
        private void btnAbrirValidador_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (selObject.setTipo_NFe_Emissao.Equals(MODELO.CFe))
                {
                    Movimento_NFeBLL.copiarXmlParaValidador(selObject, xml_sat);
                    System.Diagnostics.Process.Start("http://bematechpartners.com.br/wp01/validador_XML_Web/index2.html");
                }
                else
                {
                    string xml = Movimento_NFeBLL.copiarXmlParaValidador(selObject, xml_final);
                    List<MODELO> _validador_RS = new List<MODELO>() { MODELO.NFe, MODELO.NFCe };
                    SaidaUI_WebValidador wind = new  SaidaUIs.SaidaUI_WebValidador(_validador_RS.Contains(selObject.setTipo_NFe_Emissao), xml);
                    wind.setTitle("Validador sefaz RS");
                    wind.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getCompleteExceptionMessage());
            }
        }

        private void btnEnviar_Contingencia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                enviarContingencia(true);
            }
            catch (Exception ex)
            {
                passo++;
                strStatus = ex.getExceptionMessage();
                strHistory += string.Format("{0}{1}>   {2}{3}", Environment.NewLine, passo, ex.getExceptionMessage(), Environment.NewLine);
                refreshHistoryAndStatus();
            }
        }

        /// <summary>
        /// Validates, then sets the contingency type: the branch's SVC type for NF-e,
        /// CONTINGENCIA_DFE otherwise. It regenerates the key, clears any pending multi-NF wait and
        /// saves. For NF-e the contingency flag is dropped and a restart is requested so the worker
        /// transmits again. Other models are printed, unless an NFC-e or CF-e has printing
        /// suppressed and printing is not forced.
        /// </summary>
        private void enviarContingencia(bool forcaImprressao = false)
        {
            Movimento_NFeBLL.validEnviarNotaContingencia(selObject);
            selObject.Dados_NFe.Tipo_Emissao = selObject.isNfe() ? selObject.Filial.getTipoContingenciaSVC() : (int)TIPO_EMISSAO.CONTINGENCIA_DFE;
            selObject.Dados_NFe.Chave_Acesso = selObject.genChave_AcessoNF();
            selObject.Dados_NFe.PendenteMultiNf = false;
            MovimentoBLL.saveNfeTransaction(selObject, false);

            this.strHistory += string.Format("{0}>   Contingência gerada {1}", ++this.passo, Environment.NewLine);

            if (selObject.isNfe())
            {
                this.blnEnviarContingencia = false;
                this.restartWorker = true;
                if (worker.IsBusy)
                    worker.CancelAsync();
            }
            else
            {
                if (!(selObject.isNfce() || selObject.isCfe()) || !blnNaoImprimir || forcaImprressao)
                {
                    this.printDocumento();
                    // The auto-close is queued at ContextIdle so that it runs after the printing
                    // work already queued on the UI thread.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        if (blnAutoClose)
                            this.Close();
                    }));
                }
            }
        }
        /// <summary>
        /// btnVoltar is not in this list, so it is never collapsed here.
        /// </summary>
        void hideAllButton()
        {
            btnTentarNovamente.Visibility = btnImprimir.Visibility = btnEnviar_Email.Visibility = btnAbrirValidador.Visibility = btnEnviar_Contingencia.Visibility = btnContingenciaFSDA.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Queues the layout change on the UI thread so the worker and the timer can call it. All
        /// other buttons are collapsed first, then the chosen set is shown. In the retry layout,
        /// retry appears only in multi-NF mode, DFe contingency only for NFC-e, and FSDA only for
        /// NF-e when the branch enables it.
        /// </summary>
        void setupButtons(SaidaUI_EnviarNFe.TIPO_BUTTONS tipoBtns)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.hideAllButton();

                if (tipoBtns.Equals(SaidaUI_EnviarNFe.TIPO_BUTTONS.SUCESSO))
                {
                    btnImprimir.Visibility = btnEnviar_Email.Visibility = Visibility.Visible;
                    btnImprimir.Focus();
                }
                else if (tipoBtns.Equals(SaidaUI_EnviarNFe.TIPO_BUTTONS.TENTAR_NOVAMENTE))
                {
                    btnTentarNovamente.Visibility = blnMultiNf ? Visibility.Visible : Visibility.Collapsed;
                    btnAbrirValidador.Visibility = Visibility.Visible;
                    btnEnviar_Contingencia.Visibility = selObject.isNfce() ? Visibility.Visible : Visibility.Collapsed;
                    btnContingenciaFSDA.Visibility = selObject.isNfe() && Login.get.Filial.AtivaContingenciaFSDA ? Visibility.Visible : Visibility.Collapsed;

                    // For CF-e the contingency button is disabled instead of focused, since CF-e
                    // cannot be sent in contingency.
                    if (!selObject.setTipo_NFe_Emissao.Equals(MODELO.CFe))
                        btnEnviar_Contingencia.Focus();
                    else
                        btnEnviar_Contingencia.IsEnabled = false;
                }
                else if (tipoBtns.Equals(SaidaUI_EnviarNFe.TIPO_BUTTONS.SEM_RESPOSTA))
                {
                    btnTentarNovamente.Visibility = Visibility.Visible;

                    btnEnviar_Contingencia.Visibility = selObject.isNfce() ? Visibility.Visible : Visibility.Collapsed;

                    if (selObject.isNfce())
                        btnEnviar_Contingencia.Focus();
                    else
                        btnEnviar_Contingencia.IsEnabled = false;
                }
                else
                {
                    btnVoltar.Visibility = Visibility.Visible;
                    btnVoltar.Focus();
                }
            }));
        }

        /// <summary>
        /// The exit date is derived from the new emission date, and the key is regenerated
        /// afterwards. Both must follow every date change before a protocol query is built.
        /// </summary>
        void atualizaDataEmissao(DateTime dataEmissao)
        {
            selObject.Dados_NFe.Data_Emissao = dataEmissao;
            selObject.Dados_NFe.Data_Saida = selObject.getData_SaidaForNFe(selObject.Dados_NFe.Data_Emissao);
            selObject.Dados_NFe.Chave_Acesso = selObject.genChave_AcessoNF();
        }

        /// <summary>
        /// Uses the PDV setting when a PDV exists, otherwise the Gourmet setting, and otherwise
        /// false. Either window type sets the result. An exception is shown and counts as not
        /// validated.
        /// </summary>
        private bool callLiberarPassword(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type)
        {
            bool isOk = false;

            try
            {
                if (Login.get.PDV?.UsarSenhaBarras ?? (Login.get.Gourmet?.UsarSenhaBarras ?? false))
                {
                    var wind = new Venda_RapidaUI_ExigeSenha(tela, false, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    wind.ShowDialog();
                    isOk = wind.blnValidado;
                }
                else
                {
                    var wind = new Venda_RapidaUI_ExigeSenhaUser(Tela.NaoPermiteEmitirNfceComNfe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    wind.ShowDialog();
                    isOk = wind.blnValidado;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }

            return isOk;
        }

        /// <summary>
        /// Runs only for an NF-e that is authorized or pending and only when automatic boletos were
        /// requested. The boleto window opens only for non-empty HTML, but boletoImpresso is set in
        /// either case.
        /// </summary>
        void imprimirBoleto()
        {
            if ((selObject.NFe.isAutorizada() || selObject.NFe.isPendente()) && imprimirBoletoAutomaticamente)
            {
                string html = string.Empty;
                html = Financeiro_ContaBLL.genHTMLBoletos(selObject);

                if (html.isNotEmpty())
                    new SaidaUI_Boletos(selObject, html).Show();

                boletoImpresso = true;
            }
        }
    }
}
