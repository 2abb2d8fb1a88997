/*
 * Clones an existing Caixa under a new code typed by the user. The constructor runs the access
 * checks and the access log, builds the controls and clears the form, and only then stores the
 * source Caixa. Cloning, from the button or F2, validates the code and clones through CaixaBLL. It
 * then opens the copy in CaixaUI and closes this window. Any exception leaves the window open with
 * its message in bStatus.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators;

namespace MibeVio.Financeiro.CaixaUIs
{
    public partial class CaixaUIClonar : ThemedWindow
    {
        private Caixa selCaixaOriginal = new Caixa();
        
        public CaixaUIClonar(Caixa caixaOriginal)
        {
            initializeWindow();
            // Replaces the placeholder instance from the field initializer; saveForm reads only
            // its Codigo.
            selCaixaOriginal = caixaOriginal;
        }

        private void initializeWindow()
        {
            CommonBLL.verifBlockedByModoBridge();

            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.CaixaClonar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.CaixaClonar.logAcessou(), Tela.CaixaClonar, false);
            clearForm();
        }

        private void clearForm()
        {
            txtCodigo.EditValue = string.Empty;
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }

        private void saveForm(bool close)
        {
            try
            {
                bStatus.Content = string.Empty;
                // isValidClone returns nothing used here; an exception it throws skips the clone
                // and the message lands in bStatus.
                CaixaBLL.isValidClone(txtCodigo.getIntValue());
                var uiCaixaUI = new CaixaUI(CaixaBLL.cloneCaixa(selCaixaOriginal.Codigo, txtCodigo.getIntValue()));
                // The copy's editor is shown before this window closes, so the user carries on
                // there.
                uiCaixaUI.Show();
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnClonar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
            {
                saveForm(true);
            }
            else if (e.Key.Equals(Key.F3))
            {
                this.Close();
            }
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The suggested code still goes through isValidClone when the clone is saved.
                txtCodigo.EditValue = CaixaBLL.nextCodigo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
