/*
 * Starts the Sintegra program. It requires the -l login argument, passes all arguments to
 * CommonBLL.handleArguments, shows PrincipalUI as a modal dialog and then shuts down. Any
 * exception raised on that path is shown in a message box and also ends the program.
 */
using BLL;
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Sintegra
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Closing windows never ends the application; only the Shutdown calls below do.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            try
            {
                // MibeVio starts the program with "-l filial|funcionario"; without it there is no login.
                if (!e.Args.Contains("-l")) throw new ExceptionFP("Não foram encontradas as informações de login.");
                CommonBLL.handleArguments(e.Args, VersionMibeVio.version());
                PrincipalUI ui = new PrincipalUI();
                ui.ShowDialog();

                Current.Shutdown();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getCompleteExceptionMessage());
                Current.Shutdown();
            }
        }

        public static void DoEvents()
        {
            // Invoking an empty delegate at Background priority makes the dispatcher first run
            // pending work of higher priority, such as rendering and input.
            Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
    }
}
