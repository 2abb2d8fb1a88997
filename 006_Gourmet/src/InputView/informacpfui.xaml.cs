/*
 * Collects a customer's CPF/CNPJ and/or phone and attaches the resulting customer to the sale
 * taken from the quick-sale view's selected object when the control is built. The constructor
 * applies the theme, the document mask and any pre-fill, and shows only the rows the Gourmet
 * settings request. Enter, F13 or confirmation then resolves the customer through Cli_ForBLL,
 * checks it, writes it into the sale and notifies the quick-sale view. Focus handlers keep two
 * flags that decide where Enter moves and which field a pinpad read fills. The radio buttons swap
 * the document mask.
 */
using BLL;
using BLL.Tef;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;

namespace Gourmet.InputView
{

    public partial class InformaCpfUI : UserControl
    {
        #region FIELDS
        private Principal principal;

        /// <summary>
        /// Sale captured once in the constructor; confirmForm writes the chosen customer into it
        /// and the ignore button reports its current customer back.
        /// </summary>
        private Movimento selMov;
        /// <summary>
        /// Passed to and returned from App.resizeSimpleButtons on every Loaded event.
        /// </summary>
        private Boolean buttonResized;
        /// <summary>
        /// These two flags are set by the GotFocus handlers and never cleared on focus loss, so
        /// they mark whichever of the two fields was focused last.
        /// </summary>
        private Boolean isCpfFocused;
        private Boolean isTelefoneFocused = false;
        #endregion

        #region CONSTRUCTOR
        public InformaCpfUI(Principal principal)
        {
            InitializeComponent();

            this.principal = principal;
            selMov = principal.vendaRapidaView.selObject;

            changeTheme(Entity.Enumerators.Theme.VR);
            lblTitulo.Content = "Solicitar detalhes" + Environment.NewLine + "do cliente";
            rdbFisica.IsChecked = true;
            principal.configInputView(this);
            Extensions.criaTecladoNumerico(kbNumpad, false, false);

            // Pre-fill only when the sale already has a non-default customer with a valid
            // document; the person type is chosen before the value is written.
            if (!selMov.CliFor__Ide.Equals(Login.get.Gourmet.ClientePadrao) && selMov.Cli_For.validCPF_CNPJ)
            {
                rdbJuridica.IsChecked = selMov.Cli_For.FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.JURIDICO.toStringDescription());
                txtCpf.EditValue = selMov.Cli_For.getFormatCNPJ;
            }
            // The pinpad button needs active TEF, a TEF with pinpad reading and at least one of
            // the two fields requested.
            btnReadFromPinpad.Visibility = canShowBtnPinpad().toVisibility(false);

            llyTipoPessoa.Visibility = llyCpf.Visibility = Login.get.Gourmet.SolicitarCpfCnpj.toVisibility(false);
            llyTelefone.Visibility = Login.get.Gourmet.SolicitarTelefone.toVisibility(false);
            focusOnTextField();
        }

        private Boolean canShowBtnPinpad() => Login.get.Filial.Ativar_TEF && Login.get.Filial.isTefComLeituraPinpad() &&
            (Login.get.Gourmet.SolicitarCpfCnpj || Login.get.Gourmet.SolicitarTelefone);

        /// <summary>
        /// The focus is queued at Background priority, below layout and rendering, so it lands once
        /// the control is displayed; Invoke waits for it to run. CPF gets focus when it is
        /// requested, otherwise the phone field.
        /// </summary>
        private void focusOnTextField() => this.Dispatcher.Invoke(
                       DispatcherPriority.Background,
                       new Action(() =>
                       {
                           if (Login.get.Gourmet.SolicitarCpfCnpj)
                               txtCpf.focusAndSelectAll();
                           else txtTelefone.focusAndSelectAll();
                       }));

        #endregion

        #region METHODS
        /// <summary>
        /// Clears the merged dictionaries, then adds the default styles before the theme file so
        /// the theme's keys take precedence, and tells the host to switch too.
        /// </summary>
        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            String uriDefaultString = @"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary defaultStyle = new ResourceDictionary() { Source = new Uri(uriDefaultString, UriKind.RelativeOrAbsolute) };

            String uriStyleString = @"pack://application:,,,/Gourmet;component/Resources/styles/" + theme.getThemeFileName();
            ResourceDictionary styles = new ResourceDictionary() { Source = new Uri(uriStyleString, UriKind.RelativeOrAbsolute) };

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(defaultStyle);
            this.Resources.MergedDictionaries.Add(styles);

