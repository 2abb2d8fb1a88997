/*
 * Shows a window that connects to the turnstiles configured for the logged-in user's branch, polls
 * them on a background task and shows their status, access history and errors. The constructor and
 * biConectar_ItemClick load CatracaConfig and call iniciarConexao, which opens the connection and
 * starts loopingConsultaCatracas through callTaskLooping. The UI thread and the worker share the
 * executarLooping flag, the cancellation token and the text fields, and the worker writes to the
 * labels through Dispatcher.Invoke. stopLooping clears the flag, cancels and awaits the task, and
 * only then closes the communication port.
 */
using DevExpress.Xpf.Core;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using Entity;
using Util.Extensions;
using BLL;
using BLL.Configs;
using BLL.Catraca.TopData;
using Entity.Configs;
using System.Threading;
using System.Threading.Tasks;
using Entity.Catraca;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using System.Text;
using DevExpress.Xpf.LayoutControl;
using System.Drawing;
using System.Windows.Resources;

namespace Catraca
{
    public partial class PrincipalUI : ThemedWindow
    {
        /// <summary>
        /// Holds the running poll task. callTaskLooping returns it instead of starting a second
        /// task, so iniciarConexao sets it to null before each new start.
        /// </summary>
        private Task taskLooping { get; set; }
        /// <summary>
        /// Number and status text for each device. It is rebuilt from empty on every pass and on
        /// every label refresh.
        /// </summary>
        private string catracasCadastradas { get; set; } = string.Empty;
        /// <summary>
        /// Access records are appended on every pass, and nothing in this class clears them.
        /// </summary>
        private string historicoConsultadas { get; set; }
        private CatracaConfig catracaConfig { get; set; }

        private System.Windows.Forms.NotifyIcon notifyIcon { get; set; } = new System.Windows.Forms.NotifyIcon();
        /// <summary>
        /// Condition of the poll loop. It is set true just before the task starts and false by
        /// stopLooping and biEncerrar_ItemClick.
        /// </summary>
        private bool executarLooping { get; set; } = false;
        /// <summary>
        /// Passed by ref to definiConexao, then replaced after a successful connect. The loop
        /// appends one line for each failing device.
        /// </summary>
        private StringBuilder erros = new StringBuilder();
        /// <summary>
        /// A new source is created on every connect, so a cancel from an earlier disconnect does
        /// not affect a later loop.
        /// </summary>
        private CancellationTokenSource tokenSource { get; set; }
        private CancellationToken token { get; set; }

