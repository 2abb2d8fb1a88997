/*
 * Small dialog for changing a single text value, Placa. The caller passes the current value and
 * reads Placa after the window closes. Confirm copies the text box into Placa. Cancel closes
 * without copying, and Clear only empties the text box, so Placa keeps the passed-in value until
 * Confirm is used.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using Entity;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Estoque.TransporteUIs.RomaneioUIs
{
    /// <summary>
    /// Lógica interna para RomaneioSuperBuscaUI.xaml
    /// </summary>
    public partial class RomaneioSuperBuscaUI : ThemedWindow
    {
        public string Placa = string.Empty;

        public RomaneioSuperBuscaUI(string placa)
        {
            InitializeComponent();

            //VALIDAR USUARIO ATIVO
            App.valCurrentUserActive();


            this.Placa = placa;
            txtPlaca.EditValue = placa;
        }

        private void BtnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            Placa = txtPlaca.getStringValue();
            Close();
        }

        private void BtnLimpar_Click(object sender, RoutedEventArgs e) => txtPlaca.Text = string.Empty;

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
