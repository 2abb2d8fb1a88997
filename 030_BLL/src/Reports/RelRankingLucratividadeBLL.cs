/*
 * Ranks the products of a branch and period by profitability. One grouped query sums each
 * product's quantity, value and recorded cost over the posted sale and return items, signed so
 * returns subtract; when cost or sale price tables are chosen, their prices for the listed
 * products are applied in memory, and the list is then sorted and numbered from 1.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;

namespace BLL.Reports
{
    public class RelRankingLucratividadeBLL
    {
        /// <summary>
        /// The products sold in the period (returns net against sales) ranked by the order chosen:
        /// profit, quantity or value (highest first) or name. The cost is the one recorded on the
        /// sale unless a cost table is chosen; the unit prices of the cost and sale tables chosen
        /// are shown beside it. A table not chosen (null or empty) is left out.
        /// </summary>
        public static List<RelRankingLucratividade> list(RelRankingLucratividadeParameter parameter)
        {
            var db = new RelRankingLucratividadeDAL();
            // comSinal keeps a field as is on SAIDA items and negates it on any other type, so the
            // sums net returns against sales; e.g. 10 sold and 3 returned sum to a Qtde of 7.
            string comSinal(string campo) => $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {campo} ELSE {campo} * - 1 END";

            db.select = $@"{SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: comSinal(SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: comSinal(SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.Custo, field: comSinal(SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Total_Custo)))}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";
            // Keeps effective, not reversed, not deleted movements of the branch whose operation
            // is a sale or return, by date only within the period, with items of the entry or exit
            // types.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            // Runs after db.param is assigned because it adds the classification's parameters to
            // that list; added earlier, they would be lost when the list is replaced.
            db.where += RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.Classificacao, new Classificacao_Mercadologica(), db.param);

            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)}";

            var list = db.listJoinGroupBy();

            // Runs only with rows and a cost table Ide; a null TabelaPrecoCusto compares as not
            // true and skips it. The block replaces the recorded Custo and sets Lucro and
            // Lucro_Perc from the table price.
            if (list.Any() && parameter.TabelaPrecoCusto?.Ide.isNotEmpty() == true)
            {
                var custos = ProdutoPrecoBLL.listPrecosByTabela(list.Select(i => i.Produto__Ide).ToList(), parameter.TabelaPrecoCusto.Ide);
                foreach (var obj in list)
                {
                    // A product missing from the table costs zero.
                    obj.PrecoCusto = (custos.FirstOrDefault(i => i.Produto__Ide.Equals(obj.Produto__Ide))?.Preco ?? decimal.Zero).getRound();
                    // Cost is the rounded table price times the net quantity; e.g. price 2.50 and
                    // Qtde 4 give Custo 10.
                    obj.Custo = obj.PrecoCusto * obj.Qtde;
                    obj.Lucro = obj.Valor - obj.Custo;
                    // Profit over value in percent, 0 when value is zero or negative, as with
                    // returns exceeding sales; e.g. value 40 and cost 10 give Lucro 30 and 75.
                    obj.Lucro_Perc = obj.Valor > 0 ? obj.Lucro / obj.Valor * 100 : 0;
                }
            }
            // The sale table only fills PrecoVenda; profit stays as set before.
            if (list.Any() && parameter.TabelaPrecoVenda?.Ide.isNotEmpty() == true)
            {
                var vendas = ProdutoPrecoBLL.listPrecosByTabela(list.Select(i => i.Produto__Ide).ToList(), parameter.TabelaPrecoVenda.Ide);
                foreach (var obj in list)
                    obj.PrecoVenda = (vendas.FirstOrDefault(i => i.Produto__Ide.Equals(obj.Produto__Ide))?.Preco ?? decimal.Zero).getRound();
            }

            // Any orderBy besides Nome, Qtde and Valor ranks by profit, highest first.
            if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Nome)) list = list.OrderBy(i => i.Produto__Nome).ToList();
            else if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Qtde)) list = list.OrderByDescending(i => i.Qtde).ToList();
            else if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Valor)) list = list.OrderByDescending(i => i.Valor).ToList();
            else list = list.OrderByDescending(i => i.Lucro).ToList();

            // Ranking is the 1-based position after sorting, so tied products still get distinct
            // numbers in list order.
            for (int i = 0; i < list.Count; i++) list[i].Ranking = i + 1;
            return list;
        }
    }
}
