/*
 * Login window that checks the branch, user and password fields, then validates the branch, loads
 * the employee, starts the session and logs the access. It then sets DialogResult to true, so the
 * caller's ShowDialog returns true. The Enter button and the F2 key both reach the same login
 * path; F2 differs only by setting openVendaRapida first. Errors appear in the status bar, except
 * SQL Server network failures, which get a message box.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using BLL;
using Util;
using Entity.Enumerators;

namespace Conversor
{
    /// <summary>
    /// Interaction logic for LoginUI
    /// </summary>
    public partial class LoginUI : DXWindow, IDisposable
    {
        public bool openVendaRapida
        {
            get;
            set;
        }

        public LoginUI()
        {
            InitializeComponent();

            txtFilial.Focus();

            lblVersao.Content = "Versão " + VersionMibeVio.version();

            this.openVendaRapida = false;
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Checks fields in screen order and stops at the first empty one, showing its message and
        /// focusing it; whitespace-only text passes.
        /// </summary>
        private bool validForm()
        {
            if (string.IsNullOrEmpty(txtFilial.Text))
            {
                StatusBarPageInfo.Content = "Preencha o código da filial";
                txtFilial.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtUsuario.Text))
            {
                StatusBarPageInfo.Content = "Preencha o código do usuário";
                txtUsuario.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtSenha.Password))
            {
                StatusBarPageInfo.Content = "Preencha a senha do usuário";
                txtSenha.Focus();
                return false;
            }

            return true;
        }

        private void btnEntrar_Click(object sender, RoutedEventArgs e)
        {
            // Reset so that a click after an earlier F2 attempt does not keep the flag set.
            this.openVendaRapida = false;
            login();
        }

        private void login()
        {
            try
            {
                if (validForm())
                {
                    // int.Parse throws on non-numeric text; the catch below shows that message in
                    // the status bar.
                    Filial filial = FilialBLL.get(int.Parse(txtFilial.Text), false);

                    // A Codigo of 0 is treated as an unknown branch.
                    if (filial.Codigo == 0)
                        throw new Exception("Filial inválida, verifique se o código está correto");

                    Funcionario funcionario = FuncionarioBLL.getComPermissao(txtUsuario.getIntValue());

                    //VALIDAR LOGIN
                    FuncionarioBLL.startLogin(filial, funcionario, VersionMibeVio.version(), txtSenha.Text, false, false, false, false, true, false);

                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Entrou no sistema de conversor", new Tela() { Nome = "Principal" }, false);

                    // Setting DialogResult closes the modal window and makes ShowDialog in
                    // App_Startup return true.
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // ToString includes inner exceptions, so a connection failure wrapped inside
                // another exception is still detected.
                if (ex.ToString().Contains("A network-related or instance-specific error occurred while establishing a connection to SQL Server."))
                    MessageBox.Show("ERRO AO CONECTAR NO BANCO DE DADOS. ENCONTRADO UM PROBLEMA NA REDE: " + ex.getExceptionMessage());
                else
                    StatusBarPageInfo.Content = ex.getExceptionMessage();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationThemeHelper.ApplicationThemeName = "Office2013LightGray";
            ApplicationThemeHelper.UpdateApplicationThemeName();

            txtFilial.Focus();
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                this.openVendaRapida = true;
                login();
            }
        }
    }
}
