/*
 * Runs one TEF card or PIX payment on a BackgroundWorker that starts as soon as the control is
 * built, and shows progress as a status line and a numbered history. The worker takes one of two
 * paths: it validates and pays the movement through MovimentoBLL, or it processes a given
 * financial movement through TransacaoVendaTefBLL. SiTef messages, PIX QR code content and input
 * requests come back through Progress objects whose handlers run on the UI thread. Both threads
 * write strHistory under historyLock. The owner window cannot close until the worker has
 * completed, and cancelling goes through a permission check that may ask for a password.
 */
using BLL;

using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using System.ComponentModel;
using System.Windows.Media.Animation;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using Util;
using System.Windows.Threading;
using DAL;
using DevExpress.Xpf.Printing;
using System.Runtime.InteropServices.ComTypes;
using MibeVio.Comercial.SaidaUIs;
using Newtonsoft.Json.Converters;
using Entity.Tef.SoftwareExpress;

namespace MibeVio.Comercial
{
    public partial class SaidaUI_EnviarTEF : UserControl, IDisposable, MibeVio.Interfaces.IBuildable
    {
        /// <summary>
        /// Both are replaced by the constructor's arguments; the initial instances only remain when
        /// the parameterless constructor is used.
        /// </summary>
        public Entity.FormaPagamento selForma = new Entity.FormaPagamento();
        public Movimento selMov = new Entity.Movimento();
        bool cliAtraso;
        bool caixaAberto;
        decimal totalTroco;
        bool imprimirTEF;


        /// <summary>
        /// TerminouExecucao is raised on success from RunWorkerCompleted, after an error from
        /// OnProgressChanged, or after an authorised cancel. ExceptionRaised is raised from DoWork,
        /// so its handlers run on the worker thread.
        /// </summary>
        public event EventHandler TerminouExecucao;
        public event EventHandler ExceptionRaised;
        /// <summary>
        /// Window settings exposed through IBuildable; only ShowIcon has a public setter, so the
        /// others keep the defaults of their backing fields.
        /// </summary>
        public WindowStartupLocation WindowStartupLocation
        {
            get
            {
                return windowStartupLocation;
            }
            private set
            {
                windowStartupLocation = value;
            }
        }
        public WindowStyle WindowStyle
        {
            get
            {
                // Every read of this property also sets the control's border thickness to 1.
                BorderThickness = new System.Windows.Thickness(1);
                return windowStyle;
            }
            private set
            {
                windowStyle = value;
            }
        }
        public ResizeMode ResizeMode
        {
            get
            {
                return resizeMode;
            }
            private set
            {
                resizeMode = value;
            }
        }
        public string Title
        {
            get
            {
                return title;
            }
            private set
            {
                title = value;
            }
        }
        public double WindowWidth
        {
            get
            {
                return windowWidth;
            }
            private set
            {
                windowWidth = value;
            }
        }
        public double WindowHeight
        {
            get
            {
                return windowHeight;
            }
            private set
            {
                windowHeight = value;
            }
        }
        public bool ShowIcon
        {
            get
            {
                return showIcon;
            }
            set
            {
                showIcon = value;
            }
        }

        public void Dispose() { }

        readonly BackgroundWorker worker = new BackgroundWorker();
        public string strStatus = String.Empty;
        string strHistory = String.Empty;
        readonly object historyLock = new object();

        /// <summary>
        /// Step counter printed at the start of history lines; DoWork sets it to 1 when it starts,
        /// and both the worker and the cancel button increment it.
        /// </summary>
        int passo = 0;
        /// <summary>
        /// Amount to pay; on the movement path it is replaced by the value efetuaPagamento returns.
        /// </summary>
        decimal valorPago = new decimal();
        /// <summary>
        /// retornouErro is set only by DoWork's catch blocks; terminouExecucao is set only by
        /// RunWorkerCompleted, and it is what lets the owner window close.
        /// </summary>
        bool retornouErro = false;
        bool terminouExecucao = false;
        /// <summary>
        /// Chooses the worker path: true pays selMov through MovimentoBLL, false sends
        /// movimentoFinanceiroProcessTef to TransacaoVendaTefBLL.
        /// </summary>
        bool gerarMovimentoFinanceiroNatela = true;

