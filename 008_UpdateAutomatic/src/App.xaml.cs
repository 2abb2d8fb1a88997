using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using Util;
using Util.Exceptions;

namespace UpdateAutomatic
{
    public partial class App : Application
    {
        public static string Version => VersionManager.MibeVioVersionDb;

        /// <summary>
        /// "-a" starts the update by itself (MibeVio, Patrol). Patrol adds the programs it closed,
        /// "-a C:\A\X.exe|C:\A\Y.exe", unquoted, so a path with spaces arrives in several arguments.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            bool autoUpdate = e.Args.Length > 0 && e.Args[0].Equals("-a");
            List<string> openProcesses = autoUpdate
                ? string.Join(" ", e.Args.Skip(1)).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()).ToList()
                : new List<string>();

            new UpdateAutomaticUI(autoUpdate, openProcesses).Show();
        }

        /// <summary>
        /// Installs the MibeVioUpdater service with UpdateService.exe when it is not installed yet;
        /// true when the service is there.
        /// </summary>
        public static bool installUpdaterServiceIfNotInstalled()
        {
            if (updaterServiceInstalled())
                return true;

            string path = AppDomain.CurrentDomain.BaseDirectory + "UpdateService.exe";
            if (!File.Exists(path))
                throw new ExceptionFP("Não foi possível localizar o serviço de atualização do MibeVio, entre em contato com o suporte");

            Process.Start(path, "-i").WaitForExit();

            return updaterServiceInstalled();
        }

        private static bool updaterServiceInstalled()
        {
            ServiceController[] services = ServiceController.GetServices();
            bool instalado = services.Any(s => s.ServiceName == "MibeVioUpdater");
            foreach (ServiceController service in services)
                service.Dispose();
            return instalado;
        }
    }
}
