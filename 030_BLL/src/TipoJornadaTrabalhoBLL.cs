/*
 * Business rules for a work-schedule type record, built on DAL objects whose where, param, field,
 * orderby, skip and take members are set before a query call. Records are never physically
 * removed: delete loads the active row, sets Status to Excluido and passes it back through save,
 * which inserts or updates depending on whether the Ide already exists. get, getLastCodigo, list
 * and hasAnyJornada filter out rows whose Status is Excluido through a parameter named after the
 * Status column. The transactional wrappers begin a transaction on the shared DbHelper instance,
 * write a log entry and the change, and roll back and rethrow on any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using static Util.Enumerators.Registro;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Util.Extensions;
using static BLL.BridgeBLL;


namespace BLL
{
    public class TipoJornadaTrabalhoBLL
    {
        /// <summary>
        /// Throws before anything touches the database; save calls it only after filling an empty
        /// Ide, so on that path only a zero Codigo can fail.
        /// </summary>
        public static void isValid(TipoJornadaTrabalho obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Codigo.isZero())
                throw new ExceptionFP("Código é obrigatório.");
        }

        /// <summary>
        /// Blocks deletion while any non-deleted jornada row refers to this type through
        /// JornadaTipo__Ide.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
            if (hasAnyJornada(pk))
                throw new ExceptionFP("Não é possível excluir o tipo de jornada! Ela está sendo utilizada por um ou mais jornadas.");
        }

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a row already marked Excluido still
        /// counts as existing and makes save update it rather than insert a duplicate.
        /// </summary>
        public static Boolean valNotExists(TipoJornadaTrabalho obj)
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where = "(" + SqlFilter.equal(()=>db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }

        /// <summary>
        /// An empty Ide gets a new Guid first, so a new record always passes the Ide check in
        /// isValid and is then inserted because no row has that Ide yet.
        /// </summary>
        public static void save(TipoJornadaTrabalho obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // During bridge sync DataAlteracao is kept as received, preserving the source
            // timestamp; otherwise it is stamped with local time, which is the column
            // listAllBridge filters on.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The dependent-jornada check and the permission check run before the transaction begins;
        /// the log entry and the status change are then committed together or rolled back together.
        /// </summary>
        public static void delWithTransaction(Guid pk)
        {
            try
            {
                TipoJornadaTrabalhoBLL.isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.TipoJornadaTrabalho, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.TipoJornadaTrabalho.logApagou(pk.ToString()), Tela.TipoJornadaTrabalho);
                TipoJornadaTrabalhoBLL.delete(pk);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }

        }

        public static void delete(Guid pk)
        {
            // Soft delete: the row is kept with Status Excluido and saved through the normal path,
            // which also refreshes DataAlteracao outside bridge sync so listAllBridge picks up the
            // deletion.
            TipoJornadaTrabalho obj = TipoJornadaTrabalhoBLL.get(pk);
            obj.Status = (int)Status.Excluido;
            save(obj);
        }

        public static TipoJornadaTrabalho get(Guid pk)
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where = "(" + SqlFilter.equal(() =>db.tbl.Ide)+ ") AND \r\n                          (" + SqlFilter.notEqual(()=>db.tbl.Status) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, pk), SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), SqlDbType.Int, (int)Status.Excluido) };


            return db.get();
        }

        public static TipoJornadaTrabalho get(int codigo)
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where="(" + SqlFilter.equal(()=>db.tbl.Codigo) + ") AND \r\n                          (" + SqlFilter.notEqual(()=>db.tbl.Status) + ")";
            db.param= new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), SqlDbType.Int, codigo), SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), SqlDbType.Int, (int)Status.Excluido) };


            return db.get();
        }

        /// <summary>
        /// Uses the value getLast returns for the Codigo field over non-deleted rows and adds one;
        /// if getLast returns 7, the next code offered is 8.
        /// </summary>
        public static int getLastCodigo()
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where = "(" + SqlFilter.notEqual(()=>db.tbl.Status) + ")";
            db.field = SqlField.tableAndField(()=>db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>
            {
                 SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), SqlDbType.Int, (int)Status.Excluido)
            };

            return db.getLast() + 1;
        }

        public static List<TipoJornadaTrabalho> list(string searchCriteria, string orderBy, int skip, int take)
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where = "(" + SqlFilter.notEqual(()=>db.tbl.Status) + ")";
            // A caller-supplied orderBy is used verbatim; an empty one falls back to ascending
            // Codigo.
            db.orderby = !orderBy.isEmpty() ? orderBy : (SqlOrderBy.ascending(()=>db.tbl.Codigo) ?? "");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), SqlDbType.Int, (int)Status.Excluido)
            };


            if (searchCriteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-word search: "*noite*12" is upper-cased,
                // its first character dropped, and split into ["NOITE", "12"] for likeAll; this
                // branch adds no parameters of its own.
                if (searchCriteria.Substring(0,1).Equals("*"))
                {
                    List<string> arrayPalavras = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND (" + SqlFilter.likeAll(()=>db.tbl.Descricao, arrayPalavras, false, null, "", null, true, false) + ")";
                }
                else {
                    // Otherwise Descricao or Codigo must start with the text: input "12" becomes
                    // the parameter value "12%" for both columns, with Codigo bound as VarChar.
                    db.where += " AND (" + SqlFilter.like(()=>db.tbl.Descricao, null, null, "", false, null, false)
                     + " OR " + SqlFilter.like(()=>db.tbl.Codigo, null, null, "", false, null, false) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Descricao), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

           
            // skip and take are passed unchanged to the paginated query.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
         }

        /// <summary>
        /// Returns rows whose DataAlteracao lies in the sync date range, including those marked
        /// Excluido, so soft deletions reach the other side; the start and end parameters are told
        /// apart by the IN and FN suffixes.
        /// </summary>
        public static List<TipoJornadaTrabalho> listAllBridge()
        {
            TipoJornadaTrabalhoDAL db = new TipoJornadaTrabalhoDAL();
            db.where = (SqlFilter.between(() => db.tbl.DataAlteracao,null,"IN","FN") ?? "");
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        /// <summary>
        /// Outside bridge sync, permission is checked and a log entry written inside the
        /// transaction; during sync both are skipped and only save runs.
        /// </summary>
        public static void saveComLogTransaction(TipoJornadaTrabalho obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.TipoJornadaTrabalho, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.TipoJornadaTrabalho.logGravou(obj.Ide.ToString()), Tela.TipoJornadaTrabalho);
                }
          
                TipoJornadaTrabalhoBLL.save(obj);
                DbHelper.instance.Commit();
            }
            catch 
            {
                DbHelper.instance.Rollback();
                throw;
            }

        }

        /// <summary>
        /// True when at least one JornadaTrabalho row references this Ide and is not marked
        /// Excluido.
        /// </summary>
        public static bool hasAnyJornada(Guid ide)
        {
            JornadaTrabalhoDAL db = new JornadaTrabalhoDAL();
            db.where ="(" + SqlFilter.equal(()=>db.tbl.JornadaTipo__Ide) + ") AND \r\n                          (" + SqlFilter.notEqual(()=>db.tbl.Status) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(()=>db.tbl.JornadaTipo__Ide), SqlDbType.UniqueIdentifier, ide)
                , SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), SqlDbType.Int, (int)Status.Excluido) };

            return db.exists();
        }
    }
}
