/*
 * Dialog that edits an "only active" filter passed in by the caller, who reads the public
 * onlyAtivo field after the window closes.
 */
using Entity;
using System.Windows;

namespace MibeVio.Estoque.IndustriaUIs.ComposicaoUIs
{
    public partial class ComposicaoSuperBuscaUI : DevExpress.Xpf.Core.ThemedWindow
    {
        public bool? onlyAtivo = true;
        public ComposicaoSuperBuscaUI(bool? onlyAtivo)
        {
            InitializeComponent();
            App.valCurrentUserActive(Keys.TIPO_SERIAL.EMPRESA);

            this.onlyAtivo = onlyAtivo;
            chkSomenteAtivos.IsChecked = onlyAtivo;
        }

        private void BtnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // Only Confirm copies the checkbox into onlyAtivo, so Cancel, or Clear followed by
            // closing, leaves the passed-in value.
            this.onlyAtivo = chkSomenteAtivos.IsChecked;
            Close();
        }

        private void BtnLimpar_Click(object sender, RoutedEventArgs e)
        {
            chkSomenteAtivos.IsChecked = true;
        }
        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
