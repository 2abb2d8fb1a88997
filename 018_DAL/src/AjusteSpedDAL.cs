/*
 * Runs a joined UPDATE on the Movimento_Produto table named by the record and returns nothing.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using DALCore.Interfaces;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Collections;
using Util.Extensions;

namespace DAL
{
    public class AjusteSpedDAL : DbRepository<FromToCollection, DataRecords.AjusteSpedDR>
    {
        #region Select - SelectUnion - SelectNext

        public void updateSpedFieldFromJoin()
        {
            try
            {
                // Uses SQL Server's UPDATE ... FROM form. this.field holds the SET assignments,
                // the join and where fragments choose which rows change, and the affected row
                // count is discarded.
                string sql = @"UPDATE " + tbl.Movimento_ProdutoDR.TABLE_NAME + @" 
                                SET " + this.field + @"
                                FROM " + this.join + @"
                                WHERE " + this.where;

                DataWorker.db.executeNonQuery(sql, this.param.ToArray());
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
