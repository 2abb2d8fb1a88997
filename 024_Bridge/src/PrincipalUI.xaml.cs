/*
 * Code-behind for the main ribbon window. It starts the module, switches the panel shown for each
 * integration, and starts the background syncs. On load, OnLoaded calls inicializaTela, which runs
 * startModuloBridge and then initializeModules. startModuloBridge checks the connection, loads the
 * branch and the config into Login.get, tests the server, and then either runs first-time setup or
 * calls callLogin. Most integrations use the same three methods. setupWindowFor* shows one status
 * panel and its buttons. execSync* is a manual run: it checks the worker, logs in, clears the
 * history, stores a start date in an initialDateToSync* field and starts that BackgroundWorker.
 * initialize* is the automatic start and runs only when the integration is enabled. Most click
 * handlers catch exceptions and pass the message to bStatusRefresh.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Util;
using DevExpress.Xpf.Bars;
using System;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Forms;
using System.Threading;
using System.Windows;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using BLL.Mercos;
using BLL.CcmPedido;
using BLL.TelriBex;
using BLL;

namespace Bridge
{
    public partial class PrincipalUI : DXRibbonWindow
    {
        /// <summary>
        /// Only workerBridge is checked and cancelled here, so a running Mercos, MDe or other
        /// worker is not stopped by this button. Cancellation is cooperative: CancelAsync only sets
        /// CancellationPending, and the worker's own code has to check it.
        /// </summary>
        private void biCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (workerBridge.IsBusy) //Uma vez que o botão cancelar é exibido em todas as telas, ele fica habilitado mesmo quando não tem nenhuma cydaro rodando.
                {
                    // The Bridge run is cancelled only on a Yes answer. Answering No leaves it
                    // running untouched.
                    if (System.Windows.MessageBox.Show("Foi detectada uma importação no momento. Deseja realmente interrompe-la?", string.Empty,
                        MessageBoxButton.YesNo, MessageBoxImage.Exclamation).Equals(MessageBoxResult.Yes))
                    {
                        // The wait message is set before CancelAsync because the worker keeps
                        // running until its code notices the pending cancellation.
                        bStatus.Content = "Aguarde cancelamento da cydaro...";

                        // If the worker was not created with WorkerSupportsCancellation,
                        // CancelAsync throws InvalidOperationException. The catch below then shows
                        // that message in the status bar.
                        workerBridge.CancelAsync();
                        // The flag records that the user asked to cancel. It is set only after
                        // CancelAsync has returned without throwing.
                        cydaroCancelada = true;
                    }
                }
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        /// <summary>
        /// There is no try/catch here, so anything callConfigurar throws leaves this handler.
        /// </summary>
        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callConfigurar();
        }

        /// <summary>
        /// Hides the window to the tray. The same call is used at startup when the open mode is 1.
        /// </summary>
        private void biOcultar_ItemClick(object sender, ItemClickEventArgs e)
        {
            minimizeToTray();
        }

        #region MULTI NF
        /// <summary>
        /// If workerMultiNF is busy, execSyncMultiNf throws ExceptionFP, and the catch puts its
        /// message in the status bar.
        /// </summary>
        private void biEnviarMultiNf_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                execSyncMultiNf();
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        /// <summary>
        /// Only switches the visible panel and buttons to Multi-NF. No sync is started.
        /// </summary>
        private void biMultiNf_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForMultiNf();
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion MULTI NF

        #region BRIDGE
        /// <summary>
        /// The bare catch clears the status bar instead of showing the error, so a failure while
        /// switching panels leaves no message.
        /// </summary>
        private void biBridge_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForBridge();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        /// <summary>
        /// Syncs again from the last sync date; "Cadastros" hands on no date, which runSyncBridge
        /// reads as every record at once.
        /// </summary>
        private void biSyncUltima_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                // BridgeLastSync comes from the config that startModuloBridge loaded into
                // Login.get.Bridge.
                execSyncBridge(Login.get.Bridge.BridgeLastSync);
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        /// <summary>
        /// Manual full Bridge run. It clears the status bar and hands execSyncBridge the default
        /// date instead of the last sync date.
        /// </summary>
        private void biSyncCadastro_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                // Tool.getDefaultDateTime() becomes initialDateToSync, which callSyncProcess
                // passes on to runSyncBridge.
                execSyncBridge(Tool.getDefaultDateTime());
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion BRIDGE

        #region MERCOS
        /// <summary>
        /// Same pattern as the other panel switches: errors are swallowed and the status bar is
        /// cleared.
        /// </summary>
        private void biMercos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForMercos();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        /// <summary>
        /// execSyncMercos logs in and clears the Mercos history before starting workerMercos. It
        /// throws ExceptionFP if that worker is already busy.
        /// </summary>
        private void biSyncMercos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                execSyncMercos();
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion MERCOS

        #region SCANNTECH
        /// <summary>
        /// The start date is taken from getScanntechLastSync(). When Scanntech is disabled,
        /// execSyncScanntech appends a message to lblHistoricoScanntech instead of throwing.
        /// </summary>
        private void BiSyncScanntech_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                execSyncScanntech(Login.get.Bridge.getScanntechLastSync());
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion SCANNTECH

        #region CCM PEDIDO
        /// <summary>
        /// Switches to the CCM Pedido panel. setupStatusCcmPedido also copies the current
        /// CcmPedidoBLL.ping into its label.
        /// </summary>
        private void biCcmPedido_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForCcmPedido();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        /// <summary>
        /// execSyncCcmPedido does nothing when CCM Pedido is disabled or its worker is busy. In
        /// that case the click only clears the status bar.
        /// </summary>
        private void biSyncCcmPedido_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                execSyncCcmPedido(Login.get.Bridge.getCcmPedidoLastSync());
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion CCM PEDIDO

        #region TELRIBEX
        /// <summary>
        /// Switches to the TelriBex panel. setupStatusTelriBex also copies the current
        /// TelriBexBLL.ping into its label.
        /// </summary>
        private void biTelriBex_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForTelriBex();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        /// <summary>
        /// As with CCM Pedido, this click runs nothing when TelriBex is disabled or its worker is
        /// busy. Only the status bar is cleared.
        /// </summary>
        private void biSyncTelriBex_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                execSyncTelriBex(Login.get.Bridge.getTelriBexLastSync());
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion TELRIBEX
      
        /// <summary>
        /// Opens the working-hours window as a modal dialog owned by this window.
        /// </summary>
        private void biHorarioFuncionamento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                HorarioFuncionamentoUI horarioFuncionamentoUI = new HorarioFuncionamentoUI()
                {
                    Owner = this
                };
                // ShowDialog blocks this handler until the dialog closes. Nothing else runs here
                // after it.
                horarioFuncionamentoUI.ShowDialog();
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }

        #region MDE
        /// <summary>
        /// Switches to the MDe panel. Any error is swallowed and the status bar is cleared.
        /// </summary>
        private void biMDe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForMDe();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        /// <summary>
        /// execSyncMDe throws ExceptionFP while workerMDe is busy, and the catch shows that
        /// message.
        /// </summary>
        private void biSyncMDe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatusRefresh(String.Empty);
                execSyncMDe();
            }
            catch (Exception ex) { bStatusRefresh(ex.getExceptionMessage()); }
        }
        #endregion MDE

        #region NUVEMSHOP
        /// <summary>
        /// There is no try/catch here. An exception from execSyncNuvemShop, such as the ExceptionFP
        /// it throws while workerNuvemShop is busy, leaves this handler instead of reaching the
        /// status bar.
        /// </summary>
        private void BiSyncNuvemShop_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatusRefresh(String.Empty);
            // The start date is the NuvemShop last sync date from the loaded config.
            execSyncNuvemShop(Login.get.Bridge.getNuvemShopLastSync());
        }
        /// <summary>
        /// Switches to the NuvemShop panel. Any error is swallowed and the status bar is cleared.
        /// </summary>
        private void BiNuvemShop_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForNuvemShop();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        #endregion NUVEMSHOP

        #region GalnoVia

        /// <summary>
        /// There is no try/catch here either. The run starts from getGalnoViaLastSync() through
        /// execSyncGalnoViaSync.
        /// </summary>
        private void biSyncGalnoVia_ItemClick(object sender, ItemClickEventArgs e)
        { 
            bStatusRefresh(String.Empty);
            execSyncGalnoViaSync(Login.get.Bridge.getGalnoViaLastSync());
        }

        /// <summary>
        /// Switches to the GalnoVia panel. Any error is swallowed and the status bar is cleared.
        /// </summary>
        private void biGalnoVia_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForGalnoVia();
            }
            catch { bStatusRefresh(string.Empty); }
        }

        #endregion

        #region BotXml
        /// <summary>
        /// Only switches to the BotXml panel. This region has no sync button handler.
        /// </summary>
        private void biBotXml_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForBotXml();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        #endregion

        #region CalvaTro
        /// <summary>
        /// Only switches to the CalvaTro panel. Errors are swallowed and the status bar is cleared.
        /// </summary>
        private void biCalvaTro_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForCalvaTro();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        #endregion CalvaTro

        #region CresceVendas
        /// <summary>
        /// Only switches to the CresceVendas panel. Errors are swallowed and the status bar is
        /// cleared.
        /// </summary>
        private void biCresceVendas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setupWindowForCresceVendas();
            }
            catch { bStatusRefresh(string.Empty); }
        }
        #endregion CresceVendas
 
        /// <summary>
        /// All startup work runs from the window's Loaded event, so the window exists before the
        /// splash messages and dialogs appear.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            inicializaTela();
        }

        /// <summary>
        /// The order matters. The tray icon must be set up before startModuloBridge, because its
        /// checkServidor may call minimizeToTray and show balloon tips on notIcon. If
        /// startModuloBridge throws, control jumps straight to the catch, so initializeModules, the
        /// server status refresh and the timers are all skipped.
        /// </summary>
        private void inicializaTela()
        {
            try
            {
                // The close button is removed. The window's Closing handler below still decides
                // whether a close goes ahead.
                removeCloseButton();
                SetUpTrayIcon();
                //Define que ao ser carregado a tela exibe uma msg de "Aguarde" no centro da tela.
                startModuloBridge();
                
                // The splash is hidden after startModuloBridge returns. If that method
                // throws, the catch below hides it and puts the message in the status bar.
                CommonVr.hideSplashScreen();
                // The error box starts hidden on every load.
                groupBoxErros.Visibility = Visibility.Collapsed;
                // initializeModules runs only after startModuloBridge has returned normally, so
                // Login.get.Filial and Login.get.Bridge are loaded by then.
                initializeModules();
                refreshStatusServ();
                attLabelStatusServer();
                // startModuloBridge already calls configTimers when statServidor and configurado
                // are both true. This line covers the configured case where statServidor is false
                // after refreshStatusServ.
                if (configurado && !statServidor)
                    configTimers();
                //Como alterar modo de abertura para 'minimizado' não é o convencional, é necesário chamar o método abaixo para que a opção seja respeitada.
                if (Login.get.Bridge.ModoAbertura == 1) //Opção minimizada.
                    minimizeToTray();
            }
            catch (Exception ex) { CommonVr.hideSplashScreen(); bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Setting e.Cancel to the negation means the window closes only when callEncerrar returns
        /// true. When it returns false, the close is cancelled.
        /// </summary>
        private void DXRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !callEncerrar();
        }


        /// <summary>
        /// Runs first-time setup. It syncs the branch data, closes the splash, and opens the config
        /// window. The return value is true only when that window reports the setup was completed,
        /// and startModuloBridge stores it in configurado.
        /// </summary>
        private bool startupConfigsBridge(bool show_splashscreen = false)
        {
            // The only call shown passes false, so in that path the splash is not re-created and
            // the DB version is not checked again here.
            if (show_splashscreen)
            {
                MibeVio.App.initializeSplashScreen("Verificando caminhos para os bancos de dados...");
                BridgeBLL.verifyDBversion();
            }

            // This updates the splash that is already showing, then runs the first-login data sync
            // while the splash is still up.
            CommonVr.setSplashScreenState("Detectada primeira ativação. Sincronizando os dados das filiais...");
            BridgeBLL.syncFirstLogin();
            // The splash is closed before openConfigWindow, and it is opened again only if
            // configuration succeeds.
            CommonVr.hideSplashScreen();

            // When this returns false, firstLogin stays true and the method returns false.
            // startModuloBridge then throws "Necessário finalizar a configuração...".
            bool configurado = openConfigWindow(true);
            if (configurado)
            {
                MibeVio.App.initializeSplashScreen("Salvando e inicializando as configurações...");
                // firstLogin is cleared only on this successful path.
                firstLogin = false;
                // The "Salvando..." splash is shown and then closed right away; no work runs
                // between the two calls.
                CommonVr.hideSplashScreen();
            }
            return configurado;
        }

        /// <summary>
        /// Startup checks, in this order: the connection ID; loading the branch and config; the
        /// server and DB version (only when isBridge); switching to the local connection; and the
        /// first-activation check. After that it runs first-time setup or callLogin. It ends by
        /// either starting the Bridge processes or throwing when the module is not configured.
        /// </summary>
        private void startModuloBridge()
        {
            //Verificando a qual banco o Bridge está conectado. Caso tenha mudado chamar o método para corrigir.
            CommonVr.setSplashScreenState("Verificando caminhos para os bancos de dados...");
            // This has to run before the loads below so that they use the connection it has
            // checked.
            ConnectionBLL.verifyArqID();
            // Its settings are read by the logged-in branch: loaded here with the first
            // activation's branch, before the checks below read them.
            Login.get.Filial = FilialBLL.get(1, true);
            Login.get.Bridge = BLL.Configs.Bridge_ConfigBLL.get();

            // When isBridge is false, neither check runs and statServidor keeps its earlier value.
            // In that case the final block can only throw, or do nothing.
            if (Login.get.Bridge.isBridge)
            {
                //1º) Validação por presença no INF_COMANDOS.
                checkServidor();

                //2º) Validação por versão.
                BridgeBLL.verifyDBversion();
            }

            //Conta para se conectar na máquina atual.
            Connection.Instance.changeToLocal();

            //3º) Validação por primeira ativação.
            CommonVr.setSplashScreenState("Verificando primeira ativação...");
            // firstLogin is read on the next line, so this call has to set it before the branch
            // below.
            checkFirstLogin();

            if (firstLogin)
            {
                // A login is started only when the branch read with FilialBLL.get(1, true) has a
                // positive Codigo. Otherwise the code goes straight to the connection test.
                var filial = FilialBLL.get(1, true);
                if (filial.Codigo.isGreaterThanZero())
                {
                    // The permission lookup, the version string and the named flags are passed
                    // unchanged to FuncionarioBLL.startLogin.
                    FuncionarioBLL.startLogin(filial, FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(), null,
                        exceptionPassword: true, isSyncBridge: true, server: false);
                }

                //Validando conexão. Quando dá certo, inicializo as configurações.
                if (ConnectionBLL.testConnection())
                    configurado = startupConfigsBridge(false);
            }
            else
            {
                // On this path configurado is not changed here. Whatever value the field already
                // holds decides the final block.
                callLogin();
            }


            //Por último é implementado os processos do Bridge.
            if (statServidor && configurado)
            {
                // Reached only when the server answered and setup is complete. The last sync date
                // is shown first, and the timers are configured after it.
                CommonVr.setSplashScreenState("Iniciando módulo bridge...");
                // Writes the Bridge last sync date, or "(Sem última data)", into statusSinc.
                updateLastDateSync();
                CommonVr.setSplashScreenState("Validando status da máquina atual...");
                // When statServidor is false but configurado is true, neither branch runs.
                // inicializaTela then sets up the timers itself.
                configTimers();
            }
            else if (!configurado)
            {
                // inicializaTela's catch shows this message, and the rest of its startup steps are
                // skipped.
                throw new Exception("Necessário finalizar a configuração para utilizar o módulo Bridge.");
            }
        }

        /// <summary>
        /// With runBridge set to false, the buttons are disabled and then re-enabled at once. Only
        /// initialDateToSync is updated from BridgeLastSync, and no worker starts. Nothing happens
        /// while workerBridge is busy or isBridge is false.
        /// </summary>
        private void initializeBridge(bool runBridge = true)
        {
            if (!workerBridge.IsBusy)
            {
                if (Login.get.Bridge.isBridge) //Bridge está ativo. Inicializa Sincronização.
                {
                    // The automatic run always starts from the stored last sync date. Only
                    // execSyncBridge can pass another date.
                    initialDateToSync = Login.get.Bridge.BridgeLastSync;
                    enableButtons(false, TIPO.BRIDGE);
                    if (runBridge)
                    {
                        workerBridge.RunWorkerAsync();
                    }
                    else enableButtons(true, TIPO.BRIDGE);
                }
            }
        }

        /// <summary>
        /// Returns only after testConnection succeeds. On failure it throws into its own catch,
        /// minimizes to the tray, shows a warning balloon, waits, and calls itself again. So
        /// statServidor is always true once this method returns.
        /// </summary>
        private void checkServidor()
        {
            try
            {
                // The splash text is updated only while the window is not minimized.
                if (!WindowState.Equals(WindowState.Minimized)) CommonVr.setSplashScreenState("Verificando conexão com o servidor...");
                statServidor = ConnectionBLL.testConnection();

                if (!statServidor)
                    throw new ExceptionFP("Não foi possível se conectar ao servidor.");
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                // The window is minimized to the tray only if it is not already minimized, so
                // later retries do not minimize it again.
                if (!WindowState.Equals(WindowState.Minimized)) minimizeToTray();
                // The first argument is the balloon timeout in milliseconds. Windows applies its
                // own display time, so this value has little effect.
                notIcon.ShowBalloonTip(2, "Atenção", ex.getExceptionMessage(), ToolTipIcon.Warning);

                // 120000 ms is two minutes. The calling thread is blocked for that long before
                // each new attempt.
                System.Threading.Thread.Sleep(120000);
                // Each retry is a nested call, so every failed attempt adds one stack frame until
                // the server answers.
                checkServidor();
            }
        }
        /// <summary>
        /// Shows "(Sem última data)" when BridgeLastSync is the default date; otherwise it shows
        /// the date and time as text.
        /// </summary>
        private void updateLastDateSync()
        {
            CommonVr.setSplashScreenState("Verificando última data de atualização...");
            statusSinc.Content = Login.get.Bridge.BridgeLastSync.isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.BridgeLastSync.toStringDataHora();
        }

        /// <summary>
        /// The chained assignment collapses all twelve status panels. Each setupStatus* method
        /// calls this first, so at most one panel is visible afterwards.
        /// </summary>
        private void hideAllStatus()
        {
            lcStatusBridge.Visibility = lcStatusMercos.Visibility = lcStatusIfood.Visibility =
            lcStatusScanntech.Visibility = lcStatusCcmPedido.Visibility = lcStatusTelriBex.Visibility =
                lcStatusMDe.Visibility = lcStatusNuvemShop.Visibility = lcStatusGalnoVia.Visibility =
                lcStatusImendes.Visibility = lcStatusBotXml.Visibility = lcStatusCresceVendas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Passing Collapsed hides every panel. Multi-NF uses this because it has no panel of its
        /// own.
        /// </summary>
        private void setupStatusBridge(Visibility visibility)
        {
            hideAllStatus();
            lcStatusBridge.Visibility = visibility;
        }
        /// <summary>
        /// Every setupWindowFor* method uses this order: status panel, selected bar item, sync
        /// buttons, scroll viewer, progress bar, cancel button.
        /// </summary>
        private void setupWindowForBridge()
        {
            setupStatusBridge(Visibility.Visible);

            checkBarItem(TIPO.BRIDGE);
            setupSyncButtons(TIPO.BRIDGE);
            setupScrollViewer(TIPO.BRIDGE);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Refreshes the login and the server status, clears the history, and stores syncDate for
        /// callSyncProcess to read. It throws ExceptionFP instead of queueing a second run while
        /// workerBridge is busy.
        /// </summary>
        private void execSyncBridge(DateTime syncDate)
        {
            if (!workerBridge.IsBusy)
            {
                callLogin();

                // refreshStatusServ(true) runs before attLabelStatusServer, so the label shows the
                // refreshed state.
                refreshStatusServ(true);
                attLabelStatusServer();

                clearHistoricosBridge();
                initialDateToSync = syncDate;
                // RunWorkerAsync is reached only after the IsBusy check above. Calling it on a
                // busy worker would throw InvalidOperationException.
                workerBridge.RunWorkerAsync();
            }
            else throw new ExceptionFP("Uma cydaro do Bridge já está em execução no momento.");
        }

        /// <summary>
        /// Runs the Bridge sync. Progress goes through workerBridge.ReportProgress: 1, 10, 20 and
        /// 30, after which runSyncBridge takes the worker and continues. The shared
        /// BridgeBLL.logHistory gets one numbered line per step.
        /// </summary>
        private void callSyncProcess()
        {
            updateNotifyIcon();
            // Both histories and the step counter are static on BridgeBLL. Resetting them here
            // keeps lines from the previous run out of this log.
            BridgeBLL.logHistory = BridgeBLL.errorHistory = string.Empty;

            BridgeBLL.step = 1;
            // When Bridge is disabled, the run ends after reporting 1%. It does not add the
            // "Processo concluído" line.
            if (!Login.get.Bridge.isBridge)
            {
                BridgeBLL.logHistory += "A cydaro do bridge está desativada.";
                workerBridge.ReportProgress(1);
                return;
            }

            // With step at 1, this writes "1> Verificando conexão com o servidor..." followed by a
            // line break.
            BridgeBLL.logHistory += $"{BridgeBLL.step}> {"Verificando conexão com o servidor..."}{Environment.NewLine}";
            statServidor = ConnectionBLL.testConnection();
            workerBridge.ReportProgress(10);
            // Throwing here stops the run before the DB check. The label update and any later log
            // lines are skipped.
            if (!statServidor)
                throw new Exception("Servidor não acessível.");

            // The label update goes through Dispatcher.Invoke, which runs it on the window's UI
            // thread and waits for it to finish.
            Dispatcher.Invoke(new Action(() => attLabelStatusServer()));
            BridgeBLL.verifyBridgeAtivo();
            // Step becomes 2, so the next log line starts "2>". After the next increment, the
            // machine-status line starts "3>".
            BridgeBLL.step++;

            BridgeBLL.logHistory += $"{BridgeBLL.step}> {"Verificando versão do banco de dados..."}{Environment.NewLine}";
            BridgeBLL.verifyDBversion();
            workerBridge.ReportProgress(20);
            BridgeBLL.step++;

            BridgeBLL.logHistory += $"{BridgeBLL.step}> {"Validando status da máquina atual..."}{Environment.NewLine}";
            // checkFirstLogin is repeated in every run, so a machine that reverted to first
            // activation stops here with the exception below.
            checkFirstLogin();
            if (!firstLogin)
            {
                callLogin();
                BridgeBLL.validOpenBridge();
                BridgeBLL.verifyBridgeAtivo(false);

                // The machine status is validated with the Ativado flag from the config loaded by
                // callLogin. Progress 30 is reported only after that check passes.
                validStatusMaquina(Login.get.Bridge.Ativado);
                workerBridge.ReportProgress(30);
                // initialDateToSync was set by execSyncBridge or initializeBridge before the
                // worker started.
                BridgeBLL.runSyncBridge(workerBridge, initialDateToSync);
                bStatusRefresh(string.Empty);
            }
            else throw new Exception("Necessário efetuar a configuração inicial do Bridge. Reinicie o módulo ou acesse o menu configurar.");

            // Written only when every step above completed without throwing.
            BridgeBLL.logHistory += $"====== Processo concluído ======{Environment.NewLine}";
        }

        #region Multi-NF
        /// <summary>
        /// The automatic Multi-NF start requires isMultiNf and logs in. Unlike execSyncMultiNf, it
        /// does not clear the history.
        /// </summary>
        private void initializeMultiNf()
        {
            if (!workerMultiNF.IsBusy)
            {
                if (Login.get.Bridge.isMultiNf) //Multi NF está ativo. Inicializa Sincronização.
                {
                    callLogin();
                    enableButtons(false, TIPO.MULTI_NF);
                    workerMultiNF.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Multi-NF has no status panel, so passing Collapsed leaves every panel hidden.
        /// </summary>
        private void setupWindowForMultiNf()
        {
            setupStatusBridge(Visibility.Collapsed);
            checkBarItem(TIPO.MULTI_NF);
            setupSyncButtons(TIPO.MULTI_NF);
            setupScrollViewer(TIPO.MULTI_NF);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// The Multi-NF history is cleared only when no sync is running; otherwise the call
        /// throws.
        /// </summary>
        private void execSyncMultiNf()
        {
            if (!workerMultiNF.IsBusy)
            {
                // The history is cleared before the worker starts, so the old text is gone when
                // the new run begins. This path does not check isMultiNf or call callLogin.
                clearHistoricosMultiNf();
                workerMultiNF.RunWorkerAsync();
            }
            else throw new ExceptionFP("Uma cydaro do Multi-NF já está em execução no momento.");
        }
        #endregion

        #region Mercos
        /// <summary>
        /// The automatic Mercos start neither logs in nor clears the history. execSyncMercos does
        /// both.
        /// </summary>
        private void initializeMercos()
        {
            if (!workerMercos.IsBusy)
            {
                if (Login.get.Bridge.isMercos) //Mercos está ativo. Inicializa Sincronização.
                {
                    enableButtons(false, TIPO.MERCOS);
                    workerMercos.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Same setup sequence as the Bridge panel, using the Mercos status panel.
        /// </summary>
        private void setupWindowForMercos()
        {
            setupStatusMercos(Visibility.Visible);
            checkBarItem(TIPO.MERCOS);
            setupSyncButtons(TIPO.MERCOS);
            setupScrollViewer(TIPO.MERCOS);
            activeProgBar();
            setupBiCancelar();
        }
        /// <summary>
        /// Manual run. It throws ExceptionFP while workerMercos is busy.
        /// </summary>
        private void execSyncMercos()
        {
            if (!workerMercos.IsBusy)
            {
                callLogin();
                clearHistoricosMercos();

                workerMercos.RunWorkerAsync();
            }
            else throw new ExceptionFP("Uma cydaro do Mercos já está em execução no momento.");
        }
        
        /// <summary>
        /// Besides the label, this also writes to the splash screen. The other integrations'
        /// last-date methods do not.
        /// </summary>
        private void updateLastDateSyncMercos()
        {
            CommonVr.setSplashScreenState("Verificando última data de atualização...");
            statusMercos.Content = Login.get.Bridge.MercosLastSync.isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.MercosLastSync.toStringDataHora();
        }

        /// <summary>
        /// Hides every panel, then sets only the Mercos panel to the given visibility.
        /// </summary>
        private void setupStatusMercos(Visibility visibility)
        {
            hideAllStatus();
            lcStatusMercos.Visibility = visibility;
        }
        #endregion

        #region Ifood
        /// <summary>
        /// Buttons are disabled before the call. execSyncIfood checks isIfood and IsBusy again, and
        /// both checks already passed here.
        /// </summary>
        private void initializeIfood()
        {
            if (!workerIfood.IsBusy)
            {
                if (Login.get.Bridge.isIfood) //Ifood está ativo. Inicializa Sincronização.
                {
                    enableButtons(false, TIPO.IFOOD);
                    execSyncIfood(Login.get.Bridge.getIfoodLastSync());
                }
            }
        }
        /// <summary>
        /// There is no try/catch, so an error from setupWindowForIfood leaves this handler.
        /// </summary>
        private void biIfood_ItemClick(object sender, ItemClickEventArgs e)
        {
            setupWindowForIfood();
        }

        /// <summary>
        /// Same setup sequence, using the Ifood panel.
        /// </summary>
        private void setupWindowForIfood()
        {
            setupStatusIfood(Visibility.Visible);
            checkBarItem(TIPO.IFOOD);
            setupSyncButtons(TIPO.IFOOD);
            setupScrollViewer(TIPO.IFOOD);
            activeProgBar();
            setupBiCancelar();
        }

        private void setupStatusIfood(Visibility visibility)
        {
            hideAllStatus();
            lcStatusIfood.Visibility = visibility;
        }
        /// <summary>
        /// "(Sem última data)" is shown when getIfoodLastSync() returns the default date.
        /// </summary>
        private void updateLastDateSyncIfood()
        {
            statusIfood.Content = Login.get.Bridge.getIfoodLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.IfoodLastSync.toStringDataHora();
        }

        /// <summary>
        /// Unlike the Bridge and Mercos versions, this does nothing when Ifood is disabled or its
        /// worker is busy. It neither throws nor logs.
        /// </summary>
        private void execSyncIfood(DateTime syncDate)
        {
            if (Login.get.Bridge.isIfood)
            {
                if (!workerIfood.IsBusy)
                {
                    callLogin();
                    clearHistoricosIfood();

                    initialDateToSyncIfood = syncDate;
                    workerIfood.RunWorkerAsync();
                }
            }
        }
        #endregion Ifood

        #region Scanntech
        /// <summary>
        /// There is no try/catch around the panel switch.
        /// </summary>
        private void BiScanntech_ItemClick(object sender, ItemClickEventArgs e)
        {
            setupWindowForScanntech();
        }

        private void setupWindowForScanntech()
        {
            setupStatusScanntech(Visibility.Visible);
            checkBarItem(TIPO.SCANNTECH);
            setupSyncButtons(TIPO.SCANNTECH);
            setupScrollViewer(TIPO.SCANNTECH);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Hides every panel, then sets only the Scanntech panel to the given visibility.
        /// </summary>
        private void setupStatusScanntech(Visibility visibility)
        {
            hideAllStatus();
            lcStatusScanntech.Visibility = visibility;
        }
        /// <summary>
        /// "(Sem última data)" is shown when getScanntechLastSync() returns the default date.
        /// </summary>
        private void updateLastDateSyncScanntech()
        {
            statusScanntech.Content = Login.get.Bridge.getScanntechLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.ScanntechLastSync.toStringDataHora();
        }

        /// <summary>
        /// After passing the same two checks, the automatic start hands the last sync date to
        /// execSyncScanntech.
        /// </summary>
        private void initializeScanntech()
        {
            if (!workerScanntech.IsBusy)
            {
                if (Login.get.Bridge.isScanntech) //Scanntech está ativo. Inicializa Sincronização.
                {
                    enableButtons(false, TIPO.SCANNTECH);
                    execSyncScanntech(Login.get.Bridge.getScanntechLastSync());
                }
            }
        }

        /// <summary>
        /// Three outcomes. Enabled and idle: the run starts. Enabled and busy: ExceptionFP is
        /// thrown. Disabled: a constant message is appended to the Scanntech history label.
        /// </summary>
        private void execSyncScanntech(DateTime syncDate)
        {
            if (Login.get.Bridge.isScanntech)
            {
                if (!workerScanntech.IsBusy)
                {
                    callLogin();
                    clearHistoricosScanntech();

                    initialDateToSyncScanntech = syncDate;
                    workerScanntech.RunWorkerAsync();
                }
                else throw new ExceptionFP("Uma cydaro do Scanntech já está em execução no momento.");
            }
            else lblHistoricoScanntech.Text += $"{ConstantManager.Exceptions.ScanntechExceptionConstant.SYNC_SCANNTECH_DESATIVADO}{Environment.NewLine}";
        }
        #endregion Scanntech

        #region CCM Pedido
        /// <summary>
        /// Same setup sequence, using the CCM Pedido panel.
        /// </summary>
        private void setupWindowForCcmPedido()
        {
            setupStatusCcmPedido(Visibility.Visible);
            checkBarItem(TIPO.CCM_PEDIDO);
            setupSyncButtons(TIPO.CCM_PEDIDO);
            setupScrollViewer(TIPO.CCM_PEDIDO);
            activeProgBar();
            setupBiCancelar();
        }

        private void setupStatusCcmPedido(Visibility visibility)
        {
            hideAllStatus();
            lcStatusCcmPedido.Visibility = visibility;
            // The ping value is copied only when the panel is shown, so the label keeps that
            // moment's value.
            statusPedidoCcmPedido.Content = CcmPedidoBLL.ping;
        }
        /// <summary>
        /// "(Sem última data)" is shown when getCcmPedidoLastSync() returns the default date.
        /// </summary>
        private void updateLastDateSyncCcmPedido()
        {
            statusCcmPedido.Content = Login.get.Bridge.getCcmPedidoLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.CcmPedidoLastSync.toStringDataHora();
        }

        /// <summary>
        /// The automatic start logs in and starts the worker without clearing the history or
        /// setting initialDateToSyncCcmPedido.
        /// </summary>
        private void initializeCcmPedido()
        {
            if (!workerCcmPedido.IsBusy)
            {
                if (Login.get.Bridge.isCcmPedido) //CCM Pedido está ativo. Inicializa Sincronização.
                {
                    callLogin();
                    enableButtons(false, TIPO.CCM_PEDIDO);
                    workerCcmPedido.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// A single combined check, so a disabled integration and a busy worker both return
        /// silently.
        /// </summary>
        private void execSyncCcmPedido(DateTime syncDate)
        {
            if (Login.get.Bridge.isCcmPedido && !workerCcmPedido.IsBusy)
            {
                callLogin();
                clearHistoricosCcmPedido();

                initialDateToSyncCcmPedido = syncDate;
                workerCcmPedido.RunWorkerAsync();
            }
        }
        #endregion CCM Pedido

        #region TelriBex
        /// <summary>
        /// Same setup sequence, using the TelriBex panel.
        /// </summary>
        private void setupWindowForTelriBex()
        {
            setupStatusTelriBex(Visibility.Visible);
            checkBarItem(TIPO.TelriBex);
            setupSyncButtons(TIPO.TelriBex);
            setupScrollViewer(TIPO.TelriBex);
            activeProgBar();
            setupBiCancelar();
        }

        private void setupStatusTelriBex(Visibility visibility)
        {
            hideAllStatus();
            lcStatusTelriBex.Visibility = visibility;
            // As with CCM Pedido, this ping value is copied only when the panel is shown.
            statusPedidoTelriBex.Content = TelriBexBLL.ping;
        }
        private void updateLastDateSyncTelriBex()
        {
            statusTelriBex.Content = Login.get.Bridge.getTelriBexLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.TelriBexLastSync.toStringDataHora();
        }

        /// <summary>
        /// The automatic start logs in but leaves initialDateToSyncTelriBex at whatever value it
        /// already holds.
        /// </summary>
        private void initializeTelriBex()
        {
            if (!workerTelriBex.IsBusy)
            {
                if (Login.get.Bridge.isTelriBex) //TelriBex está ativo. Inicializa Sincronização.
                {
                    callLogin();
                    enableButtons(false, TIPO.TelriBex);
                    workerTelriBex.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Returns silently when TelriBex is disabled or its worker is busy.
        /// </summary>
        private void execSyncTelriBex(DateTime syncDate)
        {
            if (Login.get.Bridge.isTelriBex && !workerTelriBex.IsBusy)
            {
                callLogin();
                clearHistoricosTelriBex();

                initialDateToSyncTelriBex = syncDate;
                workerTelriBex.RunWorkerAsync();
            }
        }
        #endregion TelriBex

        #region MDe
        /// <summary>
        /// The automatic MDe start neither logs in nor clears the history.
        /// </summary>
        private void initializeMDe()
        {
            if (!workerMDe.IsBusy)
            {
                if (Login.get.Bridge.isMDe) //MDe está ativo. Inicializa Sincronização.
                {
                    enableButtons(false, TIPO.MDE);
                    workerMDe.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Same setup sequence, using the MDe panel.
        /// </summary>
        private void setupWindowForMDe()
        {
            setupStatusMDe(Visibility.Visible);
            checkBarItem(TIPO.MDE);
            setupSyncButtons(TIPO.MDE);
            setupScrollViewer(TIPO.MDE);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Manual MDe run. It does not check isMDe, and it throws ExceptionFP while workerMDe is
        /// busy.
        /// </summary>
        private void execSyncMDe()
        {
            if (!workerMDe.IsBusy)
            {
                callLogin();
                clearHistoricosMDe();

                workerMDe.RunWorkerAsync();
            }
            else throw new ExceptionFP("Uma cydaro do manifesto do destinatário já está em execução no momento.");
        }
        /// <summary>
        /// Reads the MDeLastSync property directly instead of a getter method.
        /// </summary>
        private void updateLastDateSyncMDe()
        {
            statusMDe.Content = Login.get.Bridge.MDeLastSync.isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.MDeLastSync.toStringDataHora();
        }

        /// <summary>
        /// Hides every panel, then sets only the MDe panel to the given visibility.
        /// </summary>
        private void setupStatusMDe(Visibility visibility)
        {
            hideAllStatus();
            lcStatusMDe.Visibility = visibility;
        }
        #endregion MDe

        #region Imendes
        /// <summary>
        /// Because &amp;&amp; short-circuits, EvalTimeToRunImendes is called only when isImendes is
        /// true. The run starts only if that call also returns true.
        /// </summary>
        private void initializeImendes()
        {
            if (!workerImendes.IsBusy)
            {
                if (Login.get.Bridge.isImendes && EvalTimeToRunImendes()) //Imendes está ativo. Inicializa Sincronização.
                {
                    callLogin();                    
                    enableButtons(false, TIPO.Imendes);                    
                    initialDateToSyncImendes = Login.get.Bridge.getImendesLastSync();
                    workerImendes.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Same setup sequence, using the Imendes panel. None of the click handlers here call it.
        /// </summary>
        private void setupWindowForImendes()
        {
            setupStatusImendes(Visibility.Visible);
            checkBarItem(TIPO.Imendes);
            setupSyncButtons(TIPO.Imendes);
            setupScrollViewer(TIPO.Imendes);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Returns silently when Imendes is disabled or its worker is busy.
        /// </summary>
        private void execSyncImendes(DateTime syncDate)
        {
            if (Login.get.Bridge.isImendes && !workerImendes.IsBusy)
            {
                callLogin();
                clearHistoricosImendes();

                initialDateToSyncImendes = syncDate;
                workerImendes.RunWorkerAsync();
            }
        }

        /// <summary>
        /// "(Sem última data)" is shown when getImendesLastSync() returns the default date.
        /// </summary>
        private void updateLastDateSyncImendes()
        {
            statusImendes.Content = Login.get.Bridge.getImendesLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.ImendesLastSync.toStringDataHora();
        }

        /// <summary>
        /// Hides every panel, then sets only the Imendes panel to the given visibility.
        /// </summary>
        private void setupStatusImendes(Visibility visibility)
        {
            hideAllStatus();
            lcStatusImendes.Visibility = visibility;
        }
        #endregion Imendes

        #region NuvemShop
        /// <summary>
        /// The automatic NuvemShop start neither logs in nor sets initialDateToSyncNuvemShop.
        /// </summary>
        private void initializeNuvemShop()
        {
            if (!workerNuvemShop.IsBusy)
            {
                if (Login.get.Bridge.isNuvemShop) //NuvemShop está ativo. Inicializa Sincronização.
                {
                    enableButtons(false, TIPO.NUVEMSHOP);
                    workerNuvemShop.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Same setup sequence, using the NuvemShop panel.
        /// </summary>
        private void setupWindowForNuvemShop()
        {
            setupStatusNuvemShop(Visibility.Visible);
            checkBarItem(TIPO.NUVEMSHOP);
            setupSyncButtons(TIPO.NUVEMSHOP);
            setupScrollViewer(TIPO.NUVEMSHOP);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Manual run. It does not check isNuvemShop, and it throws ExceptionFP while
        /// workerNuvemShop is busy.
        /// </summary>
        private void execSyncNuvemShop(DateTime syncDate)
        {
            if (!workerNuvemShop.IsBusy)
            {
                callLogin();
                clearHistoricosNuvemShop();

                initialDateToSyncNuvemShop = syncDate;
                workerNuvemShop.RunWorkerAsync();
            }
            else throw new ExceptionFP("Uma cydaro do NuvemShop já está em execução no momento.");
        }

        /// <summary>
        /// "(Sem última data)" is shown when getNuvemShopLastSync() returns the default date.
        /// </summary>
        private void updateLastDateSyncNuvemShop()
        {
            statusNuvemShop.Content = Login.get.Bridge.getNuvemShopLastSync().isDefaultDate() ? "(Sem última data)" :
                                                Login.get.Bridge.NuvemShopLastSync.toStringDataHora();
        }

        /// <summary>
        /// Hides every panel, then sets only the NuvemShop panel to the given visibility.
        /// </summary>
        private void setupStatusNuvemShop(Visibility visibility)
        {
            hideAllStatus();
            lcStatusNuvemShop.Visibility = visibility;
        }
        #endregion NuvemShop

        #region GalnoVia
       

        /// <summary>
        /// async void: an exception thrown by startGalnoVia after the await does not reach the
        /// caller's try/catch.
        /// </summary>
        private async void initializeGalnoViaSync()
        {
            // Any task that has not completed, even one not yet Running, blocks a new start.
            if (taskGalnoVia == null || taskGalnoVia.IsCompleted)
            {
                // These four steps run synchronously on the caller's thread before the first
                // await, so the buttons and history are updated on the UI thread before the work
                // starts.
                enableButtons(false, TIPO.GalnoVia);
                callLogin();
                clearHistoricosGalnoVia();
                // The start date is read before Task.Run, so startGalnoVia sees the value from the
                // moment of the call.
                initialDateToSyncGalnoVia = Login.get.Bridge.getGalnoViaLastSync();
                // The work runs on a thread-pool thread, so startGalnoVia must marshal any UI
                // access.
                await Task.Run(() => startGalnoVia());
            }           
        }

        #endregion
    }
}
