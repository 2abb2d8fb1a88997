/*
 * Builds an income-statement style report in two stages that share one result object. The first
 * stage sums sales and returns of products in a date range into a sales total and a cost total.
 * The second stage sums payable financial accounts into a three-level chart-of-accounts tree, and
 * each node's percentage is taken against the sales total from the first stage. Both stages build
 * a DreRelatorioDAL query by filling its select, join, where and param members before running it.
 * Every optional filter adds its where clause and its parameter together, so each placeholder has
 * a value. The filled object is returned as a one-item list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL.Reports;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.RelatorioEnumerators;
using Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports.FinanceiroRelatorioBLL.AnaliseFinanceiraRelatorioBLL
{
    public class DreRelatorioBLL
    {
        /// <summary>
        /// Reads product lines of movements that are effective and not reversed, whose operation
        /// type is in getTipoVndDev and product type in getTipoEntradaSaida, inside the report date
        /// range. It returns a DreRelatorio with only TotalVenda and TotalCusto set.
        /// </summary>
        public static Entity.Reports.DreRelatorio calcResultaldoBrutoDre(DreRelatorioParameter parameter)
        {
            DreRelatorioDAL db = new DreRelatorioDAL();
            db.select = SqlField.get(() => db.tbl.MovimentoDR.Tipo_Operacao) + @",
                           " + SqlField.get(() => db.tbl.MovimentoProdutoDR.Produto__Ide) + @",
                           " + SqlField.get(() => db.tbl.MovimentoProdutoDR.Qtde) + @",
                           " + SqlField.get(() => db.tbl.MovimentoProdutoDR.Valor_Final) + @",
                           " + SqlField.get(() => db.tbl.MovimentoProdutoDR.Total_Custo) + @"
                          ";
            // The inner join drops movements that have no product rows. The ?? "" keeps join a
            // string if SqlJoin.join yields null.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS) ?? "";
            // The in-list filters embed their values in the SQL text, so they need no entry in
            // db.param. The date, Efetivado and Desefetivado filters are filled by the parameter
            // list below.
            db.where = SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado, null, null, false) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado, null, null, false) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev()) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida()) + @"
                         ";
            // Efetivado is bound to true and Desefetivado to false, so only movements that are
            // effective and not reversed count.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN", null), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN", null), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit,
                    true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit,
                    false),
            };
            // A branch code of zero means all branches. Otherwise the clause and its Int parameter
            // are added together.
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            // The query runs here, after every filter has been appended; later changes to db do
            // not affect this list.
            List<DreRelatorioResultado> listResultadoBrutoDRE = db.listResultadoBrutoDRE();

            // When a cost table is chosen, the cost from the database is replaced by quantity
            // times that table's price for the product.
            if (parameter.tabelaCusto.Ide.isNotEmpty())
            {
                // Prices for all product ids in the result are fetched in one call rather than one
                // call per row.
                List<ProdutoPreco> listProdutoCusto = ProdutoPrecoBLL.listPrecosForProduto(listResultadoBrutoDRE.Select(i => i.ProdutoIde).ToList(), parameter.tabelaCusto.Ide);
                foreach (var mp in listResultadoBrutoDRE)
                {
                    // The first matching price is used. With no match, a new ProdutoPreco avoids a
                    // null dereference. Example: Qtde 3 and Preco 10 give TotalCusto 30.
                    mp.TotalCusto = mp.Qtde * (listProdutoCusto.Where(i => i.Produto__Ide.Equals(mp.ProdutoIde)).FirstOrDefault() ?? new ProdutoPreco()).Preco;
                }
            }

            // The sign rules are opposite. Venda rows add to TotalVenda and every other type
            // subtracts. Devolucao rows add to TotalCusto and every other type subtracts. Example:
            // a sale of 100 with cost 60 and a return of 20 with cost 12 give TotalVenda 80 and
            // TotalCusto -48.
            return new DreRelatorio()
            {
                TotalVenda = listResultadoBrutoDRE.Sum(i => (i.TipoOperacao.Equals(Operacao.TIPO.Venda.toStringDescription()))  ? i.TotalVenda : i.TotalVenda * -1),
                TotalCusto = listResultadoBrutoDRE.Sum(i => (i.TipoOperacao.Equals(Operacao.TIPO.Devolucao.toStringDescription())) ?  i.TotalCusto : i.TotalCusto * -1)
            };
        }
        
        /// <summary>
        /// Adds the expense side to the gross result: payable accounts grouped by the three
        /// chart-of-accounts levels, each with a total and a percentage of TotalVenda.
        /// </summary>
        public static List<DreRelatorio> createDreRelatorio(DreRelatorioParameter parameter)
        {
            // Must run first, because its TotalVenda is the base for every Perc below and its
            // object is the one returned.
            DreRelatorio dreRelatorioResultado = calcResultaldoBrutoDre(parameter);

            DreRelatorioDAL db = new DreRelatorioDAL();
            db.select = db.tbl.FinanceiroContaDR.allFields() + @",
                           " + db.tbl.PlanoContaDR.allFields() + @",
                           " + db.tbl.PlanoContaDR.PlanoConta2DR.allFields() + @",
                           " + db.tbl.PlanoContaDR.PlanoConta2DR.PlanoConta3DR.allFields() + @"
                          ";
            // Three inner joins walk the chart from level 1 up to level 3. An account whose chain
            // is incomplete at any level is left out.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.PlanoContaDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.PlanoConta1__Ide, () => db.tbl.PlanoContaDR.Ide, db.tbl.FinanceiroContaDR.TABLE_ALIAS) + @"
                         " +
                     SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.PlanoContaDR.PlanoConta2DR.TABLE_ALIAS,() => db.tbl.PlanoContaDR.PlanoConta2__Ide, () => db.tbl.PlanoContaDR.PlanoConta2DR.Ide) + @"
                         " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.PlanoContaDR.PlanoConta2DR.PlanoConta3DR.TABLE_ALIAS,
                          () => db.tbl.PlanoContaDR.PlanoConta2DR.PlanoConta3__Ide, () => db.tbl.PlanoContaDR.PlanoConta2DR.PlanoConta3DR.Ide) + @"
                        ";
            // Keeps accounts that are not Desativado, are PAGAR, have a chart code other than 1,
            // and whose level-1 account is not marked NaoConsiderarDre.
            db.where = SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Pagar_Receber) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.PlanoContaDR.NaoConsiderarDre) + @"
                         ";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Status), System.Data.SqlDbType.Int,
                    (int)Registro.Status.Desativado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Pagar_Receber), System.Data.SqlDbType.VarChar,
                    Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo), System.Data.SqlDbType.Int,
                    1),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PlanoContaDR.NaoConsiderarDre), System.Data.SqlDbType.Bit,
                    false),
            };
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }
            // The "filtro" argument gives this placeholder a different name from the not-equal-1
            // filter on the same column, so the two parameters do not collide. Unlike CentroCusto
            // below, PlanoConta is checked for null first.
            if (parameter.PlanoConta != null && parameter.PlanoConta.Codigo.isNotZero()) {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo, null, "filtro");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo, null, "filtro"), System.Data.SqlDbType.Int, parameter.PlanoConta.Codigo));
            }
            
            if (parameter.CentroCusto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Centro_Custo__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Centro_Custo__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.CentroCusto.Ide));
            }

            // On the Competencia basis, accounts are chosen by DataCompetencia. On any other
            // TipoData value, they are chosen by Quitacao and only settled ones are kept.
            if (parameter.TipoData.Equals(TipoDataDemonstrativoResultadoEnumerator.Competencia.toInt()))
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(()=>db.tbl.FinanceiroContaDR.DataCompetencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.DataCompetencia, "IN"), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.DataCompetencia, "FN"), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.EndDate));
                
                // Quitados keeps only QUITADA accounts. Any other choice also admits ABERTA, with
                // both values written inline through inForString.
                if (parameter.SituacaoRecebiveis.Equals(TipoSituacaoRecebiveis.Quitados.toInt()))
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Situacao);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Situacao), System.Data.SqlDbType.VarChar,
                        Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()));
                }
                else
                {
                    List<string> arrSituacao = new List<string>()
                    {
                        Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                        Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()
                    };
                    db.where += " AND " + SqlFilter.inForString(()=>db.tbl.FinanceiroContaDR.Situacao, arrSituacao);
                }
                
            }
            else
            {
                // Cash basis: the settlement date must fall in the range and the situation must be
                // QUITADA, with three parameters added to match.
                db.where += " AND " + SqlFilter.betweenOnlyDate(()=>db.tbl.FinanceiroContaDR.Quitacao) + @"
                                AND " + SqlFilter.equal(()=>db.tbl.FinanceiroContaDR.Situacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "IN"), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "FN"), System.Data.SqlDbType.DateTime,
                    parameter.ReportBase.DateRange.EndDate));
                
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Situacao), System.Data.SqlDbType.VarChar,
                    Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()));
            }

            // Ordering by level 3, then 2, then 1 sets the order of the tree, because the GroupBy
            // calls below keep groups in order of first appearance.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.PlanoContaDR.PlanoConta2DR.PlanoConta3DR.Codigo) + @",
                            " + SqlOrderBy.ascending(() => db.tbl.PlanoContaDR.PlanoConta2DR.Codigo) + @",
                            " + SqlOrderBy.ascending(() => db.tbl.PlanoContaDR.Codigo);
            
            // Runs the query once. All grouping and summing below work in memory on this list.
            List<Financeiro_Conta> arrFinanceiroConta = db.listByPlanoConta();
            // One representative row per level-3 code supplies that node's chart entry.
            foreach (var fc3 in  arrFinanceiroConta.GroupBy(i => i.Plano_Conta.PlanoConta2.PlanoConta3.Codigo).Select(i => i.FirstOrDefault()))
            {
                // On the Competencia basis, a row with a zero Valor_Quitado (still open) counts
                // its Valor_Final. Otherwise Valor_Quitado counts. Example: one open row with
                // Valor_Final 50 plus a settled row with Valor_Quitado 30 give 80.
                var planoConta3 = new DreRelatorioPlanoConta3()
                {
                    PlanoConta3 = fc3.Plano_Conta.PlanoConta2.PlanoConta3,
                    Total = arrFinanceiroConta.Where(i=>i.Plano_Conta.PlanoConta2.PlanoConta3.Codigo.Equals(fc3.Plano_Conta.PlanoConta2.PlanoConta3.Codigo)).Sum(i => (parameter.TipoData.Equals(TipoDataDemonstrativoResultadoEnumerator.Competencia.toInt()) && i.Valor_Quitado.isZero()) ? i.Valor_Final : i.Valor_Quitado)
                };
                
                // The percentage is relative to the net sales total from the gross stage, not to
                // total expenses.
                planoConta3.Perc = DecimalExtensions.getPercentual_Do_Valor(dreRelatorioResultado.TotalVenda, planoConta3.Total);
                
                // Level-2 groups are limited to rows under the current level-3 code, so each
                // level-2 node sits under its own parent.
                foreach (var fc2 in arrFinanceiroConta.Where(i => i.Plano_Conta.PlanoConta2.PlanoConta3.Codigo.Equals(planoConta3.PlanoConta3.Codigo)).GroupBy(i => i.Plano_Conta.PlanoConta2.Codigo).Select(i=>i.FirstOrDefault()))
                {
                    var planoConta2 = new DreRelatorioPlanoConta2()
                    {
                        PlanoConta2 = fc2.Plano_Conta.PlanoConta2,
                        Total = arrFinanceiroConta.Where(i=>i.Plano_Conta.PlanoConta2.Codigo.Equals(fc2.Plano_Conta.PlanoConta2.Codigo)).Sum(i => (parameter.TipoData.Equals(TipoDataDemonstrativoResultadoEnumerator.Competencia.toInt()) && i.Valor_Quitado.isZero()) ? i.Valor_Final : i.Valor_Quitado)
                    };
                    
                    planoConta2.Perc = DecimalExtensions.getPercentual_Do_Valor(dreRelatorioResultado.TotalVenda, planoConta2.Total);
                    // Level-1 groups are limited to rows under the current level-2 code. Each
                    // group's total uses the same open-or-settled rule.
                    foreach (var fc1 in arrFinanceiroConta.Where(i => i.Plano_Conta.PlanoConta2.Codigo.Equals(planoConta2.PlanoConta2.Codigo)).GroupBy(i => i.Plano_Conta.Codigo).Select(i=>i.FirstOrDefault()))
                    {
                        var planoConta1 = new DreRelatorioPlanoConta1()
                        {
                            PlanoConta1 = fc1.Plano_Conta,
                            Total = arrFinanceiroConta.Where(i=>i.Plano_Conta.Codigo.Equals(fc1.Plano_Conta.Codigo)).Sum(i => (parameter.TipoData.Equals(TipoDataDemonstrativoResultadoEnumerator.Competencia.toInt()) && i.Valor_Quitado.isZero()) ? i.Valor_Final : i.Valor_Quitado)
                        };
                        planoConta1.Perc = DecimalExtensions.getPercentual_Do_Valor(dreRelatorioResultado.TotalVenda, planoConta1.Total);
                        
                        // Child lists are created on first use. Every node built here comes from
                        // at least one row, so each node reached here gets a list with at least
                        // one child.
                        planoConta2.Filhos ??= new List<DreRelatorioPlanoConta1>();
                        planoConta2.Filhos.Add(planoConta1);
                    }
                    planoConta3.Filhos ??= new List<DreRelatorioPlanoConta2>();
                    planoConta3.Filhos.Add(planoConta2);
                }
                
                // With no matching accounts this loop never runs, and PlanoConta3 stays as the
                // DreRelatorio constructor left it.
                dreRelatorioResultado.PlanoConta3 ??= new List<DreRelatorioPlanoConta3>();
                dreRelatorioResultado.PlanoConta3.Add(planoConta3);
            }
            // Uses the same per-row rule over every row, so it equals the sum of the level-3
            // totals.
            dreRelatorioResultado.TotalDespesa = arrFinanceiroConta.Sum(i => (parameter.TipoData.Equals(TipoDataDemonstrativoResultadoEnumerator.Competencia.toInt()) && i.Valor_Quitado.isZero()) ? i.Valor_Final : i.Valor_Quitado);
            // The report is returned as a list holding only this one result.
            return  new List<DreRelatorio>(){dreRelatorioResultado};
        }
    }
}
