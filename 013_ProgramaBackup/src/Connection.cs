/*
 * Builds the SQL Server connection string for ProgramaBackup from ArqID.txt in the program folder.
 * The file is read again on every call, and a missing file throws.
 */
using Entity;
using System;
using System.IO;

namespace ProgramaBackup
{
    class Connection
    {
        public const string Database = "MibeVio";

        /// <summary>
        /// The connection of ArqID.txt beside the program, to the given database.
        /// </summary>
        public static string getCon(string catalog = Database)
        {
            string localPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArqID.txt");

            if (!File.Exists(localPath))
                throw new Exception("Não foi possivel encontrar o arquivo de configurações do backup no caminho: " + localPath);

            ArqIDCore arq_id = ArqIDCore.fill(File.ReadAllLines(localPath));

            // Only the catalog changes between calls: backup and restore pass master, and every
            // other caller gets MibeVio.
            return "Data Source=" + arq_id.DataSource + ";Initial Catalog=" + catalog + ";User ID="
                + arq_id.User + ";Password=" + arq_id.Password;
        }
    }
}
