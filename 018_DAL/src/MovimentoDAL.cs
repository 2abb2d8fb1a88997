/*
 * Reads Movimento data from SQL Server through query methods that each assemble SELECT, FROM and
 * WHERE text and run it with DataWorker.db.executeQuery. Most methods take their clauses,
 * parameters and paging from the repository's select, join, where, orderby, groupby, skip, take
 * and param members, which the caller must set before the call; a few take them as arguments
 * instead. Each reader method calls a tbl.buildIndex… method once per result set and then the
 * matching tbl.fill… method for each row. Several list methods merge consecutive rows that share
 * an Ide into one Movimento with its product lines. Single-row getters return a new blank
 * Movimento when nothing matches.
 */
using System.Collections.Generic;
using DALCore.Databases;
using DAL.DataRecords;
using System.Linq;
using DALCore.Interfaces;
using System;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity.Models.Input;
using Entity;
using System.Collections.ObjectModel;
using Entity.Models.Input.PedidoInputModels;
using Entity.Models.View.ExpedicaoViewModels;
using Entity.Reports;

namespace DAL
{
    /// <summary>
    /// Every method reads rows through the tbl record and, except the argument-driven ones, through
    /// the clause members this class inherits from DbRepository.
    /// </summary>
    public class MovimentoDAL : DbRepository<Movimento, MovimentoDR>
    {
		/// <summary>
		/// Returns the first row of the caller-built join in orderBy order, mapped by the JoinNF
		/// reader pair. It returns a blank Movimento rather than null when no row matches, and
		/// param must be a list because ToArray is called on it.
		/// </summary>
		public Movimento getJoinNF(string select, string join, string where, List<SqlParameter> param, string orderBy)
		{
			Movimento mov = new Movimento();

			// TOP(1) together with ORDER BY decides which row is returned when several match; for
			// example, ordering by a date descending returns the latest row.
			string sql = @"SELECT TOP(1) "+ select +@"
                FROM "+ join +@"
                WHERE "+ where+ @"
                ORDER BY "+orderBy;

			// The using block disposes the reader on every exit path, and the same holds in each
			// method below.
			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				// HasRows guards the single Read, so an empty result leaves mov as the blank
				// Movimento created above.
				if (reader.HasRows)
				{
					reader.Read();
					// The index is built once, after Read and before the fill reads the current
					// row.
					tbl.buildIndexJoinNF(reader); 
                    mov = tbl.fillJoinNF(reader);
				}
			}
			return mov;
		}
        
