using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendaProdutoAbcBLL
    {
        /// <summary>
        /// Each product's quantity and value sold in the period, net of returns, of the operations,
        /// seller and product chosen, ranked by quantity or by value (highest first) and classed
        /// A, B or C by its running share of the ranked total, as RelVendaPorClienteAbcBLL classes
        /// the customers.
        /// </summary>
        public static List<RelVendaProdutoAbc> list(RelVendaPorProdutoAbcParameter parameter)
        {
            if (parameter.ClasseA > 98) throw new ExceptionFP("Classificação A não pode ser superior a 98");
            if (parameter.ClasseB < parameter.ClasseA) throw new ExceptionFP("Classificação B não pode ser menor que A");

            var db = new RelVendaProdutoAbcDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;
            bool porValor = parameter.Ordem.Equals(RelVendaParameter.ORDEM_REL_VENDA.VALOR);

            db.select = $@"{RelVendasFiltro.produto(prod)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.ValorTotal, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide);
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao());
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.Produto.getCodigo.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Codigo), SqlDbType.VarChar, parameter.Produto.getCodigo));
            }
            db.groupby = RelVendasFiltro.produto(prod, agrupar: true);
            db.orderby = porValor ? SqlOrderBy.descendingOnlyField(() => db.tbl.ValorTotal) : SqlOrderBy.descendingOnlyField(() => db.tbl.Qtde);

            var lista = db.listJoinGroupOrderBy();
            decimal total = porValor ? lista.Sum(i => i.ValorTotal) : lista.Sum(i => i.Qtde), acumulado = 0;
            // The running share of the total so far, in percent: a product is A while it stays below
            // ClasseA, B below ClasseB, C after.
            foreach (var produto in lista)
            {
                acumulado += porValor ? produto.ValorTotal : produto.Qtde;
                if (total > 0)
                {
                    decimal perc = acumulado / total * 100;
                    produto.Classificacao = perc < parameter.ClasseA ? "A" : perc < parameter.ClasseB ? "B" : "C";
                }
            }
            return lista;
        }
    }
}
