using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendaPorClienteProdutoMovimentoBLL
    {
        /// <summary>
        /// Builds the query both reports share: the product lines of the period's sales (returns
        /// netted) of the operations checked (all when none is), of the customer chosen, of the
        /// products of the classification chosen, with the customer's columns and the quantity
        /// and value summed; each report adds the columns it groups by.
        /// </summary>
        public static RelVendaPorClienteProdutoMovimentoDAL createDAL(RelVendaParameter parameter)
        {
            var db = new RelVendaPorClienteProdutoMovimentoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var cliente = db.tbl.Cli_ForDR;

            db.select = $@"{SqlField.get(() => cliente.Codigo)},
                           {SqlField.get(() => cliente.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => item.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, cliente.TABLE_ALIAS, () => mov.Cli_For__Ide, () => cliente.Ide)}";
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao()) +
                       RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.Classificacao, new Entity.Classificacao_Mercadologica(), db.param);
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }
            db.groupby = $@"{SqlField.tableAndField(() => cliente.Codigo)},
                            {SqlField.tableAndField(() => cliente.Nome)}";
            return db;
        }

        /// <summary>Each customer's products: the quantity and value of each, by customer and product name.</summary>
        public static List<RelVendaPorClienteProdutoMovimento> listPorProduto(RelVendaPorClienteProdutoParameter parameter)
        {
            var db = createDAL(parameter);
            db.select += $@", {SqlField.get(() => db.tbl.ProdutoDR.Codigo)}, {SqlField.get(() => db.tbl.ProdutoDR.Nome)}";
            db.groupby += $@", {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)}, {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)}";
            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Cli_ForDR.Nome)}, {SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome)}";
            return db.listJoinGroupOrderBy(db.tbl.buildIndexPorProduto, db.tbl.fillPorProduto);
        }

        /// <summary>Each customer's movements: the quantity and value of each, by customer name and date.</summary>
        public static List<RelVendaPorClienteProdutoMovimento> listPorMovimento(RelVendaPorClienteMovimentoParameter parameter)
        {
            var db = createDAL(parameter);
            db.select += $@", {SqlField.get(() => db.tbl.MovimentoDR.Data)}, {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)}";
            db.groupby += $@", {SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)}, {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)}";
            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Cli_ForDR.Nome)}, {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Data)}";
            return db.listJoinGroupOrderBy(db.tbl.buildIndexPorMovimento, db.tbl.fillPorMovimento);
        }
    }
}