            principal.changeTheme(theme);
        }

        private void closeAndSetTheme()
        {
            principal.showLayoutTelas();
            principal.vendaRapidaView.callCloseTelasAuxiliares(false, false, false);
        }

        #endregion

        #region EVENTS
        private void btnVoltar_Click(object sender, RoutedEventArgs e) => closeAndSetTheme();



        /// <summary>
        /// A passed customer is used as is; otherwise one is built from the typed document and
        /// phone. Any failure, including a blocked customer or a failed validAddClienteMovimento,
        /// is shown through setResult and skips showLayoutTelas, so the form stays open.
        /// </summary>
        public void confirmForm(Cli_For cliente = null)
        {
            
            try
            {
                principal.clearResult();
                if (cliente == null)
                    cliente = Cli_ForBLL.createCliForByCpfTransaction(txtCpf.getStringValue(), txtTelefone.getStringValue());

                if (Login.get.Gourmet.NaoPermiteAbrirMesaClienteBloqueado && cliente.Bloqueado)
                    throw new Util.Exceptions.ExceptionFP("Cliente bloqueado.");

                Cli_ForBLL.validAddClienteMovimento(cliente, selMov);

                selMov.Cli_For = cliente;
                principal.vendaRapidaView.informaCliente(selMov.Cli_For, true, true);

                principal.showLayoutTelas();

            }
            catch (Exception ex)
            {
                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }        

        /// <summary>
        /// Leaves the sale's customer unchanged and reports it to the quick-sale view with the
        /// first flag false, unlike the true passed on confirmation.
        /// </summary>
        private void btnIgnorarCPF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                closeAndSetTheme();
                principal.vendaRapidaView.informaCliente(selMov.Cli_For, false, true);
            }
            catch (Exception ex) { principal.setResult(ex.getCompleteExceptionMessage()); }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            principal.clearResult();
            try
            {
                // With both fields requested, Enter in the CPF field moves to the phone instead of
                // confirming; if only CPF is requested, Enter confirms at once.
                if (e.Key.Equals(Key.Return) && Login.get.Gourmet.SolicitarCpfCnpj && isCpfFocused && Login.get.Gourmet.SolicitarTelefone)
                    txtTelefone.focusAndSelectAll();
                else if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return)) confirmForm();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Drops the mask first, then rewrites the value from the displayed text through
        /// filterChar, so the next mask receives content without the old punctuation.
        /// </summary>
        private void removeMaskCPF()
        {
            txtCpf.MaskType = DevExpress.Xpf.Editors.MaskType.None;
            txtCpf.Mask = String.Empty;
            txtCpf.EditValue = txtCpf.DisplayText.filterChar();
        }

        private void rdbFisica_Checked(object sender, RoutedEventArgs e)
        {
            removeMaskCPF();

            txtCpf.Mask = @"###.###.###-##";
            txtCpf.MaskType = DevExpress.Xpf.Editors.MaskType.Simple;

            focusOnTextField();
        }

        private void rdbJuridica_Checked(object sender, RoutedEventArgs e)
        {
            removeMaskCPF();

            // Fourteen-position CNPJ layout, replacing the eleven-digit CPF layout used for
            // individuals.
            txtCpf.Mask = @">AA.AAA.AAA/AAAA-00";
            txtCpf.MaskType = DevExpress.Xpf.Editors.MaskType.Simple;

            focusOnTextField();
        }

        /// <summary>
        /// Opens the registration screen with the document stripped of special characters and the
        /// typed phone; phone mode is used only when the phone is requested. Errors are rethrown
        /// for btnCadastrarCliente_Click to report.
        /// </summary>
        private void callAddClientePorCPF()
        {
            try
            {
                String CpfCnpj = txtCpf.DisplayText.removeCaracteresEspeciais();
                Boolean solicitarCpfCnpj = Login.get.Gourmet.SolicitarCpfCnpj;
                String telefone = txtTelefone.getStringValue();

                new CadastrarClienteUI(principal, this, CadastrarClienteUI.FINALIDADE.ADICIONAR_CLIENTE_FORA,
                    CpfCnpj, Login.get.Gourmet.SolicitarTelefone ? CadastrarClienteUI.USAR_COMO.ADICIONAR_TELEFONE : CadastrarClienteUI.USAR_COMO.NENHUM,
                     telefone, solicitarCpfCnpj);

            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btnCadastrarCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callAddClientePorCPF();
            }
            catch (Exception ex)
            { principal.setResult(ex); }
        }

        private void txtCpf_GotFocus(object sender, RoutedEventArgs e)
        {
            isCpfFocused = true;
            isTelefoneFocused = false;
        }

        private void txtTelefone_GotFocus(object sender, RoutedEventArgs e)
        {
            isCpfFocused = false;
            isTelefoneFocused = true;
        }
        /// <summary>
        /// Fills whichever field was focused last; for the document it passes whether the
        /// individual type is selected. When neither flag applies nothing is read. On error the
        /// splash screen is hidden before the message appears.
        /// </summary>
        private void callReadFromPinpad()
        {
            try
            {
                if (Login.get.Gourmet.SolicitarCpfCnpj && isCpfFocused)
                    txtCpf.EditValue = TefBLL.getCampoAberto(rdbFisica.IsChecked.Value);
                else if(Login.get.Gourmet.SolicitarTelefone && isTelefoneFocused)
                    txtTelefone.EditValue = TefBLL.getCampoAberto(false, true);

            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                principal.setResult(ex);
            }
        }

        private void btnReadFromPinpad_Click(object sender, RoutedEventArgs e) => callReadFromPinpad();
        #endregion
    }
}