		/// <summary>
		/// Uses the same JoinNF mapping as getJoinNF but returns every matching row. No ORDER BY is
		/// added, so row order is not fixed, and an empty result gives an empty list.
		/// </summary>
		public List<Movimento> listJoinNF(string select, string join, string where, List<SqlParameter> param)
		{
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@"
                FROM "+join+@"
                WHERE "+where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinNF(reader); 
					while (reader.Read())
						list.Add(tbl.fillJoinNF(reader));
				}
			}
			return list;
		}

        /// <summary>
        /// Reads one row from tbl.TABLE_ALIAS alone, with no join, using the member select, where
        /// and param. Unlike the Movimento getters it returns null when no row comes back, so
        /// callers must check for null.
        /// </summary>
        public Dictionary<string, decimal> getTotalDescontoMaisPromocao()
        {
            string sql = @"SELECT TOP(1) " + select + @"
                FROM " + tbl.TABLE_ALIAS + @"
                WHERE " + where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    reader.Read();
                    // Returning inside the using block still disposes the reader before the
                    // dictionary reaches the caller.
                    return tbl.fillTotalDescontoMaisPromocao(reader);
                }
                
            }
            return null;
        }
        
        /// <summary>
        /// Uses the same single-row, no-join shape as the discount total but maps the row into a
        /// Movimento with fillTotalComissao. A missing row gives a blank Movimento.
        /// </summary>
        public Movimento getTotalComissao()
		{
			Movimento mov = new Movimento();

			string sql = @"SELECT TOP(1) "+ select +@"
                FROM "+ tbl.TABLE_ALIAS +@"
                WHERE "+ where;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					reader.Read();
                    mov = tbl.fillTotalComissao(reader);
				}
			}
			return mov;
		}

        /// <summary>
        /// Pages through a caller-built join: the text from SqlFunction.getPagination(skip, take)
        /// is appended after ORDER BY orderBy, so paging applies to the sorted rows. A
        /// deterministic orderBy keeps consecutive pages from overlapping.
        /// </summary>
        public List<Movimento> listJoinOS(string select, string join, string where, string orderBy, int skip, int take, List<SqlParameter> param)
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderBy+@"
                "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					// This HistoricoOS reader pair is shared with listJoinOSDistinct, so the
					// select lists of both queries feed the same mapping.
					tbl.buildIndexJoinHistoricoOS(reader); 
					while (reader.Read())
						list.Add(tbl.fillJoinHistoricoOS(reader));
				}
			}
			return list;
        }

        /// <summary>
        /// A member-driven, paged join search. Select, join, where, orderby, skip, take and param
        /// must all be set on the repository before the call.
        /// </summary>
        public List<Movimento> listJoinSearch()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderby+@"
                "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinSearch(reader); 
					while (reader.Read())
						list.Add(tbl.fillJoinSearch(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// An argument-driven search that is sorted but not paged. It maps every matching row with
        /// the NFe search reader pair.
        /// </summary>
        public List<Movimento> listJoinSearchWithNFe(string select, string join, string where, string orderBy, List<SqlParameter> param)
		{
			List<Movimento> list = new List<Movimento>();
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderBy;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinForSearchWithNFe(reader); 
					while (reader.Read())
                    {
                        var movimento = tbl.fillJoinForSearchWithNFe(reader);
                        list.Add(movimento);
                    }
				}
			}
			return list;
		}
        
        /// <summary>
        /// A paged, member-driven query that returns an ObservableCollection instead of a List. The
        /// collection is filled row by row through the contingency reader pair.
        /// </summary>
        public ObservableCollection<Movimento> listJoinContigencia()
        {
            ObservableCollection<Movimento> list = new ObservableCollection<Movimento>();
            
            string sql = @"SELECT " + select + @"
                            FROM " + join + @"
                            WHERE " + where + @"
                            ORDER BY " + orderby + @"
                            " + SqlFunction.getPagination(skip, take);

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexListContigencia(reader);
                    while (reader.Read())
                    {
                        var movimento = tbl.fillJoinListContigencia(reader);
                        list.Add(movimento);
                    }
                }
            }
            return list;
        }
        
        /// <summary>
        /// A paged, member-driven query whose rows are mapped by the MDFe pair. An empty result
        /// gives an empty list.
        /// </summary>
        public List<Movimento> listJoinMDFe()
		{
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderby+@"
                "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexListMDFe(reader); 
					while (reader.Read())
					{
						var movimento = tbl.fillJoinListMDFe(reader);
						list.Add(movimento);
					}
				}
			}
			return list;
        }
        
        /// <summary>
        /// Differs from listJoinNF: it takes its clauses from members, sorts by orderby, and maps
        /// rows with the RelatNF pair instead of the JoinNF pair. No paging is applied.
        /// </summary>
        public List<Movimento> listJoinNf()
		{
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinRelatNF(reader); 
					while (reader.Read())
					{
						var movimento = tbl.fillJoinRelatNF(reader);
						list.Add(movimento);
					}
				}
			}
			return list;
        }
        
        /// <summary>
        /// Prepends DISTINCT(MovimentoDR.Ide) to the caller's select, so the join must expose the
        /// alias MovimentoDR. DISTINCT applies to the whole selected row, not only to Ide, so a row
        /// is dropped only when every selected column repeats.
        /// </summary>
        public List<Movimento> listJoinOSDistinct(string select, string join, string where, string group, string orderBy, int skip, int take, List<SqlParameter> param)
        {
			List<Movimento> list = new List<Movimento>();
            
			// GROUP BY is emitted only when group is neither null nor empty. For example, group =
			// "" produces WHERE … ORDER BY with nothing in between.
			string sql = @"SELECT DISTINCT(MovimentoDR.Ide), "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                "+ (string.IsNullOrEmpty(group) ? "" : "GROUP BY " + group) +@"
                ORDER BY "+orderBy+@"
                "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinHistoricoOS(reader); 
					while (reader.Read())
						list.Add(tbl.fillJoinHistoricoOS(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// A sorted, unpaged, member-driven query whose rows are mapped by the PedidosEmEspera
        /// pair.
        /// </summary>
        public List<Movimento> listJoinForPedidosEmEspera()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexForPedidosEmEspera(reader);
					while (reader.Read())
					{
						var movimento = tbl.fillForPedidosEmEspera(reader);
						list.Add(movimento);
					}
				}
			}
			return list;
        }
        
        /// <summary>
        /// Builds one Movimento for each run of consecutive rows with the same Ide, and each row
        /// adds one product line, so orderby must keep a movement's rows adjacent. For example, Ide
        /// rows A, A, B give two Movimentos, A with two products and B with one; rows A, B, A would
        /// give three.
        /// </summary>
        public List<Movimento> listJoinProdutos()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                FROM "+join+@"
                WHERE "+where+@"
                ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexJoinProdutos(reader);

                    // new Guid() equals Guid.Empty, so the first row whose Ide is non-null and
                    // non-empty starts a header.
                    Guid currentMov = new Guid();
                    Movimento movimento = new Movimento();
                    // HasRows guarantees that this first Read succeeds, and the do-while processes
                    // that current row before advancing the reader.
                    reader.Read();
                    do
                    {
                        if (reader[tbl.Ide] != DBNull.Value && !reader.toGuid(tbl.Ide).Equals(currentMov))
                        {
                            // Leaves out the placeholder Movimento created before the loop, so the
                            // first header change adds no empty entry.
                            if (!(movimento.Ide).Equals(Guid.Empty))
                                list.Add(movimento);

                            movimento = new Movimento();
                            movimento = tbl.fillJoinProdutosCabecalho(reader);
                            currentMov = movimento.Ide;
                        }

                        // A row whose Ide is DBNull still adds its product to the current
                        // Movimento instead of starting a new one.
                        movimento.Produtos.Add(tbl.Movimento_ProdutoDR.fillJoinProdutoAndGrade(reader));
                    } while (reader.Read());
                    // No later Ide change closes the last group, so it is added here after the
                    // loop.
                    list.Add(movimento);
				}
			}
			return list;
        }
        
        /// <summary>
        /// Uses the same run-by-Ide grouping as listJoinProdutos, with the RelMovimentos header
        /// mapping and fillJoinProduto for each product line. Rows of one movement must be adjacent
        /// in orderby order.
        /// </summary>
        public List<Movimento> listJoinRelMovimentos()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" 
                            FROM "+join+@"
                            WHERE "+where+@"
                            ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexRelMovimentos(reader);

                    Guid currentMov = Guid.Empty;
                    Movimento movimento = new Movimento();
                    reader.Read();
                    do
                    {
                        if (reader[tbl.Ide] != DBNull.Value && !reader.toGuid(tbl.Ide).Equals(currentMov))
                        {
                            if ((movimento.Ide).isNotEmpty())
                                list.Add(movimento);

                            movimento = new Movimento();
                            movimento = tbl.fillJoinRelMovimentos(reader);
                            currentMov = movimento.Ide;
                        }

                        movimento.Produtos.Add(tbl.Movimento_ProdutoDR.fillJoinProduto(reader));
                    } while (reader.Read());
                    list.Add(movimento);
				}
			}
			return list;
        }
        
        /// <summary>
        /// Grouped and paged: GROUP BY groupby comes before ORDER BY and the paging text. Under SQL
        /// grouping rules, orderby may only refer to grouped or aggregated columns.
        /// </summary>
        public List<Movimento> listContagens()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@"
                            FROM "+join+@"
                            WHERE "+where+@"
                            GROUP BY "+groupby+@"
                            ORDER BY "+orderby+@"
                            "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexContagens(reader);
					while (reader.Read())
					{
						Movimento movimento = new Movimento();
						movimento = tbl.fillContagens(reader);
						list.Add(movimento);
					}
				}
			}
			return list;
        }
        
        /// <summary>
        /// A paged, member-driven search whose rows are mapped by the BuscaPdv pair.
        /// </summary>
        public List<Movimento> listBuscaVendaPdv()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@"
                            FROM "+join+@"
                            WHERE "+where+@"
                            ORDER BY "+orderby+@"
                            "+ SqlFunction.getPagination(skip, take);

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexForBuscaPdv(reader);
					while (reader.Read())
						list.Add(tbl.fillForBuscaPdv(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// Uses the generic buildIndex and fill pair with SELECT DISTINCT and no ORDER BY, so fully
        /// identical rows collapse into one and the row order is not fixed.
        /// </summary>
        public List<Movimento> listNotasCanceladas()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT DISTINCT "+ select +@" FROM "+join+@" WHERE "+where+@"";

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndex(reader); 
					while (reader.Read())
						list.Add(tbl.fill(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// A grouped, sorted summary. Both GROUP BY and ORDER BY are always emitted, so groupby and
        /// orderby must both be set.
        /// </summary>
        public List<Movimento> listResumoVendedorByCaixaMov()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@"
                FROM "+join+ @" WHERE "+where+@" GROUP BY "+groupby+@" ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexResumoVendedorByCaixaMov(reader);
					while (reader.Read())
						list.Add(tbl.fillResumoVendedorByCaixaMov(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// Emits only SELECT, FROM and WHERE, with no grouping or sorting, so the row order is not
        /// fixed.
        /// </summary>
        public List<Movimento> listResumoModoConsumoByCaixaMov()
        {
			List<Movimento> list = new List<Movimento>();
            
			string sql = @"SELECT "+ select +@" FROM "+join+ @" WHERE "+where+@"";

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexResumoModoConsumoByCaixaMov(reader);
					while (reader.Read())
						list.Add(tbl.fillResumoModoConsumoByCaixaMov(reader));
				}
			}
			return list;
        }
        
        /// <summary>
        /// Emits GROUP BY groupby without ORDER BY, so the grouped rows come back in no guaranteed
        /// order.
        /// </summary>
        public List<Movimento> listResumoMovCanceladosByCaixaMov()
        {
            List<Movimento> list = new List<Movimento>();

            string sql = @"SELECT " + select + @" FROM " + join + @" WHERE " + where + @" GROUP BY " + groupby + @"";

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexResumoMovCanceladosByCaixaMov(reader);
                    while (reader.Read())
                        list.Add(tbl.fillResumoMovCanceladosByCaixaMov(reader));
                }
            }
            return list;
        }


        /// <summary>
        /// Groups consecutive rows by Ide, as listJoinProdutos does, but tests the first Read
        /// directly instead of HasRows. An empty result skips the whole block and returns an empty
        /// list.
        /// </summary>
        public List<Movimento> listResumoItensCanceladosByCaixaMov()
        {
            List<Movimento> list = new List<Movimento>();
            // Starts as a placeholder with an empty Ide, which the header check leaves out of the
            // list.
            Movimento movimento = new Movimento();

            string sql = @"SELECT " + select + @" FROM " + join + @" WHERE " + where + @" ORDER BY " + orderby;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                Guid currentMov = new Guid();
                if (reader.Read())
                {
                    // The index is built after the first Read succeeds and before the do-while
                    // handles that same row.
                    tbl.buildIndexResumoItensCanceladosByCaixaMov(reader);
                    do
                    {
                        if (reader[tbl.Ide] != DBNull.Value && !reader.toGuid(tbl.Ide).Equals(currentMov))
                        {
                            if (!(movimento.Ide).Equals(Guid.Empty))
                                list.Add(movimento);

                            movimento = new Movimento();
                            movimento = tbl.fillCabecalhoResumoItensCanceladosByCaixaMov(reader);
                            currentMov = movimento.Ide;
                        }

                        // Every row, including one whose Ide is DBNull, adds one cancelled item to
                        // the current Movimento.
                        movimento.Produtos.Add(tbl.fillItemResumoItensCanceladosByCaixaMov(reader));
                    } while (reader.Read());
                    list.Add(movimento);
                }
            }
            return list;
        }
        
        /// <summary>
        /// Uses the same header-and-items grouping as listResumoItensCanceladosByCaixaMov, mapped
        /// by the IsencaoTaxaServico pair. orderby must keep each Ide's rows adjacent, or one
        /// movement splits into several entries.
        /// </summary>
        public List<Movimento> listResumoIsencaoTaxaServicoByCaixaMov()
        {
			List<Movimento> list = new List<Movimento>();
            Movimento movimento = new Movimento();
            
			string sql = @"SELECT "+ select +@" FROM "+join+ @" WHERE "+where+@" ORDER BY "+orderby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
                Guid currentMov = new Guid();
                if (reader.Read())
                {
                    tbl.buildIndexResumoIsencaoTaxaServicoByCaixaMov(reader);
                    do
                    {
                        if (reader[tbl.Ide] != DBNull.Value && !reader.toGuid(tbl.Ide).Equals(currentMov))
                        {
                            if (!(movimento.Ide).Equals(Guid.Empty))
                                list.Add(movimento);

                            movimento = new Movimento();
                            movimento = tbl.fillCabecalhoResumoIsencaoTaxaServicoByCaixaMov(reader);
                            currentMov = movimento.Ide;
                        }
                        movimento.Produtos.Add(tbl.fillItemResumoIsencaoTaxaServicoByCaixaMov(reader));
                    } while (reader.Read());
                    list.Add(movimento);
                }
			}
			return list;
        }
        
        /// <summary>
        /// Returns Rel_Vendas_PorCFOP report rows instead of Movimento, built from a grouped query
        /// with no ORDER BY.
        /// </summary>
        public List<Rel_Vendas_PorCFOP> listRelVendasPorCfop()
        {
			List<Rel_Vendas_PorCFOP> list = new List<Rel_Vendas_PorCFOP>();
            
			string sql = @"SELECT "+ select +@" 
                                FROM "+join+@" 
                                WHERE "+where+@" 
                                GROUP BY "+groupby;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexRelatorioVendasPorCfop(reader);
					while (reader.Read())
						list.Add(tbl.fillRelatorioVendasPorCfop(reader));
				}
			}
			return list;
        }

        /// <summary>
        /// An unsorted, unpaged, member-driven query in which each row becomes one Movimento
        /// through the DeliveryGourmet pair.
        /// </summary>
        public List<Movimento> listJoinForDeliveryGourmet()
        {
            List<Movimento> list = new List<Movimento>();

			string sql = @"SELECT "+ select +@" 
                                FROM "+join+@" 
                                WHERE "+where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
					tbl.buildIndexJoinForDeliveryGourmet(reader); 
					while (reader.Read())
						list.Add(tbl.fillJoinForDeliveryGourmet(reader));
                }
            }
			return list;
        }
        
        /// <summary>
        /// Merges every returned row into a single Movimento: the header comes from the first row,
        /// and each row, the first included, adds one product. Rows from different movements are
        /// not split apart, so where should match one movement. No rows gives a blank Movimento.
        /// </summary>
        public Movimento getJoinAddItemDroid()
        {
			Movimento mov = new Movimento();

			string sql = @"SELECT "+ select +@"
                                FROM "+join+@" 
                                WHERE "+where;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.Read())
				{
					tbl.buildIndexJoinAddItemDroid(reader);
                    // A do-while is used because the first Read already placed the reader on a row
                    // that must be processed.
                    do
                    {
                        if (mov.Ide.isEmpty())
                            mov = tbl.fillCabecalhoJoinAddItemDroid(reader);

                        mov.Produtos.Add(tbl.fillItemJoinAddItemDroid(reader));
                    } while (reader.Read());
				}
			}
			return mov;
        }

        /// <summary>
        /// Returns the first row of the member join mapped by the MovMesa pair, or a blank
        /// Movimento if none. There is no ORDER BY, so which row wins among several matches is not
        /// fixed.
        /// </summary>
        public Movimento getWithMovMesa()
        {
            Movimento mov = new Movimento();
            string sql = @"SELECT TOP(1) "+ select +@"
                    FROM "+join+@"
                    WHERE "+where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    reader.Read();
                    tbl.buildIndexWithMovMesa(reader);
                    mov = tbl.fillWithMovMesa(reader);
                }
            }
			return mov;
        }
        
        /// <summary>
        /// Uses the same TOP(1)-without-ORDER-BY single-row pattern, mapped by the ContagemEstoque
        /// pair. It returns a blank Movimento when nothing matches.
        /// </summary>
        public Movimento getJoinContagemEstoque()
        {
            Movimento mov = new Movimento();
            string sql = @"SELECT TOP(1) "+ select +@"
                    FROM "+join+@"
                    WHERE "+where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    reader.Read();
                    tbl.buildIndexJoinContagemEstoque(reader);
                    mov = tbl.fillJoinContagemEstoque(reader);
                }
            }
			return mov;
        }
        
        
        /// <summary>
        /// A sorted, paged, member-driven query whose rows are mapped by its own reader pair, one
        /// Movimento per row.
        /// </summary>
        public List<Movimento> listForScanntech()
        {
            List<Movimento> list = new List<Movimento>();
            string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take);

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
					tbl.buildIndexJoinForScanntech(reader);
					while (reader.Read())
						list.Add(tbl.fillJoinForScanntech(reader));
                }
            }
			return list;
        }

        /// <summary>
        /// An unsorted, unpaged query whose rows are mapped one by one by the
        /// MovimentosRelacionados pair.
        /// </summary>
        public List<Movimento> listJoinMovimentosRelacionados()
        {
            List<Movimento> list = new List<Movimento>();
            string sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where;

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
					tbl.buildIndexMovimentosRelacionados(reader);
					while (reader.Read())
						list.Add(tbl.fillMovimentosRelacionados(reader));
                }
            }
			return list;
        }
        
        /// <summary>
        /// An unsorted, unpaged query whose rows are mapped one by one by the
        /// MovimentosWithComandas pair.
        /// </summary>
        public List<Movimento> listJoinMovimentosWithComandas()
		{
			List<Movimento> list = new List<Movimento>();
			string sql = @"SELECT "+ select +@"
                                FROM "+join+@" 
                                WHERE "+where;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					tbl.buildIndexMovimentosWithComandas(reader);
					while (reader.Read())
						list.Add(tbl.fillMovimentosWithComandas(reader));
				}
			}
			return list;
		}
        
        /// <summary>
        /// Pegar identificadores para montagem do NFCe
        /// </summary>
        public Movimento getIdentificadoresDfe()
		{
			// Reads one row from tbl.TABLE_ALIAS without a join and maps it with the
			// IdentificadoresDfe pair. A blank Movimento comes back when nothing matches.
			Movimento mov = new Movimento();

			string sql = @"SELECT TOP(1) "+ select +@"
                    FROM "+ tbl.TABLE_ALIAS +@"
                    WHERE "+where;

			using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
			{
				if (reader.HasRows)
				{
					reader.Read();
					tbl.buildIndexIdentificadoresDfe(reader);
					mov = tbl.fillIdentificadoresDfe(reader);
				}
			}
			return mov;
		}
        
        /// <summary>
        /// Returns BuscaMovimentoViewModel items instead of Movimento, from a sorted, paged,
        /// member-driven query.
        /// </summary>
        public List<BuscaMovimentoViewModel> listJoinBuscarMovimento()
        {
            List<BuscaMovimentoViewModel> list = new List<BuscaMovimentoViewModel>();
            string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                ORDER BY " + orderby + @"
                                " + SqlFunction.getPagination(skip, take);

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexBuscarMovimento(reader);
					while (reader.Read())
						list.Add(tbl.fillJoinBuscarMovimento(reader));
                }
            }
			return list;
        }
        
        /// <summary>
        /// Returns MovimentoExpedicaoViewModel items from a sorted, paged query. The index comes
        /// from buildIndexMovimentoForExpedicao, and each row is mapped by
        /// fillJoinFornecedorMovimentoForExpedicao.
        /// </summary>
        public List<MovimentoExpedicaoViewModel> listJoinMovimentoForExpedicao()
        {
            List<MovimentoExpedicaoViewModel> list = new List<MovimentoExpedicaoViewModel>();
            string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                ORDER BY " + orderby + @"
                                " + SqlFunction.getPagination(skip, take);

            using (var reader = DataWorker.db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexMovimentoForExpedicao(reader);
					while (reader.Read())
						list.Add(tbl.fillJoinFornecedorMovimentoForExpedicao(reader));
                }
            }
			return list;
        }
    }
}
