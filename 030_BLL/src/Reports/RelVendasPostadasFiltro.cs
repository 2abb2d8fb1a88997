using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Collections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// What the product, customer and commission reports add to RelVendasFiltro's posted sales:
    /// their product lines, the posting date in place of the movement's, and the commission
    /// reports' seller and product.
    /// </summary>
    static class RelVendasPostadasFiltro
    {
        /// <summary>
        /// The entry or exit product lines of the branch's posted sales and returns
        /// (RelVendasFiltro.vendas) of the operations given, dated (by their posting date with
        /// porEfetivacao) within the period's days. Its parameters go into param.
        /// </summary>
        public static string vendas(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, List<SqlParameter> param, ReportBaseColletion reportBase, List<int> operacoes, bool porEfetivacao = false)
        {
            var where = RelVendasFiltro.vendas(mov, param, reportBase, operacoes, RelVendasFiltro.vendaOuDevolucao(), porData: !porEfetivacao) +
                        $" AND {SqlFilter.inForString(() => item.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            if (porEfetivacao)
                where += $" AND {RelVendasFiltro.periodo(() => mov.Efetivado_Data, param, reportBase.DateRange.StartDate, reportBase.DateRange.EndDate)}";
            return where;
        }

        /// <summary>
        /// The sales of a commission report: by their posting date when the date type is the
        /// posting one (Data e hora efetivado), else by their date; of the seller chosen (in the
        /// item's seller field given, the first seller's by default) and of the product chosen.
        /// </summary>
        public static string comissoes(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, List<SqlParameter> param, Entity.Parameters.Reports.Comercial.RelComissaoParameter parameter, Expression<Func<int>> vendedor = null)
        {
            vendedor = vendedor ?? (() => item.Vendedor__Ide);
            var where = vendas(mov, item, param, parameter.ReportBase, new List<int>(), parameter.TipoData.Equals(TipoData.DataHoraEfetivado));
            if (parameter.Vendedor?.Ide.isNotEmpty() == true)
            {
                where += $" AND {SqlFilter.equal(vendedor)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(vendedor), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.Produto?.Ide.isNotEmpty() == true)
            {
                where += $" AND {SqlFilter.equal(() => item.Produto__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Produto__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }
            return where;
        }
    }
}
