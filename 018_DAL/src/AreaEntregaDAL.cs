/*
 * Reads grouped, ordered and paged AreaEntrega rows through the record's AreasValor index and fill
 * pair.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace DAL
{
    public class AreaEntregaDAL : DbRepository<AreaEntrega, DataRecords.AreaEntregaDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        /// <summary>
        /// Queries only tbl.TABLE_ALIAS with no join, so select, where, groupby and orderby may
        /// refer to that one table alone. Under SQL Server rules, every selected column that is not
        /// aggregated must also appear in groupby. Paging follows ORDER BY, and when nothing
        /// matches the result is an empty list.
        /// </summary>
        public List<AreaEntrega> listAllAreasValor()
        {
            List<AreaEntrega> retList = new List<AreaEntrega>();
            AreaEntrega ret;

            //#####################################
            try
            {
                string sql = @"SELECT " + this.select + @"
                    FROM " + tbl.TABLE_ALIAS + @"
                    WHERE " + this.where + @" 
                    GROUP BY " + this.groupby + @"
                    ORDER BY " + this.orderby + @"
                    " + SqlFunction.getPagination(this.skip, this.take);

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The index is built once before the loop and reused by every
                        // fillAreasValor call.
                        tbl.buildIndexAreasValor(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillAreasValor(dr);
                            retList.Add(ret);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return retList;
        }

        #endregion

    }
}
