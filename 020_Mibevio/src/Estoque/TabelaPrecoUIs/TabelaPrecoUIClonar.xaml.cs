/*
 * Clones a price table under a name the user types, then opens the new copy for editing. The
 * constructor keeps the source table and checks the active user and the permission before it
 * builds the form.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators;
using Entity;
using static Entity.Keys;

namespace MibeVio.Estoque.TabelaPrecoUIs {
    /// <summary>
    /// Interação lógica para TabelaPrecoUIClonar.xaml
    /// </summary>
    public partial class TabelaPrecoUIClonar : ThemedWindow {
        TabelaPreco selTabelaPreco = new TabelaPreco();

        #region INIT
        public TabelaPrecoUIClonar(TabelaPreco tabelaPrecoParaClonar) {
            selTabelaPreco = tabelaPrecoParaClonar;
            this.initializeWindow();
        }

        private void initializeWindow() {
            App.valCurrentUserActive(TIPO_SERIAL.NENHUM);
            BLL.PermissionValidatorBLL.valPermissao(Tela.TabelaPrecoClonar, TipoPermissionEnumerator.Permitir, null);

            InitializeComponent();
            clearForm();
        }

        void clearForm() {
            txtNome.EditValue = string.Empty;
            bStatus.resetContent();
            txtNome.Focus();
        }

        void saveForm() {
            try {
                bStatus.resetContent();
                // ShowDialog blocks until the editor for the clone closes, and only then is this
                // window closed; if cloning fails, the window stays open with the error in
                // bStatus.
                new TabelaPrecoUI(BLL.TabelaPrecoBLL.cloneTabelaPrecoTransaction(selTabelaPreco, txtNome.getStringValue())).ShowDialog();
                this.Close();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion

        #region INTERFACE
        private void btnClonar_Click(object sender, RoutedEventArgs e) => saveForm();
        #endregion
    }
}
