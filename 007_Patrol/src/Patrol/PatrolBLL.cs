/*
 * Supplies the updater window with remote package sizes and versions, the date and version of the
 * local MibeVio executable, a release-notes link, and a way to relaunch programs that were closed
 * for the update. getFileInformations first queries the version service. It then matches the reply
 * against the packages that UpdateServiceBLL reports as needed, and adds the installer size to the
 * package size when both apply. Every call is synchronous and reports problems by throwing
 * exceptions with messages meant for the user.
 */
using Patrol.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using UpdateService;
using UpdateService.BLL;
using Util.CustomClasses;
using static UpdateService.BLL.UpdateServiceBLL;

namespace Patrol
{
    public class PatrolBLL
    {
        public static FileInfoAdapter getFileInformations(EventLog eventLog)
        {
            #region Buscar Informações Remotas

            var retorno = new List<FileInfoAdapter>();
            using (HttpClient httpClient = new HttpClient())
            {
                var versoesServico = new VisualizarVersoesViewModel();

                var apiUrl = "https://api.versions.example/versao/";
                // This sets TLS 1.2 for the whole process, not only for this client, before the
                // first request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                httpClient.BaseAddress = new Uri(apiUrl);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.Timeout = TimeSpan.FromSeconds(90);
                // Blocks the calling thread on the request; with the 90 second timeout, a service
                // that never answers surfaces as an exception here.
                var response = httpClient.GetAsync(apiUrl).Result;
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    var objResponse = responseContent.ReadAsStringAsync().Result;
                    versoesServico = JsonSerializer.Deserialize<VisualizarVersoesViewModel>(objResponse);
                    // One entry per channel, keyed by the same file-name constants that are later
                    // compared with the needed updates.
                    retorno.Add(new FileInfoAdapter(InstallerFileName, versoesServico.instaladorData, versoesServico.instaladorTamanho, versoesServico.instaladorVersao));
                    retorno.Add(new FileInfoAdapter(StableFileName, versoesServico.stableData, versoesServico.stableTamanho, versoesServico.stableVersao));
                    retorno.Add(new FileInfoAdapter(UnstableFileName, versoesServico.unstableData, versoesServico.unstableTamanho, versoesServico.unstableVersao));
                }
                else
                {
                    // A 400 reply carries a message from the service, which goes into the
                    // exception; any other failure status gives a generic communication error.
                    if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                    {
                        var responseContent = response.Content;
                        var objResponse = responseContent.ReadAsStringAsync().Result;
                        var objRetorno = JsonSerializer.Deserialize<BaseApiViewModel>(objResponse);
                        throw new Exception("Ocorreu um erro ao verificar as informações dos arquivos de atualização: " + objRetorno.message);
                    }
                    throw new Exception("Erro de comunicação.");
                }
            }

            #endregion Buscar Informações Remotas

            #region Agrupar Informações

            var filesInformations = new List<string> { StableFileName, UnstableFileName };
            var updateFiles = UpdateServiceBLL.getNeededUpdates(eventLog);
            for (int index = 0; index < updateFiles.Count; index++)
            {
                // Each needed file name has .zip removed and is then cut down to its last
                // character, so pacoteB.zip becomes B. These single characters are what is matched
                // against the file-name constants below.
                updateFiles[index] = updateFiles[index].Replace(".zip", "").Last().ToString();
            }
            // The remote request has already run at this point, so a service failure throws even
            // when nothing needs updating.
            if (!updateFiles.Any()) return null;
            // Takes the first needed file that is the stable or unstable package. fileToUpdate is
            // null when no needed file matches either name.
            var fileToUpdate = updateFiles.Where(i => filesInformations.Contains(i)).FirstOrDefault();
            var updateOnlineInformationsFiltered = retorno.Where(i => i.FileName.Equals(fileToUpdate));

