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
    public class RelNfPorClientesBLL
    {
        /// <summary>
        /// The invoices (NF-e, NFC-e, SAT) of the period's posted sales, each with its customer,
        /// the sale and the invoice's number, series, model and state, of the operations checked
        /// (all when none is), of the customer chosen and of sales holding products of the
        /// classification chosen; by customer code or name, total (highest first) or sequence.
        /// </summary>
        public static List<RelNfPorClientes> list(RelClientesPorNFParameter parameter)
        {
            var db = new RelNfPorClientesDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var nfe = db.tbl.Movimento_NFeDR;
            var cliente = db.tbl.Cli_ForDR;

            // Grouping by every column gives one row per invoice, whatever the products that
            // matched the classification.
            var campos = new List<Expression<Func<int>>>
            {
                () => cliente.Codigo, () => cliente.Nome, () => mov.Data, () => mov.Sequencia, () => mov.Total_Final, () => nfe.Tipo_Documento,
                () => nfe.Serie, () => nfe.Numero_Nota, () => nfe.Codigo_Status, () => nfe.Cancelado, () => nfe.Modelo
            };
            db.select = string.Join(", ", campos.Select(i => SqlField.get(i)));
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => item.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, cliente.TABLE_ALIAS, () => mov.Cli_For__Ide, () => cliente.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, nfe.TABLE_ALIAS, () => mov.Ide, () => nfe.Movimento__Ide)}";
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao()) +
                       RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.Classificacao, new Entity.Classificacao_Mercadologica(), db.param);
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }
            db.groupby = string.Join(", ", campos.Select(i => SqlField.tableAndField(i)));

            var list = db.listJoinGroupBy();
            switch (parameter.Ordem)
            {
                case RelClientesPorNFParameter.ORDEM.NOME: return list.OrderBy(i => i.Cliente__Nome).ThenBy(i => i.Movimento__Data).ToList();
                case RelClientesPorNFParameter.ORDEM.TOTAL: return list.OrderByDescending(i => i.Movimento__Total).ToList();
                case RelClientesPorNFParameter.ORDEM.SEQUENCIA: return list.OrderBy(i => i.Movimento__Sequencia).ToList();
                default: return list.OrderBy(i => i.Cliente__Codigo).ThenBy(i => i.Movimento__Data).ToList();
            }
        }
    }
}
