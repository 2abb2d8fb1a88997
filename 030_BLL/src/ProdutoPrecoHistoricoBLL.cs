/*
 * Reads a product's price history for one price table. The history rows are joined to their
 * movement and movement line and filtered by product, table and not-deleted status, then sorted
 * newest first in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public class ProdutoPrecoHistoricoBLL
    {
        /// <summary>The prices the product took in the movements of the price table (one per movement line), the latest first.</summary>
        public static List<ProdutoPrecoHistorico> list(Guid produtoIde, Guid tabelaPrecoIde)
        {
            var db = new ProdutoPrecoHistoricoDAL();
            db.select = db.tbl.allFields();
            // The filters below read columns of Movimento_ProdutoDR and MovimentoDR, so the WHERE
            // clause relies on this join being in place.
            db.join = db.tbl.joinDefultMovimento();
            // A row is kept only if neither its movement line nor its movement is marked deleted.
            // The four conditions pair, in order, with the four parameters below.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Produto__Ide)} AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Tabela_Preco__Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Movimento_ProdutoDR.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Tabela_Preco__Ide), SqlDbType.UniqueIdentifier, tabelaPrecoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            // Sorting happens after the rows are read, not in SQL. For example, rows dated the
            // 10th, 3rd and 15th come back as 15th, 10th, 3rd.
            return db.listJoin().OrderByDescending(i => i.Data).ToList();
        }
    }
}
