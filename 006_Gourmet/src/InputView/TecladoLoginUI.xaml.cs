/*
 * Login keypad control. A plain numeric keypad serves the code field. The password can use a
 * shuffled keypad whose first five keys each show a pair of digits. The digits 0–9 are split into
 * those pairs at random at construction, with cryptographic bytes and a rejection step, and the
 * pairs are kept in pares. isSenhaValida passes the typed password and those same pairs to
 * FuncionarioBLL. Focus handlers choose which keypad is visible, and the radio handlers switch the
 * CPF/CNPJ mask.
 */
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;
using WpfKb.LogicalKeys;
using Extensions = Entity.Extensions;

namespace Gourmet.InputView
{
    public partial class TecladoLoginUI : UserControl
    {
        /// <summary>
        /// Read once when the control is built, so a later change to the setting affects only newly
        /// created login keypads.
        /// </summary>
        private bool isTecladoEmbaralhado = Login.get.Gourmet.TecladoEmbaralhadoNaTelaDeLogin;
        private List<int[]> pares = new List<int[]>();
        private Funcionario selFuncionario = new Funcionario();

        public TecladoLoginUI(bool incluiVirgula = false, bool incluiMais = false)
        {
            InitializeComponent();
            criaTeclados(incluiVirgula, incluiMais);
        }

        private void criaTeclados(bool incluiVirgula, bool incluiMais)
        {
            Extensions.criaTecladoNumerico(Keyboard, incluiVirgula, incluiMais);
            criaTecladoEmbaralhado();
            Extensions.focusAndSelectAll(spinEdit);
        }

