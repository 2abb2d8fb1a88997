/*
 * Builds SqlParameter objects for SQL Server commands, either with an explicit SqlDbType or with
 * one inferred from the value. The inferred path takes the runtime type's short name and maps it
 * through getTypeSql. The list helpers wrap a single parameter in a one-element array for calls
 * that expect parameter arrays.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using DALCore.Interfaces;

namespace DALCore.Databases.SqlRecords
{
    public partial class SqlDbParameter : IDbParameterCore
    {
        public SqlParameter[] createParameterList(string paramName, object paramValue)
            => new[] { createParameter(paramName, paramValue) };

        public SqlParameter[] createParameterList(string paramName, SqlDbType type, object paramValue)
            => new[] { createParameter(paramName, type, paramValue) };

        protected static SqlParameter createParameter(string paramName, object paramValue)
        {

            // The type is inferred from the runtime type's short name, so paramValue must not be
            // null. For example, 5 gives "Int32" and maps to Int, and a byte[] gives "Byte[]" and
            // maps to VarBinary.
            var parameter = new SqlParameter(paramName, getTypeSql(paramValue
                                                                  .GetType()
                                                                  .Name));
            parameter.Value = paramValue;
            return parameter;
        }

        protected static SqlParameter createParameter(string paramName, SqlDbType type, object paramValue)
        {
            var parameter = new SqlParameter(paramName, type);
            parameter.Value = paramValue;
            return parameter;
        }


        public static SqlParameter create(string paramName, SqlDbType type, object paramValue)
        => createParameter(paramName, type, paramValue);


        private static SqlDbType getTypeSql(string type)
        {
            // Exact names are tested first, then lower-cased prefixes, so "DateTime" and
            // "DateTimeOffset" both map to DateTime and "Boolean" matches "boo". Types such as
            // Double or Char reach the exception, whose message says the database data type could
            // not be identified.
            if (type.Equals("Int32") || type.Equals("int"))
                return SqlDbType.Int;

            else if (type.Equals("Int64") || type.Equals("long"))
                return SqlDbType.BigInt;

            else if (type.Equals("Int16") || type.Equals("short"))
                return SqlDbType.SmallInt;

            else if (type.ToLower().StartsWith("byte"))
                return SqlDbType.VarBinary;

            else if (type.ToLower().StartsWith("boo"))
                return SqlDbType.Bit;

            else if (type.ToLower().StartsWith("date"))
                return SqlDbType.DateTime;

            else if (type.ToLower().StartsWith("decimal"))
                return SqlDbType.Decimal;

            else if (type.ToLower().StartsWith("guid"))
                return SqlDbType.UniqueIdentifier;

            else if (type.ToLower().StartsWith("string"))
                return SqlDbType.VarChar;

            else
                throw new Exception("Não foi possível identificar o tipo de dados para o banco");
        }
    }
}
