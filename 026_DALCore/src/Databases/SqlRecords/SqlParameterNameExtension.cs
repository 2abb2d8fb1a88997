using System.Data;
using System.Data.SqlClient;

namespace DALCore.Databases.SqlRecords
{
    /// <summary>
    /// The parameter built from its name, written after the name:
    /// SqlFilter.get(() =&gt; db.tbl.Codigo).create(SqlDbType.Int, 10) is
    /// SqlDbParameter.create(SqlFilter.get(() =&gt; db.tbl.Codigo), SqlDbType.Int, 10).
    /// </summary>
    public static class SqlParameterNameExtension
    {
        public static SqlParameter create(this string paramName, SqlDbType type, object paramValue)
            => SqlDbParameter.create(paramName, type, paramValue);
    }
}
