using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.KeyboardsUIs
{
    /// <summary>
    /// On-screen keypad of the touch screens: the value is typed with the keys (or the keyboard)
    /// in the editor, masked with the format the caller gives ("n2", "f0", ...), and read back
    /// from Valor once the window closes confirmed.
    /// </summary>
    public partial class Teclado_Numerico : ThemedWindow
    {
        public decimal Valor { get; private set; }

        public Teclado_Numerico(string formato)
        {
            InitializeComponent();
            txtValor.Mask = formato;
            foreach (string tecla in new[] { "7", "8", "9", "4", "5", "6", "1", "2", "3", ",", "0", "<" })
            {
                Button botao = new Button { Content = tecla, Height = 50, Margin = new Thickness(2) };
                botao.Click += (s, e) => teclar(tecla);
                gridTeclas.Children.Add(botao);
            }
            Loaded += (s, e) => txtValor.Focus();
        }

        private void teclar(string tecla)
        {
            string texto = txtValor.Text ?? string.Empty;
            txtValor.Text = tecla == "<" ? (texto.Length > 0 ? texto.Substring(0, texto.Length - 1) : texto) : texto + tecla;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            decimal.TryParse(txtValor.Text, out decimal valor);
            Valor = valor;
            DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => DialogResult = false;
    }
}
