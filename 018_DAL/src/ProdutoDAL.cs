/*
 * Runs Produto queries for many screens and integrations using one pattern. Each method joins the
 * repository's select, join, where, groupby and orderby fragments into SQL, with paging from skip
 * and take in some methods. It runs that SQL with the param list through db.executeQuery. When
 * rows come back, tbl resolves column ordinals once with a buildIndex variant, and the matching
 * fill variant then maps each row. The fragments and parameters must be set before a call. An
 * empty result gives an empty list or a new, unfilled Produto. A nested static class updates
 * products over its own connection.
 */
using DALCore.Databases;
using DALCore.Interfaces;

using DALCore.Databases.SqlRecords;

using System;
using System.Collections.Generic;
using System.Linq;

using Entity;

using System.Data.SqlClient;

using Util.Extensions;

using Entity.Models.View.ProdutoViewModel;

using static DAL.ConnectionDAL;
using Entity.Models.View.ProdutoNuvemShopViewModel;

namespace DAL
{
    /// <summary>
    /// Adds query variants to DbRepository&lt;Produto, ProdutoDR&gt;. Each variant pairs one SQL
    /// shape with one index/fill pair on tbl.
    /// </summary>
    public class ProdutoDAL : DbRepository<Produto, DataRecords.ProdutoDR>
    {
        /// <summary>
        /// Returns one page of grouped products. groupby must list every non-aggregated column of
        /// select for SQL Server to accept the query, and orderby must be set because the paging
        /// text from getPagination follows ORDER BY.
        /// </summary>
        public List<Produto> listJoinAdicional()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    GROUP BY " + groupby + @"
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take);

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    // Ordinals are resolved only when at least one row exists, and before the
                    // loop, so each fillForJoinAdicional call reuses the indexes stored on tbl.
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinAdicional(dr);

