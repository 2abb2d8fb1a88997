/*
 * Builds SqlParameter arrays from a name and a value, optionally with an explicit SqlDbType.
 */
using System.Data.SqlClient;

namespace DALCore.Interfaces
{
    interface IDbParameterCore
    {
        SqlParameter[] createParameterList(string paramName, object paramValue);
        SqlParameter[] createParameterList(string paramName, System.Data.SqlDbType type, object paramValue);
    }
}
