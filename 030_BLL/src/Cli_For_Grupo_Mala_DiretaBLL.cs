/*
 * Manages the rows that link a customer (Cli_For) to a mailing group: validation, upsert by Ide,
 * deletion and lookups. Each method builds a fresh Cli_For_Grupo_Mala_DiretaDAL, sets its where
 * text and its SqlParameter list, and then runs one query. Reads and customer lookups skip rows
 * whose Status is DELETADO. Deletion either removes the row or marks it DELETADO and saves it,
 * depending on Login.get.BridgeOn. It opens its own transaction only when none is active on
 * DbHelper.instance.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class Cli_For_Grupo_Mala_DiretaBLL
    {
        /// <summary>
        /// Both checks run before any database work. The group check reads
        /// Grupo_Mala_DiretaObj.Codigo, so the caller must have assigned that object, and a code of
        /// 0 counts as no group.
        /// </summary>
        public static void isValid(Cli_For_Grupo_Mala_Direta obj)
        {
            if (obj.Cli_For__Ide.isEmpty()) throw new Exception("Erro ao localizar cliente");
            if (obj.Grupo_Mala_DiretaObj.Codigo == 0) throw new ExceptionFP("Grupo não encontrado");
        }

        public static void save(Cli_For_Grupo_Mala_Direta obj)
        {
            isValid(obj);
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();

            // A new link gets its Ide here, so valNotExists below finds no row with it and the
            // link is inserted.
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            // When the sync bridge is doing the save, the change date is left as received.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();

            // The upsert is keyed only on Ide. valNotExists ignores Status, so a row already
            // marked DELETADO with this Ide is updated, not duplicated.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Applies a customer's edited group list. Each item is tied to the customer by both Ide
        /// and Codigo, then saved or deleted according to its Status. No transaction is opened
        /// here, so a failure partway leaves earlier items written unless the caller holds one.
        /// </summary>
        public static void save(List<Cli_For_Grupo_Mala_Direta> listGrupos, Cli_For cliente)
        {
            foreach (Cli_For_Grupo_Mala_Direta item in listGrupos)
            {
                item.Cli_For__Ide = cliente.Ide;
                item.Cli_For = cliente.Codigo;

                if (!item.Status.Equals(Registro.Status.DELETADO.toInt()))
                    save(item);
                else
                    del(item);
            }
        }

        public static bool valNotExists(Cli_For_Grupo_Mala_Direta obj)
        {
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            };

            // True when no row has this Ide, whatever its Status.
            return db.notExists();
        }

        /// <summary>
        /// Returns true when at least one link not marked DELETADO points at group codigoGrupo.
        /// </summary>
        public static bool isValidClienteComGrupoMalaDireta(int codigoGrupo)
        {
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();

            db.where = @"(" + SqlFilter.equal(() => db.tbl.Grupo_Mala_Direta) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo_Mala_Direta), System.Data.SqlDbType.Int, codigoGrupo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETADO.toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Unlike del, this begins a transaction unconditionally. Any exception rolls it back and
        /// is rethrown unchanged.
        /// </summary>
        public static void saveTransaction(Cli_For_Grupo_Mala_Direta obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static Cli_For_Grupo_Mala_Direta get(Guid ide)
        {
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();

            // Deleted links are treated as absent.
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETADO.toInt()),
            };
            return db.get();
        }

        public static void del(Cli_For_Grupo_Mala_Direta obj)
        {
            // Captured before anything runs. True means no transaction is active, so this call
            // owns the begin, commit and rollback; otherwise it leaves them to the outer
            // transaction.
            bool propria = DALCore.Databases.DbHelper.instance.isNotActive;
            try
            {
                Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();

                // Delete permission on the Grupo_Mala_Direta screen is required before any data is
                // touched.
                PermissionValidatorBLL.valPermissao(Tela.Grupo_Mala_Direta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                isValid(obj);
                // The transaction is begun after the permission and validity checks, so a failure
                // there throws before any transaction exists, yet the catch below still calls
                // Rollback. Inside the customer's save it joins that save's transaction.
                if (propria) DALCore.Databases.DbHelper.instance.BeginTransaction();
                // Without the bridge the row is physically deleted. With it, the row is kept and
                // marked DELETADO through save, which runs isValid again and, since the Ide
                // exists, updates the row.
                if (!Login.get.BridgeOn)
                {
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    };
                    db.del();
                }
                else
                {
                    obj.Status = Registro.Status.DELETADO.toInt();
                    // The date is stamped here because save skips its own stamp when IsSyncBridge
                    // is set.
                    obj.DataAlteracao = DateTime.Now;
                    save(obj);
                }
                if (propria) DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // When the transaction belongs to an outer caller, it is left for that caller to
                // roll back.
                if (propria) DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static List<Cli_For_Grupo_Mala_Direta> list(Guid cliente)
        {
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide) + " ";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, cliente),
            };

            var list = db.list();

            // Each link gets its group object through a separate Grupo_Mala_DiretaBLL.get call,
            // one query per row. The returned items therefore carry the object that isValid reads
            // when they are saved back.
            foreach (var item in list)
            {
                item.Grupo_Mala_DiretaObj = BLL.Grupo_Mala_DiretaBLL.get(item.Grupo_Mala_Direta);
            }

            return list;
        }

        /// <summary>
        /// The Ides of the customers linked to the group by links not marked DELETADO.
        /// </summary>
        public static HashSet<Guid> listClientes(int grupo)
        {
            Cli_For_Grupo_Mala_DiretaDAL db = new Cli_For_Grupo_Mala_DiretaDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND " + SqlFilter.equal(() => db.tbl.Grupo_Mala_Direta);
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo_Mala_Direta), System.Data.SqlDbType.Int, grupo),
            };
            // The set collapses repeats; for example, a customer linked twice to group 5 appears
            // once.
            return new HashSet<Guid>(db.list().Select(i => i.Cli_For__Ide));
        }
    }
}
