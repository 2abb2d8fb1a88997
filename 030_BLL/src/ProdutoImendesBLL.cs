/*
 * Reads and writes a product's IMendes record. save gives the record an Ide if it has none, stamps
 * its change date, then inserts or updates it depending on whether a row with that Ide already
 * exists. getByProduto fetches the record by its product Ide.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The IMendes (tax classification service) data of a product: when it was sent, returned and
    /// why a product came back.
    /// </summary>
    public class ProdutoImendesBLL
    {
        public static bool valNotExists(ProdutoImendes obj)
        {
            var db = new ProdutoImendesDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(ProdutoImendes obj)
        {
            var db = new ProdutoImendesDAL();
            // The Ide is generated before the existence check, so a record that came in with an
            // empty Ide finds no row and is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Under the sync bridge, the DataAlteracao already on obj is kept instead of being
            // replaced by the local time.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static ProdutoImendes getByProduto(Guid produtoIde)
        {
            var db = new ProdutoImendesDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde) };
            return db.get();
        }
    }
}
