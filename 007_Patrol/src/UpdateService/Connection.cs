/*
 * Builds the SQL Server connection string for the MibeVio catalog from ArqID.txt in the
 * application base directory. The file is re-read on every call, and a missing file throws with
 * its path in the message.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using Entity;
using Util;

namespace UpdateService
{
    class Connection
    {
        public static string getCon()
        {
            // Caso seja necessária alteração do caminho do ArqID
            string localPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + @"\ArqID.txt");

            if (!File.Exists(localPath))
                throw new Exception("Não foi possivel encontrar o arquivo de configurações do update service no caminho: " + localPath);

            string[] arquivo_id = File.ReadAllLines(localPath);
            ArqIDCore arq_id = ArqIDCore.fill(arquivo_id);

            string con = "Data Source=" + arq_id.DataSource + ";Initial Catalog=MibeVio;User ID="
                + arq_id.User + ";Password=" + arq_id.Password;

            return con;
        }
    }
}
