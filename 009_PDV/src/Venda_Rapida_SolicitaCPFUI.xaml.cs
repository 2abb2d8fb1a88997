/*
 * Collects a customer identity for a quick-sale Movimento and attaches the matching or newly
 * created Cli_For to it. The inputs are CPF/CNPJ, phone, vehicle plate with mileage, and an
 * observation, each shown only when its Login.get.PDV flag is on. Enter moves focus through the
 * visible fields, and the last one calls confirmForm, which looks the customer up, creates and
 * saves a "Consumidor" record when nothing matches, then validates the link before setting
 * DialogResult. F2 and the new-customer button open the customer search instead. F3 and the pinpad
 * button read a value from the TEF pinpad on a worker task and report it through a Progress into
 * whichever of CPF or phone last had focus.
 */
using BLL;
using BLL.Configs;
using BLL.Tef;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Entity.Configs;
using Util.Extensions;
using System.Threading.Tasks;
using System.ComponentModel;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Cli_For;
using System.Collections.ObjectModel;
using WpfKb.Controls;
using WpfKb.LogicalKeys;
using WindowsInput;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace PDV {
    public partial class Venda_Rapida_SolicitaCPFUI : ThemedWindow {
        /// <summary>
        /// Parent sale window, used here only to show warning messages through mensagemPdv.
        /// </summary>
        private Venda_RapidaUI vendaRapidaUI = null;
        /// <summary>
        /// Sale movement that receives the customer; criarObservacao also writes its Observacao.
        /// </summary>
        private Movimento selMovimento = null;
        /// <summary>
        /// Customer found, created or picked in the search; confirmForm and callAddCliente replace
        /// it, and DXWindow_Closing checks its CNPJ.
        /// </summary>
        public Cli_For selObject = new Cli_For();
        /// <summary>
        /// While true, the next KeyUp seen by DXWindow_KeyUp or txtCPF_KeyUp is swallowed and
        /// clears it; set here and in Closing, cleared in ContentRendered.
        /// </summary>
        private bool skipKeyInitializeWindow = true;
        /// <summary>
        /// Set by confirmForm when it throws; the following confirmForm call only clears it, resets
        /// selObject and returns, so one Enter after an error does nothing else.
        /// </summary>
        private bool flagErro = false; //essa variavel reseta a tela quando uma alguma mensagem é chamada.
        /// <summary>
        /// Customer-screen settings; only the phone mask choice depends on it.
        /// </summary>
        private CliForConfig configTela = new CliForConfig();
        /// <summary>
        /// Which of the phone and CPF boxes last got focus; readPinpad and the progress handler use
        /// these to pick the target field.
        /// </summary>
        private bool isTelefoneFocused = false;
        private bool isCpfFocused = false;
        /// <summary>
        /// Progress&lt;T&gt; captures the synchronization context where it is created, so
        /// ProgressChanged runs on the UI thread even though the pinpad read runs on the thread
        /// pool.
        /// </summary>
        private Progress<string> progressValuePinpad = new Progress<string>();

        public Venda_Rapida_SolicitaCPFUI(Venda_RapidaUI vendaRapidaUI, Movimento mov) {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.skipKeyInitializeWindow = true;
            this.InitializeComponent();
            this.vendaRapidaUI = vendaRapidaUI;
            this.selMovimento = mov;
            rdbFisica.IsChecked = true;
            configTela = CliForConfigBLL.get();
            progressValuePinpad.ProgressChanged += ProgressValuePinpad_ProgressChanged;
            // Each enabled section adds height: CPF 195, plate/KM 150, observation 150, phone 150.
            // When the total is 480 or less the window uses a fixed 480 instead.
            double autoatendimentoHeigh = 0;
            double heigth = 0;
            // Collapse every optional input first so only the sections whose PDV flags are on
            // become visible below.
            hideAllLayouts();
            if(Login.get.PDV.SolicitarCpfCnpj) {
                llyFisicaJuridica.Visibility = txtCPF.Visibility = Visibility.Visible;
                heigth += 195;
            }
            if(Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo) {
                layGroupPlacaAndKM.Visibility = Visibility.Visible;
                heigth += 150;
            }
            if(Login.get.PDV.SolicitarObservacao) {
                this.txtObservacao.Visibility = Visibility.Visible;
                this.txtObservacao.EditValue = mov.Observacao;
                heigth += 150;
            } if(Login.get.PDV.SolicitarTelefone) {
                this.txtTelefone.Visibility = Visibility.Visible;
                // With the DDD option, a regex mask needs a two-digit area code without zero, then
                // 2–8 or 9 followed by 1–9, e.g. "11 91234-5678" or "11 2345-6789". Without it the
                // field is free text.
                this.txtTelefone.MaskType = configTela.UtilizaMascaraDddParaFone1 ? DevExpress.Xpf.Editors.MaskType.RegEx : DevExpress.Xpf.Editors.MaskType.None;
                this.txtTelefone.Mask = configTela.UtilizaMascaraDddParaFone1 ? @"[1-9]{2} ([2-8]|9[1-9])[0-9]{3}\-[0-9]{4}" : string.Empty;
                this.txtTelefone.MaskUseAsDisplayFormat = true;
                heigth += 150;
            }
            // Queued for ContextIdle, so it takes effect after the window finishes loading.
            setFocus();
            // The pinpad button follows the same rule as the F3 shortcut in DXWindow_KeyUp.
            btnReadFromPinpad.Visibility = canShowBtnPinpad().toVisibility();

            // Self-service mode adds the on-screen numeric keypad and a confirm button. It hides
            // the new-customer button and the window control box, and widens the second grid
            // column to 310.
            if(Login.get.PDV?.isModoAutoatendimento() ?? false) {
                Keyboard.Visibility = Visibility.Visible;
                criaTeclado();
                btnConfirmarAutoatendimento.Visibility = Visibility.Visible;
                btnNewCli_For.Visibility = Visibility.Collapsed;
                ControlBoxButtonSet = ControlBoxButtons.None;
                this.gridForm.ColumnDefinitions[1].Width = new System.Windows.GridLength(310);
                // Example: CPF plus phone gives 345, so autoatendimentoHeigh becomes 480 and
                // heigth 0, giving a 480 window. All four sections give 645, so
                // autoatendimentoHeigh is 0 and the window is 645. Both branches compute height
                // the same way.
                autoatendimentoHeigh = heigth > 480 ? 0 : 480;
                if(autoatendimentoHeigh.Equals(480))
                    heigth = 0;
            } else {
                autoatendimentoHeigh = heigth > 480 ? 0 : 480;
                if(autoatendimentoHeigh.Equals(480))
                    heigth = 0;
            }

            this.UpdateLayout();
            this.Height = heigth + autoatendimentoHeigh;
        }

        /// <summary>
        /// Focuses the first enabled field in the order CPF, phone, plate, observation, after
        /// pending layout work has run.
        /// </summary>
        private void setFocus() {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => {
                if(Login.get.PDV.SolicitarCpfCnpj)
                    txtCPF.Focus();
                else if(Login.get.PDV.SolicitarTelefone)
                    txtTelefone.Focus();
                else if(Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo)
                    txtPlaca.Focus();
                else if(Login.get.PDV.SolicitarObservacao)
                    txtObservacao.Focus();
            }));
        }

        /// <summary>
        /// Builds a 4×3 keypad: rows 7-8-9, 4-5-6 and 1-2-3, then Backspace (labelled Del), 0 and
        /// comma. Each key pairs a virtual key code with its caption.
        /// </summary>
        private void criaTeclado() {
            var keys = new ObservableCollection<OnScreenKey> {
                new OnScreenKey { GridRow=0, GridColumn=0, Key=new VirtualKey(VirtualKeyCode.VK_7, "7") },
                new OnScreenKey { GridRow=0, GridColumn=1, Key=new VirtualKey(VirtualKeyCode.VK_8, "8") },
                new OnScreenKey { GridRow=0, GridColumn=2, Key=new VirtualKey(VirtualKeyCode.VK_9, "9") },
                new OnScreenKey { GridRow=1, GridColumn=0, Key=new VirtualKey(VirtualKeyCode.VK_4, "4") },
                new OnScreenKey { GridRow=1, GridColumn=1, Key=new VirtualKey(VirtualKeyCode.VK_5, "5") },
                new OnScreenKey { GridRow=1, GridColumn=2, Key=new VirtualKey(VirtualKeyCode.VK_6, "6") },
                new OnScreenKey { GridRow=2, GridColumn=0, Key=new VirtualKey(VirtualKeyCode.VK_1, "1") },
                new OnScreenKey { GridRow=2, GridColumn=1, Key=new VirtualKey(VirtualKeyCode.VK_2, "2") },
                new OnScreenKey { GridRow=2, GridColumn=2, Key=new VirtualKey(VirtualKeyCode.VK_3, "3") },
                new OnScreenKey { GridRow=3, GridColumn=0, Key=new VirtualKey(VirtualKeyCode.BACK, "Del") },
                new OnScreenKey { GridRow=3, GridColumn=1, Key=new VirtualKey(VirtualKeyCode.VK_0, "0") },
                new OnScreenKey { GridRow=3, GridColumn=2, Key=new VirtualKey(VirtualKeyCode.OEM_COMMA, ",") }
            };
            this.Keyboard.Keys = keys;
        }

        /// <summary>
        /// llyFisicaJuridica is not collapsed here; the constructor only makes it visible together
        /// with txtCPF.
        /// </summary>
        private void hideAllLayouts() {
            txtCPF.Visibility = txtTelefone.Visibility = txtObservacao.Visibility = Keyboard.Visibility = layGroupPlacaAndKM.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Re-enables the window and writes the pinpad value into CPF or phone, chosen by the focus
        /// flags. When neither flag is set the value is dropped.
        /// </summary>
        private void ProgressValuePinpad_ProgressChanged(object sender, string e) {
            this.IsEnabled = true;
            if(Login.get.PDV.SolicitarCpfCnpj && isCpfFocused) {
                txtCPF.EditValue = e;
                txtCPF.selectAllAndFocus();
            }
            if(Login.get.PDV.SolicitarTelefone && isTelefoneFocused) {
                this.txtTelefone.EditValue = e;
                this.txtTelefone.selectAllAndFocus();
            }
        }

        /// <summary>
        /// The branch must have TEF active with pinpad reading, and the PDV must ask for CPF/CNPJ
        /// or phone.
        /// </summary>
        private bool canShowBtnPinpad() {
            return
                Login.get.Filial.Ativar_TEF &&
                Login.get.Filial.isTefComLeituraPinpad() &&
                (Login.get.PDV.SolicitarCpfCnpj || Login.get.PDV.SolicitarTelefone);
        }

        /// <summary>
        /// Any error from the search flow is shown as a warning and focus returns to the CPF box.
        /// </summary>
        private void btnNewCli_For_Click(object sender, RoutedEventArgs e) {
            try {
                callAddCliente();
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtCPF.Focus();
            }
        }
        /// <summary>
        /// removeMaskCPF runs first so the typed text survives the mask change. The CPF mask takes
        /// eleven digit positions.
        /// </summary>
        private void rdbFisica_Checked(object sender, RoutedEventArgs e) {
            removeMaskCPF();
            this.txtCPF.Mask = "###.###.###-##";
            this.txtCPF.MaskType = DevExpress.Xpf.Editors.MaskType.Simple;
            this.txtCPF.Focus();
        }

        private void rdbJuridica_Checked(object sender, RoutedEventArgs e) {
            removeMaskCPF();
            // In the DevExpress simple mask, ">" upper-cases input, "A" takes an alphanumeric
            // character and "0" a required digit. The first twelve positions therefore accept
            // letters, and the last two must be digits.
            this.txtCPF.Mask = ">AA.AAA.AAA/AAAA-00";
            this.txtCPF.MaskType = DevExpress.Xpf.Editors.MaskType.Simple;
            this.txtCPF.Focus();
        }

        /// <summary>
        /// Drops the current mask, then reloads the value from the displayed text passed through
        /// filterChar, so the next mask starts from that content.
        /// </summary>
        private void removeMaskCPF() {
            this.txtCPF.MaskType = DevExpress.Xpf.Editors.MaskType.None;
            this.txtCPF.Mask = string.Empty;
            this.txtCPF.EditValue = txtCPF.DisplayText.filterChar();
        }

        /// <summary>
        /// Enter in the observation box, the last field in the Enter chain, confirms the form.
        /// </summary>
        private void txtObservacao_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            try {
                if(e.Key.Equals(System.Windows.Input.Key.Return))
                    confirmForm();
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtObservacao.Focus();
            }

        }

        /// <summary>
        /// With a plate or mileage, builds e.g. "PLACA: ABC1D23 -KM: 1500 -Obs: troca -" and passes
        /// it to formatMaxLenght with its length minus two, the size of the trailing " -". An
        /// observation already starting with "Obs: " is not prefixed again. Otherwise the
        /// observation is stored as typed.
        /// </summary>
        private void criarObservacao(string placa, string km, string obs) {
            if(placa.isNotEmpty() || km.isNotEmpty()) {
                var placaObs = (placa.isEmpty()) ? string.Empty : "PLACA: " + placa + " -";
                var kmObs = (km.isEmpty()) ? string.Empty : "KM: " + km + " -";
                var txtObs = (obs.isEmpty()) ? string.Empty : obs.StartsWith("Obs: ") ? obs + " -" : "Obs: " + obs + " -";
                var str = placaObs + kmObs + txtObs;
                this.selMovimento.Observacao = str.formatMaxLenght(str.Length - 2) ?? "";
            } else
                this.selMovimento.Observacao = obs;
        }

        /// <summary>
        /// Errors are rethrown for the calling handler to show, after flagErro is set. The
        /// observation is written to the movement before any lookup, so it stays even if the
        /// customer step fails.
        /// </summary>
        private void confirmForm() {
            try {
                if(flagErro) {
                    this.flagErro = false;
                    this.selObject = new Cli_For();
                    return;
                }
                string placa = string.Empty;
                string km = string.Empty;
                string obs = string.Empty;
                string cpfCnpj = string.Empty;

                // Plate, mileage and observation are read when either flag is on; hidden fields
                // simply contribute their current text.
                if(Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo || Login.get.PDV.SolicitarObservacao) {
                    placa = txtPlaca.Text;
                    km = txtKM.Text;
                    obs = txtObservacao.Text;
                    criarObservacao(placa, km, obs);
                }
                cpfCnpj = txtCPF.Text;
                // An empty CPF is accepted with no customer only when phone is not requested. When
                // both are requested, the empty CPF falls through to the phone lookup.
                if(cpfCnpj.isEmpty() && Login.get.PDV.SolicitarCpfCnpj && !Login.get.PDV.SolicitarTelefone) {
                    this.DialogResult = true;
                    return;
                } else if(Login.get.PDV.SolicitarCpfCnpj && cpfCnpj.isNotEmpty())
                    selObject = Cli_ForBLL.getByCpfOrCnpj(cpfCnpj, Cli_For.TIPO.CLIENTE.toStringDescription());
                else if(Login.get.PDV.SolicitarTelefone && txtTelefone.getStringValue().isNotEmpty())
                    selObject = Cli_ForBLL.getByTelefone(this.txtTelefone.getStringValue().filterChar());
                else {
                    this.DialogResult = true;
                    return;
                }

                // An empty Ide means the lookup found no one. The typed document is first checked
                // for duplication and validity on that result, and only then is a new customer
                // built.
                if(selObject.Ide.isEmpty()) {
                    selObject.CNPJ = cpfCnpj;
                    Cli_ForBLL.validCpfCnpjRepetidoAndValido(selObject, true);

                    selObject = new Cli_For() {
                        Codigo = Cli_ForBLL.nextCodigo(),
                        FisicaJuridica = (rdbJuridica.IsChecked == true) ? FISICA_JURIDICA.JURIDICA.toStringDescription() : FISICA_JURIDICA.FISICA.toStringDescription(),
                        Tipo = TIPO.CLIENTE.toStringDescription(),
                        Nome = "Consumidor - " + (cpfCnpj.isEmpty() ? txtTelefone.getStringValue() : cpfCnpj),
                        CNPJ = cpfCnpj,
                        UF = Login.get.Filial.UF,
                        Fone1 = Login.get.PDV.SolicitarTelefone ? txtTelefone.getStringValue() : string.Empty
                    };

                    Cli_ForBLL.saveWithValidPermissionTransaction(selObject, Cli_For.VALIDACAO_CADASTRO_CLIENTE.NPC_BLOQUEAR);
                }
                // Runs for both found and newly saved customers before the dialog closes with
                // success.
                Cli_ForBLL.validAddClienteMovimento(selObject, selMovimento);
                this.DialogResult = true;

            } catch {
                this.flagErro = true;
                throw;
            }
        }

        /// <summary>
        /// A match closes the dialog at once. With no match, the customer search opens prefilled
        /// with the typed document, branch UF, person type and phone, and its selection is taken
        /// only when it returns true. On any error selObject reverts to the movement's current
        /// customer before rethrowing.
        /// </summary>
        private void callAddCliente() {
            try {
                selObject = new Cli_For();
                if(Login.get.PDV.SolicitarCpfCnpj && txtCPF.getStringValue().isNotEmpty())
                    selObject = Cli_ForBLL.getByCpfOrCnpj(txtCPF.getStringValue(), TIPO.CLIENTE.toStringDescription());
                else if(Login.get.PDV.SolicitarTelefone && txtTelefone.getStringValue().isNotEmpty())
                    selObject = Cli_ForBLL.getByTelefone(this.txtTelefone.getStringValue());

                if(selObject.Ide.isEmpty()) {
                    selObject = new Cli_For() {
                        CNPJ = this.txtCPF.Text,
                        UF = Login.get.Filial.UF,
                        FisicaJuridica = (rdbJuridica.IsChecked == true) ? FISICA_JURIDICA.JURIDICA.toStringDescription() : FISICA_JURIDICA.FISICA.toStringDescription(),
                        Fone1 = Login.get.PDV.SolicitarTelefone ? txtTelefone.getStringValue() : string.Empty
                    };
                    var cli_ForSearchUI = new MibeVio.CRM.Cliente_SearchUI(selObject, selMovimento, true, true, TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PDV, false) { Owner = this };
                    var result = cli_ForSearchUI.ShowDialog();
                    if(result.Value) {
                        selObject = cli_ForSearchUI.selectedObject;
                        this.DialogResult = true;
                    }
                } else {
                    Cli_ForBLL.validAddClienteMovimento(selObject, selMovimento);
                    this.DialogResult = true;
                }
            } catch(Exception) {
                selObject = selMovimento.Cli_For;
                throw;
            }
        }

        /// <summary>
        /// Attached only in ContentRendered. Esc closes, F2 runs the search flow, F5 and F6 switch
        /// person type through the radio buttons, and F3 reads the pinpad when allowed.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
            try {
                if(this.skipKeyInitializeWindow) {
                    this.skipKeyInitializeWindow = false;
                    return;
                } if(e.Key.Equals(System.Windows.Input.Key.Escape))
                    this.Close();
                else if(e.Key.Equals(System.Windows.Input.Key.F2)) {
                    callAddCliente();
                } else if(e.Key.Equals(System.Windows.Input.Key.F5))
                    this.rdbFisica.IsChecked = true;
                else if(e.Key.Equals(System.Windows.Input.Key.F6))
                    this.rdbJuridica.IsChecked = true;
                else if(e.Key.Equals(System.Windows.Input.Key.F3) && canShowBtnPinpad())
                    callReadFromPinpad();
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtCPF.Focus();
            }
        }

        /// <summary>
        /// Setting DialogResult also closes the window, so this check runs on confirm as well as
        /// Esc. A customer with no CNPJ, including one found by phone, requires the permission that
        /// allows finishing without CPF/CNPJ. If that fails, the close is cancelled and the message
        /// shown in the status bar.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e) {
            try {
                if(selObject.CNPJ.isEmpty())
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteFinalizarVendaSemCpfCnpj, TipoPermissionEnumerator.Permitir);
                this.skipKeyInitializeWindow = true;
            } catch(Exception ex) {
                e.Cancel = true;
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter moves to the next enabled field: phone, then plate, then observation. If none is
        /// enabled, it confirms.
        /// </summary>
        private void txtCPF_KeyUp(object sender, KeyEventArgs e) {
            try {
                if(this.skipKeyInitializeWindow) {
                    this.skipKeyInitializeWindow = false;
                    return;
                }
                if(e.Key.Equals(System.Windows.Input.Key.Return)) {
                    if(Login.get.PDV.SolicitarTelefone)
                        this.txtTelefone.focusAndSelectAll();
                    else if(Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo)
                        this.txtPlaca.focusAndSelectAll();
                    else if(Login.get.PDV.SolicitarObservacao)
                        this.txtObservacao.Focus();
                    else confirmForm();
                }
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtCPF.Focus();
            }
        }

        /// <summary>
        /// Plate always advances to mileage; both sit in the same layout group.
        /// </summary>
        private void txtPlaca_KeyUp(object sender, KeyEventArgs e) {
            try {
                if(e.Key.Equals(System.Windows.Input.Key.Return))
                    txtKM.Focus();
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtPlaca.Focus();
            }
        }

        /// <summary>
        /// Mileage goes to the observation when requested, otherwise it confirms.
        /// </summary>
        private void txtKM_KeyUp(object sender, KeyEventArgs e) {
            try {
                if(e.Key.Equals(System.Windows.Input.Key.Return)) {
                    if(Login.get.PDV.SolicitarObservacao)
                        txtObservacao.focusAndSelectAll();
                    else confirmForm();
                }
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                txtKM.Focus();
            }
        }

        private void btnReadFromPinpad_Click(object sender, RoutedEventArgs e) => callReadFromPinpad(true, true);

        /// <summary>
        /// The window stays disabled for the whole read and is re-enabled in finally. Read errors
        /// go to the status bar.
        /// </summary>
        private async void callReadFromPinpad(bool readCpfCnpj = true, bool isCurrentFocusButton = false) {
            try {
                this.IsEnabled = false;
                await readPinpad(rdbFisica.IsChecked.Value, progressValuePinpad);
            } catch(Exception ex) {
                bStatus.setExceptionMessage(ex);
            } finally {
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// The blocking TEF call runs on the thread pool. For the CPF box the Física radio state is
        /// passed as the first argument; the phone read passes false, true. With neither box
        /// flagged an empty string is reported and the handler writes nothing. On an exception the
        /// splash screen is hidden, nothing is reported, and the exception does not propagate.
        /// </summary>
        private async Task readPinpad(bool isCpf, IProgress<string> progressPinpadValue) {
            try {
                string pinpadValue = string.Empty;

                if(Login.get.PDV.SolicitarCpfCnpj && isCpfFocused)
                    pinpadValue = await Task.Run(() => TefBLL.getCampoAberto(isCpf));
                else if(Login.get.PDV.SolicitarTelefone && isTelefoneFocused)
                    pinpadValue = await Task.Run(() => TefBLL.getCampoAberto(false, true));
                progressPinpadValue.Report(pinpadValue);
            } catch(Exception) {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Clicking the pinpad button does not touch these flags, so the last focused of CPF or
        /// phone stays the target.
        /// </summary>
        private void txtCPF_GotFocus(object sender, RoutedEventArgs e) {
            isCpfFocused = true;
            isTelefoneFocused = false;
        }

        private void txtTelefone_GotFocus(object sender, RoutedEventArgs e) {
            isTelefoneFocused = true;
            isCpfFocused = false;
        }

        /// <summary>
        /// Focus on plate/mileage or observation clears both flags, so a pinpad read then fills
        /// nothing.
        /// </summary>
        private void layGroupPlacaAndKM_GotFocus(object sender, RoutedEventArgs e) => clearFocusPinpad();

        private void txtObservacao_GotFocus(object sender, RoutedEventArgs e) => clearFocusPinpad();

        private void clearFocusPinpad() => isTelefoneFocused = isCpfFocused = false;

        /// <summary>
        /// Unlike the Enter handlers, this clears flagErro right after the message, so the next
        /// click runs the full confirmation again.
        /// </summary>
        private void btnConfirmarAutoatendimento_Click(object sender, RoutedEventArgs e) {
            try {
                confirmForm();
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                flagErro = false;
                setFocus();
            }
        }

        /// <summary>
        /// Keys pressed before the content is rendered never reach DXWindow_KeyUp, because the
        /// handler is attached only here.
        /// </summary>
        private void ThemedWindow_ContentRendered(object sender, EventArgs e) {
            skipKeyInitializeWindow = false;
            this.KeyUp += DXWindow_KeyUp;
        }

        /// <summary>
        /// Enter moves on to the plate, then the observation, and confirms if neither is enabled.
        /// </summary>
        private void txtTelefone_KeyUp(object sender, KeyEventArgs e) {
            try {
                if(e.Key.Equals(System.Windows.Input.Key.Return)) {
                    if(Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo)
                        txtPlaca.focusAndSelectAll();
                    else if(Login.get.PDV.SolicitarObservacao)
                        txtObservacao.focusAndSelectAll();
                    else confirmForm();
                }
            } catch(Exception ex) {
                this.vendaRapidaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Warning, true);
                this.txtTelefone.focusAndSelectAll();
            }
        }
    }
}
