/*
 * Business rules for OS type records. save fills in an id, validates and then inserts or updates
 * depending on whether the id exists. saveTransaction wraps save with a permission check, a log
 * entry and a transaction. Deletion is soft: del sets Status to Excluido and saves again. get,
 * list and listOsTipoByIdes hide those rows, while listAllBridge selects only by change date for
 * sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class OS_TipoBLL
    {
        #region Validate
        private static void isValid(OS_Tipo o)
        {
            if (o.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Não foi gerado identificador para o tipo de OS.");

            if (string.IsNullOrEmpty(o.Nome))
                throw new ExceptionFP("Nome é obrigatório.");
        }

        private static void isValidDelete(Guid ide)
        {
            // If any OS movement references this type, the delete is refused before a transaction
            // is opened.
            if (Movimento_OSBLL.hasAnyByTipo(ide))
                throw new ExceptionFP("Não é possível apagar o tipo de OS pois existe(m) OS(s) relacionada(as)");
        }
        #endregion

        /// <summary>
        /// Matches on Ide alone, with no Status filter, so a row already marked Excluido still
        /// counts as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(OS_Tipo obj)
        {
            OS_TipoDAL db = new OS_TipoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(OS_Tipo osTipo)
        {
            try
            {
                // The id is filled in before validation and the existence check, so a new record
                // gets its key here and is then inserted.
                osTipo.Ide = osTipo.Ide.genGuidIfEmpty();

                // Saves arriving through the sync bridge keep their incoming change date and
                // SaveWeb flag; local saves are stamped now and have SaveWeb set to false.
                if (!Login.get.IsSyncBridge)
                {
                    osTipo.Data_Alteracao = DateTime.Now;
                    osTipo.SaveWeb = false;
                }

                isValid(osTipo);

                OS_TipoDAL db = new OS_TipoDAL();

                if (valNotExists(osTipo))
                    db.insert(osTipo);
                else
                    db.update(osTipo);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void saveTransaction(OS_Tipo o)
        {
            try
            {
                // The permission check runs before the transaction begins, so a refused user never
                // opens one.
                PermissionValidatorBLL.valPermissao(Tela.Tipo_OS, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

                DALCore.Databases.DbHelper.instance.BeginTransaction();
                save(o);
                // The log entry is written in the same transaction as the record, so a failed log
                // rolls back the save too.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Tipo_OS.logGravou(o.Ide.ToString()), Tela.Tipo_OS, o.Ide);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static OS_Tipo get(Guid ide)
        {
            OS_TipoDAL db = new OS_TipoDAL();

            // Both conditions must hold: the id matches and the row is not marked Excluido.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + " AND " +
                                SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido)
            };

            return db.get();
        }

        public static List<OS_Tipo> list(string criteria = "")
        {
            OS_TipoDAL db = new OS_TipoDAL();

            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((int)Registro.Status.Excluido))
            };

            if (criteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-term matching. For example, "*abc*def" is
                // uppercased, stripped of the first asterisk and split into ["ABC","DEF"] for
                // likeAll. A lone "*" yields a single empty term.
                if (criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> criterias = criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND " + SqlFilter.likeAll(() => db.tbl.Nome, criterias);
                }
                else
                {
                    db.where += " AND " + SqlFilter.like(() => db.tbl.Nome);
                    // Without a leading asterisk the text is a prefix match, so "abc" is bound as
                    // "abc%".
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, criteria + "%"));
                }
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);

            return db.listOrderBy();
        }

        public static List<OS_Tipo> listOsTipoByIdes(List<Guid> listOsTipo)
        {
            // An empty list returns an empty result without querying the database.
            if (listOsTipo.isEmpty())
                return new List<OS_Tipo>();

            OS_TipoDAL db = new OS_TipoDAL();

            // The ids go straight into the IN filter and are not bound as parameters; only Status
            // is parameterized.
            db.where =  SqlFilter.inForGuid(() => db.tbl.Ide, listOsTipo) + " AND " +
                          SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((int)Registro.Status.Excluido))
            };

            return db.list();
        }

        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // get filters out rows already marked Excluido, so deleting a missing or already
                // deleted id gives null here, which is refused.
                OS_Tipo o = get(pk);
                if (o == null) throw new ExceptionFP("Tipo de OS não encontrado.");
                // Marking the row Excluido and saving updates it in place, because valNotExists
                // still finds the row. The save also stamps a new change date on local saves.
                // Unlike saveTransaction, no permission check or log entry is made here.
                o.Status = (int)Registro.Status.Excluido;
                save(o);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static List<OS_Tipo> listAllBridge()
        {
            OS_TipoDAL db = new OS_TipoDAL();

            // The "IN" and "FN" suffixes name the two bound date parameters below. There is no
            // Status filter, so soft-deleted rows changed in the sync window are returned too.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            return db.list();
        }
    }
}
