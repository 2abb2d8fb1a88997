/*
 * Builds the queries behind a sales-movement summary report and shapes their results into view
 * models. Every public query starts from createDalForMovimentoResumo, which creates a fresh DAL
 * object with a base WHERE clause and parameter list. The caller then sets select, join, group-by
 * and order-by text and appends more filters and parameters before a DAL list or get method runs
 * it. Throughout, an IIF bound to a Tipo_Operacao or Movimento_Produto Tipo parameter multiplies
 * amounts by -1, so returns or entry items subtract from sales instead of adding to them. The
 * thirteen-month chart pairs a grouped query with a generated list of month starts so that months
 * with no sales still appear.
 */
using DAL.DataRecords;
using DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;
using static Util.Enumerators.Registro;
using ResumoDeMovimentosEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;

namespace BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL
{
    /// <summary>
    /// Stateless set of static query builders; each call makes its own DAL instance, so no query
    /// state is shared between calls.
    /// </summary>
    public class ResumoDeMovimentosRelatorioBLL
    {
        /// <summary>
        /// Returns one paginated row per movement, with customer, seller, caixa, discount, signed
        /// total, any NFCe, CFe or NFe note numbers and a summed Valor_Outro.
        /// </summary>
        public static List<ResumoDeMovimentosVendasViewModel> listMovimentosForResumo(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // The factory must run first because it assigns db.where and replaces db.param; the
            // lines below only append to both.
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            // Total_Final is negated when Tipo_Operacao equals the Devolucao parameter added
            // below, so a return of 100 reads as -100. The only aggregate is the Valor_Outro sum,
            // and it is the reason for the GROUP BY.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Ide)}, 
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Efetivado_Data)}, 
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.VendedorDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Caixa__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Total_Desconto)},
                           {SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final))} AS
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Total_Final)},
                           {SqlField.get(() => db.tbl.MovimentoDR.NFCeDR.Numero_Nota, "NFCe")},
                           {SqlField.get(() => db.tbl.MovimentoDR.CFeDR.Numero_Nota, "Cfe")},
                           {SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)},
                           {SqlFunction.getSum(() => db.tbl.MovimentoDR.Valor_Outro, null, null, SqlField.tableAndField(() => db.tbl.MovimentoDR.Valor_Outro))}";

            // Only the customer join passes the movement alias as its source table; the two note
            // joins use the custom join field names "Nfce" and "Cfe".
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.VendedorDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Vendedor__Ide, () => db.tbl.MovimentoDR.VendedorDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFe_Identificador, () => db.tbl.MovimentoDR.NFeDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.NFCeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFCe_Identificador, () => db.tbl.MovimentoDR.NFCeDR.Ide, customJoinField: "Nfce")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.CFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.CFeIdentificador, () => db.tbl.MovimentoDR.CFeDR.Ide, customJoinField: "Cfe")}";

            // Lists every non-aggregated column, and also Tipo_Operacao because the IIF in the
            // select reads it. The NFCe and CFe note columns use the same suffixes as the select.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.VendedorDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Caixa__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Desconto)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFCeDR.Numero_Nota, "NFCe")},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.CFeDR.Numero_Nota, "CFe")},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Entity.Movimento_Produto.TIPO.Entrada.toStringDescription()));
            // Binds the value that the Tipo_Operacao test in the select compares against; without
            // it that placeholder has no value.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Devolucao.toStringDescription()));
            // The caller's OrderBy text is used as given when not empty; otherwise the newest
            // Sequencia comes first.
            db.orderby = vendaMensalParameter.OrderBy.isNotEmpty() ? vendaMensalParameter.OrderBy : SqlOrderBy.descending(() => db.tbl.MovimentoDR.Sequencia);
            // Ide is always appended as a final key, so rows that tie on the first key keep a
            // fixed order between pages.
            db.orderby += ("," + SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Ide));

            // Skip and Take come straight from the parameter and drive the pagination in the DAL
            // fill call.
            db.skip = vendaMensalParameter.Skip;
            db.take = vendaMensalParameter.Take;
            return db.listJoinGroupOrderByPaginationFill(db.tbl.buildIndexJoinMovimentoForResumo, db.tbl.fillJoinMovimentoForResumo);
        }

        /// <summary>
        /// Groups sales by seller. The seller comes from each product line's Vendedor__Ide, not
        /// from the movement header. Also computes the average sale and the discount percentage per
        /// seller.
        /// </summary>
        public static List<ResumoDeMovimentosVendedoresViewModel> listVendedoresForResumoMovimentos(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            var listVendedoresByVendaMensal = new List<ResumoDeMovimentosVendedoresViewModel>();

            // Line values and line discounts are summed with entry lines negated. The count of
            // distinct movement Ide covers only rows whose Tipo_Operacao equals the Venda
            // parameter, so returns lower the totals but not the sale count.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.VendedorDR.Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.VendedorDR.Nome)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Total_Final)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Desc_Valor)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Desc_Valor))}) AS
                           {SqlField.asTableAndField(() => db.tbl.TotalDescontoAgrupadoVendedor)},
                           {SqlFunction.getCountDistinctWhen(() => db.tbl.QuantidadeVendasAgrupadoVendedor, null, null, SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide))}";

            // Joins product lines to their movement and then to the seller named on each line.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.VendedorDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Vendedor__Ide, () => db.tbl.MovimentoDR.VendedorDR.Ide)}";

            // Keeps only entry and exit product lines, so the IIF sign test on Tipo sees just
            // those two kinds.
            db.where += (" AND " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida()));
            // Entrada is the item type that the IIF negates in both sums.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Entity.Movimento_Produto.TIPO.Entrada.toStringDescription()));
            // Venda is the operation counted by the distinct-count expression in the select.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Venda.toStringDescription()));

            // Grouping on both Ide and Nome gives one row per seller.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.VendedorDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.VendedorDR.Nome)}";

            // The fill method maps the aliased sums and the count into the view model fields read
            // below.
            listVendedoresByVendaMensal = db.listJoinGroupBy(db.tbl.buildIndexJoinTotalizadorVendedorForResumo, db.tbl.fillJoinTotalizadorVendedorForResumoMovimento);

            // Only sellers with a positive total get averages; the others stay in the returned
            // list with those fields unset.
            var listVendedoresAgrupadoByValorTotalVenda = listVendedoresByVendaMensal.Where(i => i.TotalVendas.isGreaterThanZero()).ToList();
            listVendedoresAgrupadoByValorTotalVenda.ForEach(i =>
            {
                // Average ticket, for example 1000 in sales over 4 sales gives 250.
                i.MediaVendas = i.TotalVendas / i.QuantidadeVendas;
                // Percentage of sales given as discount, for example 50 discount on 1000 sales
                // gives 5; it is 0 when either value is zero.
                i.DescontoPorVenda = i.TotalDesconto.isNotZero() && i.TotalVendas.isNotZero() ? (decimal)100 * i.TotalDesconto / i.TotalVendas : 0;
            });

            // Returns the full grouped list, not just the filtered one; the filtered list's items
            // are the same objects, so their averages show here.
            return listVendedoresByVendaMensal;
        }

        /// <summary>
        /// Sums the signed movement totals per caixa, code and name, leaving out caixas whose
        /// status equals Excluido.
        /// </summary>
        public static List<ResumoDeMovimentosTotalizadoresCaixaViewModel> listTotalizadoresCaixaForResumoMovimento(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            // Returns are negated as in the other queries, so each caixa's figure is sales minus
            // returns.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.CaixaDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.CaixaDR.Nome)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Total_Final)}";

            // Joins caixas through the movement's Caixa__Ide using a RIGHT join type.
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.MovimentoDR.CaixaDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Caixa__Ide, () => db.tbl.MovimentoDR.CaixaDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}";
            // Appends the caixa status test to the base filter; its value is the Excluido
            // parameter bound below.
            db.where += (" AND " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.CaixaDR.Status));

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.CaixaDR.Status), SqlDbType.Int, Status.Excluido.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Devolucao.toStringDescription()));

            // With no caller ordering, this falls back to Sequencia descending, as in the movement
            // list.
            db.orderby = vendaMensalParameter.OrderBy.isNotEmpty() ? vendaMensalParameter.OrderBy : SqlOrderBy.descending(() => db.tbl.MovimentoDR.Sequencia);
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.CaixaDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.CaixaDR.Nome)}";

            db.skip = vendaMensalParameter.Skip;
            db.take = vendaMensalParameter.Take;

            // The grouped rows are filled through the caixa totals index and fill methods.
            return db.listJoinGroupBy(db.tbl.buildIndexJoinTotalizadorCaixasForResumo, db.tbl.fillTotalizadorJoinCaixaForResumoMovimento);
        }

        /// <summary>
        /// Produces one totals record for the whole filter: sales, discount, cost, other charges
        /// and sale count, plus derived average, gross profit, markup, margin and discount and
        /// surcharge ratios.
        /// </summary>
        public static ResumoDeMovimentosTotalizadoresViewModel getTotalizadoresForResumoMovimento(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            ResumoDeMovimentosTotalizadoresViewModel totalizadoresViewModel = new ResumoDeMovimentosTotalizadoresViewModel();

            // Each product-line amount is summed with entry lines negated. The distinct count uses
            // a CASE that yields Ide only for Venda movements, so it counts sales, not returns.
            db.select = $@"SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Final)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Desc_Valor)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Desc_Valor))}) AS
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Desc_Valor)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Total_Custo)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Total_Custo))}) AS
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Total_Custo)},
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Outro)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Outro))}) AS
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Valor_Outro)},
                           {SqlFunction.getCountDistinct(() => db.tbl.MovimentoDR.Ide, null, null, $"(CASE WHEN {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao)} THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)} END)")}";

            // Limits the lines to Entrada and Saida item types, the only two the sign test
            // distinguishes.
            db.where += (" AND " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo, new List<string>() { Entity.Movimento_Produto.TIPO.Entrada.toStringDescription(), Entity.Movimento_Produto.TIPO.Saida.toStringDescription() }));
            // Reaches product lines through their Movimento__Ide so every line of a matching
            // movement is summed.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Entity.Movimento_Produto.TIPO.Entrada.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Venda.toStringDescription()));

            // getJoin returns a single record; the fields tested below are filled from the
            // aggregate row.
            totalizadoresViewModel = db.getJoin(db.tbl.buildIndexJoinTotalizadoresForResumo, db.tbl.fillJoinTotalizadoresForResumoMovimento);

            // All sale-based ratios are skipped when net sales are zero, which avoids dividing by
            // zero.
            if (totalizadoresViewModel.ValorTotalDeVendas.isNotZero())
            {
                // The average is set only when at least one sale was counted, even if net sales
                // are nonzero.
                if (totalizadoresViewModel.QuantidadeVendas != 0) totalizadoresViewModel.MediaVendas = totalizadoresViewModel.ValorTotalDeVendas / totalizadoresViewModel.QuantidadeVendas;
                // Gross profit is net sales minus net cost, for example 1000 - 600 = 400.
                totalizadoresViewModel.LucroBruto = totalizadoresViewModel.ValorTotalDeVendas - totalizadoresViewModel.CustoTotalVendas;

                // Markup and margin are left unset unless cost is positive, since both are derived
                // from cost.
                if (totalizadoresViewModel.CustoTotalVendas.isGreaterThanZero())
                {
                    totalizadoresViewModel.MarkupDeLucroBruto = totalizadoresViewModel.ValorTotalDeVendas.calcMarkup(totalizadoresViewModel.CustoTotalVendas);
                    totalizadoresViewModel.MargemDeLucroBruto = totalizadoresViewModel.ValorTotalDeVendas.calcMargem(totalizadoresViewModel.CustoTotalVendas);
                }
            }

            // Gives a fraction, not a percent: 50 discount on 1000 sales gives 50 * 100 = 5000,
            // then / 1000 = 5, then / 100 = 0.05. The per-seller figure above stays in percent.
            if (totalizadoresViewModel.TotalDesconto.isNotZero() && totalizadoresViewModel.ValorTotalDeVendas.isNotZero()) totalizadoresViewModel.MediaDescontoPorVenda = (totalizadoresViewModel.TotalDesconto * 100 / totalizadoresViewModel.ValorTotalDeVendas / 100);
            // Same fraction as the discount ratio, applied to the surcharge total.
            if (totalizadoresViewModel.TotalAcrescimos.isNotZero() && totalizadoresViewModel.ValorTotalDeVendas.isNotZero()) totalizadoresViewModel.MediaAcrescimosPorVenda = (totalizadoresViewModel.TotalAcrescimos * 100 / totalizadoresViewModel.ValorTotalDeVendas / 100);
            return totalizadoresViewModel;
        }

        /// <summary>
        /// Picks the five sellers with the highest TotalVendas from an already built list.
        /// </summary>
        public static List<ResumoDeMovimentosVendedoresViewModel> getTopFiveVendedoresFromListResumoVendedoresViewModel(List<ResumoDeMovimentosVendedoresViewModel> listVendedoresAgrupadoByValorTotalVenda)
        {
            // Returns fewer than five when the list is shorter. OrderByDescending is stable, so
            // tied sellers keep their input order.
            return listVendedoresAgrupadoByValorTotalVenda.OrderByDescending(i => i.TotalVendas).Take(5).ToList();
        }

        /// <summary>
        /// Runs the monthly grouped sales query for the chart, choosing the date column from
        /// TipoPesquisaData.
        /// </summary>
        public static List<ResumoDeMovimentosTrezeMesesGraficoRelatorio> listUltimosTrezeMesesComMovimento(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // The factory's own validation and date filter are turned off because each helper
            // below adds its own date range on its chosen column.
            var db = createDalForMovimentoResumo(vendaMensalParameter, validResumoParameter: false, filtrarDataParametro: false);

            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            // DataEnviado groups by Efetivado_Data and DataEmissao groups by Data; each branch
            // uses index and fill methods that match its date column.
            if (vendaMensalParameter?.TipoPesquisaData.Equals(ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.DataEnviado) ?? true)
            {
                listUltimosMovimentoByEfetivadoData(db, vendaMensalParameter);
                return db.listGroupByOrderBy(db.tbl.ResumoDeMovimentoGraficoTrezeMesesViewModelDR.buildIndexForResumoMovimentoGraficoVendas, db.tbl.ResumoDeMovimentoGraficoTrezeMesesViewModelDR.fillMovimentoGraficoVendasForResumoMovimento);
            }
            else if (vendaMensalParameter.TipoPesquisaData.Equals(ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.DataEmissao))
            {
                listUltimosMovimentoByMovimentoData(db, vendaMensalParameter);
                return db.listGroupByOrderBy(db.tbl.ResumoDeMovimentoGraficoTrezeMesesViewModelDR.buildIndexForResumoMovimentoGraficoVendasByDataMovimento, db.tbl.ResumoDeMovimentoGraficoTrezeMesesViewModelDR.fillMovimentoGraficoVendasForResumoMovimentoByDataMovimento);
            }

            // Any other TipoPesquisaData value yields an empty list, so the chart then shows zeros
            // for every month.
            return new List<ResumoDeMovimentosTrezeMesesGraficoRelatorio>();
        }

        /// <summary>
        /// Sets up the monthly query on the movement Data column.
        /// </summary>
        private static void listUltimosMovimentoByMovimentoData(ResumoDeMovimentosRelatorioDAL db, VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // TOP 13 with a YEAR/MONTH grouping keeps at most thirteen months. MIN(Data) is the
            // date each month row carries, and returns are negated in the sum.
            db.select = $@"TOP 13 SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Total_Final)},
                           {SqlFunction.getMinimo(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data)}";

            // The IN and FN suffixes name the two bounds bound by the parameters below.
            db.where += $" AND {SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")}";
            // Supplies the Devolucao value for the sign test in the select.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Devolucao.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.StartDate));
            // endOfDay makes the last day of the range count in full.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.EndDate.endOfDay()));

            // One row per calendar month, even across years.
            db.groupby = $@"YEAR({SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)}),
                            MONTH({SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)})";

            // Orders by the selected date so TOP 13 keeps the most recent months in the range.
            db.orderby = SqlOrderBy.descendingOnlyField(() => db.tbl.MovimentoDR.Data);
        }

        /// <summary>
        /// Same monthly query as the Data variant, but on Efetivado_Data.
        /// </summary>
        private static void listUltimosMovimentoByEfetivadoData(ResumoDeMovimentosRelatorioDAL db, VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // As in the Data variant, the sum is signed and the month's earliest Efetivado_Data
            // labels the row.
            db.select = $@"TOP 13 SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Total_Final)},
                           {SqlFunction.getMinimo(() => db.tbl.MovimentoDR.Efetivado_Data)} AS {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)}";

            // Restricts Efetivado_Data to the report range through the IN and FN parameters below.
            db.where += $" AND {SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN", "FN")}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Devolucao.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "IN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "FN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.EndDate.endOfDay()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data), SqlDbType.DateTime, DateTime.Now.startOfMonth().AddYears(-1)));

            db.groupby = $@"YEAR({SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)}),
                            MONTH({SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)})";

            db.orderby = SqlOrderBy.descendingOnlyField(() => db.tbl.MovimentoDR.Efetivado_Data);
        }

        /// <summary>
        /// Returns thirteen month starts, newest first: dataFinal's month and the twelve before it,
        /// so the last entry is the same month one year earlier.
        /// </summary>
        public static List<DateTime> getListDatasUltimosTrezeMeses(DateTime dataFinal)
        {
            // A default date falls back to the current month.
            var currentMonth = dataFinal.isDefaultDate() ? DateTime.Now.Date.startOfMonth() : dataFinal.startOfMonth();

            // i runs 0 to 12 and each step goes back one month from currentMonth.
            List<DateTime> listUltimosTrezeMeses = Enumerable.Range(0, 13)
            .Select(i => currentMonth.AddMonths(0 - i))
            .ToList();

            return listUltimosTrezeMeses;
        }

        /// <summary>
        /// Builds a fixed thirteen-month series for the chart, filling months with no sales with 0.
        /// </summary>
        public static List<ResumoDeMovimentosTrezeMesesGraficoRelatorio> getListVendasForGraficoVendasTrezeMeses(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var listVendasForGraficoMovimento = new List<ResumoDeMovimentosTrezeMesesGraficoRelatorio>();
            // Months with no movement are simply absent from the query result.
            var listVendasViewModel = listUltimosTrezeMesesComMovimento(vendaMensalParameter);
            // The range end picks the newest month of the series.
            var listUltimosTrezeMeses = getListDatasUltimosTrezeMeses(vendaMensalParameter.ReportBase.DateRange.EndDate.endOfDay());

            // Iterating the generated months, not the query rows, keeps exactly thirteen entries
            // in newest-first order.
            foreach (var data in listUltimosTrezeMeses)
            {
                var vendaViewModel = new ResumoDeMovimentosTrezeMesesGraficoRelatorio();
                vendaViewModel.DataMovimento = data.Date;

                // A query row is matched by the start of its month. Date drops the time part so
                // both sides compare as plain days.
                var vendaByDate = listVendasViewModel.FirstOrDefault(i => i.DataMovimento.Date.startOfMonth().Equals(data.Date));
                // A month with no matching row gets 0 rather than null.
                vendaViewModel.ValorTotal = vendaByDate?.ValorTotal ?? 0;

                listVendasForGraficoMovimento.Add(vendaViewModel);
            }

            return listVendasForGraficoMovimento;
        }

        /// <summary>
        /// Creates the DAL and sets the base filter every summary query shares. Whether validation
        /// runs and whether the report date range is applied are controlled by the flags.
        /// </summary>
        private static ResumoDeMovimentosRelatorioDAL createDalForMovimentoResumo(VendaMensalGraficoRelatorioParameter vendaMensalParameter, bool validResumoParameter = true, bool filtrarDataParametro = true)
        {
            // Each call gets a new DAL, so the where, param and order state never leaks between
            // queries.
            var db = new ResumoDeMovimentosRelatorioDAL();
            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            // The validation result is not used here, and the call is skipped when
            // validResumoParameter is false.
            if (validResumoParameter) ResumoDeMovimentosFinanceiroCaixaRelatorioBLL.isValidResumoParameter(vendaMensalParameter);

            // Base filter: status not Excluido, effected and not un-effected, and an operation of
            // sale or return. Callers append to this text with " AND ".
            db.where = SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + $@" AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao())}";

            // The list is replaced, not appended to, so any parameter set earlier on db would be
            // lost; there must be one entry for each placeholder above.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };

            // The date range goes on Efetivado_Data for DataEnviado or on Data for DataEmissao. It
            // is added only when filtering is on and the range is valid; otherwise no date filter
            // is applied.
            if (vendaMensalParameter.TipoPesquisaData.Equals(ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.DataEnviado) && filtrarDataParametro && vendaMensalParameter.ReportBase.DateRange.isValidDates())
            {
                db.where += (" AND " + $@"{SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN", "FN")}");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, null, "FN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (vendaMensalParameter.TipoPesquisaData.Equals(ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.DataEmissao) && filtrarDataParametro && vendaMensalParameter.ReportBase.DateRange.isValidDates())
            {
                db.where += (" AND " + $@"{SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")}");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, null, "IN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, null, "FN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.EndDate.endOfDay()));
            }

            // Adds a branch filter only when branch codes were given; an empty list means all
            // branches.
            if (vendaMensalParameter.ListFilialCodigo.isNotEmpty())
            {
                db.where += (" AND " + SqlFilter.inForInt(() => db.tbl.MovimentoDR.Filial__Codigo, vendaMensalParameter.ListFilialCodigo));
            }

            // mFiscal keeps movements with at least one of the NFCe, NFe or CFe identifiers set,
            // meaning not Guid.Empty.
            if (vendaMensalParameter.TipoPesquisaMovimento.Equals(ResumoDeMovimentosEnumerators.TipoPesquisaResumoDeMovimentosEnumerator.mFiscal.toInt()))
            {
                db.where += (" AND (" + SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFCe_Identificador) + $@" OR
                                    {SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFe_Identificador)} OR
                                    {SqlFilter.notEqual(() => db.tbl.MovimentoDR.CFeIdentificador)})");
                // Guid.Empty is the "no document" value that the three identifier tests compare
                // against.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFCe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.CFeIdentificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            }
            else if (vendaMensalParameter.TipoPesquisaMovimento.Equals(ResumoDeMovimentosEnumerators.TipoPesquisaResumoDeMovimentosEnumerator.mNaoFiscal.toInt()))
            {
                // mNaoFiscal keeps movements where all three identifiers are empty; any other
                // TipoPesquisaMovimento applies neither filter.
                db.where += (" AND (" + SqlFilter.equal(() => db.tbl.MovimentoDR.NFCe_Identificador) + $@" AND
                                    {SqlFilter.equal(() => db.tbl.MovimentoDR.NFe_Identificador)} AND
                                    {SqlFilter.equal(() => db.tbl.MovimentoDR.CFeIdentificador)})");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFCe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.CFeIdentificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            }

            // Limits movements to the given caixa movement Ide values when the list is not empty.
            if (vendaMensalParameter.ListFinanceiroCaixaMov.isNotEmpty())
            {
                db.where += (" AND " + SqlFilter.inForGuid(() => db.tbl.MovimentoDR.Caixa_MovIde, vendaMensalParameter.ListFinanceiroCaixaMov));
            }

            return db;
        }

        /// <summary>
        /// Totals received amounts per payment type, largest first, with returns negated and
        /// Bonificacao payments left out.
        /// </summary>
        public static List<Entity.Movimento_Financeiro> listFormasPagamentoTotalRecebido(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // Payment types listed here are kept out of the join.
            var listTipoPagamentoExcluido = new List<string>() { Entity.Movimento_Financeiro.TIPO.Bonificacao.toStringDescription() };
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            // Sums each payment's Valor, negated for return operations, and groups by payment
            // Tipo.
            db.select = $@"SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao), $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1", SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor))}) AS 
                           {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)}";

            // The status and type conditions follow the join text directly, so they become part of
            // the join condition rather than the WHERE.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS)} AND 
                         {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)} AND 
                         {SqlFilter.notInForString(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo, listTipoPagamentoExcluido)}";

            // Binds the Excluido value for the payment status test in the join.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), SqlDbType.Int, Status.Excluido.toInt()));
            // Supplies the Devolucao value used by the sign test in the select.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Devolucao.toStringDescription()));

            // One row per payment type.
            db.groupby = $"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)}";
            // Orders by the summed alias, highest total first.
            db.orderby = $"{SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} DESC";

            return db.listJoinGroupOrderByPaginationFill(db.tbl.buildIndexForResumoMovimentoFormaPagamentoTotal, db.tbl.fillFormaPagamentoTotalForResumoDeMovimento);
        }

        /// <summary>
        /// Lists individual payment entries with branch, caixa, movement type, financial date,
        /// payment type and customer name, one row per payment.
        /// </summary>
        public static List<ResumoDeMovimentosCaixaRecebimentoViewModel> listRecebimentoFinanceiro(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var listTipoPagamentoExcluido = new List<string>() { Entity.Movimento_Financeiro.TIPO.Bonificacao.toStringDescription() };
            var db = createDalForMovimentoResumo(vendaMensalParameter);

            // Plain columns with no aggregate, so no GROUP BY is set. Valor is returned as stored,
            // with no negation for returns.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Caixa__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Tipo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.EfetivadoFinanceiroData)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}";

            // Deleted and Bonificacao payments are dropped in the first join's condition; the
            // customer join follows.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)} AND 
                         {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)} AND
                         {SqlFilter.notInForString(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo, listTipoPagamentoExcluido)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)}";

            // The only added parameter, for the payment status test in the join.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), SqlDbType.Int, Status.Excluido.toInt()));

            // Uses the caller's order when given, otherwise the largest payment first.
            db.orderby = vendaMensalParameter.OrderBy.isNotEmpty() ? vendaMensalParameter.OrderBy : SqlOrderBy.descending(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor);
            // Payment Id is appended as a final key so equal values keep a fixed order across
            // pages.
            db.orderby += ("," + SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Id));

            db.skip = vendaMensalParameter.Skip;
            db.take = vendaMensalParameter.Take;
            // Pagination uses the caller's Skip and Take set just above.
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinRecebimentoFinanceiroForResumoMovimentoCaixa, db.tbl.fillJoinRecebimentoFinanceiroForResumoMovimentoCaixa);
        }
    }
}
