/*
 * Saves, soft-deletes and lists a supplier's default price-table entries through
 * CliForTabelaPrecoPadraoDAL. Existence is checked by Ide, and the listing joins each entry to its
 * price table.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The price tables (with their margin) a supplier's products get by default when an invoice
    /// of that supplier is imported.
    /// </summary>
    public class CliForTabelaPrecoPadraoBLL
    {
        public static bool valNotExists(CliForTabelaPrecoPadrao obj)
        {
            var db = new CliForTabelaPrecoPadraoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(CliForTabelaPrecoPadrao obj)
        {
            // Both links are required before anything is written; the Ide is generated only after
            // these checks pass.
            if (obj.CliFor__Ide.isEmpty()) throw new ExceptionFP("Fornecedor é obrigatório.");
            if (obj.TabelaPreco__Ide.isEmpty()) throw new ExceptionFP("Tabela de preço é obrigatória.");

            var db = new CliForTabelaPrecoPadraoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            // Whether to insert or update depends only on a row with this Ide existing, so a
            // deleted entry that is saved again is updated in place.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void del(Guid ide)
        {
            var db = new CliForTabelaPrecoPadraoDAL();
            // Only Status and DataAlteracao of the one row are updated, as a soft delete. Unlike
            // save, DataAlteracao is set to now even under the sync bridge.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao);
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
            };
            db.updateField();
        }

        public static List<CliForTabelaPrecoPadrao> listJoinTabelaPreco(Guid cliFor)
        {
            var db = new CliForTabelaPrecoPadraoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            // This is an inner join, so an entry whose price-table row is not found is left out.
            // Only the entry's own status is filtered, not the price table's.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.CliFor__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CliFor__Ide), SqlDbType.UniqueIdentifier, cliFor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoin();
        }
    }
}