        private Movimento_Financeiro.TIPO troco = Movimento_Financeiro.TIPO.Normal;
        /// <summary>
        /// The constructor overwrites this with its argument, which defaults to null, so the false
        /// path relies on a movement being passed in.
        /// </summary>
        private Movimento_Financeiro movimentoFinanceiroProcessTef = new Movimento_Financeiro();

        Entity.Parameter.TefProgressoParameter tefProgressoParameter = new Entity.Parameter.TefProgressoParameter();
        /// <summary>
        /// These are handed to the TEF code inside tefProgressoParameter. They are created while
        /// the control is constructed on the UI thread, so each Progress captures that thread's
        /// context and its handler runs there.
        /// </summary>
        System.Progress<string> progressoMensagem = new System.Progress<string>();
        System.Progress<string> progressoPixQrCode = new System.Progress<string>();
        System.Progress<bool> progressoShowInput = new System.Progress<bool>();

        Comercial.SaidaUIs.QrCodeUI windowQrCode = null;
        /// <summary>
        /// Static, so shared by every instance: owner is reassigned by whichever control loads
        /// last, and pass and passUser hold the latest password dialogs so Owner_Closing can close
        /// them.
        /// </summary>
        static Window owner;
        static Venda_RapidaUI_ExigeSenha pass;
        static Venda_RapidaUI_ExigeSenhaUser passUser;
        bool pixSaque = false;

        private WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterScreen;

        private WindowStyle windowStyle = WindowStyle.None;

        private ResizeMode resizeMode = ResizeMode.NoResize;

        private string title = "Enviar TEF";

        private double windowWidth = 555;
        private double windowHeight = 427;

        private bool showIcon = false;


        /// <summary>
        /// Stores the arguments and starts the worker through InitializeWindow, so the payment
        /// begins before the control is shown.
        /// </summary>
        public SaidaUI_EnviarTEF(Movimento mov, FormaPagamento fpg, decimal valorPag, Movimento_Financeiro.TIPO troco
            , bool clienteAtraso, bool obrigaCxAberto, decimal trocoValor = 0, bool imprimir = false, bool gerarMovimentoFinanceiroNatela = true
            , Movimento_Financeiro movimentoFinanceiroProcessTef = null, bool pixSaque = false)
        {
            InitializeComponent();

            selMov = mov;
            selForma = fpg;
            strStatus = String.Empty;
            valorPago = valorPag;
            this.troco = troco;
            cliAtraso = clienteAtraso;
            caixaAberto = obrigaCxAberto;
            totalTroco = trocoValor;
            imprimirTEF = imprimir;
            this.pixSaque = pixSaque;
            this.gerarMovimentoFinanceiroNatela = gerarMovimentoFinanceiroNatela;
            this.movimentoFinanceiroProcessTef = movimentoFinanceiroProcessTef;

            this.IsVisibleChanged += SaidaUI_EnviarTEF_IsVisibleChanged;
            InitializeWindow();
        }

        /// <summary>
        /// Runs each time visibility changes. The owner keeps at most one Closing handler from
        /// this control.
        /// </summary>
        private void SaidaUI_EnviarTEF_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            if (owner == null) return;
            owner.Closing -= Owner_Closing;
            owner.Closing += Owner_Closing;
        }

        /// <summary>
        /// Cancels every close attempt until the worker has completed; after that, it also closes
        /// any password dialog that is still enabled.
        /// </summary>
        private void Owner_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (terminouExecucao)
            {
                if (pass?.IsEnabled == true) pass.Close();
                if (passUser?.IsEnabled == true) passUser.Close();
            }
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Builds only the visual tree: no worker, progress handlers or visibility hook are set up,
        /// and nothing is sent.
        /// </summary>
        public SaidaUI_EnviarTEF()
        {
            InitializeComponent();
        }