            var updateOnlineInformations = updateOnlineInformationsFiltered.FirstOrDefault();
            // When the installer is also needed, its size is added to the package size. If no
            // package matched, the installer entry is returned alone.
            if (updateFiles.Contains(InstallerFileName))
            {
                var UpdateInstaller = retorno.Where(i => i.FileName.Equals(InstallerFileName)).FirstOrDefault();
                if (updateOnlineInformations == null) return UpdateInstaller;
                // Only the digits of each size are parsed, so 12MB plus 30MB gives 42 and the text
                // 42MB. A size with no digits makes int.Parse throw.
                var sizeUpdateInstaller = int.Parse(UpdateInstaller.Size.filterChar());

                var sizeUpdateOnline = int.Parse(updateOnlineInformations.Size.filterChar());
                var totalSize = (sizeUpdateInstaller + sizeUpdateOnline);

                // This changes the entry held in retorno in place, and that same object is
                // returned below.
                updateOnlineInformations.Size = string.Format("{0}MB", totalSize);
            }
            return updateOnlineInformations;

            #endregion Agrupar Informações
        }

        /// <summary>
        /// Throws when MibeVio.exe is absent, before any file access.
        /// </summary>
        internal static DateTime getMibeVioFileCreatedDate()
        {
            checkIfMibeVioExeExists();
            return File.GetCreationTime(MibevioFullPath);
        }

        /// <summary>
        /// Runs the same existence check first; FileVersion is null when the executable has no
        /// version resource.
        /// </summary>
        internal static string getMibeVioFileVersion()
        {
            checkIfMibeVioExeExists();
            return FileVersionInfo.GetVersionInfo(MibevioFullPath).FileVersion;
        }

        private static void checkIfMibeVioExeExists()
        {
            if (!File.Exists(MibevioFullPath))
                throw new Exception("Não foi possível encontrar o arquivo MibeVio.exe");
        }

        /// <summary>
        /// Relaunches each saved executable path in order, using one shared Process object whose
        /// StartInfo is replaced for each path. The first failure is logged with the path being
        /// started and rethrown, so the paths after it are not started.
        /// </summary>
        public static void restartOpenProcesses(List<string> openProcesses, EventLog eventLog)
        {
            var process = new Process();
            eventLog.WriteEntry("Verificando se há processos do MibeVio que necessitam ser reinicializados após tentativa de cópia dos arquivos.", EventLogEntryType.Information, EventID);
            try
            {
                process = new Process();
                foreach (var processPath in openProcesses)
                {
                    // Derives a name for the log from the path, for example C:\App\Foo.exe gives
                    // Foo.
                    var processName = processPath.Substring(processPath.LastIndexOf(@"\") + 1).Replace(".exe", "");
                    eventLog.WriteEntry("Reinicializando processo " + processName + ".", EventLogEntryType.Information, EventID);
                    process.StartInfo = new ProcessStartInfo(processPath);
                    process.Start();
                    eventLog.WriteEntry("Processo " + process.ProcessName + " reinicializado.", EventLogEntryType.Information, EventID);
                }
            }
            catch (Exception exc)
            {
                eventLog.WriteEntry("Falha ao reiniciar o processo: " + process.StartInfo.FileName + "." + '\n' + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Information, EventID);
                throw exc;
            }
        }

        /// <summary>
        /// Compares only the second dot-separated part as an integer. Update 3.5.0 against local
        /// 3.4.9 gives 5 &gt; 4 and the first page; 3.4.10 against 3.4.9 gives 4, not greater, and
        /// the second page. A version with fewer than two parts, or a second part that is not a
        /// number, makes the indexer or int.Parse throw.
        /// </summary>
        public static Uri getReleaseNotes(string update, string actual)
        {
            return int.Parse(update.Split('.')[1]) > int.Parse(actual.Split('.')[1]) ?
                new Uri("http://releases.example/publico/noticias_versoes.aspx") :
                new Uri("http://releases.example/publico/manual_categoria.aspx?id=10");
        }
    }

    /// <summary>
    /// Shape of the version service reply. No DataMember sets a Name, so each property name must
    /// match its JSON key exactly.
    /// </summary>
    [DataContractAttribute]
    class VisualizarVersoesViewModel
    {
        [DataMember]
        public String instaladorData { get; set; }

        [DataMember]
        public String instaladorTamanho { get; set; }

        [DataMember]
        public String instaladorVersao { get; set; }

        [DataMember]
        public String stableData { get; set; }

        [DataMember]
        public String stableTamanho { get; set; }

        [DataMember]
        public String stableVersao { get; set; }

        [DataMember]
        public String unstableData { get; set; }

        [DataMember]
        public String unstableTamanho { get; set; }

        [DataMember]
        public String unstableVersao { get; set; }
    }
}
