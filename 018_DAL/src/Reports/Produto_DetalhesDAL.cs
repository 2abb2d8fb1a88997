/*
 * Adds two stock queries to the generic DbRepository for Produto_Detalhes. Each interpolates
 * inherited clause fragments into SQL text and runs it with the inherited param list. Rows are
 * mapped through a dedicated index-and-fill pair on tbl, and an empty list is returned when
 * nothing matches.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    /// <summary>
    /// Class to all commands database referent to Produto_Detalhes
    /// </summary>
    public class Produto_DetalhesDAL : DbRepository<Produto_Detalhes, Produto_DetalhesDR>
    {
        /// <summary>
        /// listEstoqueFiliais responsible to show the stock information of products, price analytics and stock filter
        /// </summary>
        /// <returns>List<Produto_Detalhes></returns>
        public List<Produto_Detalhes> listEstoqueFiliais()
        {
            List<Produto_Detalhes> list = new List<Produto_Detalhes>();
            try
            {
                // Unlike listEstoqueDetalhes, this text has no WHERE keyword, so the where
                // fragment is never used; rows are shaped only by join, groupby and orderby.
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                GROUP BY {groupby}
                                ORDER BY {orderby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // buildIndexEstoqueFilial must run before fillEstoqueFilial, because the
                        // fill reads what the index step stored; both sit inside HasRows, so an
                        // empty result skips them.
                        tbl.buildIndexEstoqueFilial(dr);
                        while (dr.Read()) list.Add(tbl.fillEstoqueFilial(dr));
                    }
                }
            }
            catch
            {
                // Rethrows unchanged; by this point the using block has already disposed the
                // reader.
                throw;
            }

            return list;
        }

        /// <summary>
        /// listEstoqueDetalhes
        /// </summary>
        /// <returns>List<Movimento_ProdutoWrapper></returns>
        public List<Movimento_ProdutoWrapper> listEstoqueDetalhes()
        {
            List<Movimento_ProdutoWrapper> list = new List<Movimento_ProdutoWrapper>();
            try
            {
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // Uses the EstoqueDetalhes pair, not the EstoqueFilial one, because this
                        // select produces a different column set and a different result type.
                        tbl.buildIndexEstoqueDetalhes(dr);
                        while (dr.Read()) list.Add(tbl.fillEstoqueDetalhes(dr));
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
