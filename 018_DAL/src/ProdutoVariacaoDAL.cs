/*
 * Lists ProdutoVariacao entities in three shapes that share one flow and differ only in which
 * index and fill pair of the record they use. Each method joins the repository's select, join and
 * where fragments and binds its param list. It then builds the column index once and fills one
 * entity per row. The select list must carry the columns the chosen pair expects, and none of the
 * three queries sorts its rows.
 */
using DALCore.Databases;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DAL
{
    public class ProdutoVariacaoDAL : DbRepository<ProdutoVariacao, DataRecords.ProdutoVariacaoDR>
    {
        #region Select - SelectUnion - SelectNext

        /// <summary>
        /// Uses buildIndexForProdutoVariacao with fillJoinForProdutoVariacao. When nothing matches
        /// it returns an empty list, not null.
        /// </summary>
        public List<ProdutoVariacao> listJoinForProdutoVariacao()
        {
            List<ProdutoVariacao> retList = new List<ProdutoVariacao>();
            ProdutoVariacao ret;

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
                        // The index is built once before the loop, while the reader still sits
                        // before its first row, and every fill call below reuses it.
                        this.tbl.buildIndexForProdutoVariacao(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinForProdutoVariacao(dr);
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
        /// Same flow with the NuvemShop pair. The query text matches the other methods, so only
        /// this.select and this.join decide which columns the pair can find.
        /// </summary>
        public List<ProdutoVariacao> listJoinForProdutoVariacaoForNuvemShop()
        {
            List<ProdutoVariacao> retList = new List<ProdutoVariacao>();
            ProdutoVariacao ret;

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
                        this.tbl.buildIndexForProdutoVariacaoNuvemShop(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinForProdutoVariacaoNuvemShop(dr);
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
        /// Same flow again with the ProdutoPreco index and fill pair. As in the others, an empty
        /// result gives an empty list.
        /// </summary>
        public List<ProdutoVariacao> listJoinForProdutoVariacaoProdutoPreco()
        {
            List<ProdutoVariacao> retList = new List<ProdutoVariacao>();
            ProdutoVariacao ret;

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
                        this.tbl.buildIndexForProdutoVariacaoProdutoPreco(dr);

                        while (dr.Read())
                        {
                            ret = tbl.fillJoinForProdutoVariacaoProdutoPreco(dr);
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
