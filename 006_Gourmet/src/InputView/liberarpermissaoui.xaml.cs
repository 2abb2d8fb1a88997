/*
 * Asks for an employee code and password and checks whether that employee holds a given permission
 * for a screen and permission type, setting Permitido when the check passes. The password can be
 * typed on a scrambled keypad: the ten digits are split at random into five pairs, each pair
 * labels one key, and the same pairs go to the password check. Confirming by the OK button, Enter
 * or F13 runs the check and then raises ButtonClick or KeyPress, so the caller can read Permitido
 * and selFuncionario. The back button returns to the parent view, the quick-sale screen or its
 * options, as RETORNAR_PARA selects.
 */
using BLL;
using BLL.Configs;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;
using Util.Exceptions;

using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet.InputView
{
    public partial class LiberarPermissaoUI : UserControl, IDisposable
    {
        private Principal principal;
        private UserControl inputViewPai;
        /// <summary>
        /// Assigned when the employee is loaded, before the password and permission checks, so it
        /// can hold an employee even when the check fails.
        /// </summary>
        public Funcionario selFuncionario;
        /// <summary>
        /// Only ever set to true here; failed attempts leave it unchanged.
        /// </summary>
        public Boolean Permitido { get; private set; }
        public Tela Tela { get; private set; }
        public PermissionValidatorEnumerators.TipoPermissionEnumerator Tipo { get; private set; }

        /// <summary>
        /// Selects where the back button goes; INPUT_VIEW_PAI also makes a successful check restore
        /// the parent view.
        /// </summary>
        public enum RETORNAR_PARA
        {
            VENDA_RAPIDA,
            OPCOES_VENDA_RAPIDA,
            INPUT_VIEW_PAI,
        }

        private bool buttonResized = false, permissaoNegativa = false;
        private RETORNAR_PARA retornarPara = RETORNAR_PARA.INPUT_VIEW_PAI;
        /// <summary>
        /// Read once, when the control is created.
        /// </summary>
        private bool isTecladoEmbaralhado = Gourmet_ConfigBLL.get(true, false).TecladoEmbaralhadoNaTelaDeLogin;
        /// <summary>
        /// Generated once per instance; the keypad labels and the password validation must use this
        /// same list.
        /// </summary>
        private List<int[]> pares = new List<int[]>();

        public LiberarPermissaoUI(Principal principal, UserControl inputViewPai, String titulo, Tela permissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, Boolean isPermissaoNegativa = false, RETORNAR_PARA retornarPara = RETORNAR_PARA.INPUT_VIEW_PAI)
        {
            InitializeComponent();
            this.principal = principal;
            this.inputViewPai = inputViewPai;
            this.retornarPara = retornarPara;

            changeTheme(Theme.VR);
            Tela = permissao;
            Tipo = tipoPermissao;
            permissaoNegativa = isPermissaoNegativa;
            lblTitulo.Content = titulo;

            principal.configInputView(this);
            Extensions.criaTecladoNumerico(kbNumpad, false, false);
            // The scrambled keypad is always built; whether it is shown is decided when the
            // password field gets focus.
            criaTecladoEmbaralhado();

            focusOnTextField();
        }

        private void focusOnTextField() => this.Dispatcher.Invoke(
                       DispatcherPriority.Background,
                       new Action(() =>
                       {
                           txtCodigoFuncionario.Focus();
                       }));

        /// <summary>
        /// Two rows hold the five pair keys and Del, and the OK key spans the third row; indexes 0
        /// to 4 need the five pairs from gerarTeclasEmbaralhadas. Each pair key sends a letter key
        /// code from A to E and is labelled with its two digits, e.g. "7 - 2".
        /// </summary>
        private void criaTecladoEmbaralhado()
        {
            pares = gerarTeclasEmbaralhadas();
            WpfKb.Controls.OnScreenKeyboardSection keyboardSection = new WpfKb.Controls.OnScreenKeyboardSection();

            System.Collections.ObjectModel.ObservableCollection<WpfKb.Controls.OnScreenKey> keys = new System.Collections.ObjectModel.ObservableCollection<WpfKb.Controls.OnScreenKey>(){
                new WpfKb.Controls.OnScreenKey(){ GridRow = 0, GridColumn = 0, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.VK_A, string.Join(" - ", pares[0])) },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 0, GridColumn = 1, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.VK_B, string.Join(" - ", pares[1])) },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 0, GridColumn = 2, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.VK_C, string.Join(" - ", pares[2])) },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 1, GridColumn = 0, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.VK_D, string.Join(" - ", pares[3])) },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 1, GridColumn = 1, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.VK_E, string.Join(" - ", pares[4])) },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 1, GridColumn = 2, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.BACK, "Del") },
                new WpfKb.Controls.OnScreenKey(){ GridRow = 2, GridColumn = 0, Key = new WpfKb.LogicalKeys.VirtualKey(WindowsInput.VirtualKeyCode.F13, "OK"), GridWidth = new GridLength(3, GridUnitType.Star) },
            };

            keyboardSection.Keys = keys;
            KeyboardEmbaralhado.Children.Add(keyboardSection);
        }

        /// <summary>
        /// Draws the ten digits without replacement: each pass picks a random index among the i
        /// numbers still left and removes that number, and every second pick closes a pair. The
        /// result is five pairs covering 0 to 9 once each, e.g. picks 7 then 2 give [7, 2].
        /// </summary>
        private List<int[]> gerarTeclasEmbaralhadas()
        {
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            List<int> numbers = Enumerable.Range(0, 10).ToList();
            List<int> currentPair = new List<int>();
            List<int[]> pairs = new List<int[]>();

            for (int i = 10; i > 0; i--)
            {
                int j = proximoIndice(rng, i);
                int num = numbers[j];
                numbers.RemoveAt(j);
                currentPair.Add(num);

                if (currentPair.Count == 2)
                {
                    int[] pair = currentPair.ToArray();
                    pairs.Add(pair);
                    currentPair.Clear();
                }
            }

            return pairs;
        }

        /// <summary>
        /// Returns an index uniform in [0, max) by rejection sampling; max must be positive. For
        /// max = 10, uint.MaxValue % 10 is 5, so limite is 4294967290. The six values above are
        /// redrawn, leaving 429496729 values for each remainder; without the redraw, remainders 0
        /// to 5 would be slightly more likely.
        /// </summary>
        private static int proximoIndice(RandomNumberGenerator rng, int max)
        {
            byte[] buffer = new byte[4];
            uint limite = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint valor;
            do
            {
                rng.GetBytes(buffer);
                valor = BitConverter.ToUInt32(buffer, 0);
            } while (valor >= limite);
            return (int)(valor % (uint)max);
        }

        /// <summary>
        /// Same loading as elsewhere: default styles first, theme file second so its keys win, and
        /// the host is told to switch.
        /// </summary>
        private void changeTheme(Theme theme)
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

        /// <summary>
        /// Errors from checkPermissao appear through setResult instead of propagating.
        /// </summary>
        public void confirmForm(Cli_For cliente = null)
        {
            principal.clearResult();
            try
            {

                checkPermissao(txtCodigoFuncionario, txtPasswordFuncionario);

            }
            catch (Exception e)
            {
                principal.setResult(e);
            }
        }
        /// <summary>
        /// Checks run in order: empty code, empty password, employee lookup, password, then
        /// permission. Each failure throws ExceptionFP and refocuses a field; a wrong password also
        /// clears the password box.
        /// </summary>
        private void checkPermissao(DevExpress.Xpf.Editors.TextEdit spinEdit, DevExpress.Xpf.Editors.PasswordBoxEdit passwordBox)
        {
            if (spinEdit.DisplayText.isEmpty())
            {
                spinEdit.SelectAll();
                spinEdit.Focus();
                throw new Util.Exceptions.ExceptionFP("Digite o código do funcionário");
            }
            if (passwordBox.DisplayText.isEmpty())
            {
                passwordBox.SelectAll();
                passwordBox.Focus();
                throw new Util.Exceptions.ExceptionFP("Digite a senha");
            }

            selFuncionario = FuncionarioBLL.getComPermissao(spinEdit.getIntValue());

            // The keypad pairs are passed so the check can read input typed on the scrambled keys.
            if (!FuncionarioBLL.validPasswordGourmetComTecladoEmbaralhado(selFuncionario, passwordBox.Text, pares))
            {
                passwordBox.EditValue = String.Empty;
                spinEdit.SelectAll();
                spinEdit.Focus();
                throw new Util.Exceptions.ExceptionFP("Usuário ou senha incorretos");
            }
            else if (permissaoNegativa && !PermissionValidatorBLL.valPermissaoNegativa(Tela, Tipo, selFuncionario))
            {
                spinEdit.Focus();
                throw new ExceptionFP("Usuário informado não possui a permissão solicitada");
            }
            else if (!permissaoNegativa && !PermissionValidatorBLL.valPermissaoBool(Tela, Tipo, selFuncionario))
            {
                spinEdit.Focus();
                throw new ExceptionFP("Usuário informado não possui a permissão solicitada");
            }
            else
                Permitido = true;
            
            // On success, only INPUT_VIEW_PAI puts the parent view back; other targets leave the
            // host's current view in place.
            if(retornarPara.Equals(RETORNAR_PARA.INPUT_VIEW_PAI))
                principal.configInputView(inputViewPai);
        }

        #region EVENTS

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        /// <summary>
        /// KeyPress is raised after confirmForm whether or not the check passed, so subscribers
        /// must look at Permitido.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return))
            {
                confirmForm();
                KeyPress?.Invoke(this, e);
            }
        }
        #endregion

        [Browsable(true)]
        [Category("Action")]
        [Description("Invoked when user clicks button")]
        public event EventHandler ButtonClick;

        [Browsable(true)]
        [Category("Action")]
        [Description("Invoked when user press a key")]
        public event EventHandler KeyPress;

        public void Dispose()
        {
        }
        /// <summary>
        /// INPUT_VIEW_PAI restores the parent; the other targets show the quick-sale screen, and
        /// OPCOES_VENDA_RAPIDA also reopens its options.
        /// </summary>
        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (retornarPara.Equals(RETORNAR_PARA.INPUT_VIEW_PAI))
                    principal.configInputView(inputViewPai);
                else
                {
                    principal.showVendaRapidaUI();
                    if (retornarPara.Equals(RETORNAR_PARA.OPCOES_VENDA_RAPIDA))
                        principal.vendaRapidaView.callOpenOpcoes();
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Marking the event handled stops KeyUp from bubbling to UserControl_KeyUp, so Enter in
        /// the code field moves to the password instead of confirming with it empty.
        /// </summary>
        private void txtCodigoFuncionario_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return)) && txtPasswordFuncionario.DisplayText.isEmpty())
            {
                txtPasswordFuncionario.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Both keypads are collapsed first so exactly one is shown, chosen by the scrambled-keypad
        /// setting.
        /// </summary>
        private void txtPasswordFuncionario_GotFocus(object sender, RoutedEventArgs e)
        {
            kbNumpad.Visibility = Visibility.Collapsed;
            KeyboardEmbaralhado.Visibility = Visibility.Collapsed;

            if (isTecladoEmbaralhado)
                KeyboardEmbaralhado.Visibility = Visibility.Visible;
            else
                kbNumpad.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// ButtonClick is raised whatever the result of confirmForm.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
            ButtonClick?.Invoke(this, e);
        }
    }
}