        private void InitializeWindow()
        {
            // Stored in the static owner, which becomes the Owner of the password dialogs.
            Loaded += (o, e) => { owner = Window.GetWindow(this); };
            // The cancel button's visibility depends on whether the AppDomain's friendly name
            // contains WebPrinter.
            btnCancelar.Visibility = (!AppDomain.CurrentDomain.FriendlyName.Contains("WebPrinter")).toVisibility(false);
            lblValor.Text = valorPago.ToString();
            strHistory = String.Empty;
            strStatus = String.Empty;

            progressoMensagem.ProgressChanged += ProgressoMensagem_ProgressChanged;
            progressoPixQrCode.ProgressChanged += ProgressoPixQrCode_ProgressChanged;
            progressoShowInput.ProgressChanged += ProgressoShowInput_ProgressChanged;
            tefProgressoParameter.ProgressoMensagem = progressoMensagem;
            tefProgressoParameter.ProgressoPixQrCode = progressoPixQrCode;
            tefProgressoParameter.ProgressoShowInput = progressoShowInput;

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Every handler is wired before this call, so no progress or completion event is
            // raised before it has a handler.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Opens TefInputUI modally whatever the show value is; the window's cancelar event runs
        /// the permission check in callLiberarPassword.
        /// </summary>
        public static void ProgressoShowInput_ProgressChanged(object sender, bool show)
        {
            Comercial.SaidaUIs.TefInputUI wInput = new Comercial.SaidaUIs.TefInputUI();
            wInput.cancelar += callLiberarPassword;
            wInput.ShowDialog();
        }

        private void ProgressoPixQrCode_ProgressChanged(object sender, string conteudoPix)
        {
            // Non-empty content opens a non-modal QR code window. Empty content closes the open
            // one, clearing TefInput.IsClosedByUser before Close and restoring TefInput defaults
            // after it.
            if (conteudoPix.isNotEmpty())
            {
                this.windowQrCode = new Comercial.SaidaUIs.QrCodeUI(conteudoPix, true);
                this.windowQrCode.Show();
            }
            else if (windowQrCode?.IsInitialized == true)
            {
                TefInput.IsClosedByUser = false;
                this.windowQrCode.Close();
                TefInput.setDefaultValues();
            }
        }

        private void ProgressoMensagem_ProgressChanged(object sender, string retornoSiTef)
        {
            // The lock is needed because DoWork appends to strHistory on the worker thread.
            lock (historyLock) strHistory = strHistory + retornoSiTef + Environment.NewLine;
            lblHistorico.Text = strHistory;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                passo = 1;
                strStatus = "Enviando TEF...";
                // Replaces the history with a single first line, so text from any earlier run is
                // dropped.
                lock (historyLock) strHistory = $"{passo}>   Enviando TEF" + Environment.NewLine;
                worker.ReportProgress(10);

                if (gerarMovimentoFinanceiroNatela)
                {
                    // Validation runs first; if it throws, no payment is attempted and a catch
                    // block records the message.
                    MovimentoBLL.validPagamentoTEF(selMov, valorPago, selForma);
                    // tefProgressoParameter carries the three Progress objects, which is how
                    // messages, the PIX QR code and input requests reach this control during the
                    // call.
                    valorPago = MovimentoBLL.efetuaPagamento(selMov, troco, cliAtraso, false, false, selForma
                        , valorPago, caixaAberto, totalTroco, imprimirTEF, true, null, tefProgressoParameter);
                }
                else
                {
                    BLL.Tef.TransacaoVendaTefBLL.efetuar(movimentoFinanceiroProcessTef, tefProgressoParameter, pixSaque, totalTroco);
                }

                // Reporting 80 disables the cancel button in OnProgressChanged. The error paths
                // also report 80, so cancel is turned off once the operation ends either way.
                worker.ReportProgress(80);
                passo = passo + 1;
                strStatus = "Operação Finalizada... ";
                lock (historyLock) strHistory = strHistory + $"{passo}>   A operação TEF foi finalizada" + Environment.NewLine;
                worker.ReportProgress(100);
            }
            catch (ExceptionFP f)
            {
                // Both catch blocks set retornouErro, so RunWorkerCompleted leaves the control
                // open with the message visible. The exception is not rethrown, so e.Error in
                // RunWorkerCompleted stays null.
                retornouErro = true;
                strStatus = f.getExceptionMessage();
                lock (historyLock) strHistory = strHistory + "Erro: " + f.getExceptionMessage();
                worker.ReportProgress(80);

                if (ExceptionRaised != null) ExceptionRaised(this, new EventArgs());

            }
            catch (Exception y)
            {
                retornouErro = true;
                strStatus = "Error: " + y.getExceptionMessage();
                lock (historyLock) strHistory = strHistory + "Error: " + y.getExceptionMessage();
                worker.ReportProgress(80);
                if (ExceptionRaised != null) ExceptionRaised(this, new EventArgs());

            }
        }

