/*
 * Holds read queries for Movimento_Produto that return plain entities, Movimento_ProdutoWrapper,
 * MovimentoPedidoCompraVendaWrapper or MovimentoProdutoSyncBridgeViewModel objects. Most methods
 * build SQL from the inherited select, join, where, groupby, having, orderby, skip, take and param
 * members, which callers set beforehand. The two history methods take their clauses as arguments
 * instead. Each method runs its statement through db and returns an empty list when no rows come
 * back. Otherwise it calls one buildIndex method on the reader before looping, then a fill method
 * per row. listUltimasCompras and listUltimasComprasGrupo use the repository's own buildIndex and
 * fill rather than a tbl variant.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using DAL.DataRecords;
using Entity;
using Entity.Models.Input.MovimentoProdutoInputModels;
using Util.Extensions;
using System.Data.SqlClient;

namespace DAL
{
    public class Movimento_ProdutoDAL : DbRepository<Movimento_Produto, Movimento_ProdutoDR>
    {
        #region Relatórios
        /// <summary>
        /// Every clause and the parameters come from the arguments, which hide the inherited
        /// members of the same names. orderBy must be non-empty because ORDER BY is always emitted,
        /// and each row becomes a Movimento_ProdutoWrapper through fillWrapper.
        /// </summary>
        public List<Movimento_ProdutoWrapper> listMovProdJoinForHistoricoCliente(string select, string join, string where, List<SqlParameter> param, string orderBy)
        {
            var list = new List<Movimento_ProdutoWrapper>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                ORDER BY " + orderBy;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinForHistoricoCliente(reader);
                        while (reader.Read())
                        {
                            var entity = new Movimento_ProdutoWrapper();
                            entity = tbl.fillWrapper(reader);
                            list.Add(entity);
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Executes without any SqlParameter array, so the where argument cannot refer to
        /// parameters and must hold its own values. No ORDER BY is added, so SQL Server does not
        /// guarantee the row order.
        /// </summary>
        public List<Movimento_ProdutoWrapper> listRelacionadosForHistoricoCliente(string select, string join, string where)
        {
            var list = new List<Movimento_ProdutoWrapper>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinRelacionadosForHistoricoCliente(reader);
                        while (reader.Read())
                        {
                            var entity = new Movimento_ProdutoWrapper();
                            entity = tbl.fillRelacionadosWrapper(reader);
                            list.Add(entity);
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        #endregion

        /// <summary>
        /// needsPreco, which defaults to false, is passed to both buildIndexJoinForContagem and
        /// fillJoinForContagem so that the index step and the fill step see the same flag. The text
        /// from SqlFunction.getPagination(skip, take) is placed after ORDER BY, so the page is cut
        /// from rows ordered by orderby.
        /// </summary>
        public List<Movimento_Produto> listByMovimentoForContagem(bool needsPreco = false)
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                ORDER BY " + orderby + @"
                                " + SqlFunction.getPagination(skip, take);
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinForContagem(reader, null, needsPreco);
                        while (reader.Read())
                        {
                            var entity = new Movimento_Produto();
                            entity = tbl.fillJoinForContagem(reader, needsPreco);
                            list.Add(entity);
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Grouped query with no ORDER BY, so group order is unspecified. Each group row becomes a
        /// MovimentoPedidoCompraVendaWrapper through buildIndexForPedido and fillForPedido.
        /// </summary>
        public List<MovimentoPedidoCompraVendaWrapper> listByCodigoProdutoJoinMovimento()
        {
            var list = new List<MovimentoPedidoCompraVendaWrapper>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @" 
                                GROUP BY " + groupby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexForPedido(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillForPedido(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Ordered join whose rows are turned into Movimento_ProdutoWrapper objects by the
        /// JoinMovimentoToHistorico index and fill pair.
        /// </summary>
        public List<Movimento_ProdutoWrapper> listByProduto()
        {
            var list = new List<Movimento_ProdutoWrapper>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinMovimentoToHistorico(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillMovimentoProdutoWrapperJoinMovimentoToHistorico(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Per-group summary in which WHERE filters before GROUP BY. groupby and orderby must both
        /// be non-empty because both keywords are always written, and each entity returned is one
        /// group.
        /// </summary>
        public List<Movimento_Produto> listResumoProdutosVendidosByCaixaMov()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                    FROM " + join + " WHERE " + where + " GROUP BY " + groupby + " ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexResumoProdutosVendidosByCaixaMov(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillResumoProdutosVendidosByCaixaMov(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Filtered join with no ordering, in which rows pass through buildIndexListWithAdicionais
        /// and fillListWithAdicionais.
        /// </summary>
        public List<Movimento_Produto> listWithAdicionais()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @" 
                                WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexListWithAdicionais(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillListWithAdicionais(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Has no WHERE clause, so every row of the join is grouped and filtering happens only
        /// after grouping, through the inherited having text. That text must be non-empty because
        /// HAVING is always emitted.
        /// </summary>
        public List<Movimento_Produto> listGraficoDiarioVendaByProduto()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                GROUP BY " + groupby + @"
                                HAVING " + having + @"
                                ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexGraficoDiarioVendaByProduto(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillGraficoDiarioVendaByProduto(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Filters with WHERE before grouping, unlike listGraficoDiarioVendaByProduto, but reads
        /// its rows with that method's GraficoDiarioVendaByProduto index and fill pair. Its select
        /// text is therefore read by the same mapping.
        /// </summary>
        public List<Movimento_Produto> listGraficoVendaByHora()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                GROUP BY " + groupby + @"
                                ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexGraficoDiarioVendaByProduto(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillGraficoDiarioVendaByProduto(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }

        /// <summary>
        /// Maps rows with the repository's own buildIndex and fill instead of a tbl-specific pair,
        /// and applies no ordering or paging.
        /// </summary>
        public List<Movimento_Produto> listUltimasComprasGrupo()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        buildIndex(reader);
                        while (reader.Read())
                        {
                            list.Add(fill(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Uses the same mapping as listUltimasComprasGrupo but sorts by orderby and returns only
        /// the page set by skip and take, whose pagination text follows ORDER BY.
        /// </summary>
        public List<Movimento_Produto> listUltimasCompras()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take);
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        buildIndex(reader);
                        while (reader.Read())
                        {
                            list.Add(fill(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Filtered join with no ordering, mapped by buildIndexJoinProdutoAndGrade and
        /// fillJoinProdutoAndGrade.
        /// </summary>
        public List<Movimento_Produto> listJoinProdutoAndGrade()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinProdutoAndGrade(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillJoinProdutoAndGrade(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Filtered join mapped by the buildIndexJoinProduto and fillJoinProduto pair, with no
        /// ORDER BY added.
        /// </summary>
        public List<Movimento_Produto> listJoinToExpedicaoRomaneio()
        {
            var list = new List<Movimento_Produto>();
            try
            {
                var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinProduto(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillJoinProduto(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Reads from the bare table alias with no join and turns each row into a
        /// MovimentoProdutoSyncBridgeViewModel through buildIndexByIdeForBridge and
        /// fillByIdeForBridge. It has no try block, so failures reach the caller directly.
        /// </summary>
        public List<MovimentoProdutoSyncBridgeViewModel> listByIdeForBridge()
        {
            var list = new List<MovimentoProdutoSyncBridgeViewModel>();
            var sql = @"SELECT " + select + @"
                            FROM " + tbl.TABLE_ALIAS + @"
                            WHERE " + where;
            using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexByIdeForBridge(reader);
                    while (reader.Read())
                    {
                        list.Add(tbl.fillByIdeForBridge(reader));
                    }
                }
            }
            return list;
        }
    }
}
