/*
 * Keeps each employee's favourite report marks through FuncionarioRelatorioFavoritoDAL, every
 * method building its WHERE text and parameter list on a fresh DAL instance. save gives the record
 * an Ide when it has none, validates it, stamps the change date, then inserts or updates depending
 * on whether that Ide is already stored. del reads the record with get and writes it back through
 * save with the Apagado status, so a removed favourite stays in the table. Every read except the
 * existence check skips rows with that status.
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
    /// The reports (and report groupings) each employee marks as favourite: a fixed report by its
    /// code (RelatorioId) or a custom report by its Ide. Removing one marks it deleted.
    /// </summary>
    public class FuncionarioRelatorioFavoritoBLL
    {
        /// <summary>
        /// Either a fixed report code or a custom report Ide satisfies the second rule, and a
        /// record carrying both passes as well; each failure throws ExceptionFP with a user-facing
        /// message.
        /// </summary>
        public static void isValid(FuncionarioRelatorioFavorito obj)
        {
            if (obj.Funcionario__Ide.isEmpty())
                throw new ExceptionFP("Funcionário é obrigatório.");

            if (obj.RelatorioId.isZero() && obj.CustomReport__Ide.isEmpty())
                throw new ExceptionFP("Relatório é obrigatório.");
        }

        /// <summary>
        /// Matches on Ide alone, without the status filter, so a row already marked Apagado still
        /// counts as existing and save updates it instead of inserting a second row with the same
        /// Ide.
        /// </summary>
        public static bool valNotExists(FuncionarioRelatorioFavorito obj)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(FuncionarioRelatorioFavorito obj)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            // The Ide is filled before the existence check, so a brand-new object gets a fresh
            // Guid that valNotExists cannot find and save takes the insert path.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // On a sync bridge login the DataAlteracao the object already carries is kept as is;
            // otherwise it is replaced with the local current time.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void del(Guid ide)
        {
            // get skips Apagado rows, so an unknown or already deleted Ide yields a record with an
            // empty Ide, and the method returns here without touching the database.
            var obj = get(ide);
            if (obj.Ide.isEmpty()) return;

            // The soft delete reuses save, so the change date is stamped as for any edit, and the
            // existing Ide always sends it down the update path.
            obj.Status = Registro.Status.Apagado.toInt();
            save(obj);
        }

        /// <summary>
        /// Only non-deleted rows are returned, which is what lets del detect a repeated delete.
        /// </summary>
        public static FuncionarioRelatorioFavorito get(Guid ide)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// The employee's favourite for the fixed report (or grouping) of that code; an empty one
        /// (no Ide) when it is not a favourite.
        /// </summary>
        public static FuncionarioRelatorioFavorito get(Guid funcionario, int relatorioId)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Funcionario__Ide) + ") AND (" + SqlFilter.equal(() => db.tbl.RelatorioId) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), SqlDbType.UniqueIdentifier, funcionario),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelatorioId), SqlDbType.Int, relatorioId),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Returns fixed-report and custom-report favourites together, with no ordering applied
        /// here.
        /// </summary>
        public static List<FuncionarioRelatorioFavorito> listByFuncionario(Guid funcionario)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Funcionario__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), SqlDbType.UniqueIdentifier, funcionario),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// True when any employee still holds the custom report as a favourite; marks set to
        /// Apagado are not counted.
        /// </summary>
        public static bool hasAnyByCustomReport__Ide(Guid customReport)
        {
            var db = new FuncionarioRelatorioFavoritoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.CustomReport__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CustomReport__Ide), SqlDbType.UniqueIdentifier, customReport),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.exists();
        }
    }
}
