/*
 * Lists the prices of one table that changed within a date range and are not Apagado. Their
 * products are then loaded in one batch by distinct Ide and attached to the prices, and the list
 * is sorted by product code.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoPrecoBLL
    {
        /// <summary>The prices of the table changed in the period, with their products, by product code.</summary>
        public static List<ProdutoPreco> listByTabelaAlteradosNoPeriodo(TabelaPreco tabela, DateRangeVr periodo)
        {
            periodo.isValidRange();
            var db = new DAL.ProdutoPrecoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.TabelaPreco__Ide)} AND {SqlFilter.between(() => db.tbl.DataAlteracao)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            // The range covers whole days: StartDate is cut to midnight and EndDate becomes its
            // last tick. A period from day 1 to day 3 therefore matches from 00:00 on day 1 up to
            // the last tick of day 3.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabela.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, periodo.StartDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, periodo.EndDate.Date.AddDays(1).AddTicks(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            var precos = db.list();
            // When no price matched, no product query is made.
            var produtos = precos.Any() ? ProdutoBLL.listProdutosByIde(precos.Select(i => i.Produto__Ide).Distinct().ToList()) : new List<Produto>();
            // A price whose product was not loaded gets an empty Produto instead of null, and
            // every price is pointed at the table passed in.
            precos.ForEach(i => { i.Produto = produtos.FirstOrDefault(j => j.Ide.Equals(i.Produto__Ide)) ?? new Produto(); i.TabelaPreco = tabela; });
            return precos.OrderBy(i => i.Produto__Codigo).ToList();
        }
    }
}
