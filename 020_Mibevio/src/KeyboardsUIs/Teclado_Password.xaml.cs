using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.KeyboardsUIs
{
    /// <summary>
    /// On-screen keypad for a password on the touch screens: the digits typed are hidden, and
    /// the caller reads them from password once the window closes confirmed.
    /// </summary>
    public partial class Teclado_Password : ThemedWindow
    {
        public string password { get; private set; } = string.Empty;

        public Teclado_Password()
        {
            InitializeComponent();
            foreach (string tecla in new[] { "7", "8", "9", "4", "5", "6", "1", "2", "3", "", "0", "<" })
            {
                Button botao = new Button { Content = tecla, Height = 50, Margin = new Thickness(2), IsEnabled = tecla.Length > 0 };
                botao.Click += (s, e) => teclar(tecla);
                gridTeclas.Children.Add(botao);
            }
            Loaded += (s, e) => txtSenha.Focus();
        }

        private void teclar(string tecla)
        {
            string texto = txtSenha.Text ?? string.Empty;
            txtSenha.Text = tecla == "<" ? (texto.Length > 0 ? texto.Substring(0, texto.Length - 1) : texto) : texto + tecla;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            password = txtSenha.Text ?? string.Empty;
            DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => DialogResult = false;
    }
}
