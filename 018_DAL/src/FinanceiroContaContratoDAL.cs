/*
 * Loads FinanceiroContaContrato entities, as one row or as an ordered page, both through
 * buildIndexJoinFinanceiroContaCompleto and fillJoinFinanceiroContaCompleto on the record. The SQL
 * comes from the repository's select, join, where and orderby fragments together with its param
 * list, which callers must set beforehand.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DAL
{
    public class FinanceiroContaContratoDAL : DbRepository<FinanceiroContaContrato, DataRecords.FinanceiroContaContratoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        /// <summary>
        /// TOP(1) has no ORDER BY, so the server decides which match is returned. When nothing
        /// matches, a new empty entity is returned, never null.
        /// </summary>
        public FinanceiroContaContrato getJoinFull()
        {
            FinanceiroContaContrato ret = new FinanceiroContaContrato();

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
                        // Moves to the single row before the index is built and the row is filled.
                        dr.Read();

                        this.tbl.buildIndexJoinFinanceiroContaCompleto(dr);

                        ret = tbl.fillJoinFinanceiroContaCompleto(dr);
                    }
                }
            }
            catch
            {
                throw;
            }

            return ret;
        }

        public List<FinanceiroContaContrato> listJoinOrderByPaginationFull()
        {
            List<FinanceiroContaContrato> retList = new List<FinanceiroContaContrato>();
            FinanceiroContaContrato ret;

            //#####################################
            try
            {
                // Paging from skip and take comes after ORDER BY, so each page is a slice of the
                // ordered result. An empty page gives an empty list.
                string sql = @"SELECT " + this.select + @" 
                    FROM " + this.join + @"
                    WHERE " + this.where + @"
                    ORDER BY " + this.orderby + @"
                    " + SqlFunction.getPagination(this.skip, this.take);

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        this.tbl.buildIndexJoinFinanceiroContaCompleto(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinFinanceiroContaCompleto(dr);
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
