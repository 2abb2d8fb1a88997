/*
 * Runs raw SQL text on a connection opened for each call from ConnectionDAL.getCon(). One method
 * discards the result and the other returns the first cell as a string.
 */
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class AtualizaBancoDAL
    {
        public static void runCommandDB(string comando)
        {
            using (SqlConnection con = new SqlConnection(ConnectionDAL.getCon()))
            {
                try
                {
                    SqlCommand command = new SqlCommand(comando, con);
                    con.Open();
                    command.ExecuteNonQuery();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // Closes the connection in every outcome, and the using block then disposes
                    // the same connection.
                    con.Close();
                }
            }
        }

        public static string reunReturnString(string comando)
        {
            string str = string.Empty;

            using (SqlConnection con = new SqlConnection(ConnectionDAL.getCon()))
            {
                try
                {
                    SqlCommand command = new SqlCommand(comando, con);
                    con.Open();
                    object ret = command.ExecuteScalar();
                    // ExecuteScalar returns null when no row comes back, which leaves the empty
                    // string in place. A NULL cell arrives as DBNull, whose ToString is also
                    // empty.
                    if (ret != null)
                        str = ret.ToString();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    con.Close();
                }
            }

            return str;
        }
    }
}
