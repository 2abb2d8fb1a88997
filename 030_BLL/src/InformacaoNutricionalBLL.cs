/*
 * Reads, saves and deletes nutrition-facts rows by their Ide through the DAL. save inserts or
 * updates depending on whether valNotExists finds a row with that Ide, get skips rows marked
 * deleted, and del only marks the row deleted before saving it again.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// A product's nutrition facts (saved with the product; removed when the product has none).
    /// </summary>
    public class InformacaoNutricionalBLL
    {
        public static bool valNotExists(InformacaoNutricional obj)
        {
            var db = new InformacaoNutricionalDAL();
            // No Status filter, so a row marked deleted still counts as existing.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(InformacaoNutricional obj)
        {
            var db = new InformacaoNutricionalDAL();
            // The Ide is set before the existence check, so a new object gets a fresh Ide, matches
            // no row and is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // During a Bridge sync, the incoming change date is kept.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static InformacaoNutricional get(Guid ide)
        {
            var db = new InformacaoNutricionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Marks the nutrition facts deleted.
        /// </summary>
        public static void del(InformacaoNutricional obj)
        {
            obj.Status = Registro.Status.Apagado.toInt();
            // The row already exists, so save updates it and stamps its change date.
            save(obj);
        }
    }
}
