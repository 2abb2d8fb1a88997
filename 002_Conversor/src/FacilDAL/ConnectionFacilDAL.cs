/*
 * Builds the MySQL connection string for the Facil database from Facil.ini in the user's roaming
 * profile, reading its entries with the Windows GetPrivateProfileString call. getCon sets the
 * shared iniFilePath that findOnFile reads, so findOnFile finds values only after getCon has run.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Util.Exceptions;

namespace Conversor.FacilDAL
{
    class ConnectionFacilDAL
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);


        static string iniFilePath = string.Empty;

        /// <summary>
        /// Returns the value of Key in Section, or an empty string when the key is absent. Longer
        /// values are cut to fit the 255-character buffer.
        /// </summary>
        public static string findOnFile(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, iniFilePath);
            return temp.ToString();
        }

        public static string getCon()
        {
            iniFilePath = Environment.GetEnvironmentVariable("USERPROFILE") + "\\AppData\\Roaming\\FACIL\\Facil.ini";

            if (!File.Exists(iniFilePath))
                throw new ExceptionFP("Não foi possivel encontrar o arquivo de configurações do fácil no caminho: " + iniFilePath);

            var s = findOnFile("Sistema", "Servidor");
            var b = findOnFile("Sistema", "Banco");
            // A missing Servidor or Banco key fails here, with a clear message, instead of failing
            // later when the connection opens.
            if (String.IsNullOrEmpty(s) || String.IsNullOrEmpty(b))
                throw new ExceptionFP("Não foi possível localizar as configurações de banco ou servidor no arquivo INI. Verifique se os nomes da chaves são \"Servidor\" e \"Banco\"");

            return "SERVER="+s+";DATABASE="+b+";UID=facil;PASSWORD=<password>;";
        }
    }
}
