/*
 * Stores and reads the per-eye lines of customers' eyeglass prescriptions and computes the
 * near-vision sphere. save inserts or updates by Ide, the lists skip rows marked Apagado, and del
 * only marks a row deleted through a field update.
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
    /// The lines (one per eye) of a customer's eyeglass prescription.
    /// </summary>
    public class PessoaReceituarioDetalhesBLL
    {
        /// <summary>
        /// The near-vision sphere: the distance sphere plus the addition.
        /// </summary>
        public static decimal calcularEsfericoPerto(decimal esfericoLonge, decimal adicao) => esfericoLonge + adicao;

        /// <summary>
        /// Checks by Ide alone, deleted rows included; save uses it to choose insert or update.
        /// </summary>
        public static bool valNotExists(PessoaReceituarioDetalhes obj)
        {
            var db = new PessoaReceituarioDetalhesDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(PessoaReceituarioDetalhes obj)
        {
            var db = new PessoaReceituarioDetalhesDAL();
            // A missing Ide is generated first, so a new line is inserted because no row has that
            // Ide yet.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Only DataAlteracao is stamped, and only outside a bridge sync, so synced lines keep
            // the date they arrived with.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static List<PessoaReceituarioDetalhes> listByPessoaReceituario(Guid pessoaReceituario) => listByPessoaReceituario(new List<Guid> { pessoaReceituario });

        public static List<PessoaReceituarioDetalhes> listByPessoaReceituario(List<Guid> pessoaReceituarios)
        {
            // An empty list returns at once, so no IN filter is built with no values.
            if (!pessoaReceituarios.Any()) return new List<PessoaReceituarioDetalhes>();

            var db = new PessoaReceituarioDetalhesDAL();
            // The prescription ids are written into the IN filter itself; only Status travels as a
            // parameter.
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.PessoaReceituario__Ide, pessoaReceituarios) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        public static void del(Guid ide)
        {
            var db = new PessoaReceituarioDetalhesDAL();
            // Only Status and DataAlteracao are updated; the date is stamped even during a bridge
            // sync, unlike save.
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
    }
}
