/*
 * Prints a thermal summary report for a cash register. On construction it checks that the current
 * user is active and holds the report permission, logs the access, and preselects the user's
 * default register. The register field is locked when that default exists. Otherwise the register
 * can be typed or searched, and printing uses whichever register is selected.
 */
using BLL;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Financeiro.CaixaUIs;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Interaction logic for Caixa_RelResumoCaixaUI.xaml
    /// </summary>
    public partial class Caixa_RelResumoCaixaUI : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Can hold an empty `Caixa` (code 0) when nothing valid is selected; printing passes it on
        /// as is.
        /// </summary>
        private Caixa selCaixa;

        public Caixa_RelResumoCaixaUI()
        {
            InitializeComponent();
            App.valCurrentUserActive();

            PermissionValidatorBLL.valPermissao(Tela.RelatorioResumoCaixaPdvGourmetNoFechamento);

            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.RelatorioResumoCaixaPdvGourmetNoFechamento.logAcessou(), Tela.RelatorioResumoCaixaPdvGourmetNoFechamento);
            selCaixa = Login.get.User.CaixaPadrao;

            fillCaixa();

            // Only a real default register (code greater than 0) locks the field; otherwise the
            // user must choose one.
            if (selCaixa.Codigo > 0)
                txtCaixa.IsEnabled = false;
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            Financeiro_CaixaBLL.printTermica_ResumoCaixa(selCaixa);
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog's `selectedObject` is taken regardless of how the search was closed.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search q = new CaixaUI_Search(start_filtro))
            {
                bool? resultOpen = q.ShowDialog();
                this.selCaixa = q.selectedObject;

                fillCaixa();
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchCaixa(this.txtCaixa.Text);
            }
        }

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears any earlier status message before reloading the register.
            bStatus.Content = string.Empty;

            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int codigo;

                // Text that is not a number, or empty text, resets to an empty `Caixa`, which
                // `fillCaixa` shows as a blank code.
                if (int.TryParse(txtCaixa.Text, out codigo))
                    this.selCaixa = CaixaBLL.get(int.Parse(txtCaixa.Text));
                else
                    this.selCaixa = new Caixa();
            }
            else
                this.selCaixa = new Caixa();

            this.fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchCaixa(this.txtCaixa.Text);
        }

        /// <summary>
        /// Code 0 means no register, so the code box is blanked instead of showing "0".
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;

            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;
        }
    }
}
