/*
 * Base class that turns SQL text and optional SqlParameter arrays into SqlCommand objects and
 * hands them to the executeNonQuery, executeScalar and executeQuery overloads that take a
 * SqlCommand. Connections come from Entity.Connection.getCon(). Commands built here have no
 * Connection attached, so the SqlCommand overloads must assign one before executing. The
 * string-based methods dispose their command once the inner call returns.
 */
using DALCore.Interfaces;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DALCore.Databases {
    public abstract class Database : IDbSqlCore {

        /// <summary>
        /// ThreadStatic gives each thread its own conn; the local conn in createOpenConnection
        /// shadows it rather than setting it.
        /// </summary>
        [ThreadStatic()]
        public static SqlConnection conn;

        public override SqlConnection createConnection() {
            return new SqlConnection(Connection.getCon());
        }

        public override SqlCommand createCommand() {
            return new SqlCommand();
        }

        public override SqlConnection createOpenConnection() {
            // The caller owns the returned open connection and must close or dispose it.
            SqlConnection conn = createConnection();
            conn.Open();
            return conn;
        }

        public override SqlCommand createCommand(string SQL) {
            SqlCommand cmd = createCommand();
            cmd.CommandText = SQL;
            cmd.CommandType = CommandType.Text;
            
            return cmd;
        }
        /// <summary>
        /// A call with one argument binds to createCommand(string), because C# prefers the overload
        /// that needs no default arguments.
        /// </summary>
        public override SqlCommand createCommand(string SQL, SqlParameter[] param = null) {
            SqlCommand cmd = createCommand();
            cmd.CommandText = SQL;
            cmd.CommandType = CommandType.Text;
            if (param != null) cmd.Parameters.AddRange(param);
            
            return cmd;
        }

        protected void setTimeout(SqlCommand cmd) {
            // Copies the connection's connect timeout in seconds onto the command; cmd.Connection
            // must already be set or this throws NullReferenceException.
            cmd.CommandTimeout = cmd.Connection.ConnectionTimeout;
        }

        public override void executeNonQuery(string SQL, SqlParameter[] param) {
            using (SqlCommand cmd = createCommand(SQL, param)) {
                executeNonQuery(cmd);
            }
        }
        public override void executeNonQuery(string SQL) {
            using (SqlCommand cmd = createCommand(SQL)) {
                executeNonQuery(cmd);
            }
        }

        public override object executeScalar(string SQL, SqlParameter[] param) {
            using (SqlCommand cmd = createCommand(SQL, param)) {
                return executeScalar(cmd);
            }
        }
        public override object executeScalar(string SQL) {
            using (SqlCommand cmd = createCommand(SQL)) {
                return executeScalar(cmd);
            }
        }

        public override SqlDataReader executeQuery(string SQL, SqlParameter[] param = null) {
             using (SqlCommand cmd = createCommand(SQL, param)) {
                return executeQuery(cmd);
            }
        }
    }
}
