/*
 * Runs SQL Server commands either inside a shared transaction or on a connection opened just for
 * one call. Each execute method checks DbHelper.instance. While it is active, the command borrows
 * the helper's connection and transaction, and these stay open. Otherwise a new connection is
 * stored in the inherited conn field, opened, and closed once the call ends. executeQuery differs,
 * because it leaves that connection open for the returned reader.
 */
using Entity;

using System.Data;
using System.Data.SqlClient;

namespace DALCore.Databases
{
    public class DbSql : Database
    {
        public DbSql()
        {
            conn = new SqlConnection(Connection.getCon());
        }

        public override void executeNonQuery(SqlCommand cmd)
        {
            try
            {
                if (DbHelper.instance.isActive)
                {
                    // The transaction must be set as well, because SqlClient rejects commands on a
                    // connection with a pending local transaction unless they are enlisted in it.
                    cmd.Connection = DbHelper.instance.Connection;
                    cmd.Transaction = DbHelper.instance.Transaction;
                }
                else
                {
                    conn = createConnection();
                    cmd.Connection = conn;
                    conn.Open();
                }

                setTimeout(cmd);

                cmd.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
            finally
            {
                // Only a connection this method opened is closed; the transaction's connection
                // stays open for later commands.
                if (DbHelper.instance.isNotActive)
                    conn.Close();
            }
        }

        public override SqlDataReader executeQuery(SqlCommand cmd)
        {
            try
            {
                if (DbHelper.instance.isActive)
                {
                    cmd.Connection = DbHelper.instance.Connection;
                    cmd.Transaction = DbHelper.instance.Transaction;
                }
                else
                {
                    conn = createConnection();
                    cmd.Connection = conn;
                    conn.Open();
                }

                setTimeout(cmd);

                if (DbHelper.instance.isActive)
                    return cmd.ExecuteReader();

                // CloseConnection closes the connection when the reader is closed, so the caller
                // must dispose the reader to release it.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // There is no finally block here, so on success the opened connection passes to
                // the reader, and it is closed only on failure.
                if (DbHelper.instance.isNotActive)
                    conn.Close();

                throw;
            }
        }

        public override object executeScalar(SqlCommand cmd)
        {
            try
            {
                if (DbHelper.instance.isActive)
                {
                    cmd.Connection = DbHelper.instance.Connection;
                    cmd.Transaction = DbHelper.instance.Transaction;
                }
                else
                {
                    conn = createConnection();
                    cmd.Connection = conn;
                    conn.Open();
                }

                setTimeout(cmd);

                return cmd.ExecuteScalar();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (DbHelper.instance.isNotActive)
                    conn.Close();
            }
        }
    }
}
