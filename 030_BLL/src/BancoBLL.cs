/*
 * Business rules for bank records: validating, saving as an insert or an update, soft-deleting by
 * setting the status to Excluido, and querying through BancoDAL. Each query method builds a fresh
 * BancoDAL, sets its where text and a parameter list whose names come from SqlFilter.get for the
 * same columns, then calls one fetch method, so the filter text and the parameters must stay in
 * step. The Ide lookup, the list queries, listBancoByIdes and the duplicate-code check leave out
 * rows marked Excluido. The other lookups also return those rows. Deletion reads and saves inside
 * a DbHelper transaction, so a failure rolls back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Entity;
using DAL;
using Util.Exceptions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;
using Util.Enumerators;
using System.Data;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;
namespace BLL
{
    public class BancoBLL
    {
        #region Métodos de manipulção
        /// <summary>
        /// Checks the rules in order and throws ExceptionFP at the first one that fails. The code
        /// must be above zero, and the name and Ide must be filled.
        /// </summary>
        public static void isValid(Entity.Banco banco)
        {
            if (banco.Codigo.isLessThanEqualToZero()) throw new ExceptionFP("Código é obrigatório.");
            if (banco.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
            if (banco.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
        }
        public static void save(Entity.Banco banco)
        {
            // The Ide is assigned before isValid, so the Ide rule and the existence check in
            // valNotExists both use the value that will be stored.
            banco.Ide = banco.Ide.genGuidIfEmpty();
            isValid(banco);

            // Outside the sync bridge, a save stamps DataAlteracao and clears SaveWeb. Bridge
            // saves keep the incoming values. listAllBridge selects rows by DataAlteracao, so this
            // stamp is what puts a locally edited row into the sync range.
            if (!Login.get.IsSyncBridge)
            {
                banco.DataAlteracao = System.DateTime.Now;
                banco.SaveWeb = false;
            }

            var db = new BancoDAL();
            // valNotExists does not filter by status, so a row that is already soft-deleted but
            // has the same Ide is updated rather than inserted again.
            if (valNotExists(banco)) db.insert(banco); else db.update(banco);
        }
        /// <summary>
        /// The delete is a status change saved through save, so it gets the same timestamp and
        /// SaveWeb handling as an edit. Any exception rolls back and is rethrown.
        /// </summary>
        public static void del(System.Guid ide)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // get(Guid) skips rows already marked Excluido.
                var obj = get(ide);
                obj.Status = Status.Excluido.toInt();
                BancoBLL.save(obj);

                DbHelper.instance.Commit();
            }
            catch { DbHelper.instance.Rollback(); throw; }
        }
        #endregion
        #region Consultas
        /// <summary>
        /// Adds one to what getLast yields for Codigo among rows whose code is above zero. For
        /// example, if that value is 15, the next code is 16.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new BancoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = "(" + SqlFilter.greater(() => db.tbl.Codigo) + ")";
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 0)
                                                };
            return db.getLast() + 1;
        }
        /// <summary>
        /// Unlike the Ide lookup, this one does not exclude rows marked Excluido.
        /// </summary>
        public static Entity.Banco get(int codigo)
        {
            var db = new BancoDAL();
            db.where = ("(" + SqlFilter.equal(() => db.tbl.Codigo) + ")");
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int,  codigo)
                                                };
            return db.get();
        }
         public static Entity.Banco get(Guid ide)
        {
            var db = new BancoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier,ide),
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
                                                };
            return db.get();
        }
       
        /// <summary>
        /// The IN and FN suffixes give the two parameter names for the start and end of
        /// BridgeBLL.DateRangeToSync. Deleted rows in the range are returned too.
        /// </summary>
        public static List<Entity.Banco> listAllBridge()
        {
            var db = new BancoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN");
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
                                                };
            return db.list();
        }

        /// <summary>
        /// The where text and the parameters are appended to here rather than assigned, so this
        /// relies on the starting values of the fresh BancoDAL.
        /// </summary>
        public static List<Entity.Banco> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            var db = new BancoDAL();
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) : orderBy;
            if (searchCriteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-term search. The rest of the text is
                // uppercased and split on '*', so "*ita*sa" gives ["ITA", "SA"], and each list
                // goes to likeAll for Nome and Codigo.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    var listaCriterios = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " (" + SqlFilter.likeAll(() => db.tbl.Nome,listaCriterios, true) + " OR " + SqlFilter.likeAll(() => db.tbl.Codigo,listaCriterios, false) + ")";
                    db.where += " AND (" + SqlFilter.notEqual(() => db.tbl.Status)+ ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()));
                }
                else
                {
                    // Plain text is a prefix match on name or code. For example, "Ban" becomes the
                    // parameter "Ban%", bound as VarChar for both columns.
                    db.where += "(" + SqlFilter.like(() => db.tbl.Nome) + " OR " + SqlFilter.like(() => db.tbl.Codigo) + ")";
                    db.where += " AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()));
                }
                // skip and take are passed through unchanged and default to 0.
                db.skip = skip;
                db.take = take;
                return db.listOrderByPagination();
            }
            else
            {
                // With no criteria, the result is every non-deleted bank in the chosen order.
                db.where += "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()));
                db.skip = skip;
                db.take = take;
                return db.listOrderByPagination();
            }
        }
        #endregion
        public static List<Entity.Banco> listBancoByIdes(List<System.Guid> listIdesBanco)
        {
            // Empty input returns an empty list without querying.
            if (listIdesBanco.isEmpty()) return new List<Entity.Banco>();
            var db = new BancoDAL();
            // The Ides go into the filter text through inForGuid, and only the status is bound as
            // a parameter.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesBanco.ToList()) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()),
                                                };
            return db.list();
        }

        #region Validações
        /// <summary>
        /// Returns true when no row at all has this Ide, whatever its status.
        /// </summary>
        public static bool valNotExists(Entity.Banco banco)
        {
            var db = new BancoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, banco.Ide)
                                                };
            return db.notExists();
        }
        /// <summary>
        /// Returns true when a conflict exists, meaning another non-deleted bank with a different
        /// Ide already uses the same Codigo.
        /// </summary>
        public static bool isValidExisteBancoComMesmoCodigo(Entity.Banco obj)
        {
            var dbBanco = new BancoDAL();
            dbBanco.where = SqlFilter.notEqual(() => dbBanco.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => dbBanco.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => dbBanco.tbl.Status);
            dbBanco.param = new List<SqlParameter>{
                                                    SqlDbParameter.create(SqlFilter.get(() => dbBanco.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                                                    SqlDbParameter.create(SqlFilter.get(() => dbBanco.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                                                    SqlDbParameter.create(SqlFilter.get(() => dbBanco.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
                                                };
            return dbBanco.exists();
        }
        #endregion
    }
}
