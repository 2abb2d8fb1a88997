/*
 * Loads ProdutoComposicao records together with their product prices, and separately a single
 * record joined with its unit. listJoinPrecos folds a flat join, in which a composition repeats on
 * several rows, into one entity per composition with a price list free of duplicates.
 * getJoinUnidade returns the first matching row, or an empty entity when nothing matches.
 */
using DALCore.Databases;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using DAL.DataRecords;
using Util.Extensions;
using System.Data.SqlClient;

namespace DAL
{

    public class ProdutoComposicaoDAL : DbRepository<ProdutoComposicao, ProdutoComposicaoDR>
    {
        /// <summary>
        /// Folding works only when rows for the same Ide arrive next to each other, which orderby
        /// has to ensure. If an Ide reappears after a different one, a second entity is started for
        /// it.
        /// </summary>
        public List<ProdutoComposicao> listJoinPrecos()
        {
            var list = new List<ProdutoComposicao>();
            try
            {
                var sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                WHERE " + where+ @"
                                ORDER BY " + orderby;
                using(SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinPrecos(dr);
                        // lastProduto starts as Guid.Empty, so the first row with a non-null,
                        // non-empty Ide opens a new entity.
                        var lastProduto = new Guid();
                        var entity = new ProdutoComposicao();
                        // HasRows guarantees at least one row, so the first row is read here and
                        // the do-while handles it before calling Read again.
                        dr.Read();
                        do
                        {
                            // Example: rows (A,p1), (A,p2), (B,p3) build A with p1 and p2. When B
                            // arrives, the finished A is added to the list and B is started with
                            // p3.
                            if (dr[tbl.Ide] != DBNull.Value && !dr.toGuid(tbl.Ide).Equals(lastProduto))
                            {
                                if (entity.Ide.isNotEmpty()) list.Add(entity);
                                entity = new ProdutoComposicao();
                                entity = tbl.fillJoin(dr);
                                lastProduto = entity.Ide;
                            }
                            // A price is appended only when its Ide is non-null and not already in
                            // Precos, so a price repeated across joined rows is kept once.
                            if (dr[tbl.ProdutoPrecoDR.Ide] != DBNull.Value && !entity.Produto.Precos.Any(i => i.Ide.Equals(dr.toGuid(tbl.ProdutoPrecoDR.Ide))))
                                entity.Produto.Precos.Add(tbl.ProdutoPrecoDR.fillJoin(dr));
                        } while (dr.Read());
                        // The last entity is added after the loop because no later change of Ide
                        // flushes it.
                        list.Add(entity);
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Applies TOP(1) and reads the row before buildIndexJoinUnidade runs. With no match, the
        /// new empty ProdutoComposicao is returned, never null.
        /// </summary>
        public ProdutoComposicao getJoinUnidade()
        {
            var entity = new ProdutoComposicao();
            try
            {
                var sql = @"SELECT TOP(1) " + select + @"
                    FROM " + join + @"
                    WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        reader.Read();
                        tbl.buildIndexJoinUnidade(reader);
                        entity = tbl.fillJoinUnidade(reader);
                    }
                }
            }
            catch { throw; }
            return entity;
        }
    }
}
