using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// The product lines of the customer's movements dated in the period (either bound may be
        /// left at the default date), of the line type given (S, E, ...; empty is every type), each
        /// with its product: the products tab of the customer register.
        /// </summary>
        public static IQueryable<Movimento_Produto> listByCliente(DateTime dataIN, DateTime dataFN, string tipo, Guid cliente)
        {
            var db = createDalJoinProduto();
            // The line's sequence is its movement's, which the line's own row does not hold.
            db.select += $", {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)}";
            db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            var mov = new DAL.DataRecords.MovimentoDR();
            string subquery = "SELECT " + SqlField.onlyField(() => mov.Ide) + " FROM " + mov.TABLE_NAME + " WHERE " + SqlField.onlyField(() => mov.Cli_For__Ide) + " = @ClienteMovimentoProduto";
            db.param = new List<SqlParameter> { SqlDbParameter.create("@ClienteMovimentoProduto", SqlDbType.UniqueIdentifier, cliente) };
            if (dataIN.isNotDefaultDate())
            {
                subquery += " AND " + SqlField.onlyField(() => mov.Data) + " >= @DataINMovimentoProduto";
                db.param.Add(SqlDbParameter.create("@DataINMovimentoProduto", SqlDbType.DateTime, dataIN.Date));
            }
            if (dataFN.isNotDefaultDate())
            {
                subquery += " AND " + SqlField.onlyField(() => mov.Data) + " <= @DataFNMovimentoProduto";
                db.param.Add(SqlDbParameter.create("@DataFNMovimentoProduto", SqlDbType.DateTime, dataFN.endOfDay()));
            }
            db.where = SqlField.tableAndField(() => db.tbl.Movimento__Ide) + " IN (" + subquery + ")";
            if (tipo.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }
            return db.listJoin<Movimento_Produto>(dr => { db.tbl.buildIndexJoinProduto(dr); db.tbl.ProdutoDR.Unidade_VendaDR.buildIndex(dr); db.tbl.MovimentoDR.Sequencia = SqlFunction.getIndex<int>(() => db.tbl.MovimentoDR.Sequencia, dr); }, dr =>
            {
                var item = db.tbl.fillJoinProduto(dr);
                item.Produto.Unidade = db.tbl.ProdutoDR.Unidade_VendaDR.fill(dr);
                item.Sequencia = dr.toInt(db.tbl.MovimentoDR.Sequencia);
                return item;
            }).AsQueryable();
        }
    }
}
