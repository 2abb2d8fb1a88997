using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace MibeVio.KeyboardsUIs
{
    /// <summary>
    /// The on-screen pad for a numeric password in the touch mode: the digits are shown masked,
    /// OK hands them back in password and closes with DialogResult true.
    /// </summary>
    public partial class Teclado_Password : ThemedWindow
    {
        public string password { get; private set; } = string.Empty;

        public Teclado_Password()
        {
            InitializeComponent();
        }

        private void tecla_Click(object sender, RoutedEventArgs e)
        {
            string tecla = (e.OriginalSource as Button)?.Content as string;
            switch (tecla)
            {
                case null: return;
                case "OK": DialogResult = true; return;
                case "Cancelar": DialogResult = false; return;
                case "Limpar": case "C": password = string.Empty; break;
                case "<": if (password.Length > 0) password = password.Substring(0, password.Length - 1); break;
                default: password += tecla; break;
            }
            txtValor.Text = new string('*', password.Length);
        }
    }
}
