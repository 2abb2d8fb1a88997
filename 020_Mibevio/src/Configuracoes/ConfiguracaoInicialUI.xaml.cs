/*
 * First-run setup window that collects a branch, serial, user name, password and confirmation,
 * then saves them through FilialBLL.configuraDadosIniciais. Confirming asks a Yes/No warning
 * first, shows a splash screen during the call, hides it, and shuts the whole application down so
 * it must be reopened. A failure hides the splash and shows the exception message in the status
 * bar, leaving the window open for another try. The close button and the Closed event also end the
 * application.
 */
using System;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using Entity;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// Interaction logic for ConfiguracaoInicialUI.xaml
    /// </summary>
    public partial class ConfiguracaoInicialUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static so the flag outlives each window instance; it is set before registering and never
        /// reset.
        /// </summary>
        private static bool selectAllRegistrado;

        public ConfiguracaoInicialUI()
        {
            InitializeComponent();
            // Registered on the TextEdit class, so every TextEdit in the process selects its text
            // on focus, not just this window's. BeginInvoke defers SelectAll until the focus
            // change finishes. Only the first instance registers the handler.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) => (s as TextEdit).Dispatcher.BeginInvoke(new SimpleDelegate((s as TextEdit).SelectAll))));
            }
        }

        public void Dispose()
        {
        }

        private void txtFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Ends the whole application, not just this window.
            System.Windows.Application.Current.Shutdown();
        }

        private void txtConcluir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any answer but Yes leaves the window open with its inputs unchanged.
                if (MessageBox.Show("O sistema será encerrado e você precisará abrir novamente, deseja prosseguir?", "Gravando configurações", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    App.initializeSplashScreen("Carregando informações da web...");
                    // The user name is passed twice, once as typed and once through
                    // formatMaxLenght(10). IsChecked.Value throws if the checkbox is
                    // indeterminate, and the catch below handles that.
                    FilialBLL.configuraDadosIniciais(txtFilial.getStringValue(), txtSerial.getStringValue(), txtUsuario.getStringValue(), txtUsuario.getStringValue().formatMaxLenght(10), txtSenha.Password, txtConfirmacao.Password, chkBaixarSeriais.IsChecked.Value);
                    CommonVr.hideSplashScreen();
                    // Reached only if the save did not throw.
                    System.Windows.Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                // The splash must also be hidden on failure, or it stays over the window.
                CommonVr.hideSplashScreen();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationThemeHelper.ApplicationThemeName = "VS2019Light";
        }

        private void DXWindow_Closed(object sender, EventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
        /// <summary>
        /// Wraps the parameterless SelectAll so Dispatcher.BeginInvoke can queue it.
        /// </summary>
        private delegate void SimpleDelegate();
    }
}
