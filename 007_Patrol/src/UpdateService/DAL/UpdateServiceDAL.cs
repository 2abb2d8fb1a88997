/*
 * Reads and writes MibeVio database values for the update service. Each method opens its own
 * connection from Connection.getCon, which re-reads ArqID.txt, and closes it when done; errors
 * reach the caller. Settings live in Configuracao rows keyed by Filial 0 and Tela GERAL.
 */
using System;
using System.Data.SqlClient;

namespace UpdateService.DAL
{
    class UpdateServiceDAL
    {
        public static void setAutoUpdate(bool value)
        {
            using (SqlConnection conn = new SqlConnection(Connection.getCon()))
            {
                try
                {
                    // MERGE updates the AutoUpdate row when it exists and inserts it otherwise, so
                    // repeated calls keep a single row. The bool is stored as its ToString text,
                    // "True" or "False".
                    const string qry = @"MERGE Configuracao AS tgt
                                   USING (SELECT 0 AS Filial, 'AutoUpdate' AS Config, 'GERAL' AS Tela) AS src
                                   ON tgt.Filial = src.filial AND tgt.Config = src.Config AND tgt.Tela = src.Tela   
                                   WHEN MATCHED THEN UPDATE SET tgt.Valor = @Valor 
                                   WHEN NOT MATCHED THEN INSERT (Filial, Tela, Config, Valor) VALUES (@Filial, @Tela, @Config, @Valor);";

                    SqlCommand cmd = new SqlCommand(qry, conn);
                    cmd.Parameters.AddWithValue("@Filial", "0");
                    cmd.Parameters.AddWithValue("@Tela", "GERAL");
                    cmd.Parameters.AddWithValue("@Config", "AutoUpdate");
                    cmd.Parameters.AddWithValue("@Valor", value.ToString());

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

        public static string getMibeVioSerialUnknownFilial()
        {
            string serial = "";

            using (SqlConnection conn = new SqlConnection(Connection.getCon()))
            {
                try
                {
                    // Takes the serial of the Keys row with Tipo 0 and the lowest Filial; when no
                    // row matches, the result stays the empty string.
                    const string qry = @"SELECT TOP(1) Serie
                          FROM Keys WHERE Tipo = 0
                          ORDER BY Filial";

                    SqlCommand cmd = new SqlCommand(qry, conn);
                    conn.Open();

                    object scalar = cmd.ExecuteScalar();

                    if (scalar != null)
                        serial = scalar.ToString();

                    return serial;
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

        public static int getDbVersion()
        {
            string version = "";
            using (SqlConnection conn = new SqlConnection(Connection.getCon()))
            {
                try
                {
                    const string qry = @"SELECT TOP(1) Valor
                          FROM Configuracao 
                          WHERE Filial = @Filial
                          AND Tela = @Tela
                          AND Config = @Config
                          ORDER BY Filial";

                    SqlCommand cmd = new SqlCommand(qry, conn);
                    cmd.Parameters.AddWithValue("@Filial", "0");
                    cmd.Parameters.AddWithValue("@Tela", "GERAL");
                    cmd.Parameters.AddWithValue("@Config", "Version");
                    conn.Open();

                    object scalar = cmd.ExecuteScalar();

                    if (scalar != null)
                        version = scalar.ToString();

                    // No row or a NULL value gives 0, since NULL arrives as DBNull, whose text is
                    // empty. Non-numeric text makes int.Parse throw FormatException.
                    return string.IsNullOrEmpty(version) ? 0 : int.Parse(version);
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
