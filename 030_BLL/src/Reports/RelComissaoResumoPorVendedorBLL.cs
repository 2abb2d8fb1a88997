/*
 * Builds each seller's commission summary by running the same grouped query once per seller place
 * on the items. The first place uses Comissao and the second uses ComissaoVendedor2. The result is
 * either one pass or both passes merged. listVendedor swaps only the field expressions for the
 * join, the commission sum and the comissoes filter, so both passes give rows of one shape.
 * Merging and ordering happen in memory after the queries run.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.GalnoVia;
using Entity.Parameters.Reports.Comercial;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;
using VendedorForComissaoEnumerator = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator;

namespace BLL.Reports
{
    public class RelComissaoResumoPorVendedorBLL
    {
        /// <summary>
        /// Each seller's summary for the period (returns netted): the sales made, the pieces, the
        /// value sold and the commission, of the seller and the product chosen. VendedoresForComissao
        /// chooses the items' first seller, the second, or (any other value) both, a seller in both
        /// places summed into one row. By value or pieces (highest first), code, or name.
        /// </summary>
        public static List<RelComissaoResumoPorVendedor> list(RelComissaoResumoPorVendedorParameter parameter)
        {
            List<RelComissaoResumoPorVendedor> list;
            // VendedoresForComissao is compared with each enumerator's int value. Vendedor1 runs
            // only the first place, and Vendedor2 only the second.
            if (parameter.VendedoresForComissao.Equals(VendedorForComissaoEnumerator.Vendedor1.toInt())) list = listVendedor(parameter, false);
            else if (parameter.VendedoresForComissao.Equals(VendedorForComissaoEnumerator.Vendedor2.toInt())) list = listVendedor(parameter, true);
            else
            {
                // Both passes' rows are grouped by seller Ide and summed. A seller with 3 sales
                // worth 300 in the first place and 1 sale worth 50 in the second gets one row of 4
                // sales and 350. That row is dated on the earlier of the two first days, and
                // branch, code and name come from the group's first row.
                list = listVendedor(parameter, false).Concat(listVendedor(parameter, true)).GroupBy(i => i.Vendedor__Ide).Select(i => new RelComissaoResumoPorVendedor
                {
                    Data = i.Min(j => j.Data),
                    Filial__Codigo = i.First().Filial__Codigo,
                    Vendedor__Ide = i.Key,
                    Vendedor__Codigo = i.First().Vendedor__Codigo,
                    Vendedor__Nome = i.First().Vendedor__Nome,
                    QtdeVendas = i.Sum(j => j.QtdeVendas),
                    QtdePecasVendidas = i.Sum(j => j.QtdePecasVendidas),
                    ValorTotalVendido = i.Sum(j => j.ValorTotalVendido),
                    ValorComissaoTotal = i.Sum(j => j.ValorComissaoTotal)
                }).ToList();
            }

            // OrderBy is compared with the ORDEM values as ints. Any value other than Valor,
            // Quantidade or Codigo sorts by name.
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Valor.toInt())) return list.OrderByDescending(i => i.ValorTotalVendido).ToList();
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Quantidade.toInt())) return list.OrderByDescending(i => i.QtdePecasVendidas).ToList();
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Codigo.toInt())) return list.OrderBy(i => i.Vendedor__Codigo).ToList();
            return list.OrderBy(i => i.Vendedor__Nome).ToList();
        }

        /// <summary>
        /// The first (or, with segundo, the second) sellers' rows: the sales counted once each
        /// (returns not counted), pieces, value and that place's commission summed with the
        /// sale-or-return sign; Data is the first day sold in the period.
        /// </summary>
        static List<RelComissaoResumoPorVendedor> listVendedor(RelComissaoResumoPorVendedorParameter parameter, bool segundo)
        {
            var db = new RelComissaoResumoPorVendedorDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var vendedor = db.tbl.FuncionarioDR;
            // The place chooses both the seller field, which serves the join and the filter, and
            // the commission field that is summed.
            Expression<Func<int>> campoVendedor = segundo ? (Expression<Func<int>>)(() => item.Vendedor2__Ide) : () => item.Vendedor__Ide;
            Expression<Func<int>> campoComissao = segundo ? (Expression<Func<int>>)(() => item.ComissaoVendedor2) : () => item.Comissao;

            // Sales are counted as distinct movement Ides, and only when the movement type is the
            // SAIDA description. A sale with 3 of the seller's items counts once, and a return
            // gives NULL, which COUNT skips.
            db.select = $@"MIN({SqlFunction.castToDate(() => mov.Data)}) AS {SqlField.asTableAndField(() => db.tbl.Data)},
                           {SqlField.get(() => mov.Filial__Codigo)},
                           {SqlField.get(() => vendedor.Ide)},
                           {SqlField.get(() => vendedor.Codigo)},
                           {SqlField.get(() => vendedor.Nome)},
                           {SqlFunction.getCount(() => db.tbl.QtdeVendas, field: $"DISTINCT CASE WHEN {SqlField.tableAndField(() => mov.Tipo)} = '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => mov.Ide)} END")},
                           {SqlFunction.getSum(() => db.tbl.QtdePecasVendidas, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.ValorTotalVendido, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.ValorComissaoTotal, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(campoComissao)))}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, vendedor.TABLE_ALIAS, campoVendedor, () => vendedor.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter, campoVendedor);
            // The group includes the branch code, so in a single-place pass a seller who sold in
            // two branches gets one row per branch.
            db.groupby = $@"{SqlField.tableAndField(() => mov.Filial__Codigo)},
                            {SqlField.tableAndField(() => vendedor.Ide)},
                            {SqlField.tableAndField(() => vendedor.Codigo)},
                            {SqlField.tableAndField(() => vendedor.Nome)}";
            return db.listJoinGroupBy();
        }
    }
}
