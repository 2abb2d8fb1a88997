/*
 * Shows the serial keys stored for one branch and lets the user insert a serial or download
 * serials from the web. The constructor checks the active user against the login's serial type and
 * a permission on Tela.NaoPermiteInformarSerie, then shows the branch code and name and the
 * branch's keys. Every action reloads the grid by replacing its DataContext with a fresh
 * KeysBLL.listAllByFilial result and calling RefreshData.
 */
namespace MibeVio.Configuracoes {
    #region USINGS

    #region SYSTEM

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Core;

    #endregion

    #region ENTITY

    using Entity;
    using Entity.Enumerators;

    #endregion

    #region BLL

    using BLL;

    #endregion

    #region OTHERS

    using Util.Exceptions;
    using Util.Extensions;

    #endregion

    #endregion

    public partial class SerialUI : ThemedWindow
    {
        Filial objFilial = new Filial();

        public SerialUI(Filial obj)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            PermissionValidatorBLL
                .valPermissaoNegativa(Tela.NaoPermiteInformarSerie, type: PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

            InitializeComponent();

            objFilial = obj;
            txtCodigo.EditValue = objFilial.Codigo;
            txtNome.EditValue = objFilial.Nome;

            gridControl.DataContext = KeysBLL.listAllByFilial(objFilial);
            this.gridControl.RefreshData();

            txtSerial.Focus();
        }

        /// <summary>
        /// Clears the status first so an earlier error does not remain after a successful insert.
        /// </summary>
        private void btnInserir_Click(object sender, RoutedEventArgs e) {
            try {
                
                this.bStatus.resetContent();

                if (txtSerial.getStringValue().isEmpty()) throw new ExceptionFP("Serial é obrigatório.");

                // Emptiness is checked on getStringValue, but the key is built from DisplayText.
                Keys obj = new Keys(txtSerial.DisplayText, objFilial);

                // When insertSerial returns true, the whole application shuts down. Otherwise the
                // grid is reloaded, and the field is emptied and focused for the next entry.
                if (KeysBLL.insertSerial(obj)) Application.Current.Shutdown();

                gridControl.DataContext = KeysBLL.listAllByFilial(objFilial);
                this.gridControl.RefreshData();

                txtSerial.EditValue = null;
                txtSerial.Focus();
            }
            catch (Exception ex) {

                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The splash screen is hidden on both the success and the exception paths, so a failed
        /// download does not leave it open.
        /// </summary>
        private void btnCarregarDados_Click(object sender, RoutedEventArgs e) {
            try {

                App.initializeSplashScreen("Carregando informações da web...");

                KeysBLL.downloadSeriais(objFilial, true);

                gridControl.DataContext = KeysBLL.listAllByFilial(objFilial);
                this.gridControl.RefreshData();

                CommonVr.hideSplashScreen();

                this.bStatus.Content = "Carregamento de seriais concluído";
            }
            catch (Exception ex) {

                CommonVr.hideSplashScreen();

                this.bStatus.setExceptionMessage(ex);
            }
        }
    }
}
