/*
 * Reads, saves and soft-deletes a product's commission band rows. The reads by product skip rows
 * marked deleted, while the lookup by row Ide does not. Deletion only sets the status and the
 * change stamp. Outside the sync bridge, save and delete both stamp a fresh change date and clear
 * SaveWeb. updateProdutoIde repoints rows when a product's Ide is replaced.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// A product's commission bands (by profit margin), saved with the product.
    /// </summary>
    public class Produto_ComissaoBLL
    {
        public static List<Produto_Comissao> listByIdesProduto(List<Guid> produtosIde)
        {
            // An empty id list returns an empty result without querying the database.
            if (!produtosIde.Any()) return new List<Produto_Comissao>();

            var db = new Produto_ComissaoDAL();
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtosIde) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        public static List<Produto_Comissao> listProdutoComissaoByIdes(IEnumerable<Guid> ides)
        {
            // Unlike listByIdesProduto, this lookup has no status filter, so rows marked deleted
            // come back too.
            if (!ides.Any()) return new List<Produto_Comissao>();

            var db = new Produto_ComissaoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        /// <summary>
        /// Inserts or updates the band, stamping the change as a local one.
        /// </summary>
        public static void save(Produto_Comissao obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // As the sync bridge, the incoming Data_Alteracao and SaveWeb are kept as they
            // arrived. Otherwise the row is stamped with the current time and SaveWeb is cleared.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            new Produto_ComissaoDAL().save(obj);
        }

        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Produto_ComissaoDAL();
            // Sets Produto__Ide to the new id on every row whose Produto__Ide equals the old one.
            // The "old" suffix gives the WHERE value its own parameter, so the two ids do not
            // clash.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        /// <summary>
        /// Marks every commission band of the product deleted.
        /// </summary>
        public static void delByProdutoIde(Guid produtoIde)
        {
            var db = new Produto_ComissaoDAL();
            // A soft delete: rows stay in the table with Status set to Apagado, a new change date
            // and SaveWeb cleared. listByIdesProduto stops returning them.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
            };
            db.updateField();
        }
    }
}
