/*
 * Lists commissioned customers' sales by running the same grouped query twice, once for each
 * commissioned customer place on the movement. listComissionado swaps the customer field on the
 * movement and the commission field on the items. The customer field serves both the join and the
 * optional filter. The two results are appended and then sorted in memory.
 */
using DAL.DataRecords.Reports;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelComissoesClienteComissionadoBLL
    {
        /// <summary>
        /// The period's sales (returns netted) of each commissioned customer, in either of a
        /// sale's two commissioned customer places (ClienteComissionado1 with the items'
        /// ValorComissaoComissionado1, ClienteComissionado2 with ValorComissaoComissionado2): the
        /// sale, its customer, its value and the commission owed; of the commissioned customer
        /// chosen; by commissioned customer's name and date.
        /// </summary>
        public static List<RelComissoesClienteComissionado> list(RelComissaoClienteComissionadoParameter parameter)
        {
            var list = listComissionado(parameter, false);
            // The lists are appended, not merged. A customer holding both places on one sale gets
            // two rows for it, one from each pass.
            list.AddRange(listComissionado(parameter, true));
            // OrderBy and ThenBy are stable sorts, so rows with the same name and date keep the
            // first pass's rows ahead of the second's.
            return list.OrderBy(i => i.Comissionado__Nome).ThenBy(i => i.Data).ToList();
        }

        static List<RelComissoesClienteComissionado> listComissionado(RelComissaoClienteComissionadoParameter parameter, bool segundo)
        {
            var db = new RelComissoesClienteComissionadoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var comissionado = db.tbl.ComissionadoDR;
            // The commissioned customer is joined and read under this alias, which keeps its
            // fields apart from the sale's customer read through Cli_ForDR.
            const string alias = RelComissoesClienteComissionadoDR.ALIAS_COMISSIONADO;
            // The place's fields: the first or the second commissioned customer and its commission.
            Expression<Func<int>> campoComissionado = segundo ? (Expression<Func<int>>)(() => mov.ClienteComissionado2__Ide) : () => mov.ClienteComissionado1__Ide;
            Expression<Func<int>> campoComissao = segundo ? (Expression<Func<int>>)(() => item.ValorComissaoComissionado2) : () => item.ValorComissaoComissionado1;

            db.select = $@"{SqlField.get(() => comissionado.Codigo, alias)},
                           {SqlField.get(() => comissionado.Nome, alias)},
                           {SqlField.get(() => mov.Data)},
                           {SqlField.get(() => mov.Sequencia)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.Comissao, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(campoComissao)))}";
            // The commissioned customer join is INNER, so a sale with no customer in this place
            // drops out of the pass. The sale's own customer is LEFT joined, so a sale without one
            // stays, with no customer name.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, comissionado.TABLE_ALIAS, campoComissionado, () => comissionado.Ide, customJoinField: alias)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => mov.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter);
            // The chosen customer is matched on this place's field, so each pass keeps only the
            // sales where that customer holds the place.
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(campoComissionado)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(campoComissionado), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }
            // Grouping by the sale's date and sequence, with both names, gives one row per sale
            // and commissioned customer. Each row sums that sale's item values and commissions.
            db.groupby = $@"{SqlField.tableAndField(() => comissionado.Codigo, alias)},
                            {SqlField.tableAndField(() => comissionado.Nome, alias)},
                            {SqlField.tableAndField(() => mov.Data)},
                            {SqlField.tableAndField(() => mov.Sequencia)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)}";
            return db.listJoinGroupBy();
        }
    }
}
