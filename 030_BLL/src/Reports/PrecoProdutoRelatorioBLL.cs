/*
 * Builds price reports from one shared set of SQL pieces. PrecoProdutoRelatorioBLL's select, join,
 * where and ordem write the product, table and price text. ProdutoPromocaoRelatorioBLL reuses them
 * on its own record and adds the leaflet columns and a date overlap test. where both returns its
 * clause and adds its parameters to the list it is given, so callers pass the db.param of the
 * query that will run that text.
 */
using DAL.DataRecords;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    public class PrecoProdutoRelatorioBLL
    {
        /// <summary>
        /// The prices of the chosen table, one line per product, by code, name or date of change.
        /// </summary>
        public static List<PrecoProdutoRelatorio> list(PrecoProdutoRelatorioParameter parameter)
        {
            var db = new PrecoProdutoRelatorioDAL();
            db.select = select(db.tbl);
            db.join = join(db.tbl);
            db.where = where(db.tbl, db.param, parameter);
            db.orderby = ordem(db.tbl, parameter);
            return db.listJoinOrderBy();
        }

        internal static string select(PrecoProdutoRelatorioDR r) =>
            $@"{SqlField.get(() => r.ProdutoDR.Codigo)}, {SqlField.get(() => r.ProdutoDR.Nome)}, {SqlField.get(() => r.TabelaPrecoDR.Nome)},
               {SqlField.get(() => r.ProdutoPrecoDR.Preco)}, {SqlField.get(() => r.ProdutoPrecoDR.DataAlteracao)}";

        /// <summary>
        /// The join starts from the price record, so each line is one price row. Both joins are
        /// INNER, so a price missing its product or table is left out.
        /// </summary>
        internal static string join(PrecoProdutoRelatorioDR r) =>
            $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, r.ProdutoDR.TABLE_ALIAS, () => r.ProdutoPrecoDR.Produto__Ide, () => r.ProdutoDR.Ide, r.ProdutoPrecoDR.TABLE_ALIAS)}
               {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, r.TabelaPrecoDR.TABLE_ALIAS, () => r.ProdutoPrecoDR.TabelaPreco__Ide, () => r.TabelaPrecoDR.Ide)}";

        /// <summary>The table's price records that are not deleted.</summary>
        internal static string where(PrecoProdutoRelatorioDR r, List<SqlParameter> param, ProdutoPrecoRelatorioParameter parameter)
        {
            param.Add(SqlDbParameter.create(SqlFilter.get(() => r.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, parameter.TabelaPreco.Ide));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => r.ProdutoPrecoDR.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            return $"{SqlFilter.equal(() => r.ProdutoPrecoDR.TabelaPreco__Ide)} AND {SqlFilter.notEqual(() => r.ProdutoPrecoDR.Status)}";
        }

        /// <summary>
        /// Any OrderBy other than NOME or DATA_ALTERACAO sorts by product code. The text carries no
        /// direction, so the order is ascending.
        /// </summary>
        internal static string ordem(PrecoProdutoRelatorioDR r, ProdutoPrecoRelatorioParameter parameter)
        {
            switch (parameter.OrderBy)
            {
                case ProdutoPrecoRelatorioParameter.ORDEM_REL.NOME: return SqlField.tableAndField(() => r.ProdutoDR.Nome);
                case ProdutoPrecoRelatorioParameter.ORDEM_REL.DATA_ALTERACAO: return SqlField.tableAndField(() => r.ProdutoPrecoDR.DataAlteracao);
                default: return SqlField.tableAndField(() => r.ProdutoDR.Codigo);
            }
        }
    }

    public class ProdutoPromocaoRelatorioBLL
    {
        /// <summary>
        /// The products of the chosen table with a leaflet price whose days meet the period, with
        /// their normal price.
        /// </summary>
        public static List<ProdutoPromocaoRelatorio> list(ProdutoPromocaoRelatorioParameter parameter)
        {
            var db = new ProdutoPromocaoRelatorioDAL();
            var preco = db.tbl.PrecoDR.ProdutoPrecoDR;
            db.select = $@"{PrecoProdutoRelatorioBLL.select(db.tbl.PrecoDR)}, {SqlField.get(() => preco.PrecoEncarte)},
                           {SqlField.get(() => preco.EncarteInicio)}, {SqlField.get(() => preco.EncarteFim)}";
            db.join = PrecoProdutoRelatorioBLL.join(db.tbl.PrecoDR);
            // A leaflet is kept when its days overlap the period: it starts no later than the
            // period's last day and ends no earlier than its first. For a period of days 10 to 12,
            // a leaflet of days 12 to 20 is kept. A leaflet of days 1 to 9 is dropped because it
            // ends before day 10.
            db.where = $@"{PrecoProdutoRelatorioBLL.where(db.tbl.PrecoDR, db.param, parameter)} AND {SqlField.tableAndField(() => preco.PrecoEncarte)} > 0
                          AND {SqlField.tableAndField(() => preco.EncarteInicio)} <= {SqlFilter.get(() => preco.EncarteInicio)}
                          AND {SqlField.tableAndField(() => preco.EncarteFim)} >= {SqlFilter.get(() => preco.EncarteFim)}";
            // The parameter named after EncarteInicio holds the period's end, and the one named
            // after EncarteFim holds its start, because each takes the name of the field it is
            // compared with. The end goes through endOfDay, and Date cuts the start to midnight.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => preco.EncarteInicio), SqlDbType.DateTime, parameter.Data.EndDate.endOfDay()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => preco.EncarteFim), SqlDbType.DateTime, parameter.Data.StartDate.Date));
            db.orderby = PrecoProdutoRelatorioBLL.ordem(db.tbl.PrecoDR, parameter);
            return db.listJoinOrderBy();
        }
    }
}
