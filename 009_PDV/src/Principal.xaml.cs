/*
 * Runs the point-of-sale main window, which holds one content area (grpUserControl) and a status
 * bar. Each screen switch clears that area and adds one view: closed register, open register,
 * quick sale or fueling. The constructor checks the database version and shows the closed view.
 * The Loaded handler may run the automatic login, which leads to startUpPDV: it loads defaults
 * from Login.get, starts the card-payment client, validates licensing, launches a background XML
 * export task, and then calls verificaCaixa to open, reuse or close a register. The background
 * work runs on a thread-pool thread and hands its progress text to the UI through Progress<int>
 * and Dispatcher calls, using the shared fields strStatus, strExportXML, passo, datain and datafn.
 * Contingency mode is a timed flag driven by HoraModoContingencia, where 1900-01-01 means off, and
 * by a one-minute DispatcherTimer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using MibeVio;
using MonitorDeliveryUIs = MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs;
using MibeVio.Comercial.SaidaUIs;
using System.Windows.Threading;
using System.IO;
using System.Threading.Tasks;
using Entity;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;
using SplashScreen_View = MibeVio.SplashScreen_View;
using BLL;
using Entity.Enumerators;
using Entity.Parameters.Reports.Comercial;
using Entity.Configs;
using MibeVio.Comercial;
using MibeVio.Comercial.RelatorioUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.LiberacaoUIs;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.CaixaUIs.PDVsUIs;
using MibeVio.Estoque.TransporteUIs;
using BLL.Tef.SoftwareExpress;
using Util;
using Util.Extensions;
using BLL.PlugNotas;
using BLL.Tef.DestaxaDll;
using static BLL.BotXmlBLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DisplayException = Util.Exceptions.ExceptionFP;
using static Entity.Extensions;
using static Util.Extensions.EnumExtension;

namespace PDV
{
	/// <summary>
	/// Interaction logic for Principal.xaml
	/// </summary>
	public partial class Principal : ThemedWindow, IDisposable
	{
		#region Properties

		/// <summary>
		/// Static, so it is shared by every instance. setTimer creates it, and modoContingencia or
		/// stopTimer stops it.
		/// </summary>
		private static System.Windows.Threading.DispatcherTimer aTimer;
		public CaixaFechado caixaFechadoView;
		public CaixaAberto caixaAbertoView;
		/// <summary>
		/// Register used by default. startUpPDV sets it to the user's own register when that
		/// register's code is above zero, and otherwise to the register from the PDV configuration.
		/// </summary>
		public Entity.Caixa selCaixaPadrao = new Entity.Caixa();
		public Abastecimento_View abastecimentoView;
		/// <summary>
		/// Record for this terminal, loaded by machine name and saved back by callBloquearCaixa.
		/// </summary>
		private Entity.PDV pdv = new Entity.PDV();
		public Venda_RapidaUI vendaRapidaView;
		public MonitorDeliveryUIs.MonitorDeliveryUI monitorDeliveryUi;
		/// <summary>
		/// Holds a ModoAbertura value as an int. The constructor reads it from configuration to
		/// size the window, and exit compares it with Autodesligamento to decide whether to power
		/// off the machine.
		/// </summary>
		public int modoAbertura = (int)Entity.Enumerators.PdvEnumerators.ModoAbertura.Maximizada;
		public Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio;
		/// <summary>
		/// Task of the current background run. callInitialTask returns it while set, so a second
		/// run cannot start; startInitialWork clears it when the run ends.
		/// </summary>
		private Task initialTask;
		/// <summary>
		/// Working folder under the application directory where generated XML and PDF files collect
		/// before they are zipped and mailed; it is cleared before and after each export.
		/// </summary>
		private static string botTempPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\xml\\");
		/// <summary>
		/// Folder for inbound NF-e XML and the reports of type ENTRADA, placed inside the working
		/// folder.
		/// </summary>
		private static string strDestinoEntrada = botTempPath + "\\Entrada\\";
		/// <summary>
		/// startInitialWork replaces this with a Progress bound to asyncProgress. Progress captures
		/// the synchronization context current at construction, so reports raised on the worker
		/// thread run asyncProgress on the UI thread when it was built there.
		/// </summary>
		private static IProgress<int> progressList = new Progress<int>();
		public Partner partner = new Partner();
		/// <summary>
		/// Set in startUpPDV. When true, processExportXML runs the full export; otherwise
		/// runPendencias decides whether only the pending-document check runs.
		/// </summary>
		public bool runExport = false;
		public bool runPendencias = false;

		/// <summary>
		/// Becomes true once an export run starts. After that, asyncProgress and the error path in
		/// asyncWork also write to the open-register view's export status.
		/// </summary>
		public bool blnProcessXML = false;
		/// <summary>
		/// strExportXML is the current step text, written by the worker and read by asyncProgress.
		/// strStatus holds the last error message, or empty after a clean run.
		/// </summary>
		public string strExportXML = String.Empty, strStatus = String.Empty;
		/// <summary>
		/// Default operation, client and price table, filled by startUpPDV from the PDV
		/// configuration.
		/// </summary>
		public Operacao selOperacaoPadrao = new Operacao();
		public Cli_For selClientePadrao = new Cli_For();
		public TabelaPreco selTabelaPadrao = new TabelaPreco();

		/// <summary>
		/// Situation filter passed to every XML generation and report query in the export.
		/// </summary>
		int status = 0;
		/// <summary>
		/// Step counter put in front of each progress message, producing for example "3&gt;
		/// Verificando NFCe em contigência".
		/// </summary>
		int passo = 0;
		/// <summary>
		/// Start and end of the export period. They keep 1900-01-01 until processExportXML assigns
		/// them.
		/// </summary>
		DateTime datain = new DateTime(1900, 1, 1);
		DateTime datafn = new DateTime(1900, 1, 1);
		/// <summary>
		/// Movement type used for outbound documents. Inbound ones pass ENTRADA explicitly.
		/// </summary>
		Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA;
		/// <summary>
		/// Moment contingency mode was switched on. The value 1900-01-01 marks it as off, and every
		/// contingency method compares against that value.
		/// </summary>
		public DateTime HoraModoContingencia = new DateTime(1900, 1, 1);

		#endregion

		#region Methods
		/// <summary>
		/// Holds no resources of its own, so disposing the window releases nothing here.
		/// </summary>
		public void Dispose()
		{
		}

		public Principal()
		{
			InitializeComponent();

			// When a database update is pending, checkVersion returns false and the process exits
			// before any view is built.
			if (!checkVersion())
				System.Environment.Exit(0);
			((MyBarStaticItem)this.bVersion).Content = Util.VersionMibeVio.versionAndCodeName();
			((MyBarStaticItem)this.bDatabase).Content = ArqID.getArqIdDataSource();

			modoAbertura = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getModo_AberturaPDV();

			// Autodesligamento also maximizes the window; its difference shows only in exit.
			// Values outside the enum leave the window state from the markup.
			switch (modoAbertura)
			{
				case (int)Entity.Enumerators.PdvEnumerators.ModoAbertura.Maximizada:
					WindowState = WindowState.Maximized;
					break;
				case (int)Entity.Enumerators.PdvEnumerators.ModoAbertura.Normal:
					WindowState = WindowState.Normal;
					break;
				case (int)Entity.Enumerators.PdvEnumerators.ModoAbertura.Autodesligamento:
					WindowState = WindowState.Maximized;
					break;
				default:
					break;
			}

			// Views are built now so the content area has something to show before login;
			// startUpPDV builds new closed and open views once the session exists.
			this.caixaFechadoView = new CaixaFechado(this);
			this.caixaFechadoView.hidePartnerTelefone();
			this.caixaAbertoView = new CaixaAberto(this);
			this.vendaRapidaView = new Venda_RapidaUI(this);
			this.abastecimentoView = new Abastecimento_View(this);

			callCaixaFechado();
		}

		/// <summary>
		/// Runs after the automatic-login attempt. setModoAtual must run before the self-service
		/// check so the check sees the current mode; a null PDV makes the comparison false and
		/// skips everything.
		/// </summary>
		private void callConfigAutoatendimento()
		{
			Entity.Login.get.PDV?.setModoAtual();
			if (Entity.Login.get.PDV?.isModoAutoatendimento() == true)
			{
				//Validando serial de autoatendimento.
				if (BLL.KeysBLL.getSerial(Entity.Keys.TIPO.AUTOATENDIMENTO).Serie.isEmpty())
				{
					MessageBox.Show("Terminal ativo como autoatendimento e sem serial de autoatendimento");
					// Throws after showing the message, so no sale screen is opened for an
					// unlicensed self-service terminal.
					throw new Util.Exceptions.ExceptionFP("Terminal ativo como autoatendimento e sem serial de autoatendimento");
				}

				// An empty EAN opens a blank sale immediately, since a self-service terminal
				// starts directly in the sale screen.
				abreVenda(String.Empty);
			}
		}
		/// <summary>
		/// Only acts when the configuration allows automatic login. It checks the printer and the
		/// initial setup before logging in, and exits the process if the version check fails. On
		/// any failure it closes the splash and falls back to the closed view, with ExceptionFP
		/// messages prefixed and other errors replaced by a generic text.
		/// </summary>
		private void callLoginAutomatico()
		{
			try
			{
				if (ArqIDBLL.isValidLoginAutomatico())
				{
					if (LoginUI.checkVersion())
					{
						verifyPrintTicket();
						checkConfigInicial();
						FuncionarioBLL.startLoginAutomaticoByPdv();
						setThemeAndStartLogin();
					}
					else
						System.Environment.Exit(0);
				}
			}
			catch (Util.Exceptions.ExceptionFP exception)
			{
				hideSplashScreen();
				callCaixaFechado();
				((MyBarStaticItem)this.bResult).Content = "(Login automático) " + exception.getExceptionMessage();
			}
			catch
			{
				hideSplashScreen();
				callCaixaFechado();
				((MyBarStaticItem)this.bResult).Content = "Erro na validação dos dados para login automático";
			}
		}
		/// <summary>
		/// When no FILIAL key exists yet, opens the initial configuration wizard as a modal dialog
		/// before login continues.
		/// </summary>
		private static void checkConfigInicial()
		{
			if (BLL.KeysBLL.listByTipo(Entity.Keys.TIPO.FILIAL.toShort()).isEmpty())
			{
				ConfiguracaoInicialUI td_ = new ConfiguracaoInicialUI();
				td_.ShowDialog();
			}
		}

		/// <summary>
		/// The splash is shown first so that validSerial and the later checks can update its state
		/// text while startUpPDV runs.
		/// </summary>
		private void setThemeAndStartLogin()
		{
			DXSplashScreen.Show<MibeVio.SplashScreen_View>();
			DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName = DevExpress.Xpf.Core.Theme.HybridApp.Name;
			DevExpress.Xpf.Core.ApplicationThemeHelper.UpdateApplicationThemeName();
			startUpPDV();
		}

		public static void hideSplashScreen()
		{
			if (DXSplashScreen.IsActive)
				DXSplashScreen.Close();
		}

		/// <summary>
		/// The constructor ends the process when this returns false, that is, after starting the
		/// updater or after the user declines.
		/// </summary>
		private bool checkVersion()
		{
			// Starts the updater with "-a" when the automatic-update setting is on, and without
			// arguments otherwise.
			if (BLL.VersionBLL.checkVersionDbUpdate(App.VersionMibeVio))
			{
				MessageBoxResult result = MessageBox.Show("Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?", "Atualização banco de dados", MessageBoxButton.YesNo);
				if (result == MessageBoxResult.Yes)
				{
					string path = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
					if (File.Exists(path))
					{
						bool isUpdateAuto = BLL.ConfiguracaoBLL.getAutoUpdate();

						System.Diagnostics.Process process = new System.Diagnostics.Process();
						process.StartInfo = isUpdateAuto ? new System.Diagnostics.ProcessStartInfo(path, "-a") : new System.Diagnostics.ProcessStartInfo(path);
						process.Start();

						return false;
					}

					throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
				}

				MessageBox.Show("O sistema será encerrado!");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Requires Login.get to hold the logged-in user, branch and PDV. The order matters:
		/// defaults load first, then the card-payment client starts, licensing is validated, the
		/// views are rebuilt, the background export starts, and verificaCaixa runs last.
		/// </summary>
		public void startUpPDV()
		{
			this.partner = PartnerBLL.get();

			if (Login.get.PDV.Utiliza_Controle_Abastecimento)
				Login.get.Fuel = BLL.Configs.Fuel_ConfigBLL.get();

			selOperacaoPadrao = OperacaoBLL.get(((Saida_Config)Login.get.PDV).OperacaoPadrao.Codigo);
			selClientePadrao = Cli_ForBLL.get(((Saida_Config)Login.get.PDV).ClientePadrao, true);
			// The client's mandatory price table wins. Only when its Ide is Guid.Empty does the
			// PDV's default table apply.
			selTabelaPadrao = selClientePadrao.Tabela_Obrigatoria.Ide.Equals(Guid.Empty) ? TabelaPrecoBLL.get(Login.get.PDV.TabelaPadrao) : selClientePadrao.Tabela_Obrigatoria;

			if (Login.get.User.CaixaPadrao.Codigo > 0)
				this.selCaixaPadrao = Login.get.User.CaixaPadrao;
			else
				this.selCaixaPadrao = BLL.CaixaBLL.get(((Saida_Config)Login.get.PDV).CaixaPadrao);

			// An initialization error comes back as text and is shown in the sale view. Startup
			// still continues.
			if (Login.get.Filial.Ativar_TEF)
			{
				if (Login.get.Filial.isTefSkyTefDll())
				{
					string erros = SiTefCoreBLL.InicializarTef();
					if (erros.isNotEmpty())
					{
						Entity.CommonVr.hideSplashScreen();
						this.vendaRapidaView.mensagemPdv("Erro SiTef", erros, MessageBoxImage.Error, true);
					}
				}
				else if (Login.get.Filial.isTefDestaxaDll())
				{
					DestaxaCoreBLL.startClient();
				}
			}

			// Serial, then registration, then usage release. Each of these shows its own dialog,
			// and on an exception shows a message and shuts the application down.
			validSerial();
			checandoRegistro();
			checandoLiberacao();

			if (BLL.Configs.Bridge_ConfigBLL.get().Ativado)
				this.bBridge.IsVisible = true;
			else
				this.bBridge.IsVisible = false;
			setBridgeErro();

			// Clears the register movement so verificaCaixa starts from an empty one and replaces
			// it only when an open register is found.
			Login.get.CaixaMov = new Financeiro_Caixa_Mov();

			this.caixaFechadoView = new CaixaFechado(this);
			this.caixaAbertoView = new CaixaAberto(this);

			this.bUserName.Content = Login.get.User.Apelido;
			this.bFilial.Content = "Filial " + Login.get.Filial.Codigo.ToString();
			this.bSerial.Content = KeysBLL.getSerial(Keys.TIPO.FILIAL).Serie;
			this.bData.Content = DateTime.Now.ToShortDateString();
			this.bSeq.IsVisible = false;
			this.bFinanceiro.IsVisible = false;
			this.bPrint.IsVisible = false;
			// An empty Movimento hides the sequence, print and financial items. Passing true keeps
			// any startup message already in the status bar.
			setIconsFooter(new Movimento(), true);

			// Both flags need the negative permission for automatic XML to allow it. runPendencias
			// additionally depends on runExport through checkValidVerificarPendencias.
			runExport = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, TipoPermissionEnumerator.Permitir) && BLL.BotXmlBLL.checkValidExportXML();
			runPendencias = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, TipoPermissionEnumerator.Permitir) && checkValidVerificarPendencias(runExport);
			if (runExport || runPendencias)
				caixaAbertoView.llgBot.Visibility = Visibility.Visible;
			else
				caixaAbertoView.llgBot.Visibility = Visibility.Hidden;

			// Not awaited, so the export keeps running in the background while verificaCaixa opens
			// its dialogs.
			callInitialTask();

			verificaCaixa();
		}

		public void setBridgeErro()
		{
			this.bBridgeOff.IsVisible = BLL.Configs.Bridge_ConfigBLL.getBridgeErroDb();
		}

		/// <summary>
		/// Always shows the phone label. A loaded partner (non-empty Ide) supplies the phone and
		/// name; otherwise a fixed number is shown and the name is hidden.
		/// </summary>
		public void configHeaderViews(Label telefone, Label nome)
		{
			telefone.Visibility = Visibility.Visible;
			if (this.partner != null && !this.partner.Ide.Equals(Guid.Empty))
			{
				telefone.Content = this.partner.Fone1;
				nome.Visibility = Visibility.Visible;
				nome.Content = "Partner: " + this.partner.Nome;
			}
			else
			{
				telefone.Content = "24 5555-0100";
				nome.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, so every UI change goes through Dispatcher.Invoke or
		/// progress reports. An exception from the export or from the company-situation check is
		/// stored in strStatus, copied to the export label if the export had started, and followed
		/// by a final report so the status bar shows it.
		/// </summary>
		void asyncWork(IProgress<int> progress)
		{
			try
			{
				processExportXML(progress);
				// Cleared only after the export finished without throwing.
				this.strStatus = String.Empty;
				if (Login.get.Filial.isVerificarSituacaoEmpresa())
				{
					VerificarSituacaoEmpresaConfig verifica = BLL.Configs.VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Login.get.Filial, false);
					if (verifica.BloquearPartner)
					{
						// The blocking notice is queued at ContextIdle priority on the UI thread.
						// A failure while showing it shuts the application down.
						this.Dispatcher.Invoke(new Action(() =>
						{
							try
							{
								Liberacao_AvisoUI liberacaoAvisoUI = new Liberacao_AvisoUI(-8)
								{
									Owner = this
								};
								liberacaoAvisoUI.ShowDialog();
							}
							catch (Exception exception)
							{
								Entity.CommonVr.hideSplashScreen();
								MessageBox.Show(exception.getExceptionMessage() + " \nPDV verificar situação empresa. O sistema será encerrado.");
								Application.Current.Shutdown();
							}
						}), DispatcherPriority.ContextIdle);
					}
				}
			}
			catch (Exception ex)
			{
				this.strStatus = ex.getExceptionMessage();
				if (this.blnProcessXML)
					this.Dispatcher.Invoke(new Action(() => this.caixaAbertoView.setStatusExportXML(this.strStatus)));
				progress.Report(100);
			}
		}

		/// <summary>
		/// Returns the run in progress if there is one, so repeated calls share a single export
		/// instead of starting another.
		/// </summary>
		public Task callInitialTask()
		{
			if (this.initialTask != null)
				return this.initialTask;

			this.initialTask = startInitialWork();
			return this.initialTask;

		}
		/// <summary>
		/// After the await, execution resumes on the caller's context, which is the UI thread when
		/// started from startUpPDV. asyncComplete then posts the final status, and initialTask is
		/// cleared so a later call can start a fresh run.
		/// </summary>
		public async Task startInitialWork()
		{
			progressList = new Progress<int>(asyncProgress);
			await Task.Run(() => asyncWork(progressList));
			asyncComplete();
			this.initialTask = null;
		}

		/// <summary>
		/// Ignores the reported number: every report only refreshes the texts. App.DoEvents lets
		/// the labels repaint between long synchronous steps.
		/// </summary>
		void asyncProgress(int progress)
		{
			this.setResult(this.strStatus);
			if (this.blnProcessXML)
				this.caixaAbertoView.setStatusExportXML(this.strExportXML);
			App.DoEvents();
		}

		void asyncComplete()
		{
			this.setResult(this.strStatus);
		}

		/// <summary>
		/// Adds two steps after the caller's count: the check for pending fiscal documents across
		/// the three lists, then saving the date of this check.
		/// </summary>
		void processVerificarPendencias(IProgress<int> progress, List<Movimento> listNfe, List<Movimento> listNfce, List<Movimento> listCfe, DateTime dataInicial, DateTime dataFinal)
		{
			passo++;
			this.strExportXML = passo.ToString() + ">   Verificando pendências em DFe's ";
			progress.Report(20);
			BLL.BotXmlBLL.checkPendencias(listNfe, listNfce, listCfe, datain, datafn, null);

			passo++;
			this.strExportXML = passo.ToString() + ">   Salvando configurações ";
			progress.Report(20);
			BLL.BotXmlBLL.upLastDateVerificarPendencias();
		}
		/// <summary>
		/// The full export clears the working folder, fixes pending notes, and generates XML and
		/// PDF reports per model (NFe, NFCe, CFe, then inbound NFe). It then zips, mails, checks
		/// pendencies, saves the last-export date, clears the folder again and syncs with the bot.
		/// An exception in any step leaves through asyncWork before upLastDateExportXML, so the
		/// saved date stays unchanged and the same period is exported again.
		/// </summary>
		void processExportXML(IProgress<int> progress)
		{
			if (this.runExport)
			{
				this.tipoDataRelatorio = (Movimento_NFe.TIPO_DATA_RELATORIO)Login.get.Filial.TipoDataRelatorio;

				this.blnProcessXML = true;

				datain = BLL.BotXmlBLL.getDataINForExportXML();
				// The end of the period is derived from its start, so the two calls must keep this
				// order.
				datafn = BLL.BotXmlBLL.getDataFNForExportXML(datain);

				// Stays Guid.Empty in this method. It is passed to both the mail step and the bot
				// sync.
				Guid ideExecutado = Guid.Empty;
				var listNfe = new List<Movimento>();
				var listNfce = new List<Movimento>();
				var listCfe = new List<Movimento>();

				passo = 1;

				// With the bot switched off, pending and contingency notes are left alone and
				// generation starts right away.
				if (!Login.get.Filial.Bot_Comportamento.Equals((int)Filial.BOT_COMPORTAMENTO.BotDesligado))
				{
					strExportXML = passo.ToString() + ">   Verificando NFe pendentes";
					progress.Report(20);
					execComportamento(Movimento_NFe.MODELO.NFe, (int)RelNfeParameter.STATUS_NFE.PENDENTE, progress);

					passo++;
					strExportXML = passo.ToString() + ">   Verificando NFCe pendentes";
					progress.Report(20);
					execComportamento(Movimento_NFe.MODELO.NFCe, (int)RelNfeParameter.STATUS_NFE.PENDENTE, progress);

					passo++;
					strExportXML = passo.ToString() + ">   Verificando NFCe em contigência";
					progress.Report(20);
					execComportamento(Movimento_NFe.MODELO.NFCe, (int)RelNfeParameter.STATUS_NFE.CONTINGENCIA, progress);

					strExportXML = passo.ToString() + ">   Verificando NFSe pendentes";
					progress.Report(20);
					execComportamento(Movimento_NFe.MODELO.NFSe, (int)RelNfeParameter.STATUS_NFE.PENDENTE, progress);
				}


				passo++;
				strExportXML = passo.ToString() + ">   Limpando arquivos temporários ";
				progress.Report(20);
				// Clears leftovers from an earlier run so the zip only holds files from this
				// period.
				BLL.BotXmlBLL.clearTempFiles(botTempPath);

				strExportXML = passo.ToString() + ">   Gerando arquivos NF-e ";
				progress.Report(20);
				// The XML lists for NF-e, NFC-e and CF-e are kept because
				// processVerificarPendencias receives them at the end.
				listNfe = BLL.Movimento_NFeBLL.genXML(Login.get.Filial, this.tipo, this.status, datain, datafn, botTempPath, Movimento_NFe.MODELO.NFe, tipoDataRelatorio).ToList();

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NF-e emitidas ";
				progress.Report(20);
				genReport(Movimento_NFe.MODELO.NFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NF-e emitidas por tipo de recebimento";
				progress.Report(20);
				genReportPorRecebimento(Movimento_NFe.MODELO.NFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de saida emitidas agrupadas por CFOP";
				progress.Report(20);
				genReportPorCFOP(Movimento_NFe.MODELO.NFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando arquivos NFC-e ";
				progress.Report(20);
				listNfce = BLL.Movimento_NFeBLL.genXML(Login.get.Filial, this.tipo, this.status, datain, datafn, botTempPath, Movimento_NFe.MODELO.NFCe, tipoDataRelatorio).ToList();

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e emitidas ";
				progress.Report(20);
				genReport(Movimento_NFe.MODELO.NFCe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e emitidas por tipo de recebimento";
				progress.Report(20);
				genReportPorRecebimento(Movimento_NFe.MODELO.NFCe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e de saida emitidas agrupadas por CFOP";
				progress.Report(20);
				genReportPorCFOP(Movimento_NFe.MODELO.NFCe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando arquivos CF-e ";
				progress.Report(20);
				listCfe = BLL.Movimento_NFeBLL.genXML(Login.get.Filial, this.tipo, this.status, datain, datafn, botTempPath, Movimento_NFe.MODELO.CFe, tipoDataRelatorio).ToList();

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de CF-e emitidas ";
				progress.Report(20);
				genReport(Movimento_NFe.MODELO.CFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de CF-e emitidas por tipo de recebimento";
				progress.Report(20);
				genReportPorRecebimento(Movimento_NFe.MODELO.CFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de CF-e de saida emitidas agrupadas por CFOP";
				progress.Report(20);
				genReportPorCFOP(Movimento_NFe.MODELO.CFe);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando arquivos NF-e de entrada";
				progress.Report(20);
				// Inbound NF-e XML goes to strDestinoEntrada, and its result is not kept for the
				// pending check.
				BLL.Movimento_NFeBLL.genXML(Login.get.Filial, Movimento.TIPO_MOVIMENTO.ENTRADA, this.status, datain, datafn, strDestinoEntrada, Movimento_NFe.MODELO.NFe, tipoDataRelatorio);

				BLL.ManifestoDestinatarioBLL.genXML(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), botTempPath);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de entrada";
				progress.Report(20);
				genReport(Movimento_NFe.MODELO.NFe, tipo: Movimento.TIPO_MOVIMENTO.ENTRADA);

				passo++;
				strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de entrada emitidas agrupadas por CFOP";
				progress.Report(20);
				genReportPorCFOP(Movimento_NFe.MODELO.NFe, Movimento.TIPO_MOVIMENTO.ENTRADA);

				passo++;
				strExportXML = passo.ToString() + ">   Compactando arquivos ";
				progress.Report(20);
				// Zipping has to come before sendMailXML, which mails the contents of the working
				// folder.
				BLL.BotXmlBLL.zipBotFiles(botTempPath);

				passo++;
				strExportXML = passo.ToString() + ">   Enviando e-mail para o Contador";
				progress.Report(20);
				BLL.BotXmlBLL.sendMailXML(botTempPath, Login.get.Filial, Movimento.TIPO_RELATORIO_EXPORT_NF.ArquivosXMLPDF, datain, datafn, true, ideExecutado);

				processVerificarPendencias(progress, listNfe, listNfce, listCfe, datain, datafn);

				passo++;
				strExportXML = passo.ToString() + ">   Salvando configurações ";
				progress.Report(20);
				// Saved only after the mail and the pending check succeed, so the next run moves
				// on to the following period.
				BLL.BotXmlBLL.upLastDateExportXML(datafn);

				passo++;
				strExportXML = passo.ToString() + ">   Limpando arquivos temporários ";
				progress.Report(20);
				BLL.BotXmlBLL.clearTempFiles(botTempPath);

				passo++;
				strExportXML = passo.ToString() + ">   Comunicando com o bot ";
				progress.Report(20);
				BLL.BotXmlBLL.syncBotExportXML(datain, datafn, ideExecutado);

				passo++;
				strExportXML = passo.ToString() + ">   Processo concluído. Nos vemos em breve :)";
				progress.Report(20);

				// The final report of 100 matches the error path, so asyncProgress refreshes the
				// status one last time.
				progress.Report(100);
			}
			else if (runPendencias)
			{
				// Without an export, only the pending check runs, over the first to the last day
				// of the current month, with lists read directly from the movements.
				this.tipoDataRelatorio = (Movimento_NFe.TIPO_DATA_RELATORIO)Login.get.Filial.TipoDataRelatorio;
				datain = DateTimeExtension.startOfMonth(DateTime.Today);
				datafn = DateTimeExtension.endOfMonth(DateTime.Today);
				processVerificarPendencias(progress, MovimentoBLL.listNFe_BySituacao(Login.get.Filial, this.tipo, this.status, datain, datafn, Movimento_NFe.MODELO.NFe, tipoDataRelatorio),
				MovimentoBLL.listNFe_BySituacao(Login.get.Filial, this.tipo, this.status, datain, datafn, Movimento_NFe.MODELO.NFCe, tipoDataRelatorio),
				MovimentoBLL.listNFe_BySituacao(Login.get.Filial, this.tipo, this.status, datain, datafn, Movimento_NFe.MODELO.CFe, tipoDataRelatorio), datain, datafn);
			}
		}

		/// <summary>
		/// Lists the branch's notes of one model and situation in the export period and acts on
		/// each one according to Bot_Comportamento. A value of 2 reloads the movement and resends
		/// authorization, or refreshes the full NFS-e status; a value of 1 sends inutilization with
		/// the branch copy; any other value only advances the counter.
		/// </summary>
		private void execComportamento(Movimento_NFe.MODELO modelo, int statusNota, IProgress<int> progress)
		{
			List<Movimento> listaMovimento = MovimentoBLL.listNFe_BySituacao(Login.get.Filial, this.tipo, statusNota, datain, datafn, modelo, (Movimento_NFe.TIPO_DATA_RELATORIO)Login.get.Filial.TipoDataRelatorio);
			string strExportXMLOld = strExportXML;
			int cont = 1;
			int tot = listaMovimento.Count;
			foreach (var mov in listaMovimento)
			{
				// Rewrites the step text per note: "3>   Verificando NFCe em contigência" becomes
				// "3>   Acertando NFCe em contigência: 1 de 5" for the first of five notes.
				strExportXML = string.Format("{0}: {1} de {2}", strExportXMLOld.Replace("Verificando", "Acertando"), cont, tot);
				progress.Report(20);
				if (Login.get.Filial.Bot_Comportamento.Equals(2))
				{
					Movimento novoMov = MovimentoBLL.get(mov.Ide);
					novoMov.setTipo_NFe_Emissao = modelo;

					if (!modelo.Equals(Movimento_NFe.MODELO.NFSe))
						NFeBLL.sendAutorizacaoNF(novoMov);
					else
						NfsePlugNotasBLL.atualizaStatusCompletoXmlNfse(novoMov);
				}
				if (Login.get.Filial.Bot_Comportamento.Equals(1))
				{
					mov.Filial = Login.get.copyFilial;
					NFeBLL.sendInutilizarNF(mov);
				}
				cont++;
			}
		}
		/// <summary>
		/// Renders the emitted-notes report to a memory stream, then copies it into
		/// rel_&lt;model&gt;.pdf; for example, NFCe becomes rel_NFCe.pdf. SAIDA files go to the
		/// working folder and any other type to the inbound folder. lo, when given, becomes the
		/// report's data source.
		/// </summary>
		private void genReport(Movimento_NFe.MODELO modeloNota, IEnumerable<Movimento> lo = null, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
		{
			RelNfeEmitidaParameter b = new RelNfeEmitidaParameter(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio)
			{
				Source = lo,
				SkipValidacao = true
			};
			NFeReportSource rel = new NFeReportSource(b);

			MemoryStream ms = new MemoryStream();
			rel.ExportToPdf(ms);
			// The export leaves the stream position at the end, so without the rewind the Read
			// below would copy nothing.
			ms.Seek(0, System.IO.SeekOrigin.Begin);

			string strNameFile = @"\rel_" + modeloNota.ToString() + ".pdf";
			using (FileStream fs = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + strNameFile : strDestinoEntrada + strNameFile,
				FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = new byte[ms.Length];
				ms.Read(bytes, 0, (int)ms.Length);
				fs.Write(bytes, 0, bytes.Length);
				ms.Close();
			}
		}

		/// <summary>
		/// Always SAIDA and every note situation, whatever the status field holds. The file
		/// relPorRecebimento_&lt;model&gt;.pdf always lands in the working folder.
		/// </summary>
		private void genReportPorRecebimento(Movimento_NFe.MODELO modeloNota)
		{
			RelNfePorTipoRecebimentoParameter c = new RelNfePorTipoRecebimentoParameter(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), Movimento.TIPO_MOVIMENTO.SAIDA, modeloNota, (int)RelNfeParameter.STATUS_NFE.TODAS, tipoDataRelatorio)
			{
				SkipValidacao = true
			};
			RelVendasPorRecebimentoAgrupadoPorCaixaSource rel = new RelVendasPorRecebimentoAgrupadoPorCaixaSource(c);

			MemoryStream ms = new MemoryStream();
			rel.ExportToPdf(ms);
			ms.Seek(0, System.IO.SeekOrigin.Begin);

			using (FileStream fs = new FileStream(botTempPath + @"\relPorRecebimento_" + modeloNota.ToString() + ".pdf", FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = new byte[ms.Length];
				ms.Read(bytes, 0, (int)ms.Length);
				fs.Write(bytes, 0, bytes.Length);
				ms.Close();
			}
		}

		/// <summary>
		/// The file name includes the movement type, so inbound and outbound reports do not
		/// overwrite each other; for example, relPorCFOP_ENTRADA_NFe.pdf goes to the inbound
		/// folder.
		/// </summary>
		private void genReportPorCFOP(Movimento_NFe.MODELO modeloNota, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
		{
			RelNfePorCfopParameter d = new RelNfePorCfopParameter(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio)
			{
				SkipValidacao = true
			};
			NFe_CFOP_ReportUI_Source rel = new NFe_CFOP_ReportUI_Source(d);

			MemoryStream ms = new MemoryStream();
			rel.ExportToPdf(ms);
			ms.Seek(0, System.IO.SeekOrigin.Begin);

			string strNameFile = @"\relPorCFOP_" + tipo.ToString() + "_" + modeloNota.ToString() + ".pdf";
			using (FileStream fs = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + strNameFile : strDestinoEntrada + strNameFile,
				FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = new byte[ms.Length];
				ms.Read(bytes, 0, (int)ms.Length);
				fs.Write(bytes, 0, bytes.Length);
				ms.Close();
			}
		}

		/// <summary>
		/// Same memory-to-file pattern for the NFS-e listing, written as
		/// relListagem&lt;model&gt;.pdf.
		/// </summary>
		private void genReportNfseEmitidas(Movimento_NFe.MODELO modeloNota, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
		{
			RelNfseParameter c = new RelNfseParameter(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio)
			{
				SkipValidacao = true
			};
			NFSeReportSource rel = new NFSeReportSource(c);

			MemoryStream ms = new MemoryStream();
			rel.ExportToPdf(ms);
			ms.Seek(0, System.IO.SeekOrigin.Begin);

			string strNameFile = @"\relListagem" + modeloNota.ToString() + ".pdf";
			using (FileStream fs = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + strNameFile : strDestinoEntrada + strNameFile,
				FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = new byte[ms.Length];
				ms.Read(bytes, 0, (int)ms.Length);
				fs.Write(bytes, 0, bytes.Length);
				ms.Close();
			}
		}

		/// <summary>
		/// The close button is hidden first. Automatic login then runs, and self-service opens only
		/// after startUpPDV has had its chance to run.
		/// </summary>
		private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
		{
			removeCloseButton();
			callLoginAutomatico();
			callConfigAutoatendimento();
		}
		/// <summary>
		/// Deferred with BeginInvoke so the window template exists when the close button and the
		/// "PART_Buttons" grid are looked up. Either part is skipped when it is not found.
		/// </summary>
		private void removeCloseButton()
		{
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				var xLayoutButton = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
				if (xLayoutButton != null)
				{
					xLayoutButton.IsHitTestVisible = false;
					xLayoutButton.Opacity = 0;
					xLayoutButton.Visibility = Visibility.Hidden;
				}

				var xLayoutButtons = (Grid)LayoutHelper.FindElementByName(this, "PART_Buttons");
				if (xLayoutButtons != null)
				{
					xLayoutButtons.Visibility = Visibility.Hidden;
				}
			}));
		}
		/// <summary>
		/// Validates the FILIAL and REDE serials, then compares licensed network seats with active
		/// users. With 3 seats and 3 active users, the condition 3 &lt;= 3 holds and the
		/// active-users dialog opens instead of registering this user; with 2 active, the current
		/// user is inserted.
		/// </summary>
		private void validSerial()
		{
			bool validar = true;
			if (!DXSplashScreen.IsActive)
				DXSplashScreen.Show<SplashScreen_View>();
			DXSplashScreen.SetState("Validando Serial...");
			try
			{
				KeysBLL.validSerial(Keys.TIPO.FILIAL);
				KeysBLL.validSerial(Keys.TIPO.REDE);
				if (KeysBLL.countRedes(Keys.TIPO.REDE) <= Usuarios_AtivosBLL.countItems(Keys.TIPO.REDE))
				{
					validar = false;
					if (DXSplashScreen.IsActive)
						DXSplashScreen.Close();

					Usuarios_AtivosUI usuarios = new Usuarios_AtivosUI(Keys.TIPO.REDE);
					usuarios.ShowDialog();
				}

				if (validar)
					Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.REDE, 0, "");
			}
			catch (Exception exception)
			{
				if (DXSplashScreen.IsActive)
					DXSplashScreen.Close();

				MessageBox.Show(exception.getExceptionMessage() + " \nPDV validar serial. O sistema será encerrado.");
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// A day count of -1 or more opens the registration dialog with that count. Any error ends
		/// the application.
		/// </summary>
		private void checandoRegistro()
		{
			if (!DXSplashScreen.IsActive)
				DXSplashScreen.Show<SplashScreen_View>();
			DXSplashScreen.SetState("Checando Registro...");

			try
			{
				int dias = KeysBLL.countDiasParaRegistro();
				if (dias >= -1)
				{
					if (DXSplashScreen.IsActive)
						DXSplashScreen.Close();

					MibeVio.Configuracoes.RegistroUIs.RegistroUI Registro = new MibeVio.Configuracoes.RegistroUIs.RegistroUI(dias);
					Registro.ShowDialog();
				}
			}
			catch (Exception exception)
			{
				if (DXSplashScreen.IsActive)
					DXSplashScreen.Close();

				MessageBox.Show(exception.getExceptionMessage() + " \nPDV verificar registro. O sistema será encerrado.");
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Closes the splash once the remaining release days are 7 or fewer. The notice appears
		/// when the negative-permission check returns true, and always once dias is below zero: -2
		/// always shows it, and 10 shows nothing.
		/// </summary>
		private void checandoLiberacao()
		{
			if (DXSplashScreen.IsActive)
				DXSplashScreen.SetState("Verificando liberação de uso");

			try
			{
				int dias = KeysBLL.countDias_Liberacao();
				if (dias <= 7)
				{
					if (DXSplashScreen.IsActive)
						DXSplashScreen.Close();

					if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Exibir_Aviso_Vencimento, TipoPermissionEnumerator.Permitir)
						|| dias < 0)
					{
						Liberacao_AvisoUI liberacaoAvisoUI = new Liberacao_AvisoUI(dias)
						{
							Owner = this
						};
						liberacaoAvisoUI.ShowDialog();
					}
				}
			}
			catch (Exception exception)
			{
				if (DXSplashScreen.IsActive)
					DXSplashScreen.Close();

				MessageBox.Show(exception.getExceptionMessage() + " \nVerificar liberação. O sistema será encerrado.");
				Application.Current.Shutdown();
			}

			// The splash is closed on every path out of the startup checks, including when no
			// notice was needed.
			if (DXSplashScreen.IsActive)
				DXSplashScreen.Close();
		}

		/// <summary>
		/// An open register found for this user on the PDV is reused. If it was opened on an
		/// earlier day, use continues only when that is permitted or released by password;
		/// otherwise the closing flow starts. With no open register, the opening dialog runs.
		/// </summary>
		public void verificaCaixa()
		{
			//verifica se existe movimento aberto em algum pdv
			Financeiro_Caixa_Mov validaFin = BLL.Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.CaixaDoPdv);
			if (validaFin.Ide.isNotEmpty())
			{
				Login.get.CaixaMov = validaFin;
				if (validaFin.Abertura.Date < DateTime.Now.Date && 
					!BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermitirUtilizarCaixaDiaAnterior, TipoPermissionEnumerator.Permitir) && 
					!callLiberarPassword(Tela.NaoPermitirUtilizarCaixaDiaAnterior, TipoPermissionEnumerator.Permitir, true))
					callFechamentoCaixa();
				else
					callCaixaAberto();
			}
			else
				callAberturaCaixa();
		}

		/// <summary>
		/// App.valCurrentUserActive throws when the session user is no longer valid, and the
		/// message goes to the status bar. The using statement captures the view held on entry, so
		/// the previous sale screen is disposed after the new one replaces it.
		/// </summary>
		public void abreVenda(string ean)
		{
			try
			{
				App.valCurrentUserActive();

				using (this.vendaRapidaView)
				{
					this.vendaRapidaView = new Venda_RapidaUI(this, ean);
					this.grpUserControl.Children.Clear();
					this.grpUserControl.Children.Add(this.vendaRapidaView);
					vendaRapidaView.callInitializePopUps();
				}
				GC.Collect();
			}
			catch (Exception ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
		}
		public void callOpenVenda(Movimento selObject)
		{
			try
			{
				App.valCurrentUserActive();

				this.vendaRapidaView = new Venda_RapidaUI(this, selObject);

				this.grpUserControl.Children.Clear();
				this.grpUserControl.Children.Add(this.vendaRapidaView);
			}
			catch (Exception ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
		}
		/// <summary>
		/// The search dialog is built before the permission check. Without permission, a password
		/// release is needed, and a refused release returns without opening anything.
		/// modoContingencia() also refreshes the contingency label as it supplies the flag.
		/// </summary>
		public void openBusca_Venda()
		{
			try
			{
				Busca_VendaUI buscaVendaUI = new Busca_VendaUI(Login.get.CaixaMov, Login.get.PDV.Modo_AberturaPDV, Login.get.PDV.UsarSenhaBarras, TipoBuscaVendasEnumerator.Venda, modoContingencia())
				{
					Owner = this
				};
				if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.BuscaVendas, TipoPermissionEnumerator.Acessar, Login.get.User))
					buscaVendaUI.ShowDialog();
				else
				{
					if (callLiberarPassword(Tela.BuscaVendas, TipoPermissionEnumerator.Acessar))
						buscaVendaUI.ShowDialog();
					else
						return;
				}

				// Opens the sale only when the user picked one in the dialog.
				if (buscaVendaUI.openVenda)
					callOpenVenda(buscaVendaUI.selObject);
			}
			catch (Exception ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
		}
		/// <summary>
		/// Replaces the content area with a new open-register view.
		/// </summary>
		public void callCaixaAberto()
		{
			if (Login.get.PDV.Utiliza_Controle_Abastecimento)
				this.caixaAbertoView.btnAbrirAbastecimentos.Visibility = Visibility.Visible;
			else
				this.caixaAbertoView.btnAbrirAbastecimentos.Visibility = Visibility.Hidden;
			this.caixaAbertoView = new CaixaAberto(this);

			using (this.caixaAbertoView)
			{
				this.grpUserControl.Children.Clear();
				this.grpUserControl.Children.Add(this.caixaAbertoView);
			}
			GC.Collect();
		}
		/// <summary>
		/// valPermissao throws when access is denied, and that message ends up in the status bar.
		/// The access is logged before the fueling view is initialized.
		/// </summary>
		public void callAbastecimento()
		{
			try
			{
				BLL.PermissionValidatorBLL.valPermissao(Tela.Tela_Abastecimento, TipoPermissionEnumerator.Acessar);

				BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Tela_Abastecimento.logAcessou(), Tela.Tela_Abastecimento, false);
				this.abastecimentoView = new Abastecimento_View(this);
				this.abastecimentoView.initializeWindow();
				this.grpUserControl.Children.Clear();
				this.grpUserControl.Children.Add(this.abastecimentoView);
			}
			catch (Exception ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Records the blocking user on the terminal record for this machine name, then shows the
		/// closed view. The user and branch labels keep their values here, unlike in
		/// callCaixaFechado.
		/// </summary>
		public void callBloquearCaixa()
		{
			pdv = BLL.PDVBLL.get(Login.get.Machine_Name);
			pdv.Machine_Name = Login.get.Machine_Name;
			pdv.Bloqueado_Por = Login.get.User.Codigo;
			pdv.Bloqueado_Por__Ide = Login.get.User.Ide;
			BLL.PDVBLL.save(pdv);

			this.grpUserControl.Children.Clear();
			this.grpUserControl.Children.Add(this.caixaFechadoView);
		}
		/// <summary>
		/// Also blanks the user and branch labels, since no session is shown on this screen.
		/// </summary>
		public void callCaixaFechado()
		{
			this.grpUserControl.Children.Clear();
			this.grpUserControl.Children.Add(this.caixaFechadoView);
			this.bUserName.Content = String.Empty;
			this.bFilial.Content = String.Empty;
		}
		/// <summary>
		/// A ticket printer is required first. Confirming with abrirConfiguracoes opens the
		/// settings; confirming otherwise stores the opened movement and shows the open view.
		/// Cancelling under automatic login closes through the closed view. ExceptionFP messages go
		/// to the status bar and other errors to a message box.
		/// </summary>
		public void callAberturaCaixa()
		{
			try
			{
				verifyPrintTicket();
				AberturaCaixa aberturaCaixaUI = new AberturaCaixa(Login.get.User, false)
				{
					Owner = this
				};
				aberturaCaixaUI.ShowDialog();

				if (aberturaCaixaUI.DialogResult.HasValue && aberturaCaixaUI.DialogResult.Value)
				{
					if (aberturaCaixaUI.abrirConfiguracoes)
						callConfigurar();

					else
					{
						Login.get.CaixaMov = aberturaCaixaUI.selObject;
						callCaixaAberto();
					}
				}
				else
				{
					if (BLL.ArqIDBLL.isValidLoginAutomatico())
						caixaFechadoView.callClose();
				}
			}
			catch (Util.Exceptions.ExceptionFP ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.getExceptionMessage());
			}
		}

		/// <summary>
		/// Throws ExceptionFP when no ticket printer name is configured; callers show the message.
		/// </summary>
		public void verifyPrintTicket()
		{
			if (string.IsNullOrEmpty(Entity.Impressoras.printTicket))
				throw new Util.Exceptions.ExceptionFP("Não existe impressora configurada para impressão de Ticket");
		}
		/// <summary>
		/// Pending contingency documents are handled before closing. Access needs the permission or
		/// a password release. After a confirmed close, printing, the cash drawer and email run
		/// inside a try; the finally block still resets the movement and returns to the closed view
		/// when one of them fails.
		/// </summary>
		public void callFechamentoCaixa()
		{
			try
			{
				verifyPrintTicket();
				callContingenciaWindow();
				if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Fechamento_Caixa, TipoPermissionEnumerator.Acessar) || callLiberarPassword(Tela.Fechamento_Caixa, TipoPermissionEnumerator.Acessar, false))
				{
					FechamentoCaixaUI fechamento = new FechamentoCaixaUI(Login.get.CaixaMov, false)
					{
						Owner = this
					};
					fechamento.ShowDialog();

					if (fechamento.DialogResult.HasValue && fechamento.DialogResult.Value)
					{
						try
						{
							if (fechamento.imprimir)
								callRelatorioFechamento();

							BLL.WinSpool.Driver.AcionaGavetaNF();

							if (fechamento.selObject.CaixaObj.EnviarEmailFechamento)
								Financeiro_Caixa_MovBLL.enviaEmailFechamento(Login.get.CaixaMov);
						}
						catch (Exception ex)
						{
							MessageBox.Show("Erro ao imprimir: " + ex.getExceptionMessage());
						}
						finally
						{
							Login.get.CaixaMov = new Financeiro_Caixa_Mov();
							callCaixaFechado();
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.getExceptionMessage());
			}
		}

		/// <summary>
		/// Prints the thermal closing summary only with permission or a password release.
		/// </summary>
		void callRelatorioFechamento()
		{
			if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.RelatorioResumoCaixaPdvGourmetNoFechamento, TipoPermissionEnumerator.Acessar) ||
				callLiberarPassword(Tela.RelatorioResumoCaixaPdvGourmetNoFechamento, TipoPermissionEnumerator.Acessar))
				TicketBLL.printTermica_FechamentoCaixa(Login.get.CaixaMov.Ide);
		}

		/// <summary>
		/// Picks the barcode-password dialog or the user-password dialog from the PDV setting, and
		/// returns whatever that dialog validated, which is false by default. The two constructors
		/// take the type and the negative-permission flag in opposite orders. Only the barcode
		/// branch catches ExceptionFP, showing it and returning false.
		/// </summary>
		private bool callLiberarPassword(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
		{
			bool blnretorno = false;

			if (Login.get.PDV.UsarSenhaBarras)
			{
				try
				{
					Venda_RapidaUI_ExigeSenha telaSenha = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, type)
					{
						Owner = this
					};
					telaSenha.ShowDialog();
					blnretorno = telaSenha.blnValidado;
				}
				catch (Util.Exceptions.ExceptionFP ex)
				{
					MessageBox.Show(ex.getExceptionMessage());
				}
			}
			else
			{
				Venda_RapidaUI_ExigeSenhaUser telaSenhaUser = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa)
				{
					Owner = this
				};
				telaSenhaUser.ShowDialog();
				blnretorno = telaSenhaUser.blnValidado;
			}

			return blnretorno;
		}

		/// <summary>
		/// Every close request is cancelled, so the window ends only through exit(),
		/// Environment.Exit or an application shutdown.
		/// </summary>
		private void DXWindow_Closing(object sender, CancelEventArgs e)
		{
			e.Cancel = true;
		}

		/// <summary>
		/// Invoke makes this callable from any thread. The caller waits until the UI thread has set
		/// the text.
		/// </summary>
		public void setResult(string value)
		{
			this.Dispatcher.Invoke(new Action(() => { this.bResult.Content = value; }));
		}

		/// <summary>
		/// Opens the release-notes page in the default browser and shows any failure.
		/// </summary>
		private void btnVersion_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Util.CustomClasses.AbrirNavegador.padrao("https://vendor.example/noticias/versoes/");
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.getExceptionMessage());
			}
		}

		private void btnUser_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnFilial_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Needs a logged-in branch, and opens the release window for it without blocking.
		/// </summary>
		private void btnSerial_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (Login.get.Filial == null)
					throw new Util.Exceptions.ExceptionFP("Precisar estar logado para isso!");

				LiberacaoUI lib = new LiberacaoUI(Login.get.Filial);
				lib.Show();
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.getExceptionMessage());
			}
		}

		/// <summary>
		/// Mirrors a movement in the footer. A non-empty Ide shows the sequence, a note number
		/// above 0 shows the print item, and Liberar_Movimento equal to 2 shows the bridge release.
		/// The status text is cleared unless byPassClearStatusText is true.
		/// </summary>
		public void setIconsFooter(Movimento selObject, bool byPassClearStatusText = false)
		{
			if (!byPassClearStatusText)
				this.bResult.Content = String.Empty;

			this.bSeq.IsVisible = !selObject.Ide.Equals(Guid.Empty);
			this.bSequencia.Content = selObject.Sequencia.ToString();
			this.bSequencia.ToolTip = selObject.Ide.ToString();

			this.bPrint.IsVisible = selObject.Dados_NFe.Numero_Nota > 0;
			this.bPrt.Content = selObject.Dados_NFe.NFe_Situacao + " - " + selObject.Dados_NFe.Numero_Nota.ToString();

			this.bFinanceiro.IsVisible = selObject.EfetivadoFinanceiro;
			this.bFinanc.Content = "Efetivado em " + selObject.EfetivadoFinanceiroData.ToShortDateString() + " por " + selObject.EfetivadoFinanceiroPor.ToString();

			this.bLiberar.IsVisible = selObject.Liberou_Saida;
			this.bLiberarToBridge.IsVisible = selObject.Liberar_Movimento == 2;
			this.bLiberarVenda.Content = "Saída liberada por " + selObject.Liberou_User.Apelido;
		}

		/// <summary>
		/// Opens the contingency dialog only when a contingency document is still pending, and
		/// disposes it afterwards.
		/// </summary>
		public void callContingenciaWindow()
		{
			if (BLL.MovimentoBLL.valLastContingenciaPendente())
			{
				using (ContingenciaUI contingenciaUI = new ContingenciaUI(false, false, Keys.TIPO.REDE) { Owner = this })
				{
					contingenciaUI.ShowDialog();
				}
			}
		}
		/// <summary>
		/// The tooltip holds the movement Ide set by setIconsFooter, so a double click copies that
		/// Ide. Errors go to the status bar.
		/// </summary>
		private void bSequencia_ItemDoubleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			try
			{
				BLL.CommonBLL.enviarClipboard(this.bSequencia.ToolTip.ToString());
			}
			catch (Exception exception)
			{
				setResult(exception.getExceptionMessage());
			}
		}

		/// <summary>
		/// In the Autodesligamento mode, powers the machine off; otherwise ends the process with
		/// code 0.
		/// </summary>
		public void exit()
		{
			if (modoAbertura.Equals(Entity.Enumerators.PdvEnumerators.ModoAbertura.Autodesligamento.toInt()))
				BLL.CommonBLL.turnOffMachine();
			else
				Environment.Exit(0);
		}

		/// <summary>
		/// ExceptionFP goes to the status bar and other errors to a message box.
		/// </summary>
		public void callConfigurar()
		{
			try
			{
				using (Venda_Rapida_ConfigUI confiUI = new Venda_Rapida_ConfigUI())
				{
					confiUI.Owner = this;
					confiUI.ShowDialog();
				}
			}
			catch (Util.Exceptions.ExceptionFP ex)
			{
				setResult(ex.getExceptionMessage());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.getExceptionMessage());
			}
		}
		/// <summary>
		/// Opens a sale already built from a fueling movement, after checking that the session user
		/// is still active.
		/// </summary>
		public void callVendaAbastecimento(Movimento mov)
		{
			try
			{
				App.valCurrentUserActive();

				this.vendaRapidaView = new Venda_RapidaUI(this, mov);

				this.grpUserControl.Children.Clear();
				this.grpUserControl.Children.Add(this.vendaRapidaView);
			}
			catch (Exception ex)
			{
				this.bResult.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Keys go to the first visible view in this order: open register, closed register, sale,
		/// fueling.
		/// </summary>
		private void DXRibbonWindow_KeyDown(object sender, KeyEventArgs e)
		{
			if (caixaAbertoView.IsVisible)
				caixaAbertoView.UserControl_KeyDown(sender, e);
			else if (caixaFechadoView.IsVisible)
				caixaFechadoView.UserControl_KeyDown(sender, e);
			else if (vendaRapidaView.IsVisible)
				vendaRapidaView.UserControl_KeyDown(sender, e);
			else if (abastecimentoView.IsVisible)
				abastecimentoView.UserControl_KeyDown(sender, e);
		}
		/// <summary>
		/// Updates the remaining-time label and reports whether contingency is active. With 2
		/// configured hours and a start 1h30 ago, diff is 00:30, the label reads "00:30h" and the
		/// result is true. When diff reaches zero, the flag is turned off, the timer stopped, the
		/// start reset and the label hidden. The sentinel start also returns false.
		/// </summary>
		public bool modoContingencia()
		{
			var diff = TimeSpan.FromHours(Login.get.PDV.Time_Modo_Contingencia) - (DateTime.Now - HoraModoContingencia);
			((MyBarStaticItem)this.bContingencia).Content = diff.ToString(@"hh\:mm") + 'h';
			if (HoraModoContingencia == new DateTime(1900, 1, 1) || diff <= TimeSpan.Zero)
			{
				if (HoraModoContingencia != new DateTime(1900, 1, 1))
				{
					Login.get.AtivarContingenciaNFe = false;
					aTimer?.Stop();
				}
				HoraModoContingencia = new DateTime(1900, 1, 1);
				this.bContingencia.IsVisible = false;
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// A configured time of zero throws in isValidModoContingencia, and the message is shown in
		/// the sale view. Otherwise each call flips the mode: turning it on records the start,
		/// shows the full period and starts the timer; turning it off resets everything and stops
		/// the timer.
		/// </summary>
		public void toggleModoContingencia()
		{
			var timeout = TimeSpan.FromHours(Login.get.PDV.Time_Modo_Contingencia);
			try
			{
				isValidModoContingencia();
				if (HoraModoContingencia == new DateTime(1900, 1, 1))
				{
					HoraModoContingencia = DateTime.Now;
					((MyBarStaticItem)this.bContingencia).IsVisible = true;
					Login.get.AtivarContingenciaNFe = true;
					((MyBarStaticItem)this.bContingencia).Content = timeout.ToString(@"hh\:mm") + 'h';
					setTimer();
				}
				else
				{
					HoraModoContingencia = new DateTime(1900, 1, 1);
					this.bContingencia.IsVisible = false;
					Login.get.AtivarContingenciaNFe = false;
					stopTimer();
				}
			}
			catch (Exception ex)
			{
				this.vendaRapidaView.mensagemPdv(ex.getExceptionMessage(), String.Empty, MessageBoxImage.Asterisk, true);
			}

		}

		public void isValidModoContingencia()
		{
			if (Login.get.PDV.Time_Modo_Contingencia == 0)
				throw new Util.Exceptions.ExceptionFP("Tempo em contingência não configurado.");
		}

		/// <summary>
		/// Each call creates a new timer and subscribes aTimer_Tick, which checks the remaining
		/// time once a minute.
		/// </summary>
		private void setTimer()
		{
			aTimer = new System.Windows.Threading.DispatcherTimer();
			aTimer.Tick += aTimer_Tick;
			aTimer.Interval = new TimeSpan(0, 1, 0);
			aTimer.Start();
		}

		private void stopTimer()
		{
			aTimer.Stop();
		}

		private void aTimer_Tick(object source, EventArgs e)
		{
			modoContingencia();
		}

		/// <summary>
		/// The negative-permission check runs first. An existing monitor window is brought to the
		/// front instead of opening a second one.
		/// </summary>
		public void callMonitorDelivery()
		{
			PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirMonitorDeliveryPDV, TipoPermissionEnumerator.Permitir);

			MonitorDeliveryUIs.MonitorDeliveryUI monitorWindow = Application.Current.Windows.OfType<MonitorDeliveryUIs.MonitorDeliveryUI>().FirstOrDefault();

			if (monitorWindow == null)
				using (monitorDeliveryUi = new MonitorDeliveryUIs.MonitorDeliveryUI(this))
					monitorDeliveryUi.Show();
			else
				monitorWindow.Activate();
		}

		/// <summary>
		/// Reloads the movement by Ide before opening it as a sale.
		/// </summary>
		public void fillMovimento(Movimento mov)
		{
			callOpenVenda(MovimentoBLL.get(mov.Ide));
		}

		/// <summary>
		/// Returns false only when the open sale has a movement, that movement is in the given list
		/// (or no list was given), and it is not finalized. Every other case returns true.
		/// </summary>
		public bool isValidChangeStatusDelivery(List<Movimento> movimentos = null)
		{
			if (vendaRapidaView != null && !vendaRapidaView.selObject.Ide.isEmpty())
				if (movimentos == null || movimentos.Any(i => i.Ide.Equals(vendaRapidaView.selObject.Ide)))
					return vendaRapidaView.selObject.Ide.isNotEmpty() && vendaRapidaView.selObject.isEfetivado();

			return true;
		}

		/// <summary>
		/// Centers horizontally only, and only when the window is not set to open maximized and is
		/// narrower than the primary screen. A width of 1280 on a 1920 screen gives a Left of 320.
		/// </summary>
		public void centerOnScreen()
		{
			double screenWidth = SystemParameters.PrimaryScreenWidth;
			double windowWidth = Width;

			if (!((Saida_Config)Login.get.PDV).AbrirMaximizado && windowWidth < screenWidth)
			{
				var left = (screenWidth - windowWidth) / 2;
				this.Left = left;
			}
		}
		#endregion

	}
}
