/*
 * Switches the application to the VS2019Light theme at startup and preloads its resources without
 * blocking, and offers a DoEvents helper that lets queued dispatcher work run before the caller
 * continues.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;

namespace ImportarArquivoTexto
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e) =>
            updateTheme();

        /// <summary>
        /// Declared async void so the startup handler does not wait for the theme preload to
        /// finish.
        /// </summary>
        async void updateTheme()
        {
            CompatibilitySettings.AllowThemePreload = true;
            ApplicationThemeHelper.ApplicationThemeName = Theme.VS2019Light.Name;
            ApplicationThemeHelper.UpdateApplicationThemeName();

            // The token can never be cancelled, so the preload always runs to the end.
            await ThemeManager.PreloadThemeResourceAsync(Theme.VS2019Light.Name, new System.Threading.CancellationToken(false));
        }

        public static void DoEvents()
        {
            try
            {
                // Invoking an empty delegate at Background priority waits until the dispatcher has
                // handled all queued work of higher priority, such as pending layout and
                // rendering.
                Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
                {
                }));
            }
            catch
            {
                throw;
            }
        }
    }
}
