/*
 * Business rules and queries for the third-level account-plan records, with each method building
 * one query on a new PlanoConta3DAL by setting its where, param, field, orderby, skip and take
 * members. Deletion is logical: del sets Status to APAGADO and saves, and most reads filter that
 * status out. save gives the record a Guid if it has none, validates it, stamps change data
 * outside the sync bridge, then updates or inserts. saveTransaction and del wrap save in the
 * shared DbHelper transaction, rolling back and rethrowing on any exception. listAllBridge selects
 * rows by change date for synchronization, including deleted ones.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using DevExpress.XtraPrinting.Native;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class PlanoConta3BLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP, so a zero code reports
        /// "obrigatório" before the range message. Codes must fall within 1..9999.
        /// </summary>
        public static void isValid(PlanoConta3 obj)
        {
            if (obj.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Codigo < 1 || obj.Codigo > 9999)
                 throw new ExceptionFP("Código deve ser entre 1 e 99999.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório.");
            if (obj.Codigo > 9999) 
                throw new ExceptionFP("Esse Plano de Contas não pode ser alterado porque é fixo do sistema");
            // The duplicate-code lookup is skipped for records marked APAGADO, so a record can
            // still be soft-deleted when another live record shares its code.
            if (obj.Status.isNotApagado() && valExistsCodigo(obj)) throw new ExceptionFP("Não é possível utilizar esse código."); 
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
        }

        /// <summary>
        /// Blocks deletion while any PlanoConta2 references this Ide.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
            if (PlanoConta2BLL.verifAnyByPlanoConta3(ide)) throw new ExceptionFP("Não é possível deletar esse Plano Conta 3, pois existe um Plano Conta 2 relacionado a ele.");
        }

        /// <summary>
        /// Matches on Ide alone, without a status filter, so deleted rows count as existing. save
        /// relies on this to choose between update and insert, so re-saving a soft-deleted record
        /// updates its row instead of adding a second one.
        /// </summary>
        public static bool valExists(PlanoConta3 obj)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.exists();
        }

        /// <summary>
        /// True when a different, non-deleted record already uses this code. Excluding the record's
        /// own Ide lets an existing record be saved again with its unchanged code.
        /// </summary>
        public static bool valExistsCodigo(PlanoConta3 obj)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.exists();
        }

        public static void save(PlanoConta3 obj)
        {
            var db = new PlanoConta3DAL();
            // The Guid must be set before isValid, which requires Ide, and before valExists, which
            // looks the record up by it.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // Outside the sync bridge, the record is stamped with the current time and SaveWeb is
            // cleared. A bridge session keeps the incoming values of both fields.
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            // An update happens only if some row, deleted or not, already has this Ide; otherwise
            // a new row is inserted.
            if (valExists(obj)) db.update(obj);
            else db.insert(obj);
        }

        public static void saveTransaction(PlanoConta3 obj)
        {
            try
            {
                // The transaction starts before the permission check and the log entry. The log is
                // then committed or rolled back together with the save, and a permission failure
                // rolls back an empty transaction.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // Sync-bridge sessions skip both the permission check and the log entry.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.PlanoConta3, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, 
                         Tela.PlanoConta3.logGravou(obj.Codigo.ToString()), Tela.PlanoConta3);
                }
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid ide)
        {
            try
            {
                // Loads only a live record, so an Ide that is already deleted is not returned
                // here.
                var obj = get(ide);
                // The reference check runs before the transaction begins.
                isValidDelete(obj.Ide);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                obj.Status = Registro.Status.APAGADO.toInt();
                // save runs isValid again. Because Status is now APAGADO, the duplicate-code check
                // is skipped.
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Delegates straight to the DAL, with no validation, status filter or transaction here.
        /// </summary>
        public static void delAll() => new PlanoConta3DAL().delAll();

        /// <summary>
        /// Selects live codes strictly between 0 and 9999 and adds one to the value getLast
        /// returns. For example, if getLast yields 5, the next code is 6. The "min" suffix gives
        /// the lower-bound parameter a name distinct from the upper bound of 9999.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new PlanoConta3DAL();
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.greater<int>(() => db.tbl.Codigo, null, "min") + @" AND 
                          " + SqlFilter.less<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, 9999),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo, "min"), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Returns the non-deleted record with this code.
        /// </summary>
        public static PlanoConta3 get(int codigo)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.get();
        }

        public static List<PlanoConta3> list(string search_criteria, string order_by, int skip, int take)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            // When no order is given, the list is sorted by Nome ascending.
            db.orderby = order_by.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Nome) ?? "" : order_by;
            if (search_criteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term search. The rest of the text is upper-cased
                // and split on '*', so "*ab*cd" gives ["AB", "CD"]. These terms go to likeAll
                // against both Nome and Codigo, and a row matches if either column satisfies it.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> list = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND ((" + SqlFilter.likeAll<int>(() => db.tbl.Nome, list, true, null, "", null, true) + @")
                                    OR (" + SqlFilter.likeAll<int>(() => db.tbl.Codigo, list, false, null, "", null, true) + @"))";
                }
                else
                {
                    // Plain search is a prefix match: "12" becomes "12%" for both Nome and Codigo,
                    // combined with OR.
                    db.where += @" AND ((" + SqlFilter.like<int>(() => db.tbl.Nome) + @")
                                    OR (" + SqlFilter.like<int>(() => db.tbl.Codigo) + @"))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            // Paging is applied after the filter and the ordering.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns every non-deleted record, with no ordering set.
        /// </summary>
        public static List<PlanoConta3> listAll()
        {
            var db = new PlanoConta3DAL();
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Has no status filter, so deleted rows inside the window are also returned for sync. The
        /// window comes from BridgeBLL.DateRangeToSync, and the "IN" and "FN" suffixes name its
        /// start and end parameters.
        /// </summary>
        public static List<PlanoConta3> listAllBridge()
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }

        /// <summary>
        /// Maps the entity property names Nome, Codigo and getTipo to table-qualified columns for
        /// ORDER BY. getTipo maps to the Tipo column. Any other name is returned unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            var db = new PlanoConta3DAL();
            if (field.Equals(SqlField.onlyField<string>(() => new Entity.PlanoConta3().Nome))) return SqlField.tableAndField<int>(() => db.tbl.Nome);
            else if (field.Equals(SqlField.onlyField<int>(() => new Entity.PlanoConta3().Codigo))) return SqlField.tableAndField<int>(() => db.tbl.Codigo);
            else if (field.Equals(SqlField.onlyField<string>(() => new Entity.PlanoConta3().getTipo))) return SqlField.tableAndField<int>(() => db.tbl.Tipo);
            else return field;
        }

        public static List<PlanoConta3> listPlanoConta3ByIde(List<Guid> listPlanoConta)
        {
            // An empty list returns a new empty result without querying, so the IN filter never
            // gets an empty set.
            if (listPlanoConta.isEmpty()) return new List<PlanoConta3>();
            var db = new PlanoConta3DAL();
            // The Guids go to inForGuid rather than the parameter list. Only the status filter is
            // parameterized here.
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, listPlanoConta) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Applies the same condition as valExistsCodigo: another live record, with a different
        /// Ide, has the same code.
        /// </summary>
        public static bool isValidExistePlanoConta3ComMesmoCodigo(PlanoConta3 obj)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Deleted records are not returned. del depends on this when it loads the record to
        /// delete.
        /// </summary>
        public static PlanoConta3 get(Guid ide)
        {
            var db = new PlanoConta3DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.get();
        }
    }
}
