/*
 * Shows a dialog with one checkbox, seeded from the constructor argument, and exposes the chosen
 * value in the public onlyAtivo field once it closes. Confirm copies the checkbox into the field,
 * Cancel keeps the constructor value, and Clear only re-checks the box.
 */
using DevExpress.Xpf.Core;
using Entity;
using System.Windows;

namespace MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs
{
    public partial class AdministradoraCartaoSuperBuscaUI : ThemedWindow
    {
        public bool? onlyAtivo = true;

        public AdministradoraCartaoSuperBuscaUI(bool? onlyAtivo)
        {
            InitializeComponent();
            App.valCurrentUserActive();
            this.onlyAtivo = onlyAtivo;
            chkSomenteAtivos.IsChecked = onlyAtivo;
        }

        private void BtnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a three-state checkbox can store null here.
            this.onlyAtivo = chkSomenteAtivos.IsChecked;
            this.Close();
        }

        private void BtnLimpar_Click(object sender, RoutedEventArgs e) => chkSomenteAtivos.IsChecked = true;

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
    }
}