        private void criaTecladoEmbaralhado()
        {
            // The pairs are stored in the field because they must be the same ones passed to
            // validation in isSenhaValida.
            pares = gerarTeclasEmbaralhadas();
            OnScreenKeyboardSection numbersSection = new OnScreenKeyboardSection();
            // Grid of two rows of three keys plus a full-width OK row. Pair keys send the virtual
            // keys A through E, labelled like "7 - 2". Del sends Backspace, and OK sends F13,
            // which spinEdit_KeyUp treats like Return.
            ObservableCollection<OnScreenKey> numbersSectionKeys = new ObservableCollection<OnScreenKey>()
            {
                new OnScreenKey() { GridRow = 0, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_A, $"{string.Join(" - ", pares[0])}") },
                new OnScreenKey() { GridRow = 0, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_B, $"{string.Join(" - ", pares[1])}") },
                new OnScreenKey() { GridRow = 0, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_C, $"{string.Join(" - ", pares[2])}") },
                new OnScreenKey() { GridRow = 1, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_D, $"{string.Join(" - ", pares[3])}") },
                new OnScreenKey() { GridRow = 1, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_E, $"{string.Join(" - ", pares[4])}") },
                new OnScreenKey() { GridRow = 1, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.BACK, "Del") },
                new OnScreenKey() { GridRow = 2, GridColumn = 0, GridWidth = new GridLength(3, GridUnitType.Star), Key = new VirtualKey(WindowsInput.VirtualKeyCode.F13, "OK") },
            };

            numbersSection.Keys = numbersSectionKeys;
            KeyboardEmbaralhado.Children.Add(numbersSection);
        }

        private List<int[]> gerarTeclasEmbaralhadas()
        {
            RandomNumberGenerator random = RandomNumberGenerator.Create();
            List<int> availableNumbers = Enumerable.Range(0, 10).ToList();
            List<int> numbersToat = new List<int>();
            List<int[]> pairs = new List<int[]>();

            // i is always the count of digits still available. So the drawn index fits the
            // shrinking list, and ten draws use every digit exactly once.
            for (int i = 10; i > 0; i--)
            {
                int index = proximoIndice(random, i);

                var num = availableNumbers[index];

                availableNumbers.RemoveAt(index);
                numbersToat.Add(num);

                // Every second draw closes a pair, so the ten digits give exactly five two-element
                // arrays. That covers pares[0] through pares[4].
                if (numbersToat.Count == 2)
                {
                    var pair = numbersToat.ToArray();
                    pairs.Add(pair);
                    numbersToat.Clear();
                }
            }

            return pairs;
        }

        private static int proximoIndice(RandomNumberGenerator random, int max)
        {
            byte[] buffer = new byte[4];
            // Rejection bound against modulo bias. For max 10, uint.MaxValue % 10 is 5, so the
            // bound is 4294967290. The 4294967290 accepted values split evenly over the ten
            // remainders. For max 1 the bound is uint.MaxValue and the result is always 0.
            uint limite = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint valor;
            do
            {
                random.GetBytes(buffer);
                valor = BitConverter.ToUInt32(buffer, 0);
            } while (valor >= limite);
            return (int)(valor % (uint)max);
        }

        public void showOnlyNumbers(string titulo, string field1, string mask)
        {
            this.Visibility = Visibility.Visible;
            lblTitulo.Content = titulo;
            txtField1.Text = field1 + ":";
            spinEdit.Mask = mask;

            // Collapsed frees the employee block's layout space. Hidden keeps the space of the
            // second field and the password, so the layout does not shift.
            layFuncionario.Visibility = Visibility.Collapsed;
            txtField2.Visibility = Visibility.Hidden;
            txtPassword.Visibility = Visibility.Hidden;
        }

        public void removeMaskCPF()
        {
            txtCpfCnpj.MaskType = DevExpress.Xpf.Editors.MaskType.None;
            txtCpfCnpj.Mask = string.Empty;
            // After the mask is cleared, punctuation is stripped from the shown text. The entered
            // characters stay as plain text for the next mask to reformat.
            txtCpfCnpj.EditValue = Util.Extensions.StringExtension.removeCaracteresEspeciais(txtCpfCnpj.DisplayText);
        }

        public void setMaskCpfCnpj(string mask)
        {
            txtCpfCnpj.Mask = mask;
            txtCpfCnpj.MaskType = DevExpress.Xpf.Editors.MaskType.Simple;
            txtCpfCnpj.Focus();
        }

        public bool isSenhaValida(Funcionario funcionario, DevExpress.Xpf.Editors.PasswordBoxEdit passwordBox)
        {
            this.selFuncionario = funcionario;
            var password = Extensions.getStringValue(passwordBox);
            
            // An empty password puts the local password field in focus with its text selected and
            // then throws. Validation is never reached in that case.
            if (password.isEmpty())
            {
                txtPassword.SelectAll();
                txtPassword.Focus();
                throw new ExceptionFP("Digite a senha");
            }
            
            // Validation receives the password with the pair layout shown for this control
            // instance.
            return FuncionarioBLL.validPasswordGourmetComTecladoEmbaralhado(this.selFuncionario, password, pares);
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // Both keypads are hidden first, so exactly one is left visible whatever the setting
            // is.
            Keyboard.Visibility = Visibility.Hidden;
            KeyboardEmbaralhado.Visibility = Visibility.Hidden;

            if (isTecladoEmbaralhado)
                KeyboardEmbaralhado.Visibility = Visibility.Visible;
            else
                Keyboard.Visibility = Visibility.Visible;
        }

        private void spinEdit_GotFocus(object sender, RoutedEventArgs e)
        {
            // The code field always gets the plain numeric keypad, even when the password uses the
            // shuffled one.
            Keyboard.Visibility = Visibility.Visible;
            KeyboardEmbaralhado.Visibility = Visibility.Hidden;
        }

        private void rdbFisica_Checked(object sender, RoutedEventArgs e)
        {
            // The old mask is removed before the new one is applied, so text typed under the CNPJ
            // mask is not lost when switching to CPF. The same holds for the other direction.
            removeMaskCPF();
            setMaskCpfCnpj("###.###.###-##");
        }

        private void rdbJuridica_Checked(object sender, RoutedEventArgs e)
        {
            removeMaskCPF();
            setMaskCpfCnpj(">AA.AAA.AAA/AAAA-00");
        }

        private void spinEdit_KeyUp(object sender, KeyEventArgs e)
        {
            // Return or OK in the code field moves on to the password only while the password is
            // visible and still empty. Marking the key handled stops further processing. In every
            // other case the key keeps going through the normal routing.
            if ((e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return)) && txtPassword.DisplayText.isEmpty() && txtPassword.Visibility.Equals(Visibility.Visible))
            {
                txtPassword.Focus();
                e.Handled = true;
            }
        }
    }
}
