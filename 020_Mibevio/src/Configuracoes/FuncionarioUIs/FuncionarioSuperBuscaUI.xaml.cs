/*
 * Lets a caller choose whether a search covers only active employees, then read the public
 * onlyAtivo field once the window closes. Confirm copies the checkbox state into the field; Cancel
 * closes with the value passed in.
 */
namespace MibeVio.Configuracoes.FuncionarioUIs
{
    using BLL;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Ribbon;
    using Entity;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FuncionarioSuperBuscaUI : DXRibbonWindow, IDisposable
    {
        public void Dispose()
        {
        }

        public bool? onlyAtivo = true;

        public FuncionarioSuperBuscaUI(bool? onlyAtivo)
        {
            InitializeComponent();
            App.valCurrentUserActive();

            this.onlyAtivo = onlyAtivo;

            chkSomenteAtivos.IsChecked = onlyAtivo;
        }

        private void BtnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // Nullable, so an indeterminate checkbox state is carried over as null.
            this.onlyAtivo = chkSomenteAtivos.IsChecked;

            Close();
        }

        private void BtnLimpar_Click(object sender, RoutedEventArgs e) => clearForm();

        /// <summary>
        /// Clearing restores the active-only default rather than the constructor's value.
        /// </summary>
        private void clearForm() => chkSomenteAtivos.IsChecked = true;

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
