/*
 * Static helpers the update service uses to read executable versions, download packages into a
 * folder, check running processes and copy files over existing ones. Errors are passed back to the
 * caller.
 */
using System;
using System.Net;
using System.Diagnostics;
using System.IO;

namespace UpdateService
{
    public static class Utilitaries
    {
        public static string URL_WERBSERVICE { get; private set; } = "http://webservice.example/wcf";

        #region Methods

        /// <summary>
        /// Percent-encodes reserved URL characters one at a time, e.g. "a/b?c" becomes "a%2Fb%3Fc".
        /// "%" and spaces are left unchanged.
        /// </summary>
        public static string formataURL(string val)
        {
            return val.Replace("!", "%21").Replace("#", "%23").Replace("$", "%24").Replace("'", "%27").Replace("(", "%28").Replace(")", "%29")
                    .Replace("*", "%2A").Replace("+", "%2B").Replace(",", "%2C").Replace("/", "%2F").Replace(":", "%3A").Replace("=", "%3D")
                    .Replace("?", "%3F").Replace("@", "%40").Replace("[", "%5B").Replace("]", "%5D");
        }

        /// <summary>
        /// Retorna a versão atual do arquivo executávelo no caminho informado.
        /// Deve retornar no padrão X.X.X
        /// Ex: 3.9.2019
        /// </summary>
        public static string getExeCurrentVersion(string fullFileName)
        {
            try
            {
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(fullFileName);
                // Only major, minor and build are kept, so a file version of 3.9.2019.5 yields
                // "3.9.2019".
                string version = $"{fileVersion.FileMajorPart}.{fileVersion.FileMinorPart}.{fileVersion.FileBuildPart}";
                return version;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Indica se a versão do arquivo do servidor é mais recente que a do arquivo do cliente.
        /// </summary>
        public static bool compareFileVersions(string client, string server)
        {
            try
            {
                FileVersionInfo versaoClient = FileVersionInfo.GetVersionInfo(client);
                FileVersionInfo versaoServer = FileVersionInfo.GetVersionInfo(server);
                Version v1 = new Version(versaoClient.FileVersion);
                Version v2 = new Version(versaoServer.FileVersion);
                // The comparison is strictly greater, so equal versions return false.
                return v2 > v1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Efetua o download de arquivo para o caminho informado.
        /// </summary>
        /// <param name="url">Caminho do arquivo a ser baixado.</param>
        public static void donwloadFile(string url, string path, bool clearPathBeforeDownload = false, string fileName = "")
        {
            try
            {
                createDirectory(path);
                if (!path.EndsWith(@"\"))
                    path += @"\";
                // Clearing deletes only the files directly in the folder, so subfolders, such as
                // extracted packages, remain.
                if (clearPathBeforeDownload)
                    emptyDirectory(path);

                // Without a given name, the file is named after the URL's last segment, e.g.
                // ".../u.zip" is saved as "u.zip".
                fileName = string.IsNullOrEmpty(fileName) ? url.Substring(url.LastIndexOf("/") + 1) : fileName;

                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(url, path + fileName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void createDirectory(string path)
        {
            try
            {
                if (!path.EndsWith(@"\"))
                    path += @"\";

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void emptyDirectory(string path)
        {
            string[] takenFiles = Directory.GetFiles(path);
            foreach (var file in takenFiles)
                File.Delete(file);
        }

        public static bool isProcessRunning(string process)
        {
            try
            {
                // Matches by process name without ".exe", wherever the executable lives.
                return Process.GetProcessesByName(process).Length > 0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void copyFile(string file, string destination)
        {
            try
            {
                // destination must end with a separator, because the file name is appended
                // directly. The existing file is deleted first because File.Copy without overwrite
                // throws when the target exists; File.Delete does nothing when the file is
                // missing.
                string destinationFile = destination + Path.GetFileName(file);
                File.Delete(destinationFile);
                File.Copy(file, destinationFile);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Follows InnerException down to the innermost exception and returns its message. For
        /// example, an outer exception wrapping a SqlException yields the SqlException's message.
        /// </summary>
        public static string getExceptionCustomMessage(this Exception ex)
        {
            if (ex.InnerException == null)
                return ex.Message;

            return getExceptionCustomMessage(ex.InnerException);
        }
        #endregion
    }
}
