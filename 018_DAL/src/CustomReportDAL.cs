/*
 * Runs SQL text built by the caller with the repository's bound parameters and hands back the open
 * reader.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace DAL
{
    public class CustomReportDAL : DbRepository<CustomReport, DataRecords.CustomReportDR>
    {
        #region Select - SelectUnion - SelectNext
        /// <summary>
        /// The caller owns the returned SqlDataReader and must dispose it.
        /// </summary>
        public SqlDataReader executeQuery(string sql)
        {
            return DataWorker.db.executeQuery(sql, this.param.ToArray());
        }
        #endregion

    }
}
