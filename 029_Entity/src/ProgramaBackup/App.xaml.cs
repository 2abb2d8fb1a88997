/*
 * Lets only one process run the backup application, using a named system mutex, and applies the
 * DevExpress theme when it wins; DoEvents flushes pending dispatcher work mid-operation.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

namespace ProgramaBackup
{    
    public partial class App : Application
    {
        /// <summary>
        /// The named mutex is shared across processes, so a second process waits up to two seconds
        /// for it before giving up.
        /// </summary>
        static Mutex mutex = new Mutex(true, "BACKUP_SINGLE_STANCE");
        [STAThread]
        void App_Startup(object sender, StartupEventArgs e)
        {
            //Garante que apenas uma instância do aplicativo seja executada
            if (mutex.WaitOne(TimeSpan.FromSeconds(2), true))
            {
                ApplicationThemeHelper.UpdateApplicationThemeName();
            }
            else
            {
                MessageBox.Show("Uma instância do Backup MibeVio já está em execução no momento.");
                Shutdown();
            }

        }
              
        public static void DoEvents()
        {
            try
            {
                // Invoking an empty delegate synchronously at Background priority returns only
                // after higher-priority queued work, such as rendering and input, has run.
                App.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
            }
            catch
            {
                throw;
            }
        }
    }
}
