/*
 * Applies business rules and persistence to the partner (sócio) entries of a branch: validation,
 * insert-or-update, deletion, and queries that hide rows whose status is Apagado. Writes go
 * through save, which validates, stamps DataAlteracao unless running as the sync bridge, and uses
 * valNotExists to choose between insert and update. saveForFilial and saveTransaction wrap save
 * with permission checks, and saveTransaction also wraps it in a transaction. del either removes
 * the row physically or, when Login.get.BridgeOn is set, marks it Apagado and saves it, so that
 * listAllBridge can pick up the change by its DataAlteracao range.
 */
using DAL;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Enumerators;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class FilialSocioBLL
    {
        /// <summary>
        /// Throws on the first rule that fails. The exclusion check applies only when Exclusao
        /// holds a non-default date, so an entry with no exit date passes. For example, Entrada of
        /// 10 March with Exclusao of 1 March is rejected.
        /// </summary>
        public static void isValid(Entity.FilialSocio obj)
        {
            if (obj.Ide.isEmpty())
                throw new Exception("Selecione um registro.");
            if (obj.Pessoa__Ide.isEmpty())
                throw new Exception("Favor associar um sócio");
            if (obj.TipoSocio.Equals(Entity.FilialSocio.TipoDeSocio.Nenhum.toInt()))
                throw new Exception("Favor selecionar um tipo para o sócio");
            if (obj.Exclusao.isNotDefaultDate() && (obj.Entrada > obj.Exclusao))
                throw new Exception("Data de exclusão não pode ser anterior a data de entrada");
        }

        public static void isValidDelete(Entity.FilialSocio obj)
        {
            if (obj.Ide.isEmpty())
                throw new Exception("Registro inválido");
        }

        /// <summary>
        /// Matches on Ide alone, with no status filter, so a row already marked Apagado still
        /// counts as existing and save updates it rather than inserting a second row with the same
        /// Ide.
        /// </summary>
        public static bool valNotExists(Entity.FilialSocio obj)
        {
            FilialSocioDAL db = new DAL.FilialSocioDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Returns true when the person is linked to at least one non-deleted entry in any branch,
        /// because only Pessoa__Ide and Status are filtered.
        /// </summary>
        public static bool hasAnyFilialSocio(Guid pessoaIde)
        {
            FilialSocioDAL db = new DAL.FilialSocioDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Pessoa__Ide)
                + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Pessoa__Ide), SqlDbType.UniqueIdentifier, pessoaIde),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Validation runs before anything is written. Under the sync bridge the DataAlteracao
        /// value received is kept rather than overwritten. Since listAllBridge selects rows by
        /// DataAlteracao, this stamp is what places a local change inside a sync range.
        /// </summary>
        public static void save(Entity.FilialSocio obj)
        {
            isValid(obj);
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var db = new DAL.FilialSocioDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// An empty list returns before the permission check. The Gravar permission is checked once
        /// for the whole batch. Deleted items go through del, which checks Apagar for each item on
        /// its own. Every item is given codigoFilial before it is written.
        /// </summary>
        public static void saveForFilial(List<Entity.FilialSocio> listaFilialSocio, int codigoFilial)
        {
            if(listaFilialSocio.isEmpty())
                return;
            
            if (Login.get.isNotSyncBridge())
                PermissionValidatorBLL.valPermissao(Tela.FilialSocio, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

            foreach (var fSocio in listaFilialSocio)
            {
                fSocio.Filial__Codigo = codigoFilial;
                if (fSocio.Status.isApagado())
                    del(fSocio);
                else
                    save(fSocio);
            }
        }

        /// <summary>
        /// Both the permission check and the log entry run after BeginTransaction. Any exception,
        /// including a denied permission, therefore leads to Rollback and is then rethrown
        /// unchanged.
        /// </summary>
        public static void saveTransaction(Entity.FilialSocio obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.FilialSocio, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.FilialSocio.logGravou(obj.Ide.ToString()), Tela.FilialSocio);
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

        /// <summary>
        /// The Apagar permission and the log entry come before either deletion path and apply in
        /// both cases.
        /// </summary>
        public static void del(Entity.FilialSocio obj)
        {
            isValidDelete(obj);
            PermissionValidatorBLL.valPermissao(Tela.FilialSocio, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.FilialSocio.logApagou(obj.Ide.ToString()), Tela.FilialSocio);
            
            // When the bridge is on, the row is kept with status Apagado and saved through save.
            // This updates DataAlteracao, so the deletion falls inside a later listAllBridge
            // range.
            if (!Login.get.BridgeOn)
            {
                FilialSocioDAL db = new FilialSocioDAL();
                db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
                };
                db.del();
            }
            else
            {
                obj.Status = Registro.Status.Apagado.toInt();
                save(obj);
            }          
        }

        /// <summary>
        /// Only changes the object in memory; the caller must still save it. The permission check
        /// runs before validation.
        /// </summary>
        public static Entity.FilialSocio setStatusToApagado(Entity.FilialSocio obj)
        {
            PermissionValidatorBLL.valPermissao(Tela.FilialSocio, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);
            isValidDelete(obj);
            obj.Status = Registro.Status.Apagado.toInt();
            return obj;
        }

        public static Entity.FilialSocio get(Guid pk)
        {
            FilialSocioDAL db = new FilialSocioDAL();
            db.select = db.tbl.allFields()
                + @",
                           " + db.tbl.PessoaDR.allFields();
            // A LEFT join is used, so an entry whose Pessoa__Ide matches no person is still
            // returned, with empty person fields.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT,
                                db.tbl.PessoaDR.TABLE_ALIAS, () => db.tbl.Pessoa__Ide, () => db.tbl.PessoaDR.Ide,
                                db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide)
                + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            return db.getJoin();
        }

        public static List<Entity.FilialSocio> listByFilialCodigo(int filialCodigo)
        {
            FilialSocioDAL db = new FilialSocioDAL();
            db.select = db.tbl.allFields()
                + @",
                           " + db.tbl.PessoaDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT,
                                db.tbl.PessoaDR.TABLE_ALIAS, () => db.tbl.Pessoa__Ide, () => db.tbl.PessoaDR.Ide,
                                db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status)
                + " AND " + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + ")";

            // The null-coalescing operator leaves the order clause empty if ascending returns
            // null.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo)
            };

            return db.listJoinOrderBy();
        }

        public static List<Entity.FilialSocio> listAllBridge()
        {
            FilialSocioDAL db = new DAL.FilialSocioDAL();
            // The IN and FN suffixes give the two bounds of the same column separate parameter
            // names. The status is not filtered, so soft-deleted rows are included and their
            // deletion reaches the other side.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        /// <summary>
        /// Validates first, then adds the entry only if no entry in the list has the same Ide. If
        /// one already exists, the existing entry is left in place and not replaced. The same
        /// filial instance is returned.
        /// </summary>
        public static Filial validaAndAddSocioFilial(Filial filial, Entity.FilialSocio filialSocio)
        {
            isValid(filialSocio);
            if (!filial.FilialSocios.Any(i => i.Ide.Equals(filialSocio.Ide)))
                filial.FilialSocios.Add(filialSocio);
            return filial;
        }
    }
}
