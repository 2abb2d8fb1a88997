/*
 * Builds the Database by reflection. It resolves the type name held in
 * DatabaseFactorySectionHandler.TYPE_DATABASE, invokes that type's parameterless constructor and
 * sets the new object's connection string from Entity.Connection.getCon().
 */
using System;

namespace DALCore.Databases {
    public sealed class DatabaseFactory {

        private DatabaseFactory() { }

        public static Database createDatabase() {
            try {
                // Type.GetType returns null for a name without an assembly if the type is not
                // found in the calling assembly or mscorlib. GetConstructor then throws, and that
                // exception is caught below.
                Type classType = Type.GetType(sectionHandler.TYPE_DATABASE);
                System.Reflection.ConstructorInfo constructor = classType.GetConstructor(new Type[0]);
                Database db = (Database)constructor.Invoke(null);
                db.connectionString = Entity.Connection.getCon();
                return db;
            }
            catch(Exception e) {
                // Any failure becomes a plain Exception whose message names the type and includes
                // the inner message; the inner exception object itself is not attached.
                throw new Exception("Error instantiating database " + DatabaseFactory.sectionHandler.TYPE_DATABASE + ". " + e.Message);
            }
        }

        public static DatabaseFactorySectionHandler sectionHandler = new DatabaseFactorySectionHandler();
    }

    public class DatabaseFactorySectionHandler {

        public string ConnectionString {
            get {
                try {
                    return Entity.Connection.getCon();
                }
                catch (Exception ex) {
                    throw new Exception(ex.Message);
                }
            }
        }
        
        public string TYPE_DATABASE = "DALCore.Databases.DbSql";
    }
}