        /// <summary>
        /// Applies the user's theme, loads the branch configuration, fills the terminal label and
        /// connects at once. Any failure is shown in a message box.
        /// </summary>
        public PrincipalUI()
        {
            try
            {
                InitializeComponent();
                ThemeManager.SetThemeName(this, Login.get.User.getTheme());

                catracaConfig = CatracaConfigBLL.get(Login.get.Filial.Codigo);
                this.updateLabelCatracasConectadas();
                this.iniciarConexao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// With no configured devices, it disables Disconnect and returns without starting a loop.
        /// A bad return code throws before any state changes, so the status bar shows the error and
        /// no loop starts.
        /// </summary>
        private void iniciarConexao()
        {
            try
            {
                this.bStatus.resetContent();
                if (catracaConfig.catracasConfiguradas.isEmpty())
                {
                    this.biDesconectar.IsEnabled = false;
                    return;
                }

                // Only the first configured device is passed, together with the whole
                // configuration.
                byte codigoRetorno = CatracaTopDataBLL.definiConexao(catracaConfig.catracasConfiguradas.FirstOrDefault(), catracaConfig, ref this.erros);
                this.isValidConectarCatraca(codigoRetorno);

                this.biConectar.IsEnabled = false;
                this.executarLooping = true;
                this.erros = new StringBuilder();
                this.tokenSource = new CancellationTokenSource();
                this.token = this.tokenSource.Token;
                // Without this reset, a reconnect would get back the old finished task, and no
                // polling would start.
                this.taskLooping = null;
                this.callTaskLooping();
            }
            catch (Exception ex)
            {
                this.biDesconectar.IsEnabled = false;
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biConectar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Reloads on each click so the current registered devices are used.
                catracaConfig = CatracaConfigBLL.get(Login.get.Filial.Codigo);
                if (catracaConfig.catracasConfiguradas.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Não existem catracas cadastradas!");

                // Enabled before connecting. iniciarConexao disables it again if the list is empty
                // or the connection fails.
                this.biDesconectar.IsEnabled = true;
                this.iniciarConexao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void isValidConectarCatraca(byte codigoRetorno)
        {
            // A failed code is cast to the return-code enum so that its description goes into the
            // exception text.
            if (!CatracaTopDataBLL.dllExecutadaComSucesso(codigoRetorno))
                throw new Exception("Erro: " + ((Entity.Enumerators.CatracaEnumerators.TopData.RetornoGeralFuncoesCatracaEnumerator)codigoRetorno).toStringDescription());
        }

        private Task callTaskLooping()
        {
            if (this.taskLooping != null)
                return this.taskLooping;

            this.taskLooping = this.startWork(token);
            return this.taskLooping;
        }

        /// <summary>
        /// Runs the loop on a thread-pool thread at below-normal priority. Exceptions are caught
        /// here and sent to the status bar.
        /// </summary>
        private async Task startWork(CancellationToken cancellationToken)
        {
            try
            {
                await Task.Run(() =>
                {
                    Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                    this.loopingConsultaCatracas();

                }, cancellationToken);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each pass clears the status text and checks for cancellation. It then queries every
        /// device in turn, with a 5 ms pause after each one, and pushes the results to the labels.
        /// Cancellation is seen only at the start of a pass, so a pass that has begun always
        /// finishes.
        /// </summary>
        private void loopingConsultaCatracas()
        {
            // Captured once, so a later connect that replaces this.token does not change the token
            // this loop checks.
            CancellationToken tokenLooping = this.token;
            while (this.executarLooping)
            {
                this.catracasCadastradas = string.Empty;

                if (tokenLooping.IsCancellationRequested)
                    return;

                foreach (CatracaTopData catraca in this.catracaConfig.catracasConfiguradas)
                {
                    try
                    {
                        CatracaTopDataBLL.selecionaEstadoAtual(catraca);
                        this.historicoConsultadas += catraca.getRegistroAcesso();
                        this.catracasCadastradas += catraca.getStrNumeroAndStatus();
                    }
                    catch (Exception ex)
                    {
                        // A failing device is logged, and the pass goes on with the rest.
                        this.erros.AppendLine(catraca.newLineExpection(ex));
                    }
                    Thread.Sleep(5);
                }

                this.updateLabels();
                // Invoke blocks the worker until the UI thread has updated the label.
                this.lblTerminais.Dispatcher.Invoke(new Action(() =>
                {
                    lblTerminais.Text = catracasCadastradas;
                    lblTerminais.ScrollToEnd();
                }));
            }
        }

        /// <summary>
        /// Runs from the Disconnect click as async void, so the UI thread is not blocked while the
        /// pass finishes.
        /// </summary>
        private async void stopLooping()
        {
            try
            {
                // The flags change and the current pass is awaited before the communication port
                // is closed.
                this.executarLooping = false;
                this.biDesconectar.IsEnabled = false;
                // Cancel comes before the await so the loop stops after its current pass, and only
                // then is the port closed.
                this.tokenSource.Cancel();
                if (this.taskLooping != null)
                    await this.taskLooping;

                EasyInnerDLL.FecharPortaComunicacao();

                this.catracasCadastradas = string.Empty;

                this.biConectar.IsEnabled = true;
                // Reloads the configuration so the terminal label shows the status after the
                // disconnect.
                this.catracaConfig = CatracaConfigBLL.get(Login.get.Filial.Codigo);
                this.updateLabelCatracasConectadas();
                this.bStatus.Content = "Catracas desconectadas com sucesso!";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The history is always replaced. The errors box is shown only when the log has text, and
        /// nothing here hides it again.
        /// </summary>
        private void updateLabels()
        {
            this.lblHistorico.Dispatcher.Invoke(new Action(() =>
            {
                lblHistorico.Text = this.historicoConsultadas;
                lblHistorico.ScrollToEnd();
            }));

            this.lblErros.Dispatcher.Invoke(new Action(() =>
            {
                if (this.erros.ToString().isNotEmpty())
                {
                    this.groupBoxErros.Visibility = Visibility.Visible;
                    this.lblErros.Text = this.erros.ToString();
                    this.lblErros.ScrollToEnd();
                }
            }));
        }

        /// <summary>
        /// Builds the text on the calling thread, then marshals only the label update to the UI
        /// thread.
        /// </summary>
        private void updateLabelCatracasConectadas()
        {
            this.catracasCadastradas = string.Empty;
            foreach (CatracaTopData catraca in this.catracaConfig.catracasConfiguradas)
                this.catracasCadastradas += catraca.getStrNumeroAndStatus();

            lblTerminais.Dispatcher.Invoke(new Action(() =>
            {
                lblTerminais.Text = catracasCadastradas;
                lblTerminais.ScrollToEnd();
            }));
        }

        private void callConfiguracao()
        {
            try
            {
                GerenciadorCatracaUIConfig gerenciadorCatracaUIConfig = new GerenciadorCatracaUIConfig();
                gerenciadorCatracaUIConfig.ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads the icon from a pack URI resource. A click on the tray icon brings the window
        /// back.
        /// </summary>
        private void configureNotifyIcon()
        {
            StreamResourceInfo bmp = Application.GetResourceStream(new Uri("pack://application:,,,/Catraca;component/Resources/img/catraca.ico"));
            this.notifyIcon.Icon = new Icon(bmp.Stream);
            this.notifyIcon.Text = this.notifyIcon.BalloonTipTitle = "Catracas - Mibevio";
            notifyIcon.BalloonTipText = "Executando em segundo plano";
            notifyIcon.Click += NotifyIcon_Click;
        }

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            this.configureNotifyIcon();
        }


        /// <summary>
        /// While a loop runs, the user must confirm. Yes closes the port and ends the process
        /// without awaiting the task. No leaves everything running.
        /// </summary>
        private void biEncerrar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (this.executarLooping)
                {
                    if (MessageBox.Show("Foi detectada uma sincronização no momento. Deseja realmente interrompe-la?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes))
                    {
                        this.executarLooping = false;
                        EasyInnerDLL.FecharPortaComunicacao();
                        Environment.Exit(0);
                    }
                }
                else
                    Environment.Exit(0);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void NotifyIcon_Click(object sender, EventArgs e) => CommonBLL.showWindowInBackground(this.notifyIcon, this);

        /// <summary>
        /// Hides the window to the tray icon, which the Click handler uses to show it again.
        /// </summary>
        private void biOcultar_ItemClick(object sender, ItemClickEventArgs e) => CommonBLL.hideWindowInBackground(this.notifyIcon, this);

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => this.callConfiguracao();

        private void biDesconectar_ItemClick(object sender, ItemClickEventArgs e) => this.stopLooping();
    }
}
