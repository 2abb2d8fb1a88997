/*
 * Reads Adicional rows in three shapes, each with its own SQL and its own index and fill pair on
 * the record object tbl. Each method joins the inherited select, join, where and, in one case,
 * orderby fragments into one statement and runs it with the inherited param list. It builds the
 * column index once, then fills one entity per row. Callers must set the fragments and parameters
 * on the repository before the call, and the select list must carry the columns the chosen pair
 * reads.
 */
using DALCore.Databases;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DAL
{
    public class AdicionalDAL : DbRepository<Adicional, DataRecords.AdicionalDR>
    {
        #region Select - SelectUnion - SelectNext

        /// <summary>
        /// Ordered query for the PDV shape. When no row matches it returns an empty list, never
        /// null.
        /// </summary>
        public List<Adicional> getAdicionaisPDV()
        {
            List<Adicional> retList = new List<Adicional>();
            Adicional ret;

            //#####################################
            try
            {
                string sql = @"SELECT " + this.select + @" 
                    FROM " + this.join + @"
                    WHERE " + this.where + @"
                    ORDER BY " + this.orderby;

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The index is built once per reader, before the first Read, and every
                        // fillJoinAdicionaisPDV call in the loop reuses it.
                        this.tbl.buildIndexAdicionaisPDV(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinAdicionaisPDV(dr);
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

        /// <summary>
        /// Same flow as getAdicionaisPDV but with no ORDER BY, so rows come back in whatever order
        /// the server returns them.
        /// </summary>
        public List<Adicional> listJoinProduto()
        {
            List<Adicional> retList = new List<Adicional>();
            Adicional ret;

            //#####################################
            try
            {
                string sql = @"SELECT " + this.select + @" 
                    FROM " + this.join + @"
                    WHERE " + this.where;  

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        this.tbl.buildIndexJoinProduto(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinJoinProduto(dr);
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

        public List<Adicional> listAdicionaisForIfood()
        {
            List<Adicional> retList = new List<Adicional>();
            Adicional ret;

            //#####################################
            try
            {
                string sql = @"SELECT " + this.select + @" 
                    FROM " + this.join + @"
                    WHERE " + this.where;

                using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // buildIndexJoinIfood and fillJoinIfood work as a pair on the same reader,
                        // and neither is shared with the other two methods.
                        this.tbl.buildIndexJoinIfood(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinIfood(dr);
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