                        while (dr.Read())
                            list.Add(tbl.fillForJoinAdicional(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Returns the first matching product mapped with the default buildIndex/fill pair. When no
        /// row matches it returns a new empty Produto, so callers cannot test for null to detect
        /// absence.
        /// </summary>
        public Produto getForMovimento()
        {
            var obj = new Produto();
            try
            {
                string sql = @"SELECT TOP(1) " + select + @"
                    FROM " + join + @"
                    WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // Read moves to the first row before indexing; with TOP(1) that row is the
                        // only one mapped.
                        dr.Read();
                        tbl.buildIndex(dr);
                        obj = tbl.fill(dr);
                    }
                }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Returns a single number from a caller-supplied expression. The select and param
        /// arguments hide the repository's own members, and the query reads only tbl.TABLE_ALIAS
        /// with no join.
        /// </summary>
        public long getMax(string select, string where, List<SqlParameter> param)
        {
            try
            {
                string sql = @"SELECT TOP(1) " + select + @" 
                    FROM " + tbl.TABLE_ALIAS + @"
                    WHERE " + where;

                var retorno = db.executeScalar(sql, param.ToArray());
                // A null scalar (no row) becomes "0". A DBNull result, such as MAX over no rows,
                // becomes an empty string through ToString.
                var retValue = (retorno == null ? "0" : retorno.ToString());

                // Empty text also maps to 0, so both absent cases give 0. Otherwise the text must
                // be an integer: a scalar of 57 gives 57, while text like "3.5" makes long.Parse
                // throw FormatException.
                var result = long.Parse((string.IsNullOrEmpty(retValue)) ? "0" : retValue);

                return result;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Lists products through the JoinFornecedores index/fill pair. With no ORDER BY or paging,
        /// all matching rows come back in the server's order.
        /// </summary>
        public List<Produto> listJoinFornecedores()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinFornecedores(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinFornecedores(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same unpaged shape as listJoinFornecedores, mapped with the ImportXmlCodigoAdicional
        /// index/fill pair.
        /// </summary>
        public List<Produto> listForImportXmlCodigoAdicional()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinImportXmlCodigoAdicional(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinImportXmlCodigoAdicional(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Resolves the column ordinals that fillForListProduto reads and stores each one in the
        /// matching tbl property. It must run once on a reader before fillForListProduto is called
        /// for that reader's rows. The caller supplies the reader.
        /// </summary>
        public void buildIndexForListProduto(SqlDataReader dr)
        {
            // Each lambda points getIndex at the tbl property that the result then overwrites, so
            // tbl's index state is replaced for later fills.
            tbl.Ide = SqlFunction.getIndex<int>(() => tbl.Ide, dr);
            tbl.Codigo = SqlFunction.getIndex<int>(() => tbl.Codigo, dr);
            tbl.Nome = SqlFunction.getIndex<int>(() => tbl.Nome, dr);
            tbl.Qtde_Decimal = SqlFunction.getIndex<int>(() => tbl.Qtde_Decimal, dr);
            tbl.Preco_Decimal = SqlFunction.getIndex<int>(() => tbl.Preco_Decimal, dr);
            tbl.ProdutoPrecoDR.Preco = SqlFunction.getIndex<int>(() => tbl.ProdutoPrecoDR.Preco, dr);
            // Stock columns are resolved only when NeedsEstoqueAtual is true. fillForListProduto
            // checks the same flag, so the flag must not change between the two calls, or the fill
            // would read indexes not set from this reader.
            if (tbl.NeedsEstoqueAtual)
            {
                tbl.EstoqueAtual = SqlFunction.getIndex<int>(() => tbl.EstoqueAtual, dr);
                tbl.EstoqueMinimo = SqlFunction.getIndex<int>(() => tbl.EstoqueMinimo, dr);
                tbl.EstoqueIdeal = SqlFunction.getIndex<int>(() => tbl.EstoqueIdeal, dr);
                
            }
        }

        /// <summary>
        /// Maps the current row into the product search view model using the indexes set by
        /// buildIndexForListProduto. The Codigo column is read as text into CodigoPadrao.
        /// </summary>
        public ProdutoPesquisaPadraoViewModel fillForListProduto(SqlDataReader dr)
        {
            ProdutoPesquisaPadraoViewModel obj = new ProdutoPesquisaPadraoViewModel();
            obj.Ide = dr.toGuid(tbl.Ide);
            obj.CodigoPadrao = dr.toString(tbl.Codigo);
            obj.Nome = dr.toString(tbl.Nome);
            obj.QtdeDecimal = dr.toInt(tbl.Qtde_Decimal);
            obj.PrecoDecimal = dr.toInt(tbl.Preco_Decimal);
            obj.Preco = dr.toDecimal(tbl.ProdutoPrecoDR.Preco);
            // When NeedsEstoqueAtual is false, the three stock properties are not assigned and
            // keep their initial values.
            if (tbl.NeedsEstoqueAtual)
            {
                obj.EstoqueAtual = dr.toDecimal(tbl.EstoqueAtual);
                obj.EstoqueMinimo = dr.toDecimal(tbl.EstoqueMinimo);
                obj.EstoqueIdeal = dr.toDecimal(tbl.EstoqueIdeal);
            }
            return obj;
        }

        /// <summary>
        /// Index step for the Droid search model. It differs from buildIndexForListProduto by
        /// skipping Ide, adding Venda_Por_Preco and Exportar_Balanca, and resolving only
        /// EstoqueAtual under the flag.
        /// </summary>
        public void buildIndexForListProdutoDroid(SqlDataReader dr)
        {
            // Codigo is the one lookup given an explicit third argument, "CodigoOriginal".
            // fillForListProdutoDroid reads Codigo through whatever ordinal this call returns.
            tbl.Codigo = SqlFunction.getIndex<int>(() => tbl.Codigo, dr, "CodigoOriginal");
            tbl.Nome = SqlFunction.getIndex<int>(() => tbl.Nome, dr);
            tbl.Qtde_Decimal = SqlFunction.getIndex<int>(() => tbl.Qtde_Decimal, dr);
            tbl.Preco_Decimal = SqlFunction.getIndex<int>(() => tbl.Preco_Decimal, dr);
            tbl.ProdutoPrecoDR.Preco = SqlFunction.getIndex<int>(() => tbl.ProdutoPrecoDR.Preco, dr);
            tbl.Venda_Por_Preco = SqlFunction.getIndex<int>(() => tbl.Venda_Por_Preco, dr);
            tbl.Exportar_Balanca = SqlFunction.getIndex<int>(() => tbl.Exportar_Balanca, dr);
            if (tbl.NeedsEstoqueAtual) tbl.EstoqueAtual = SqlFunction.getIndex<int>(() => tbl.EstoqueAtual, dr);
        }

        /// <summary>
        /// Maps a row into ProdutoDroidPesquisaViewModel after buildIndexForListProdutoDroid has
        /// run. The two flag columns are read as booleans, and EstoqueAtual is read only under the
        /// same NeedsEstoqueAtual test used when indexing.
        /// </summary>
        public ProdutoDroidPesquisaViewModel fillForListProdutoDroid(SqlDataReader dr)
        {
            ProdutoDroidPesquisaViewModel obj = new ProdutoDroidPesquisaViewModel();
            obj.Codigo = dr.toString(tbl.Codigo);
            obj.Nome = dr.toString(tbl.Nome);
            obj.Qtde_Decimal = dr.toInt(tbl.Qtde_Decimal);
            obj.Preco_Decimal = dr.toInt(tbl.Preco_Decimal);
            obj.Preco = dr.toDecimal(tbl.ProdutoPrecoDR.Preco);
            obj.Venda_Por_Preco = dr.toBool(tbl.Venda_Por_Preco);
            obj.ExportarBalanca = dr.toBool(tbl.Exportar_Balanca);
            if (tbl.NeedsEstoqueAtual) obj.EstoqueAtual = dr.toDecimal(tbl.EstoqueAtual);
            return obj;
        }

        /// <summary>
        /// Paged search list. OPTION (RECOMPILE) is a SQL Server hint that compiles a fresh plan on
        /// each run, fitted to the current parameter values at the cost of compile time. As a query
        /// hint, it must stay last.
        /// </summary>
        public List<Produto> listJoinToSearch()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @" 
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take) + @" 
                    OPTION (RECOMPILE)";

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinToSearch(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinToSearch(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same query shape as listJoinToSearch without the recompile hint, mapped with the
        /// WithGradeExportTxt pair. It has no try/catch, so exceptions reach the caller directly.
        /// </summary>
        public List<Produto> listJoinToSearchToTxt()
        {
            List<Produto> list = new List<Produto>();

            string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @" 
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take);

            using (var dr = db.executeQuery(sql, param.ToArray()))
            {
                if (dr.HasRows)
                {
                    tbl.buildIndexWithGradeExportTxt(dr);

                    while (dr.Read())
                        list.Add(tbl.fillWithGradeExportTxt(dr));
                }
            }

            return list;
        }

        /// <summary>
        /// Mapped with the JoinReajustePreco index/fill pair, so the select fragment must supply
        /// the columns that pair reads.
        /// </summary>
        public List<Produto> listJoinByClassificacao()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinReajustePreco(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinReajustePreco(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Single-row lookup with the JoinUnidade pair. Without ORDER BY, TOP(1) takes whichever
        /// matching row the server returns first, so where should match at most one row for a
        /// predictable result.
        /// </summary>
        public Produto getJoinUnidade()
        {
            var obj = new Produto();
            try
            {
                string sql = @"SELECT TOP(1) " + select + @"
                    FROM " + join + @"
                    WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        dr.Read();
                        tbl.buildIndexJoinUnidade(dr);
                        obj = tbl.fillJoinUnidade(dr);
                    }
                }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Same TOP(1) shape as getJoinUnidade, mapped with the JoinByBuscaPreco pair.
        /// </summary>
        public Produto getByBuscaPreco()
        {
            var obj = new Produto();
            try
            {
                string sql = @"SELECT TOP(1) " + select + @"
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        dr.Read();
                        tbl.buildIndexJoinByBuscaPreco(dr);
                        obj = tbl.fillJoinByBuscaPreco(dr);
                    }
                }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Unpaged list mapped with the JoinClassificacao index/fill pair.
        /// </summary>
        public List<Produto> listJoinForIfood()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinClassificacao(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinClassificacao(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Unpaged list mapped with the JoinProdutoImendes pair. It has no try/catch, so errors
        /// propagate directly.
        /// </summary>
        public List<Produto> listForImendes()
        {
            var list = new List<Produto>();

            string sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                WHERE " + where;

            using (var dr = db.executeQuery(sql, param.ToArray()))
            {
                if (dr.HasRows)
                {
                    tbl.buildIndexJoinProdutoImendes(dr);

                    while (dr.Read())
                        list.Add(tbl.fillJoinProdutoImendes(dr));
                }
            }

            return list;
        }

        /// <summary>
        /// Grouped and ordered but not paged, so every matching group is returned. groupby and
        /// orderby must both be set.
        /// </summary>
        public List<Produto> listForMercos()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                WHERE " + where + @"
                                GROUP BY " + groupby + @"
                                ORDER BY " + orderby;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexProdutoForMercos(dr);

                        while (dr.Read())
                            list.Add(tbl.fillProdutoForMercos(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Builds no WHERE clause, so the where fragment is ignored. Only the join's own conditions
        /// and skip/take bound the result. param is still passed for any placeholders in select or
        /// join.
        /// </summary>
        public List<Produto> listJoinCustoPadrao()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @" 
                                FROM " + join + @"
                                ORDER BY " + orderby + @"
                                " + SqlFunction.getPagination(skip, take);

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinCustoPadrao(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinCustoPadrao(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Ordered, unpaged list mapped with the ForJoinInformacaoNutricional pair.
        /// </summary>
        public List<Produto> listJoinInformacaoNutricional()
        {
            var list = new List<Produto>();

            try
            {
                string sql = @"SELECT " + select + @"
                                FROM " + join + @" 
                                WHERE " + where + @"
                                ORDER BY " + orderby;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexForJoinInformacaoNutricional(dr);

                        while (dr.Read())
                            list.Add(tbl.fillForJoinInformacaoNutricional(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Unlike the other lists, fillJoinNuvemShop yields ProdutoNuvemShopViewModel objects, so
        /// rows go straight into the view-model list with no Produto step.
        /// </summary>
        public List<ProdutoNuvemShopViewModel> listJoinProdutoForNuvemShop()
        {
            try
            {
                var resultado = new List<ProdutoNuvemShopViewModel>();

                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinNuvemShop(dr);

                        while (dr.Read())
                            resultado.Add(tbl.fillJoinNuvemShop(dr));
                    }
                }

                return resultado;
            }
            catch (Exception e)
            {
                throw e;
            }

        }



        /// <summary>
        /// Nested static helper that bypasses the repository's db object and works with SQL Server
        /// directly, using a connection string from getCon().
        /// </summary>
        public class oldProdutoDAL
        {
            public static void upUnidade(Produto o)
            {
                using (var cn = new SqlConnection(getCon()))
                {
                    try
                    {

                        // Every row whose Codigo equals o.Codigo gets the new Unidade_Venda__Ide.
                        // Both values go in as parameters, not as SQL text.
                        SqlCommand cmd = new SqlCommand(@"UPDATE Produtos SET Unidade_Venda__Ide = @Unidade_Venda__Ide
                        WHERE (Codigo = @Codigo)", cn);

                        cmd.Parameters.Add(new SqlParameter("@Unidade_Venda__Ide", o.Unidade.Ide));

                        cmd.Parameters.Add(new SqlParameter("@Codigo", o.Codigo));

                        cn.Open();
                        // The affected-row count is not checked, so a Codigo that matches nothing
                        // completes without error.
                        cmd.ExecuteNonQuery();

                    }
                    catch { throw; }
                    finally { cn.Close(); }
                }
            }
        }

    }
}
