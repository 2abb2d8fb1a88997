/*
 * Abstract base for mapping one entity type to a table. Subclasses supply the table name, alias
 * and key column, the insert and update SQL fragments, and parameters built from an object. They
 * also fill objects from a SqlDataReader, with join variants.
 */
using DALCore.Interfaces;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Reflection.Emit;

namespace DALCore.Databases {
    public abstract class DataRecord<T> : DALCore.Interfaces.IDataRecord where T : class {
        public abstract String TABLE_NAME { get; }
        public abstract String TABLE_ALIAS { get; }
        public abstract String PK { get; }

        public abstract SqlParameter[] getParameters(T obj);

        public abstract string allInsert();
        public abstract string allInsertValues();
        public abstract string allUpdateValues();

        public abstract T fill(SqlDataReader dr);
        public abstract T fillJoin(SqlDataReader dr);
        public abstract void buildIndex(SqlDataReader dr, String alias = null);
        public abstract void buildIndexJoin(SqlDataReader dr, String alias = null);

        public abstract String allFields(String alias = null);

        /// <summary>
        /// An auto-property with no setter or initializer, so it returns null unless a subclass
        /// overrides it.
        /// </summary>
        public virtual string DataAlteracaoForSave { get; }

        /// <summary>
        /// Plain concatenation: a TABLE_ALIAS of "c" and an alias of "2" give "c2", and a null
        /// alias gives "c".
        /// </summary>
        public virtual string customTable_Alias(String alias) {
            return TABLE_ALIAS + alias;
        }
        public virtual String customField_Alias(String alias) {
            // The runtime type here is the subclass, so each record gets its own name as the
            // prefix unless it overrides this.
            return GetType().Name + alias;
        }
    }
}
