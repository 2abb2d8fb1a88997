/*
 * Manages mailing-list group records by validating them, writing them through Grupo_Mala_DiretaDAL
 * and reading them back with parameterized filters. Each method builds its own DAL instance and
 * sets its where, param, order and paging fields before calling a DAL operation. The public entry
 * points saveTransaction and del wrap their work in a DbHelper transaction, check permissions and
 * write a log entry. save decides between insert and update by asking valNotExists about the
 * record's Codigo.
 */
using System;
using System.Collections.Generic;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Entity;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;
using Util;

namespace BLL
{
    public class Grupo_Mala_DiretaBLL
    {
        /// <summary>
        /// Checks the rules in order (name present, code not zero, code not negative), so the
        /// message thrown is the one for the first rule that fails.
        /// </summary>
        public static void isValid(Grupo_Mala_Direta obj)
        {
            if (string.IsNullOrEmpty(obj.Nome))
                throw new Exception("Nome é obrigatório");

            if (obj.Codigo.isZero())
                throw new Exception("Código é obrigatório.");

            if (obj.Codigo.isLessThanZero())
                throw new Exception("Código deve ser entre 1 e 9999.");
        }

        /// <summary>
        /// Runs no transaction or permission check of its own, so callers that need those should go
        /// through saveTransaction.
        /// </summary>
        public static void save(Grupo_Mala_Direta obj)
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();

            isValid(obj);

            // When running as the sync bridge, the incoming Data_Alteracao is kept rather than
            // replaced with the local clock.
            if (!Login.get.IsSyncBridge)
                obj.Data_Alteracao = DateTime.Now;

            // Codigo acts as the key here: a record whose code is already stored is updated rather
            // than inserted a second time.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Any failure, including a denied permission or a validation error from save, rolls back
        /// the log entry and the write together and is rethrown.
        /// </summary>
        public static void saveTransaction(Grupo_Mala_Direta obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Bridge syncs skip both the permission check and the audit log.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Grupo_Mala_Direta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Grupo_Mala_Direta.logGravou(obj.Codigo.ToString()), Tela.Grupo_Mala_Direta);
                }

                save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static Grupo_Mala_Direta get(int Codigo)
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, Codigo)
            };

            return db.get();
        }

        /// <summary>
        /// Adds one to the value getLastAll returns for the Codigo field, so a result of 41 yields
        /// 42.
        /// </summary>
        public static int nextCodigo()
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.field = SqlField.onlyField(() => db.tbl.Codigo) ?? "";

            return db.getLastAll() + 1;
        }

        public static List<Grupo_Mala_Direta> list(string search_criteria, string order_by, int skip, int take)
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.skip = skip;
            db.take = take;
            db.orderby = (!String.IsNullOrEmpty(order_by) ? order_by : SqlOrderBy.ascending(() => db.tbl.Codigo)) ?? "";
            // Records with Codigo 0 are always left out; the filter compares against a parameter
            // whose name carries the "zero" suffix so it does not clash with the search parameter
            // on the same column.
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Codigo, null, "zero") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, "zero"), System.Data.SqlDbType.Int, 0)
            };
            
            if (search_criteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term search: "*ab*cd" becomes the terms AB and
                // CD, each matched against Nome or Codigo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> searchElements = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, searchElements, true, alias: "") + @")
                                OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, searchElements, true, alias: "") + "))";
                }
                else
                {
                    // Without a leading '*', the text is used as a prefix: "Cli" is sent as "Cli%"
                    // for both Nome and Codigo.
                    db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + @")
                                OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            return db.listOrderByPagination();
        }

        public static List<Grupo_Mala_Direta> listAll()
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            return db.listAll();
        }

        /// <summary>
        /// Returns records whose Data_Alteracao falls in the bridge's current sync range, bound
        /// through the IN and FN parameters.
        /// </summary>
        public static List<Grupo_Mala_Direta> listAllBridge()
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        public static void del(int codigo)
        {
            try
            {
                // Permission is checked before the transaction starts, so a denied request opens
                // nothing that needs rolling back.
                PermissionValidatorBLL.valPermissao(Tela.Grupo_Mala_Direta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Grupo_Mala_Direta.logApagou(codigo.ToString()), Tela.Grupo_Mala_Direta);
                Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
                db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Codigo) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                };
                db.del();

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Removes every record without the permission check, log entry or transaction used by del.
        /// </summary>
        public static void delAll()
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.delAll();
        }

        /// <summary>
        /// Returns true when no stored record has the given object's Codigo.
        /// </summary>
        public static bool valNotExists(Grupo_Mala_Direta obj)
        {
            Grupo_Mala_DiretaDAL db = new Grupo_Mala_DiretaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo)
            };

            return db.notExists();
        }

    }
}
