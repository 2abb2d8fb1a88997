using System.Data.SqlClient;

namespace ProgramaBackup.DAL
{
    class ProgramaBackupDAL
    {
        /// <summary>
        /// Writes the database to the file, replacing what the file held.
        /// </summary>
        public static void backup(string arquivo)
        {
            executar("BACKUP DATABASE " + Connection.Database + " TO DISK = @Arquivo WITH INIT", arquivo);
        }

        /// <summary>
        /// Replaces the database with the one in the file. Run from master, with this program's
        /// pooled connections closed; other open connections make the server refuse it.
        /// </summary>
        public static void restore(string arquivo)
        {
            SqlConnection.ClearAllPools();
            executar("RESTORE DATABASE " + Connection.Database + " FROM DISK = @Arquivo WITH REPLACE", arquivo);
        }

        private static void executar(string qry, string arquivo)
        {
            using (SqlConnection conn = new SqlConnection(Connection.getCon("master")))
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(qry, conn);
                    cmd.CommandTimeout = 0;
                    cmd.Parameters.AddWithValue("@Arquivo", arquivo);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
