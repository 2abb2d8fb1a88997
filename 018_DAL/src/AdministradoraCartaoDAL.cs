/*
 * Loads AdministradoraCartao entities, as a single row or as an ordered page, through one index
 * and fill pair: buildIndexJoinFull and fillJoinFull. Both methods build SQL from the repository's
 * select, join, where and orderby fragments and bind its param list, so these must be prepared
 * before the call.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DAL
{
    public class AdministradoraCartaoDAL : DbRepository<AdministradoraCartao, DataRecords.AdministradoraCartaoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        /// <summary>
        /// TOP(1) has no ORDER BY, so the server decides which matching row comes first. When
        /// nothing matches, a new empty AdministradoraCartao is returned rather than null.
        /// </summary>
        public AdministradoraCartao getJoinFull()
        {
            AdministradoraCartao ret = new AdministradoraCartao();

            //#####################################
            try
            {
                string sql = @"SELECT TOP(1) " + this.select + @"
                    FROM " + this.join + @"
                    WHERE " + this.where;

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The single row is read first. The index is then built from the same
                        // reader and used at once by fillJoinFull.
                        dr.Read();

                        this.tbl.buildIndexJoinFull(dr);

                        ret = tbl.fillJoinFull(dr);
                    }
                }
            }
            catch
            {
                throw;
            }

            return ret;
        }

        public List<AdministradoraCartao> listJoinOrderByPaginationFull()
        {
            List<AdministradoraCartao> retList = new List<AdministradoraCartao>();
            AdministradoraCartao ret;

            //#####################################
            try
            {
                // The paging clause from skip and take comes after ORDER BY, so each page is cut
                // from the ordered result.
                string sql = @"SELECT " + this.select + @" 
                    FROM " + this.join + @"
                    WHERE " + this.where + @"
                    ORDER BY " + this.orderby + @"
                    " + SqlFunction.getPagination(this.skip, this.take);

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        this.tbl.buildIndexJoinFull(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinFull(dr);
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
