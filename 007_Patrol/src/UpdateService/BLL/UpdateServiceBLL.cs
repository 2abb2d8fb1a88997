/*
 * Downloads, unpacks and installs MibeVio update packages into the application folder.
 * checkDownloadAndExtractUpdateFiles asks the versions API which packages are needed, downloads
 * the returned zip URLs into DownloadPath and extracts them. copyFileProcess then handles each
 * extracted folder: it installs the folder only when its MibeVio.exe is at least as new as the
 * installed one, copies it recursively over LocalPath and, on success, deletes the temporary files
 * and sets the AutoUpdate setting. The static copySkipped flag links copyFileProcess and
 * copyFiles: a blocking running process sets it, the extracted folder is kept, and
 * copyAlreadyExtractedFiles can retry it later.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using UpdateService.DAL;
using Util.CustomClasses;

namespace UpdateService.BLL
{
    public class UpdateServiceBLL
    {
        #region Propriedades
        /// <summary>
        /// Base directory of the running process. The other paths append text directly to it, so it
        /// is expected to end with a directory separator.
        /// </summary>
        public static string LocalPath = AppDomain.CurrentDomain.BaseDirectory;
        public static string MibevioFullPath = Path.GetFullPath(LocalPath + @"MibeVio.exe");
        public static string BackupPath { get { return Path.GetFullPath(LocalPath + @"BD\"); } }
        public static string DownloadPath = Path.GetFullPath(LocalPath + @"\tempUpdate\");

        public static string InstallerFileName = "i";
        public static string StableFileName = "s";
        public static string UnstableFileName = "u";

        public static string InstallerFileNameWithExtension = $"{InstallerFileName}.zip";
        public static string StableFileNameWithExtension = $"{StableFileName}.zip";
        public static string UnstableFileNameWithExtension = $"{UnstableFileName}.zip";

        /// <summary>
        /// Folders a package is expected to extract to: DownloadPath plus the zip name without its
        /// extension, e.g. "s.zip" gives DownloadPath + "s". While one of these folders exists, its
        /// package counts as extracted but not yet installed.
        /// </summary>
        private static string installerTempPath = Path.GetFullPath($"{DownloadPath}{InstallerFileNameWithExtension.Substring(0, InstallerFileNameWithExtension.LastIndexOf("."))}");
        private static string stableTempPath = Path.GetFullPath($"{DownloadPath}{StableFileNameWithExtension.Substring(0, StableFileNameWithExtension.LastIndexOf("."))}");
        private static string unstableTempPath = Path.GetFullPath($"{DownloadPath}{UnstableFileNameWithExtension.Substring(0, UnstableFileNameWithExtension.LastIndexOf("."))}");

        /// <summary>
        /// Process names that copyFiles lets run without blocking the copy.
        /// </summary>
        public static string UpdateServiceProcess = "UpdateService";
        public static string ProgramaBackupProcess = "ProgramaBackup";
        public static string PatrolProcess = "Patrol";
        public static int EventID = 666;
        public static int timerHours = 3;
        /// <summary>
        /// copyFileProcess resets this flag before a copy, and copyFiles sets it when a running
        /// process blocks a folder.
        /// </summary>
        private static bool copySkipped = false;
        #endregion

        #region ViewModels
        /// <summary>
        /// Request body for the versions API: the serial read from the Keys table and the installed
        /// MibeVio.exe version as Major.Minor.Build.
        /// </summary>
        [DataContract]
        internal class VersaoInputModel
        {
            [DataMember]
            public string Serial { get; set; }
            [DataMember]
            public string Versao { get; set; }
        }

        /// <summary>
        /// Answer of the versions API. Each flag is compared with the exact text "true", so any
        /// other value, such as "True", counts as false. Each flag that matches adds its URL to the
        /// download list.
        /// </summary>
        [DataContract]
        public class VersaoViewModel
        {
            [DataMember]
            public string atualizar { get; set; }

            [DataMember]
            public string stable { get; set; }
            [DataMember]
            public string stableUrl { get; set; }

            [DataMember]
            public string unstable { get; set; }
            [DataMember]
            public string unstableUrl { get; set; }

            [DataMember]
            public string instalador { get; set; }
            [DataMember]
            public string instaladorUrl { get; set; }
        }

        /// <summary>
        /// Error body, read only when the API answers BadRequest; its message goes to the event
        /// log.
        /// </summary>
        [DataContract]
        public class BaseApiViewModel
        {
            [DataMember]
            public int statuscode { get; set; }
            [DataMember]
            public string message { get; set; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Downloads the URLs in list order into DownloadPath. Only the first download empties the
        /// folder, so files left from an earlier run are removed while files of the current batch
        /// are kept. For example, with three URLs the folder is cleared once, before the first
        /// download.
        /// </summary>
        public static void downloadFiles(List<string> urls, EventLog log)
        {
            try
            {
                bool clearPath = true;
                foreach (var url in urls)
                {
                    downloadFile(url, log, clearPath);
                    clearPath = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Consulta a API de versões informando o serial e a versão atual do MibeVio.exe
        /// e retorna as URLs dos pacotes de atualização que precisam ser baixados.
        /// </summary>
        public static List<string> getNeededUpdates(EventLog log)
        {
            List<string> neededUpdates = new List<string>();
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var domain = "https://api.versions.example/";
                    var api = "versao/";
                    var uri = domain + api;

                    // Sets TLS 1.2 for the whole process, not just this client, before the request
                    // is sent.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    client.BaseAddress = new Uri(uri);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.Timeout = TimeSpan.FromSeconds(90);

                    VersaoInputModel vm = new VersaoInputModel();

                    // Serial and version are read before the request, so a database error or a
                    // missing executable throws here and nothing is sent.
                    vm.Serial = UpdateServiceDAL.getMibeVioSerialUnknownFilial();
                    vm.Versao = Utilitaries.getExeCurrentVersion(UpdateServiceBLL.MibevioFullPath);

                    var jsonContent = JsonSerializer.Serialize(vm);
                    HttpContent content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

                    log.WriteEntry("Acessando url: " + uri, EventLogEntryType.Information, EventID);

                    // .Result blocks the calling thread until the POST completes or the 90-second
                    // timeout throws.
                    HttpResponseMessage response = client.PostAsync(uri, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = response.Content;
                        var jsonString = responseContent.ReadAsStringAsync().Result;
                        var res = JsonSerializer.Deserialize<VersaoViewModel>(jsonString);

                        // URLs are added in the order installer, stable, unstable, which becomes
                        // the download order.
                        if (res.atualizar.Equals("true"))
                        {
                            if (res.instalador.Equals("true"))
                            {
                                neededUpdates.Add(res.instaladorUrl);
                                log.WriteEntry("Verificada necessidade de download do arquivo: " + res.instaladorUrl, EventLogEntryType.Information, EventID);
                            }
                            if (res.stable.Equals("true"))
                            {
                                neededUpdates.Add(res.stableUrl);
                                log.WriteEntry("Verificada necessidade de download do arquivo: " + res.stableUrl, EventLogEntryType.Information, EventID);
                            }
                            if (res.unstable.Equals("true"))
                            {
                                neededUpdates.Add(res.unstableUrl);
                                log.WriteEntry("Verificada necessidade de download do arquivo: " + res.unstableUrl, EventLogEntryType.Information, EventID);
                            }
                        }
                        else
                            log.WriteEntry("Verificado que o sistema já se encontra atualizado.", EventLogEntryType.Information, EventID);
                    }
                    else
                    {
                        // Failures are only logged. The empty list is still returned, so the
                        // caller downloads nothing.
                        if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {
                            var responseContent = response.Content;
                            var jsonString = responseContent.ReadAsStringAsync().Result;
                            var res = JsonSerializer.Deserialize<BaseApiViewModel>(jsonString);
                            log.WriteEntry("Ocorreu um erro ao verificar necessidade de atualização do sistema.\nRetorno do web service: " + res.message, EventLogEntryType.Error, EventID);
                        }
                        else
                            log.WriteEntry("Ocorreu um erro ao verificar necessidade de atualização do sistema.\nO sistema nem conseguiu pegar retorno da API do BackOffice.", EventLogEntryType.Error, EventID);
                    }

                    return neededUpdates;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    client.Dispose();
                }
            }
        }

        private static void downloadFile(string url, EventLog log, bool clearPath = false)
        {
            try
            {
                log.WriteEntry("Iniciando o download do arquivo " + url + ".", EventLogEntryType.Information, EventID);
                Utilitaries.donwloadFile(url, DownloadPath, clearPath);

                // The saved file name is the URL text after the last "/", the same rule
                // donwloadFile uses, so the logged path matches the real file; e.g.
                // ".../pkg/u.zip" is logged as DownloadPath + "u.zip".
                string file = DownloadPath + url.Substring(url.LastIndexOf(@"/") + 1);

                log.WriteEntry("Efetuado o download do arquivo " + file + ".", EventLogEntryType.Information, EventID);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Extracts every zip in DownloadPath and installs each one right after its own extraction.
        /// DownloadPath must exist, since enumerating a missing folder throws; downloading creates
        /// it first.
        /// </summary>
        public static void extractFilesProcess(EventLog log)
        {
            try
            {
                if (Directory.EnumerateFileSystemEntries(DownloadPath).Any())
                {
                    // Zips are handled in name order, so with the names shown "i.zip" comes before
                    // "s.zip" and "u.zip".
                    string[] files = Directory.GetFiles(DownloadPath, "*.zip").OrderBy(i => i).ToArray();
                    foreach (var file in files.OrderBy(i => i))
                    {
                        // Builds the folder the package is expected to produce: the zip's
                        // directory plus its name without extension, e.g. ...\tempUpdate\s.zip
                        // gives ...\tempUpdate\s.
                        string destinationPath = Path.GetFullPath(file.Substring(0, file.LastIndexOf(@"\") + 1));
                        using (ZipArchive archive = ZipFile.OpenRead(file))
                        {
                            destinationPath += System.IO.Path.GetFileNameWithoutExtension(file);
                        }

                        // An older extraction of the same package is removed first, because
                        // ExtractToDirectory throws when a file it would write already exists.
                        if (Directory.Exists(destinationPath))
                            (new DirectoryInfo(destinationPath)).Delete(true);

                        // The archive is unpacked into DownloadPath itself, so destinationPath
                        // exists only when the archive holds a top-level folder named after the
                        // zip.
                        ZipFile.ExtractToDirectory(file, DownloadPath);

                        // The zip is deleted before copying, so a skipped copy leaves only the
                        // extracted folder, which copyAlreadyExtractedFiles can retry.
                        if (File.Exists(file))
                            File.Delete(file);

                        copyFileProcess(log, destinationPath, LocalPath);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when the downloaded MibeVio.exe in tempPath has a file version greater than
        /// or equal to the installed one. Equal versions still install: installed 3.9.2019.0 and
        /// downloaded 3.9.2019.0 give true.
        /// </summary>
        private static bool checkUpdateVersion(EventLog log, string tempPath)
        {
            try
            {
                log.WriteEntry($"Verificando se a versão a instalar é mais nova que a atual.", EventLogEntryType.Information, EventID);
                // versaoTempMibevio holds the installed file and versaoCurrentMibevio holds the
                // downloaded one, so v1 is the installed version and v2 the downloaded one.
                FileVersionInfo versaoTempMibevio = FileVersionInfo.GetVersionInfo(MibevioFullPath);
                FileVersionInfo versaoCurrentMibevio = FileVersionInfo.GetVersionInfo(tempPath + @"\Mibevio.exe");
                // Both executables must exist and carry a numeric FileVersion; otherwise
                // GetVersionInfo or the Version constructor throws and the package is not copied.
                Version v1 = new Version(versaoTempMibevio.FileVersion);
                Version v2 = new Version(versaoCurrentMibevio.FileVersion);

                log.WriteEntry($"Versão do Mibevio.exe instalada atualmente: {versaoTempMibevio.FileVersion}", EventLogEntryType.Information, EventID);
                log.WriteEntry($"Versão do Mibevio.exe baixada recentemente: {versaoCurrentMibevio.FileVersion}", EventLogEntryType.Information, EventID);
                return v2 >= v1;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the top-level files of sourcePath into destinationPath, which must end with a
        /// separator because copyFile appends the file name directly. A folder is copied whole or
        /// not at all: if any executable in the destination folder is running, apart from the three
        /// excluded processes, nothing here is copied and copySkipped is set.
        /// </summary>
        public static void copyFiles(EventLog log, string sourcePath, string destinationPath)
        {
            log.WriteEntry($"Efetuando cópia dos arquivos.\n\nOrigem: {sourcePath}\nDestino: {destinationPath}", EventLogEntryType.Information, EventID);
            string[] files = Directory.GetFiles(sourcePath);

            Directory.CreateDirectory(destinationPath);
            string[] exeFiles = Directory.GetFiles(destinationPath, "*.exe");
            bool canCopyFiles = true;
            foreach (var exe in exeFiles)
            {
                string execName = exe.Substring(exe.LastIndexOf(@"\") + 1).Replace(".exe", "");

                // ProgramaBackup passes this check; killOpenProcesses, called below, still stops
                // it when its executable sits in LocalPath.
                if (Utilitaries.isProcessRunning(execName)
                    && !execName.Equals(ProgramaBackupProcess)
                    && !execName.Equals(UpdateServiceProcess)
                    && !execName.Equals(PatrolProcess))
                {
                    canCopyFiles = false;
                    copySkipped = true;
                    log.WriteEntry($"Cópia dos arquivos não efetuada pois o processo {execName} está em execução.", EventLogEntryType.Warning, EventID);
                    break;
                }
            }

            if (canCopyFiles)
                foreach (var file in files)
                {
                    // Runs before every file, so any process named after an executable in
                    // LocalPath that started during the copy is stopped before the next file is
                    // written.
                    killOpenProcesses(log);

                    // Matching is by case-insensitive suffix. Database files, the ArqID files, the
                    // update service, Patrol and ovoPatrol.dll are never overwritten, and
                    // ProgramaBackup.exe is skipped only while that process runs.
                    if ((file.EndsWith(".mdf", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith(".ldf", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("ArqID.txt", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("ArqIDServidor.txt", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("MibeVio.mdf", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("MibeVio_log.ldf", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("updateservice.exe", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("Patrol.exe", StringComparison.InvariantCultureIgnoreCase)
                        || file.EndsWith("ovoPatrol.dll", StringComparison.InvariantCultureIgnoreCase)
                        )
                        || (file.EndsWith("ProgramaBackup.exe", StringComparison.InvariantCultureIgnoreCase) && Utilitaries.isProcessRunning("ProgramaBackup")))
                        continue;

                    Utilitaries.copyFile(file, destinationPath);
                    log.WriteEntry($"Arquivo copiado: {file}", EventLogEntryType.Information, EventID);
                }
        }

        /// <summary>
        /// Retries packages that were extracted earlier but whose copy was skipped, in the order
        /// installer, stable, unstable.
        /// </summary>
        public static void copyAlreadyExtractedFiles(EventLog log)
        {
            try
            {
                if (Directory.Exists(installerTempPath))
                    copyFileProcess(log, installerTempPath, LocalPath);

                if (Directory.Exists(stableTempPath))
                    copyFileProcess(log, stableTempPath, LocalPath);

                if (Directory.Exists(unstableTempPath))
                    copyFileProcess(log, unstableTempPath, LocalPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies one folder level, then recurses into each subfolder, mapping it to a same-named
        /// destination subfolder with a trailing separator; e.g. ...\tempUpdate\s\Reports goes to
        /// LocalPath + "Reports\". A skip at one level does not stop the other levels.
        /// </summary>
        private static void copyFilesRecurive(EventLog log, string sourcePath, string destinationPath)
        {
            copyFiles(log, sourcePath, destinationPath);

            string[] directories = Directory.GetDirectories(sourcePath);

            foreach (var directory in directories)
                copyFilesRecurive(log, directory, Path.GetFullPath(destinationPath + @directory.Substring(directory.LastIndexOf(@"\") + 1) + @"\"));
        }

        /// <summary>
        /// Installs one extracted package folder, or discards it when it is older than the
        /// installed version.
        /// </summary>
        private static void copyFileProcess(EventLog log, string sourcePath, string destinationPath)
        {
            if (checkUpdateVersion(log, sourcePath))
            {
                // Reset here because copyFiles only ever sets the flag, so a skip anywhere in the
                // recursion leaves it true.
                copySkipped = false;
                copyFilesRecurive(log, sourcePath, destinationPath);
                if (copySkipped)
                {
                    log.WriteEntry($"Cópia dos arquivos não concluída; os arquivos temporários foram mantidos para nova tentativa.\n\nOrigem: {sourcePath}", EventLogEntryType.Warning, EventID);
                    // Files copied before the skip stay in place, and the temp folder is kept so
                    // the whole package is copied again on the next attempt.
                    return;
                }
                deleteTempPath(log, sourcePath);
                // Rebuilds the package's zip path from the folder path, e.g. ...\tempUpdate\s
                // becomes ...\tempUpdate\s.zip, and deletes the zip if it is still there.
                string zipfileFullPath = Path.GetFullPath(sourcePath.Substring(0, sourcePath.LastIndexOf(@"\")) + @"\" + sourcePath.Substring(sourcePath.LastIndexOf(@"\") + 1) + ".zip");
                if (File.Exists(zipfileFullPath))
                    File.Delete(Path.GetFullPath(zipfileFullPath));

                log.WriteEntry($"Finalizada cópia dos arquivos.\n\nOrigem: {sourcePath}\nDestino: {destinationPath}", EventLogEntryType.Information, EventID);

                // AutoUpdate is written as True after each package installs.
                setAutoUpdate(true);
            }
            else
            {
                log.WriteEntry($"Cópia dos arquivos não efetuada pois a versão instalada é mais recente que a baixada", EventLogEntryType.Warning, EventID);
                // The older package is deleted so it is not picked up for a retry.
                deleteTempPath(log, sourcePath);
            }
        }

        /// <summary>
        /// Deletes the folder and everything under it; a missing folder is only logged.
        /// </summary>
        private static void deleteTempPath(EventLog log, string tempPath)
        {
            try
            {
                if (Directory.Exists(tempPath))
                {
                    (new DirectoryInfo(tempPath)).Delete(true);
                    log.WriteEntry($"O caminho temporário {tempPath} foi removido.", EventLogEntryType.Information, EventID);
                }
                else
                    log.WriteEntry($"O caminho temporário {tempPath} não foi removido pois não foi encontrado.", EventLogEntryType.Information, EventID);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void setAutoUpdate(bool value)
        {
            try
            {
                UpdateServiceDAL.setAutoUpdate(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// True while any extracted package folder is still waiting, which is the state after a
        /// skipped copy.
        /// </summary>
        public static bool hasUpdaterFilesReadyToInstall()
        {
            try
            {
                return Directory.Exists(installerTempPath)
                    || Directory.Exists(stableTempPath)
                    || Directory.Exists(unstableTempPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// An empty URL list means nothing to download, so extraction is skipped as well.
        /// Exceptions from any step reach the caller.
        /// </summary>
        public static void checkDownloadAndExtractUpdateFiles(EventLog eventLog)
        {
            List<string> downloadFilesUrls = getNeededUpdates(eventLog);
            if (downloadFilesUrls.Any())
            {
                downloadFiles(downloadFilesUrls, eventLog);
                extractFilesProcess(eventLog);
            }
        }

        /// <summary>
        /// Compares only the build part of MibeVio.exe's file version with the database Version
        /// setting: a file version of 3.9.2019 gives 2019, which matches a stored "2019". A missing
        /// setting reads as 0.
        /// </summary>
        public static bool checkCurrentVersionIsUpdated()
        {
            int currentVersion = FileVersionInfo.GetVersionInfo(UpdateServiceBLL.MibevioFullPath).FileBuildPart;
            return UpdateServiceDAL.getDbVersion().Equals(currentVersion);
        }

        /// <summary>
        /// True when the stored database version is lower than versao_app, e.g. stored 2018 with
        /// 2019 passed in.
        /// </summary>
        public static bool checkVersionDbUpdate(int versao_app)
        {
            int dbVersion = UpdateServiceDAL.getDbVersion();
            return dbVersion < versao_app;
        }

        /// <summary>
        /// Stops every process whose name equals an executable in LocalPath, except UpdateService
        /// and Patrol. Returns that executable's path once per process stopped, so two instances of
        /// one program add it twice. On error, the innermost exception message is logged and the
        /// exception is thrown again.
        /// </summary>
        public static List<string> killOpenProcesses(EventLog eventLog)
        {
            try
            {
                List<string> processClosedList = new List<string>();
                eventLog.WriteEntry("Verificando se há processos do MibeVio que necessitam ser encerrados antes da tentativa de cópia dos arquivos.", EventLogEntryType.Information, EventID);
                string[] exeFiles = Directory.GetFiles(LocalPath, "*.exe");

                foreach (var exe in exeFiles)
                {
                    string execName = exe.Substring(exe.LastIndexOf(@"\") + 1).Replace(".exe", "");

                    if (execName.Equals("UpdateService") || execName.Equals("Patrol"))
                        continue;

                    var processArray = Process.GetProcessesByName(execName);
                    foreach (var proc in processArray)
                    {
                        eventLog.WriteEntry($"Finalizando processo {proc.ProcessName}.", EventLogEntryType.Information, EventID);
                        processClosedList.Add(exe);
                        proc.Kill();
                        eventLog.WriteEntry($"Processo {proc.ProcessName} finalizado.", EventLogEntryType.Information, EventID);
                    }
                }

                return processClosedList;
            }
            catch (Exception ex)
            {
                eventLog.WriteEntry(Utilitaries.getExceptionCustomMessage(ex), EventLogEntryType.Error, EventID);
                throw ex;
            }
        }
        #endregion
    }
}
