/*
 * Builds one grouped SQL query over sale items joined to their movement, their product and, where
 * one exists, the chosen table's price, then ranks the grouped rows in memory. The select, join,
 * where and groupby texts are all set on one Movimento_ProdutoDAL. Each filter adds its clause to
 * db.where and its value to db.param together, so the text and the parameter list stay in step.
 * Quantity, value and cost are summed with the movement's sign. The ordering and the TopNumero cut
 * happen after the rows are read.
 */
using DAL;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Extensions;
using static Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaTopProdutosRelatorioParameter;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL
{
    public class VendaTopProdutosRelatorioBLL
    {
        /// <summary>
        /// The products most sold in the period (returns netted), counting only the sales made
        /// within the hour range on the weekdays checked, of the operations, operator, supplier,
        /// product and classification chosen: the first TopNumero by the ranking chosen (quantity,
        /// value, profit or cost), with the price of the chosen table.
        /// </summary>
        public static List<VendaTopProdutosRelatorio> list(VendaTopProdutosRelatorioParameter parameter)
        {
            var db = new Movimento_ProdutoDAL();
            var item = db.tbl;
            var mov = db.tbl.MovimentoDR;
            var produto = new ProdutoCoreDR();
            var preco = new ProdutoPrecoCoreDR();
            // soma puts a field's signed form from RelVendasFiltro.comSinal inside SUM, giving a
            // net total under the alias the mapping reads by name.
            string soma(string campo, string alias) => $"SUM({RelVendasFiltro.comSinal(mov, campo)}) AS {alias}";

            // PrecoAtual goes through MAX because the price is not in the GROUP BY. ISNULL turns a
            // product with no price in the chosen table into 0.
            db.select = $@"{SqlField.get(() => produto.Ide)}, {SqlField.get(() => produto.Codigo)}, {SqlField.get(() => produto.Nome)},
                           {soma(SqlField.tableAndField(() => item.Qtde), "Quantidade")},
                           {soma(SqlField.tableAndField(() => item.Valor_Final), "ValorTotal")},
                           {soma(SqlField.tableAndField(() => item.Total_Custo), "CustoTotal")},
                           MAX(ISNULL({SqlField.tableAndField(() => preco.Preco)}, 0)) AS PrecoAtual";
            // The price join is LEFT, and its table condition sits in the ON clause rather than in
            // WHERE, so a product with no price row in the table still ranks.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, produto.TABLE_ALIAS, () => item.Produto__Ide, () => produto.Ide)}
                         LEFT JOIN {preco.TABLE_ALIAS} ON {SqlField.tableAndField(() => preco.Produto__Ide)} = {SqlField.tableAndField(() => produto.Ide)} AND {SqlFilter.equal(() => preco.TabelaPreco__Ide)}";
            // This parameter backs the equal clause in the price join, and both are built from the
            // same field expression so their names match.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => preco.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, parameter.TabelaPreco?.Ide ?? System.Guid.Empty));
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao()) +
                       RelFiltroProduto.where(produto, parameter.Classificacao, new Entity.Classificacao_Mercadologica(), db.param) +
                       $" AND CONVERT(VARCHAR(8), {SqlField.tableAndField(() => mov.Data)}, 108) BETWEEN @HoraIN AND @HoraFN";
            // CONVERT style 108 gives the time as hh:mi:ss, and both bounds are formatted as
            // HH:mm:ss, so these zero-padded 24-hour strings compare in time order. With 08:00:00
            // to 12:30:00, a sale at 09:15:42 is kept. Only the period's times matter here, so a
            // start later than the end, such as 22:00:00 to 02:00:00, matches no row.
            db.param.Add(SqlDbParameter.create("@HoraIN", SqlDbType.VarChar, parameter.Periodo.StartDate.ToString("HH:mm:ss")));
            db.param.Add(SqlDbParameter.create("@HoraFN", SqlDbType.VarChar, parameter.Periodo.EndDate.ToString("HH:mm:ss")));
            // Weekdays filter only when some are checked, so a null or empty list keeps every day.
            // DATEPART(WEEKDAY) numbers the days by the server's DATEFIRST setting, so the checked
            // values must use that numbering.
            if (parameter.DiasSemana?.Any() == true)
                db.where += $" AND DATEPART(WEEKDAY, {SqlField.tableAndField(() => mov.Data)}) IN ({string.Join(", ", parameter.DiasSemana)})";
            // filtro adds an equality clause and its UniqueIdentifier parameter only when
            // escolhido is true, building both from the same field expression.
            void filtro(bool escolhido, System.Linq.Expressions.Expression<System.Func<int>> campo, object valor)
            {
                if (!escolhido) return;
                db.where += $" AND {SqlFilter.equal(campo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(campo), SqlDbType.UniqueIdentifier, valor));
            }
            filtro(parameter.OperadorCaixa?.Ide.isNotEmpty() == true, () => mov.Operador__Ide, parameter.OperadorCaixa?.Ide);
            filtro(parameter.Produto?.Ide.isNotEmpty() == true, () => item.Produto__Ide, parameter.Produto?.Ide);
            // The supplier test is an EXISTS on the product code rather than a join. A product
            // linked to the supplier more than once still adds its item rows once, so the sums are
            // not multiplied.
            if (parameter.Fornecedor?.Ide.isNotEmpty() == true)
            {
                var fornecedor = produto.Produto_FornecedorDR;
                db.where += $@" AND EXISTS (SELECT 1 FROM {fornecedor.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => fornecedor.Produto__Codigo)} = {SqlField.tableAndField(() => produto.Codigo)}
                                AND {SqlFilter.equal(() => fornecedor.Cli_For__Ide)} AND {SqlFilter.notEqual(() => fornecedor.Status)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }
            // These three fields are the select's non-aggregated columns, and grouping by them
            // gives one row per product.
            db.groupby = $@"{SqlField.tableAndField(() => produto.Ide)}, {SqlField.tableAndField(() => produto.Codigo)}, {SqlField.tableAndField(() => produto.Nome)}";

            var list = db.listJoinGroupBy(dr => { }, dr =>
            {
                var r = new VendaTopProdutosRelatorio { Quantidade = dr.toDecimal(dr.GetOrdinal("Quantidade")), ValorTotal = dr.toDecimal(dr.GetOrdinal("ValorTotal")),
                    CustoTotal = dr.toDecimal(dr.GetOrdinal("CustoTotal")), PrecoAtual = dr.toDecimal(dr.GetOrdinal("PrecoAtual")) };
                r.Produto.Ide = dr.toGuid(SqlFunction.getIndex(() => produto.Ide, dr));
                r.Produto.Codigo = dr.toString(SqlFunction.getIndex(() => produto.Codigo, dr));
                r.Produto.Nome = dr.toString(SqlFunction.getIndex(() => produto.Nome, dr));
                r.Lucro = r.getLucro;
                r.LucroPercentual = r.getLucroPercentual;
                r.PrecoUnit = r.getPrecoUnitario;
                r.CustoUnit = r.getCustoUnitario;
                return r;
            });
            IEnumerable<VendaTopProdutosRelatorio> ranking;
            // Any order other than Valor, Lucro or Custo ranks by quantity, highest first.
            switch (parameter.OrdemRelatorioTopProduto)
            {
                case OrdemTopProduto.Valor: ranking = list.OrderByDescending(i => i.ValorTotal); break;
                case OrdemTopProduto.Lucro: ranking = list.OrderByDescending(i => i.Lucro); break;
                case OrdemTopProduto.Custo: ranking = list.OrderByDescending(i => i.CustoTotal); break;
                default: ranking = list.OrderByDescending(i => i.Quantidade); break;
            }
            // A TopNumero of zero or less returns every product. With 25 products, 10 returns the
            // 10 highest and 0 returns all 25.
            return (parameter.TopNumero > 0 ? ranking.Take(parameter.TopNumero) : ranking).ToList();
        }
    }
}
