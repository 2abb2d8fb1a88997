/*
 * Per-thread holder for one SqlConnection and its SqlTransaction. BeginTransaction opens a new
 * connection and starts a transaction on it. Commit or Rollback finishes the transaction and then
 * calls Dispose, which clears both references so isActive is false again.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DALCore.Databases {
    public class DbHelper {
        /// <summary>
        /// ThreadStatic makes instance lazily create one DbHelper per thread, so threads never
        /// share a connection or transaction.
        /// </summary>
        [ThreadStatic()]
        private static DbHelper HELPER_INSTANCE;
        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }

        public DbHelper() {
            Connection = null;
            Transaction = null;
        }

        public static DbHelper instance {
            get {
                if (HELPER_INSTANCE == null) {
                    HELPER_INSTANCE = new DbHelper();
                }
                return HELPER_INSTANCE;
            }
        }

        public bool isActive {
            get { return Connection != null; }
            private set { }
        }

        public bool isNotActive {
            get { return Connection == null; }
            private set { }
        }

        public void Dispose() {
            // Closing and disposing happen only while a Transaction exists; if only Connection is
            // set, both references are just cleared.
            if (Transaction != null) {
                if (Connection != null) {
                    if (Connection.State == ConnectionState.Open) Connection.Close();
                    Connection.Dispose();
                }
                Transaction.Dispose();
            }
            Connection = null;
            Transaction = null;
        }

        public void Commit() {
            // Requires a prior BeginTransaction; with Transaction null this throws
            // NullReferenceException, whereas Rollback checks for null.
            Transaction.Commit();
            Dispose();
        }

        public void Rollback() {
            if(Transaction != null) Transaction.Rollback();
            Dispose();
        }

        public void BeginTransaction() {
            Connection = new SqlConnection(Entity.Connection.getCon());
            // A newly constructed SqlConnection is Closed, so Open runs on every call.
            if (Connection.State == ConnectionState.Closed) Connection.Open();
            Transaction = Connection.BeginTransaction();
        }
    }
}
