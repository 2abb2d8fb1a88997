/*
 * Builds a per-product profitability report from the sale and return movements of one branch over
 * a date range. listLucratividadePorProduto sets the select, join, where, parameters and group-by
 * on a report DAL, runs the query, and then can replace cost with prices from a price table and
 * attach grade objects. listLucratividadePorProdutoAgrupado takes that per-movement list and sums
 * it per product and grade. Profit and profit percentage are always recomputed from summed value
 * and cost.
 */
namespace BLL.Reports
{
    using DAL.Reports;
    using Entity;
    using Entity.Parameters.Reports.Financeiro;
    using Entity.Reports;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using DALCore.Databases.SqlRecords;
    using System.Data;
    using Util.Extensions;
    using static Util.Enumerators.Registro;

    public class RelLucratividadePorProdutoBLL
    {
        /// <summary>
        /// Returns one row per movement, product and grade, with signed quantity, value and cost
        /// sums.
        /// </summary>
        public static List<RelLucratividadePorProduto> listLucratividadePorProduto(LucratividadeRelatorioParameter parameter)
        {
            RelLucratividadePorProdutoDAL db = new();
            // Each sum is signed by the item type: SAIDA rows count positive and every other row
            // is negated. So in one movement, a sale of 5 units and an entry of 2 sum to Qtde 3,
            // and returns reduce value and cost the same way.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Tipo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Tipo)},
                           {SqlField.get(() => db.tbl.Movimento_ProdutoDR.Produto__Codigo_Grade)},
                           {SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} ELSE  {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END")},
                           {SqlFunction.getSum(() => db.tbl.Valor, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} ELSE  {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END")},
                           {SqlFunction.getSum(() => db.tbl.Custo, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Total_Custo)} ELSE  {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Total_Custo)} * - 1 END")}";
            // Items are joined to their movement header for branch, date and status, and to the
            // product for its codes and name.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "")}";
            // The IN and FN aliases in the between filter must match the aliases used when the two
            // date parameters are named below, or the query will not bind them.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.between(() => db.tbl.MovimentoDR.Data, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND 
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND 
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida())}";

            // The end date is passed through endOfDay, so the between bound reaches past midnight
            // on the last day. Status is compared with notEqual, which drops movements still in
            // the INICIADO state.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()),
                                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Status.INICIADO.toInt()) };

            // Every non-aggregated select column is repeated here, so the grouping key is the
            // movement (date, sequence, type) plus product and grade.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Tipo)},
                            {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                            {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Produto__Codigo_Grade)}";

            List<RelLucratividadePorProduto> list = db.listJoinGroupBy();
            // When a cost price table is chosen, the queried cost is overwritten with the table
            // price times the signed quantity. A price of 10.456 rounds to 10.46, and with Qtde 3
            // the cost is 31.38. A product missing from the table gets zero cost, so its profit
            // equals its value.
            if (parameter.TabelaPrecoCusto.Ide.isNotEmpty() && list.Any())
            {
                // Prices for all listed products are fetched in a single call rather than one call
                // per row.
                var precos = ProdutoPrecoBLL.listPrecosByTabela(list.Select(i => i.Produto.Ide).ToList(), parameter.TabelaPrecoCusto.Ide);
                foreach (var obj in list)
                {
                    obj.Custo = (precos.FirstOrDefault(i=> i.Produto__Ide.Equals(obj.Produto.Ide))?.Preco ?? decimal.Zero).getRound(2) * obj.Qtde;
                    obj.Lucro = obj.Valor - obj.Custo;
                    // The percentage is only computed for positive value; return-dominated or zero
                    // rows get 0. For Valor 100 and Custo 60, Lucro is 40 and Lucro_Perc is 40.
                    obj.Lucro_Perc = obj.Valor > decimal.Zero ? (obj.Lucro / obj.Valor) * 100 : decimal.Zero;
                }
            }

            // Only rows that carry a grade id get a grade object, and ids are made distinct before
            // the single lookup call.
            var listByGrid = list.Where(i => i.MovimentoProduto__ProdutoGrade__Ide.isNotEmpty()).ToList();
            if (listByGrid.Any())
            {
                var grades = ProdutoGradeBLL.listByIde(listByGrid.GroupBy(i => i.MovimentoProduto__ProdutoGrade__Ide).Select(i => i.Key).ToList());
                foreach (var relatorioLucratividade in listByGrid)
                {
                    // If a grade id has no match, an empty ProdutoGrade is used, so SelectedGrade
                    // is never left null on these rows.
                    relatorioLucratividade.Produto.SelectedGrade = grades.FirstOrDefault(i => i.Ide.Equals(relatorioLucratividade.MovimentoProduto__ProdutoGrade__Ide)) ?? new ProdutoGrade();
                }
            }
            return list;
        }

        /// <summary>
        /// The detailed list summed per product and grade: one row per product variant for the
        /// whole period, its profit worked out again from the summed value and cost.
        /// </summary>
        public static List<RelLucratividadePorProduto> listLucratividadePorProdutoAgrupado(LucratividadeRelatorioParameter parameter)
        {
            // Rows are grouped by product id and grade id. The product object and grade code are
            // taken from the first row of each group.
            return listLucratividadePorProduto(parameter).GroupBy(i => new { i.Produto.Ide, i.MovimentoProduto__ProdutoGrade__Ide }).Select(i =>
            {
                var obj = new RelLucratividadePorProduto
                {
                    Produto = i.First().Produto,
                    MovimentoProduto__Produto__Codigo_Grade = i.First().MovimentoProduto__Produto__Codigo_Grade,
                    MovimentoProduto__ProdutoGrade__Ide = i.Key.MovimentoProduto__ProdutoGrade__Ide,
                    Qtde = i.Sum(j => j.Qtde),
                    Valor = i.Sum(j => j.Valor),
                    Custo = i.Sum(j => j.Custo)
                };
                // Profit is recomputed from the sums rather than averaged from row percentages.
                // Rows of 100/60 and 50/45 give Valor 150 and Custo 105, so Lucro is 45 and the
                // percentage is 30.
                obj.Lucro = obj.Valor - obj.Custo;
                obj.Lucro_Perc = obj.Valor > decimal.Zero ? (obj.Lucro / obj.Valor) * 100 : decimal.Zero;
                // The grouped rows are ordered by product name.
                return obj;
            }).OrderBy(i => i.Produto.Nome).ToList();
        }
    }
}
