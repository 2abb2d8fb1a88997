using System;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// The DAL's access to the connection that Entity.Connection builds from the ArqID file.
    /// </summary>
    public class ConnectionDAL
    {
        public static string getCon() => Entity.Connection.getCon();

        /// <summary>
        /// True when a connection to the configured server opens; false when it can't be reached.
        /// </summary>
        public static bool testConnection()
        {
            try
            {
                using (var con = new SqlConnection(getCon()))
                {
                    con.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
