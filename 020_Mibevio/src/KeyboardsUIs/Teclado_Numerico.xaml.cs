using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace MibeVio.KeyboardsUIs
{
    /// <summary>
    /// The on-screen number pad of the touch mode: the keys build a number, OK hands it back in
    /// Valor (shown with the format given, e.g. "n2") and closes with DialogResult true.
    /// </summary>
    public partial class Teclado_Numerico : ThemedWindow
    {
        readonly string formato;
        public decimal Valor { get; private set; }

        public Teclado_Numerico(string formato)
        {
            InitializeComponent();
            this.formato = formato;
        }

        private void tecla_Click(object sender, RoutedEventArgs e)
        {
            string tecla = (e.OriginalSource as Button)?.Content as string;
            switch (tecla)
            {
                case null: return;
                case "OK":
                    decimal.TryParse(txtValor.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal valor);
                    Valor = decimal.Round(valor, formato.Length > 1 && int.TryParse(formato.Substring(1), out int casas) ? casas : 2);
                    DialogResult = true;
                    break;
                case "Cancelar": DialogResult = false; break;
                case "Limpar": txtValor.Text = string.Empty; break;
                case "<": if (txtValor.Text.Length > 0) txtValor.Text = txtValor.Text.Substring(0, txtValor.Text.Length - 1); break;
                case ",": if (!txtValor.Text.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) txtValor.Text += CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; break;
                default: txtValor.Text += tecla; break;
            }
        }
    }
}
