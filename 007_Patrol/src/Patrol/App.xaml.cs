/*
 * Keeps Patrol to one running instance through a named system mutex: a second launch shows a tray
 * balloon warning and exits, while the first opens the main window.
 */
using System;
using System.Threading;
using System.Windows;

namespace Patrol
{
    public partial class App : Application
    {
        private static Mutex mutex = new Mutex(true, "PATROL_SINGLE_STANCE");

        [STAThread]
        private void App_Startup(object sender, StartupEventArgs e)
        {
            System.Windows.Forms.NotifyIcon niPatrol = new System.Windows.Forms.NotifyIcon();

            // WaitOne with a zero timeout returns at once, and false means another process holds
            // the mutex. The sleep keeps the tray icon alive for the 3000 ms balloon before
            // Dispose removes the icon.
            if (!App.mutex.WaitOne(TimeSpan.Zero, true))
            {
                var iconStream = Application.GetResourceStream(new Uri("pack://application:,,,/Patrol;component/patrol.ico"));
                niPatrol.Icon = new System.Drawing.Icon(iconStream.Stream);
                niPatrol.Visible = true;

                niPatrol.ShowBalloonTip(3000, "Atenção", "Uma instância do Patrol já está em execução no momento.", System.Windows.Forms.ToolTipIcon.Info);

                System.Threading.Thread.Sleep(3000);

                niPatrol.Dispose();

                Environment.Exit(0);
            }

            using (PrincipalUI pUI = new PrincipalUI())
            {
                this.ShutdownMode = System.Windows.ShutdownMode.OnLastWindowClose;
                pUI.Show();
            }
        }
    }
}
