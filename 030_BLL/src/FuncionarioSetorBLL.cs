/*
 * Holds the business rules and persistence for employee sectors (FuncionarioSetor): validation,
 * insert-or-update by Ide, a logged and transactional save, deletion, lookups by Ide or Codigo,
 * paged search, a bridge sync listing and the next free code. saveComLogTransaction opens a
 * DbHelper transaction, checks permission, writes the log, then calls save. save fills Ide and
 * DataAlteracao, validates, and inserts or updates depending on valNotExists. Reads by key and
 * searches skip rows whose Status is Excluido. When the bridge is on, deletion sets that status
 * through save instead of removing the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity.Enumerators;
using static DAL.DataRecords.FuncionarioSetorDR;
using Util.Extensions;
using Entity;
using Util.Exceptions;
using Util.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;


namespace BLL
{
    public class FuncionarioSetorBLL
    {

        /// <summary>
        /// Throws ExceptionFP on the first rule that fails. Codigo must be greater than zero, so 0
        /// and negative codes are rejected.
        /// </summary>
        public static void isValid(Entity.FuncionarioSetor obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Codigo.isLessThanEqualToZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
        }

        /// <summary>
        /// Fails while any employee still references the sector, as reported by
        /// FuncionarioBLL.hasAnySetor.
        /// </summary>
        public static void isValidDelete(Guid setorIde)
        {
            if (FuncionarioBLL.hasAnySetor(setorIde))
                throw new ExceptionFP("Não é possível excluir o setor! Ele está sendo utilizado por um ou mais funcionários.");
        }

        /// <summary>
        /// Filters on Ide alone, with no Status condition. A row already marked Excluido therefore
        /// still counts as existing, and save updates it instead of inserting a duplicate key.
        /// </summary>
        public static bool valNotExists(Entity.FuncionarioSetor obj)
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static void save(Entity.FuncionarioSetor obj)
        {
            // Runs before isValid and valNotExists, so a new object with an empty Ide passes the
            // Ide check and takes the insert path.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Under the sync bridge the incoming DataAlteracao is kept unchanged rather than
            // replaced with the local time.
            if (Entity.Login.get.IsSyncBridge == false)
            {
                obj.DataAlteracao = DateTime.Now;
            }

            isValid(obj);
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else
            {
                db.update(obj);
            }
        }
        /// <summary>
        /// Permission check and log entry are skipped under the sync bridge. Any exception,
        /// including a denied permission or failed validation, rolls back the log entry together
        /// with the data and is rethrown.
        /// </summary>
        public static void saveComLogTransaction(Entity.FuncionarioSetor obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                if (Entity.Login.get.IsSyncBridge == false)
                {
                    PermissionValidatorBLL.valPermissao(Entity.Tela.FuncionarioSetor, TipoPermissionEnumerator.Gravar, null);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Entity.Tela.FuncionarioSetor.logGravou(obj.Ide.ToString()), Entity.Tela.FuncionarioSetor, false);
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
        /// The parameter holds the sector Ide despite its name. The usage check runs before the
        /// transaction begins, so a sector in use is rejected before anything is logged.
        /// </summary>
        public static void del(Guid ideFuncionarioFuncao)
        {
            try
            {
                isValidDelete(ideFuncionarioFuncao);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.FuncionarioSetor.logApagou(ideFuncionarioFuncao.ToString()), Tela.FuncionarioSetor, false);

                // With the bridge off the row is physically deleted. Otherwise it is soft-deleted
                // by setting Status to Excluido and calling save, which also refreshes
                // DataAlteracao unless IsSyncBridge is set.
                if (Entity.Login.get.BridgeOn == false)
                {
                    FuncionarioSetorDAL db = new FuncionarioSetorDAL();
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";

                    db.param = new List<System.Data.SqlClient.SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideFuncionarioFuncao ) //Necessário pois é campo primário
                        };

                    db.del();
                }
                else
                {
                    Entity.FuncionarioSetor obj = get(ideFuncionarioFuncao);
                    obj.Status = Util.Enumerators.Registro.Status.Excluido.toInt();
                    save(obj);
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Returns the sector with this Ide only if its Status is not Excluido; the enum is cast to
        /// int to match the Int parameter.
        /// </summary>
        public static Entity.FuncionarioSetor get(Guid ideFuncionarioFuncao)
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideFuncionarioFuncao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, unchecked((int)Util.Enumerators.Registro.Status.Excluido)) };
            return db.get();
        }

        /// <summary>
        /// Same lookup as by Ide, but keyed on Codigo and still excluding rows marked Excluido.
        /// </summary>
        public static Entity.FuncionarioSetor get(int codigo)
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, unchecked((int)Util.Enumerators.Registro.Status.Excluido)) };
            return db.get();
        }

        public static List<FuncionarioSetor> list(string searchCriterio, string orderBy, int skip, int take)
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            // Without a caller-supplied order, results are sorted by Codigo ascending.
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) : orderBy;

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int,  unchecked((int)Util.Enumerators.Registro.Status.Excluido)) };

            if (searchCriterio.isNotEmpty())
            {
                // isNotEmpty guarantees at least one character for Substring. A leading '*'
                // switches to multi-term search: "*ab*cd" becomes ["AB","CD"], each matched
                // through likeAll on Nome or Codigo.
                if (searchCriterio.Substring(0, 1).Equals("*"))
                {
                    List<string> searchCriterios;
                    searchCriterios = searchCriterio.ToUpper().Substring(1).Split('*').ToList<string>();
                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Nome, searchCriterios, true)
                                 + " OR " + SqlFilter.likeAll(() => db.tbl.Codigo, searchCriterios, false) + ")";

                }
                else
                {
                    // Plain input is a prefix match: "Adm" is bound as "Adm%" against both Nome
                    // and Codigo.
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Nome) + " OR " + SqlFilter.like(() => db.tbl.Codigo) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriterio + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriterio + "%"));
                }
            }
            // skip and take are passed straight to the paginated query and are not range-checked
            // here.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns rows whose DataAlteracao lies in BridgeBLL.DateRangeToSync, with parameters
        /// suffixed IN and FN for the two bounds. There is no Status filter, so soft-deleted rows
        /// are included.
        /// </summary>
        public static List<Entity.FuncionarioSetor> listAllBridge()
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN");

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };

            return db.list();
        }
        /// <summary>
        /// Takes the last Codigo among non-excluded rows with Codigo &gt; 0 and adds one; for
        /// example, a last code of 7 yields 8.
        /// </summary>
        public static int nextCodigo()
        {
            FuncionarioSetorDAL db = new FuncionarioSetorDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = "(" + SqlFilter.greater(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, unchecked((int)Util.Enumerators.Registro.Status.Excluido))
            };
            return db.getLast() + 1;
        }
    }
}
