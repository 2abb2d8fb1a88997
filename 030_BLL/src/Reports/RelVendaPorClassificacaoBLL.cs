/*
 * Builds one grouped SQL query over sale item lines joined to their movement, their product and
 * the chosen classification level, then may re-sort the rows in memory. The switch chooses a join
 * and the level's code and name column expressions, and those same expressions feed the select,
 * the group by and the order by. Quantity and value go through comSinal, so a return's line
 * subtracts what a sale's line adds.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;

namespace BLL.Reports
{
    public class RelVendaPorClassificacaoBLL
    {
        /// <summary>
        /// The quantity and value sold in the period, net of returns, per class of the level the
        /// report groups by (class, subclass, group, family or brand; any other throws), by name or by
        /// quantity or value (highest first).
        /// </summary>
        public static List<RelVendaPorClassificacao> list(RelVendaPorClassificacaoParameter parameter)
        {
            var db = new RelVendaPorClassificacaoDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;

            // The level's table, joined on the product's code (on its Ide for the brand), and its
            // code and name.
            string joinClassificacao, codigo, nome;
            switch (parameter.Agrupamento)
            {
                case RelVendaPorClassificacao.AGRUPAMENTO.CLASSE:
                    // A LEFT join keeps products that have no class; their rows fall into one
                    // group whose code and name are null, which the select turns into 0 and an
                    // empty name.
                    joinClassificacao = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, prod.ClasseDR.TABLE_ALIAS, () => prod.Classe, () => prod.ClasseDR.Codigo);
                    codigo = SqlField.tableAndField(() => prod.ClasseDR.Codigo); nome = SqlField.tableAndField(() => prod.ClasseDR.Nome);
                    break;
                case RelVendaPorClassificacao.AGRUPAMENTO.SUBCLASSE:
                    joinClassificacao = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, prod.SubclasseDR.TABLE_ALIAS, () => prod.Subclasse, () => prod.SubclasseDR.Codigo);
                    codigo = SqlField.tableAndField(() => prod.SubclasseDR.Codigo); nome = SqlField.tableAndField(() => prod.SubclasseDR.Nome);
                    break;
                case RelVendaPorClassificacao.AGRUPAMENTO.GRUPO:
                    joinClassificacao = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, prod.GrupoDR.TABLE_ALIAS, () => prod.Grupo, () => prod.GrupoDR.Codigo);
                    codigo = SqlField.tableAndField(() => prod.GrupoDR.Codigo); nome = SqlField.tableAndField(() => prod.GrupoDR.Nome);
                    break;
                case RelVendaPorClassificacao.AGRUPAMENTO.FAMILIA:
                    joinClassificacao = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, prod.FamiliaDR.TABLE_ALIAS, () => prod.Familia, () => prod.FamiliaDR.Codigo);
                    codigo = SqlField.tableAndField(() => prod.FamiliaDR.Codigo); nome = SqlField.tableAndField(() => prod.FamiliaDR.Nome);
                    break;
                case RelVendaPorClassificacao.AGRUPAMENTO.MARCA:
                    // The brand is joined on its Ide, but the grouped and shown code is still its
                    // Codigo.
                    joinClassificacao = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, prod.MarcaDR.TABLE_ALIAS, () => prod.Marca, () => prod.MarcaDR.Ide);
                    codigo = SqlField.tableAndField(() => prod.MarcaDR.Codigo); nome = SqlField.tableAndField(() => prod.MarcaDR.Nome);
                    break;
                // Reached before any query is built, so an unknown level runs nothing.
                default: throw new ExceptionFP("Selecione um agrupamento válido");
            }

            // The COALESCE applies only to the selected columns, while the group by uses the raw
            // expressions, so all the lines with no class still form a single group.
            db.select = $@"COALESCE({codigo}, 0) AS {SqlField.asTableAndField(() => db.tbl.Codigo)}, COALESCE({nome}, '') AS {SqlField.asTableAndField(() => db.tbl.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide) + "\r\n" + joinClassificacao;
            // No operation codes are passed here, only an empty list.
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, new List<int>());
            db.groupby = $"{codigo}, {nome}";
            // Name order is the SQL default; the two re-sorts below start from it.
            db.orderby = nome;

            var lista = db.listJoinGroupOrderBy();
            // LINQ's OrderByDescending is stable, so classes with equal quantity keep their name
            // order: two classes with Qtde 5 stay in name order.
            if (parameter.orderBy.Equals(RelVendaPorClassificacaoParameter.ORDERBY.QTDE)) return lista.OrderByDescending(i => i.Qtde).ToList();
            if (parameter.orderBy.Equals(RelVendaPorClassificacaoParameter.ORDERBY.VALOR)) return lista.OrderByDescending(i => i.Valor).ToList();
            // Any other orderBy value returns the rows in the query's name order.
            return lista;
        }
    }
}
