/*
 * Shows a login dialog at startup and opens the conversion window only if login succeeds;
 * otherwise it shuts the application down. Explicit shutdown mode is kept while the modal dialog
 * is open. Without it, closing that dialog, the only window, would end the app before the main
 * window exists.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Conversor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            ApplicationThemeHelper.UpdateApplicationThemeName();

            using (LoginUI login = new LoginUI())
            {
                if (login.ShowDialog() == true)
                {
                    // Switched back just before the main window opens, so the app ends when the
                    // user closes that window.
                    ShutdownMode = ShutdownMode.OnLastWindowClose;

                    ConversorUI conversorUI = new ConversorUI();

                    conversorUI.Show();

                }
                else
                {
                    Current.Shutdown();
                }
            }
        }

        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        public static void DoEvents()
        {
            try
            {
                // Invoking an empty delegate at Background priority blocks until queued
                // higher-priority dispatcher work, such as rendering, has run.
                Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
            }
            catch
            {
                throw;
            }
        }
    }
}
