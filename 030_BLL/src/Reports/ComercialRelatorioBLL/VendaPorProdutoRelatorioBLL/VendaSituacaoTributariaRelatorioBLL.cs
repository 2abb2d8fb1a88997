/*
 * Each product line is joined to its movement and its product. The SQL groups by product code and
 * name, and the sort happens in memory on the returned rows.
 */
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL
{
    public class VendaSituacaoTributariaRelatorioBLL
    {
        /// <summary>
        /// Each product's sales in the period (returns netted): the quantity, the value and the
        /// ICMS-ST, retained ST and effective ICMS bases and values of its lines, of the product and
        /// classification chosen; by code or name, or by quantity or value (highest first).
        /// </summary>
        public static List<VendaSituacaoTributariaRelatorio> list(VendaSituacaoTributariaRelatorioParameter parameter)
        {
            var db = new VendaSituacaoTributariaRelatorioDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var produto = db.tbl.ProdutoDR;
            // Each total runs its line field through RelVendasFiltro.comSinal with the movement,
            // so return lines subtract from the sums.
            string soma(System.Linq.Expressions.Expression<System.Func<int>> alias, System.Linq.Expressions.Expression<System.Func<int>> campo)
                => SqlFunction.getSum(alias, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(campo)));

            db.select = $@"{SqlField.get(() => produto.Codigo)},
                           {SqlField.get(() => produto.Nome)},
                           {soma(() => db.tbl.Quantidade, () => item.Qtde)},
                           {soma(() => db.tbl.ValorTotal, () => item.Valor_Final)},
                           {soma(() => db.tbl.BaseIcmsSt, () => item.Base_ICMS_ST)},
                           {soma(() => db.tbl.ValorIcmsSt, () => item.Valor_ICMS_ST)},
                           {soma(() => db.tbl.BaseIcmsStRet, () => item.Base_ICMS_ST_Ret)},
                           {soma(() => db.tbl.ValorIcmsStRet, () => item.Valor_ICMS_ST_Ret)},
                           {soma(() => db.tbl.IcmsEfetivoBc, () => item.IcmsEfetivoBc)},
                           {soma(() => db.tbl.IcmsEfetivoValor, () => item.IcmsEfetivoValor)}";
            // The product join supplies the code and name that both the select and the grouping
            // use.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, produto.TABLE_ALIAS, () => item.Produto__Ide, () => produto.Ide)}";
            // The posted sales condition and the classification condition are concatenated into
            // one string. Both helpers add their own parameters to db.param.
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao()) +
                       RelFiltroProduto.where(produto, parameter.Classificacao, new Entity.Classificacao_Mercadologica(), db.param);
            // A null product, or one with an empty Ide, leaves every product in.
            if (parameter.Produto?.Ide.isNotEmpty() == true)
            {
                db.where += $" AND {SqlFilter.equal(() => item.Produto__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Produto__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }
            // Code and name are the only columns selected without a sum, so they are what the
            // query groups by.
            db.groupby = $@"{SqlField.tableAndField(() => produto.Codigo)},
                            {SqlField.tableAndField(() => produto.Nome)}";

            var list = db.listJoinGroupBy();
            // QTDE and VALOR sort highest first. NOME sorts by name, and any other order by
            // product code.
            switch (parameter.Ordem)
            {
                case RelVendaParameter.ORDEM_REL_VENDA.QTDE: return list.OrderByDescending(i => i.Quantidade).ToList();
                case RelVendaParameter.ORDEM_REL_VENDA.VALOR: return list.OrderByDescending(i => i.ValorTotal).ToList();
                case RelVendaParameter.ORDEM_REL_VENDA.NOME: return list.OrderBy(i => i.Produto.Nome).ToList();
                default: return list.OrderBy(i => i.Produto.Codigo).ToList();
            }
        }
    }
}
