/*
 * Lists ProdutoInsumo rows through DbRepository's inherited query fragments and maps them with
 * tbl's JoinProdutos index/fill pair.
 */
using DALCore.Databases;

using System.Collections.Generic;
using System.Linq;

using Entity;

namespace DAL
{
    public class ProdutoInsumoDAL : DbRepository<ProdutoInsumo, DataRecords.ProdutoInsumoDR>
    {
        /// <summary>
        /// Unpaged and unordered, so every row meeting where is returned in the server's order.
        /// Ordinals are resolved once before the loop, and no rows give an empty list.
        /// </summary>
        public List<ProdutoInsumo> listJoinProdutos()
        {
            var list = new List<ProdutoInsumo>();

            try
            {
                string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinProdutos(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinProdutos(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }
    }
}
