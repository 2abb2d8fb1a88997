/*
 * Clones an existing employee under a code the user types or generates, then opens the new
 * employee in the employee editor. The constructor stores the employee to copy in
 * selFuncionarioOriginal. Clonar passes that employee and the typed code to
 * FuncionarioBLL.cloneFuncionario. The new-code button fills the field from
 * FuncionarioBLL.nextCodigo unless the session is in bridge mode.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using BLL;
using Entity;
using Entity.Enumerators;
using static Entity.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs
{
    /// <summary>
    /// Interação lógica para FuncionarioUIClonar.xaml
    /// </summary>
    public partial class FuncionarioUIClonar : ThemedWindow
    {
        /// <summary>
        /// Starts as an empty instance so the field is not null while initializeWindow runs; the
        /// constructor then replaces it with the employee passed in.
        /// </summary>
        private Funcionario selFuncionarioOriginal = new();

        public FuncionarioUIClonar(Funcionario funcionarioOriginal)
        {
            initializeWindow();

            selFuncionarioOriginal = funcionarioOriginal;
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(default);
            InitializeComponent();

            LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.FuncionarioClonar.logAcessou(), Tela.FuncionarioClonar);

            clearForm();
        }

        private void clearForm()
        {
            txtCodigo.EditValue = string.Empty;
            bStatus.resetContent();
            txtCodigo.Focus();
        }

        private void saveForm()
        {
            try
            {
                bStatus.resetContent();

                // ShowDialog blocks until the editor for the clone is closed, and only then does
                // this window close; an exception from cloning leaves it open with the message in
                // bStatus.
                new FuncionarioUI(FuncionarioBLL.cloneFuncionario(selFuncionarioOriginal, txtCodigo.getIntValue())).ShowDialog();

                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnClonar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Login.get.isNotModoBridge)
                    txtCodigo.EditValue = FuncionarioBLL.nextCodigo();
                else
                {
                    // In bridge mode no code is fetched, so the field gets 0 and the status
                    // explains why.
                    txtCodigo.EditValue = 0;
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}
