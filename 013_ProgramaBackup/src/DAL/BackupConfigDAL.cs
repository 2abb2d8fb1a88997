/*
 * Stores the backup settings JSON in the Configuracao table, keyed by Filial 0, Tela and Config.
 * save upserts that row and get reads it back. Each call opens its own short-lived connection from
 * Connection.getCon, so the two share no state beyond the row itself. Errors reach the caller
 * unchanged.
 */
using System.Data.SqlClient;

namespace ProgramaBackup.DAL
{
    /// <summary>
    /// The backup settings are one row of Configuracao (Filial 0, Tela BACKUP_CONFIG), its Valor a
    /// JSON object.
    /// </summary>
    class BackupConfigDAL
    {
        private const string Tela = "BACKUP_CONFIG";
        private const string Config = "BackupConfig";

        public static void save(string valor)
        {
            using (SqlConnection conn = new SqlConnection(Connection.getCon()))
            {
                try
                {
                    // MERGE updates Valor when a row with the key exists and inserts one
                    // otherwise, so a second save updates the row the first save inserted.
                    const string qry = @"MERGE Configuracao AS tgt
                                   USING (SELECT @Filial AS Filial, @Config AS Config, @Tela AS Tela) AS src
                                   ON tgt.Filial = src.Filial AND tgt.Config = src.Config AND tgt.Tela = src.Tela
                                   WHEN MATCHED THEN UPDATE SET tgt.Valor = @Valor
                                   WHEN NOT MATCHED THEN INSERT (Filial, Tela, Config, Valor) VALUES (@Filial, @Tela, @Config, @Valor);";

                    SqlCommand cmd = new SqlCommand(qry, conn);
                    // These three key values must match the ones get uses, or the saved row would
                    // not be found.
                    cmd.Parameters.AddWithValue("@Filial", 0);
                    cmd.Parameters.AddWithValue("@Tela", Tela);
                    cmd.Parameters.AddWithValue("@Config", Config);
                    cmd.Parameters.AddWithValue("@Valor", valor);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    // The bare throw keeps the original stack trace. The finally block closes the
                    // connection before using disposes it.
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Empty when nothing is saved yet.
        /// </summary>
        public static string get()
        {
            using (SqlConnection conn = new SqlConnection(Connection.getCon()))
            {
                try
                {
                    const string qry = @"SELECT TOP(1) Valor
                          FROM Configuracao
                          WHERE Filial = @Filial
                          AND Tela = @Tela
                          AND Config = @Config";

                    SqlCommand cmd = new SqlCommand(qry, conn);
                    cmd.Parameters.AddWithValue("@Filial", 0);
                    cmd.Parameters.AddWithValue("@Tela", Tela);
                    cmd.Parameters.AddWithValue("@Config", Config);
                    conn.Open();

                    // A missing row returns null and a NULL Valor returns DBNull, whose ToString
                    // is empty. In both cases the result is an empty string, which
                    // BackupConfigBLL.get turns into default settings.
                    return cmd.ExecuteScalar()?.ToString() ?? string.Empty;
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
