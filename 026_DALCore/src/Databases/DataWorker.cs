/*
 * Creates one Database through DatabaseFactory the first time the class is used and exposes it as
 * the static db property to every caller.
 */
using DALCore.Databases;
using System;

namespace DALCore.Databases {
    public class DataWorker {
        // ------ Database ------ // 
        private static Database _db = null;

        static DataWorker() {
            try {
                _db = DatabaseFactory.createDatabase();
            }
            catch (Exception exc) {
                throw exc;
            }
        }
        public static Database db {
            get {
                return _db;
            }
        }
    }
}