        void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Copies the shared status and history into the labels on the UI thread and scrolls to
            // the latest line.
            lblResult.Text = strStatus;
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            if (e.ProgressPercentage == 80) btnCancelar.IsEnabled = false; ;
            App.DoEvents();
            // Runs only when an error has been recorded and a progress report arrives after
            // RunWorkerCompleted has set terminouExecucao, such as the report from the cancel
            // button.
            if (retornouErro && terminouExecucao)
            {
                // Unless the branch uses the PayGo API and nothing subscribes to TerminouExecucao,
                // it waits about five seconds (10 × 500 ms) while pumping events.
                if (!Login.get.Filial.isTefPayGoApi() || TerminouExecucao != null)
                {
                    for (int i = 1; i <= 10; i++)
                    {
                        App.DoEvents(); System.Threading.Thread.Sleep(500);
                    }
                }

                TerminouExecucao?.Invoke(this, new EventArgs());
                // Closing is queued at background priority; inside a Window it happens only while
                // DialogResult is still null, so a window that already has a result is not closed
                // again.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    if (Parent is Window)
                    {
                        if (((Window)Parent).DialogResult == null)
                            this.Close(false);
                    }
                    else
                        this.Close(false);

                }));
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork ends, whether it succeeded or failed; from this
            // point the owner window may close.
            terminouExecucao = true;
            Login.get.Executando_TEF = false;
            // The QR code window is closed in both cases, using the same TefInput steps as the
            // progress handler.
            if (windowQrCode?.IsInitialized == true)
            {
                TefInput.IsClosedByUser = false;
                this.windowQrCode.Close();
                TefInput.setDefaultValues();
            }
            // On error the control stays open, and closing is left to the user or to
            // OnProgressChanged.
            if (!retornouErro)
            {
                TerminouExecucao?.Invoke(this, new EventArgs());
                this.Close(true);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Reporting 50 only refreshes the labels; the worker keeps running in both branches.
            passo++;
            strStatus = "Abortando TEF... ";
            strHistory = strHistory + $"{passo}>   Solicitando cancelamento da operação TEF" + Environment.NewLine;
            worker.ReportProgress(50);

            // If permission is granted, the TEF flag is cleared and TerminouExecucao is raised;
            // otherwise a resume line is added and is shown only if the worker is still busy.
            if (callAbortTef(Tela.Cancelar_TEF, TipoPermissionEnumerator.Permitir))
            {
                Login.get.Executando_TEF = false;
                if (TerminouExecucao != null)
                    TerminouExecucao(this, new EventArgs());
            }
            else
            {
                passo++;
                strStatus = "Senha inválida... ";
                strHistory = strHistory + $"{passo}>   Retomando operação TEF" + Environment.NewLine;
                if (worker.IsBusy) worker.ReportProgress(10);

            }
        }

        /// <summary>
        /// The first check always uses Tela.Cancelar_TEF with Permitir; telaPermissao, type and
        /// validaPermissaoNegativa only reach the dialogs. Without that permission, a
        /// barcode-password dialog is shown when the PDV has UsarSenhaBarras set, otherwise a
        /// user-password dialog, and the dialog's blnValidado is the result.
        /// </summary>
        static bool callLiberarPassword(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            bool valido = PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_TEF, TipoPermissionEnumerator.Permitir);

            if (!valido)
            {
                if (Login.get.PDV?.UsarSenhaBarras == true)
                {
                    try
                    {
                        // Kept in the static field so Owner_Closing can close it; Topmost and the
                        // loaded owner keep it above the TEF window.
                        pass = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, TipoPermissionEnumerator.Permitir);
                        pass.Topmost = true;
                        pass.Owner = owner;
                        pass.ShowDialog();
                        valido = pass.blnValidado;
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    passUser = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
                    passUser.Topmost = true;
                    passUser.Owner = owner;
                    passUser.ShowDialog();
                    valido = passUser.blnValidado;
                }
            }

            return valido;
        }

        /// <summary>
        /// Wraps callLiberarPassword so that a failing dialog yields false, with the message in the
        /// status and history, instead of an exception in the click handler.
        /// </summary>
        bool callAbortTef(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            try
            {

                return callLiberarPassword(telaPermissao, type, validaPermissaoNegativa);

            }
            catch (Exception ex)
            {
                strStatus = ex.getExceptionMessage();
                strHistory = strHistory + "Erro: " + ex.getExceptionMessage();
                if (worker.IsBusy) worker.ReportProgress(10);
                return false;
            }
        }
    }
}
