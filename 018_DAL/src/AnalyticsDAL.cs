/*
 * Gives Analytics entities the inherited DbRepository access, mapped by AnalyticsDR. The class
 * adds no queries of its own.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL
{
    public class AnalyticsDAL : DbRepository<Analytics, DataRecords.AnalyticsDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
