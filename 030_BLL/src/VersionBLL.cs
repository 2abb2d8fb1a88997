/*
 * Reads and writes the stored version through ConfiguracaoBLL. checkVersionDbUpdate compares the
 * stored database version with the application's, getLastVersionMinor takes the part after the dot
 * of the "Version" setting, and upLastVersion saves a whole number under Filial 0, Tela GERAL and
 * Config Version.
 */
using DAL;
using Entity;
using Util.Enumerators;
using Entity.Enumerators;
using System;
using System.Data.SqlClient;

namespace BLL
{
    public class VersionBLL
    {

        public static bool checkVersionDbUpdate(int versao_app)
        {
            // Stored 12 with an app version of 13 returns true, while equal or higher stored
            // values return false. Each call re-reads the configuration.
            if (getLastVersionDB < versao_app)
                return true;

            return false;
        }

        public static int getLastVersionDB
        {
            get
            {
                string version = ConfiguracaoBLL.getDatabaseVersion();

                // Empty, "0" or non-numeric text all read as 0, so any positive versao_app is then
                // reported as needing an update.
                if (string.IsNullOrEmpty(version) || version.Equals("0"))
                    return 0;
                
                int num = 0;
                if (int.TryParse(version, out num))
                    return int.Parse(version);
                else
                    return 0;

            }
            
        }

        public static int getLastVersionMinor
        {
            get
            {
                string version = ConfiguracaoBLL.getValor__String(0, "Version");

                if (string.IsNullOrEmpty(version) || version.Equals("0"))
                    return 0;

                // Expects a "major.minor" value. A value without a dot reads as minor 0,
                // and a non-numeric minor throws FormatException.
                string[] ver = version.Split(new char[] {'.'});

                if (ver.Length < 2)
                    return 0;

                return int.Parse(ver[1]);
            }
        }

        public static void upLastVersion(int versao)
        {
            // The number is stored as plain text, for example 13 as "13", with no minor part.
            Configuracao config = new Configuracao
            {
                Filial = 0,
                Tela = "GERAL",
                Config = "Version",
                Valor = versao.ToString()
            };

            ConfiguracaoBLL.save(config, true);
        }

    }
}
