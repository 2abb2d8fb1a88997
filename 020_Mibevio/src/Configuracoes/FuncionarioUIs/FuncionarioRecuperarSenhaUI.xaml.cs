/*
 * Shows an employee's code and name, takes a support password, and on request passes it with the
 * branch, employee and app version from the constructor to FuncionarioBLL.RecoveryPassword. The
 * returned value goes into the password field, is selected and copied to the clipboard. On any
 * failure, that field is hidden again and the exception message appears in the status bar.
 */
namespace MibeVio.Configuracoes.FuncionarioUIs
{
    using BLL;
    using DevExpress.Xpf.Ribbon;
    using Entity;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FuncionarioRecuperarSenhaUI : DXRibbonWindow, IDisposable
    {
        public void Dispose()
        {
        }

        Funcionario funcionario = new Funcionario();
        Entity.Filial filial = new Entity.Filial();
        string versionApp = string.Empty;

        public FuncionarioRecuperarSenhaUI(Entity.Filial filial, Funcionario funcionario, string versionApp)
        {
            InitializeComponent();

            this.funcionario = funcionario;
            this.filial = filial;
            this.versionApp = versionApp;

            fillForm();
        }

        private void fillForm()
        {
            txtCodigo.Text = funcionario.Codigo.ToString();
            txtNome.Text = funcionario.Nome;
            // The password group stays hidden until a recovery call succeeds.
            llgSenha.Visibility = Visibility.Collapsed;

            txtSenhaSuporte.Focus();
        }

        private void BtnRecuperar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Shown before the call, then collapsed again in the catch if the call throws.
                llgSenha.Visibility = Visibility.Visible;

                txtSenha.EditValue = FuncionarioBLL.RecoveryPassword(this.filial, this.funcionario, txtSenhaSuporte.DisplayText, versionApp);

                txtSenha.Focus();
                txtSenha.SelectAll();

                // Copies the field's display text, so it reflects the value just assigned.
                CommonBLL.enviarClipboard(txtSenha.DisplayText);
                bStatus.Content = "Senha copiada para clipboard";
            }
            catch (Exception ex)
            {
                llgSenha.Visibility = Visibility.Collapsed;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BtnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
