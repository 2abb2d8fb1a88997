/*
 * Applies the business rules for level-1 chart-of-accounts records (PlanoConta1) stored through
 * PlanoContaDAL: validation, insert-or-update by Ide, soft deletion, code allocation, lookups and
 * paged searches joined to levels 2 and 3. Each method builds a fresh PlanoContaDAL, writes its
 * where text and a parameter list whose names match that text, then ends with one terminal call
 * such as exists, get, list or execScalar. Most reads skip rows whose Status equals Excluido, so
 * deleted records stay in the table but vanish from queries. Writes funnel through save, which
 * saveTransaction and del wrap in a DbHelper transaction; a sync-bridge login skips permission
 * checks, logging and change stamping.
 */
using DAL;
using System.Collections.Generic;
using System.Threading.Tasks;
using Util.Extensions;
using DAL.DataRecords;
using System.Linq;
using Util.Exceptions;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DALCore.Databases.SqlRecords;
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using Util.Enumerators;

namespace BLL
{
    public class PlanoConta1BLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP with its message. The Fixo
        /// check applies only outside the sync bridge, so bridge imports can still write fixed
        /// records.
        /// </summary>
        public static void isValid(PlanoConta1 obj)
        {
            if (obj.Codigo.isLessThanEqualToZero()) { throw new ExceptionFP("Código é obrigatório."); }
            if (obj.Nome.isEmpty()) { throw new ExceptionFP("Nome é obrigatório."); }
            if (obj.PlanoConta2__Codigo.isZero()) { throw new ExceptionFP("Selecione um Plano 2"); }
            if (!Entity.Login.get.IsSyncBridge && obj.Fixo) { throw new ExceptionFP("Esse Plano de Contas não pode ser alterado porque é fixo do sistema"); }
            if (obj.Ide.isEmpty()) { throw new ExceptionFP("Ide é obrigatório."); }
            if (obj.PlanoConta2__Ide.isEmpty()) { throw new ExceptionFP("Ide do plano de conta2 é obrigatório."); }
        }

        /// <summary>
        /// Refuses deletion while any Financeiro_Conta uses this Codigo, or when the record is
        /// Fixo; unlike isValid, the Fixo check here also applies to bridge logins.
        /// </summary>
        public static void isValidDelete(PlanoConta1 planoConta1)
        {
            if (Financeiro_ContaBLL.verifAnyByPlanoConta(planoConta1.Codigo)) { throw new ExceptionFP("Não é possível deletar esse Plano Conta, pois existe um Financeiro Conta relacionado a ele."); }
            if (planoConta1.Fixo) { throw new ExceptionFP("Esse Plano de Contas não pode ser alterado porque é fixo do sistema"); }

        }

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a soft-deleted row still counts as
        /// existing; that is why del's call to save ends in an update and not a second insert.
        /// </summary>
        public static bool valExists(PlanoConta1 obj)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            
            db.where = SqlFilter.equal(() => db.tbl.Ide) + string.Empty;
            db.param = new List<SqlParameter>(){ SqlFilter.get(() => db.tbl.Ide).create(SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.exists();
        }

        /// <summary>
        /// True when at least one non-deleted level-1 record points to the given level-2 Ide.
        /// </summary>
        public static bool verifAnyByPlanoConta2(Guid ide)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.PlanoConta2__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.PlanoConta2__Ide).create(SqlDbType.UniqueIdentifier, ide)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }
        
        /// <summary>
        /// The Ide is filled before validation, so for this path the Ide check in isValid always
        /// passes and valExists searches by a real key.
        /// </summary>
        public static void save(PlanoConta1 obj)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // Bridge saves keep the incoming DataAlteracao and SaveWeb; local saves stamp the
            // current time, which listAllBridge later filters on, and set SaveWeb to false.
            if (!Entity.Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            if (valExists(obj))
                db.update(obj);
            else
                db.insert(obj);
        }

        /// <summary>
        /// Permission check, log entry and save all run after BeginTransaction, so any exception,
        /// including a denied permission or a validation error, rolls back and is rethrown to the
        /// caller.
        /// </summary>
        public static void saveTransaction(PlanoConta1 obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Entity.Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.PlanoConta1, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.PlanoConta1.logGravou(obj.Codigo.ToString()), Tela.PlanoConta1, false);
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
        /// Soft delete: loads the non-deleted record by Ide, checks isValidDelete, then sets Status
        /// to Excluido and stores it through save, so isValid and the change stamping also apply.
        /// </summary>
        public static void del(Guid ide)
        {
           
            try
            {
                var obj = get(ide);
                isValidDelete(obj);
                DbHelper.instance.BeginTransaction();
                obj.Status = Registro.Status.Excluido.toInt();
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
        /// Delegates straight to the DAL with no filter, validation or transaction in this method.
        /// </summary>
        public static void delAll()
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.delAll();
        }

        /// <summary>
        /// Reads Codigo from non-deleted rows with 0 &lt; Codigo &lt; 9999 and returns getLast()
        /// plus one; if getLast yields 57, the next code is 58.
        /// </summary>
        public static int nextCodigo()
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) + @"";

            // The "min" alias keeps the two parameters on the same Codigo column distinct, one for
            // the lower bound and one for the upper bound.
            db.where = SqlFilter.greater(() => db.tbl.Codigo, aliasParameter: "min") + @" AND 
                          " + SqlFilter.less(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, 9999)
              , SqlFilter.get(() => db.tbl.Codigo, aliasParameter: "min").create(SqlDbType.Int, 0)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
        };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Looks up by numeric Codigo, ignoring soft-deleted rows; no join, so level-2 and level-3
        /// fields come only from the base table.
        /// </summary>
        public static PlanoConta1 get(int pk)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, pk)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Same Codigo lookup, but joined to levels 2 and 3 and also requiring the level-3 Tipo to
        /// match, so a code that belongs to the other type finds no row.
        /// </summary>
        public static PlanoConta1 getTipo(int codigoPlano, PlanoConta3.TIPO tipoReceitaDespesa)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.select = db.tbl.selectJoinPlano2And3;
            db.join = db.tbl.joinPlano2And3;
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + @") AND
                          (" + SqlFilter.equal(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Tipo) + ")";
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, codigoPlano)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
              , SqlFilter.get(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Tipo).create(SqlDbType.Int, tipoReceitaDespesa.toInt())
            };
            return db.getJoin();
        }

        /// <summary>
        /// Joined lookup by Codigo without a type condition.
        /// </summary>
        public static PlanoConta1 getFullJoin(int codigoPlano1)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.select = db.tbl.selectJoinPlano2And3;
            db.join = db.tbl.joinPlano2And3;
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + @")";
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, codigoPlano1)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.getJoin();
        }

        /// <summary>
        /// Selects only the Nome column through onlyField, so the result is a single scalar value.
        /// </summary>
        public static string getNomeByCodigo(int codigoPlano)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.field = SqlField.onlyField(() => db.tbl.Nome) + @"";
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, codigoPlano)
              , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.execScalar();
        }

        /// <summary>
        /// Builds the shared paged search over the level-2/level-3 join; the clause always starts
        /// with the Status filter, and each later condition is appended with AND along with its
        /// parameter.
        /// </summary>
        private static PlanoContaDAL createDalComJoin(PlanoConta3.TIPO tipoPlano, string searchCriteria, string orderBy, int skip, int take, bool onlyAtivo)
        {
            PlanoContaDAL db = new PlanoContaDAL();

            db.select = db.tbl.selectJoinPlano2And3;
            db.join = db.tbl.joinPlano2And3;

            db.where = SqlFilter.notEqual(() => db.tbl.Status) + "";
            db.param = new List<SqlParameter>()
                   { SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
                   };

            // Only when onlyAtivo is true is the Inativo filter added, with value !onlyAtivo, that
            // is false; when onlyAtivo is false, inactive rows are included.
            if (onlyAtivo)
            {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlFilter.get(() => db.tbl.Inativo).create(SqlDbType.Bit, !onlyAtivo));
            }

            if (!tipoPlano.Equals(PlanoConta3.TIPO.Todos))
            {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Tipo);
                db.param.Add(SqlFilter.get(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Tipo).create(SqlDbType.VarChar, tipoPlano.toInt()));
            }

            if (searchCriteria.isNotEmpty())
            {
                List<string> splitList;
                // A leading "*" switches to multi-term search: "*caixa*banco" becomes
                // "CAIXA*BANCO", then ["CAIXA","BANCO"], handed to likeAll on Nome or Codigo; this
                // branch adds no parameters here.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    splitList = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, splitList) + @")
                                    OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, splitList) + "))";
                }
                else
                {
                    // Without "*", the text is a prefix match on Nome or Codigo: "ban" is sent as
                    // "ban%".
                    db.where += @" AND ((" + SqlFilter.like(() => db.tbl.Nome) + @")
                                    OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";

                    db.param.Add(SqlFilter.get(() => db.tbl.Nome).create(SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            // With no caller ordering, results sort by Nome ascending; a supplied orderBy is used
            // as given, so callers can translate it with getCustomOrderByName first.
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Nome) : orderBy;
            db.skip = skip;
            db.take = take;
            return db;
        }

        /// <summary>
        /// Both list methods contain no await, so they run synchronously and return an already
        /// finished task; they differ only in the onlyAtivo flag.
        /// </summary>
        public static async Task<List<PlanoConta1>> listOnlyAtivo(PlanoConta3.TIPO tipoPlano, string search_criteria, string orderBy, int skip, int take)
            => createDalComJoin(tipoPlano, search_criteria, orderBy, skip, take, true).listJoinOrderByPagination();

        public static async Task<List<PlanoConta1>> listAll(PlanoConta3.TIPO tipoPlano, string pNome, string pOrderBy, int pSkip, int pNumberofRows)
            => createDalComJoin(tipoPlano, pNome, pOrderBy, pSkip, pNumberofRows, false).listJoinOrderByPagination();

        /// <summary>
        /// Selects rows whose DataAlteracao falls within BridgeBLL.DateRangeToSync, with no Status
        /// filter, so soft-deleted rows are included in the sync.
        /// </summary>
        public static List<PlanoConta1> listAllBridge()
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") + "";
            db.param = new List<SqlParameter>(){ SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "IN").create(SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate)
                                               , SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "FN").create(SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.list();
        }

        /// <summary>
        /// Maps a PlanoConta1 property name to its table-qualified column, which the joined query
        /// needs because levels 2 and 3 also have a Nome column; an unknown name is returned
        /// unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            PlanoConta1 obj = new PlanoConta1();

            if (field.Equals(SqlField.onlyField(() => obj.Nome)))
                return SqlField.tableAndField(() => db.tbl.Nome) + @"";
            else if (field.Equals(SqlField.onlyField(() => obj.Codigo)))
                return SqlField.tableAndField(() => db.tbl.Codigo) + @"";
            else if (field.Equals(SqlField.onlyField(() => obj.PlanoConta2__Nome)))
                return SqlField.tableAndField(() => db.tbl.PlanoConta2DR.Nome) + @"";
            else if (field.Equals(SqlField.onlyField(() => obj.PlanoConta3__Nome)))
                return SqlField.tableAndField(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Nome) + @"";
            else if (field.Equals(SqlField.onlyField(() => obj.PlanoConta3__getTipoShort)))
                return SqlField.tableAndField(() => db.tbl.PlanoConta2DR.PlanoConta3DR.Tipo) + @"";

            return field;
        }

        /// <summary>
        /// An empty list returns a new empty list without querying; the Ide values go through
        /// inForGuid, and only the Status parameter is added.
        /// </summary>
        public static List<PlanoConta1> listPlanoConta1ByIde(List<Guid> listPlanoConta)
        {
            if (listPlanoConta.isEmpty())
                return new List<PlanoConta1>();

            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listPlanoConta) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() 
            { SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// True when a different non-deleted record (other Ide) already uses this Codigo; excluding
        /// the record's own Ide lets an edit keep its code without conflicting with itself.
        /// </summary>
        public static bool isValidExistePlanoConta1ComMesmoCodigo(PlanoConta1 obj)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Ide).create(SqlDbType.UniqueIdentifier, obj.Ide),
              SqlFilter.get(() => db.tbl.Codigo).create(SqlDbType.Int, obj.Codigo),
              SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Non-deleted lookup by Ide; del relies on it, so a record that is already deleted is not
        /// found here.
        /// </summary>
        public static PlanoConta1 get(Guid ide)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            { SqlFilter.get(() => db.tbl.Ide).create(SqlDbType.UniqueIdentifier, ide),
              SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Returns the Codigo for an Ide through execScalarInt, ignoring soft-deleted rows.
        /// </summary>
        public static int getCodigoByIde(Guid ide)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.field = SqlField.onlyField(() => db.tbl.Codigo) + @"";
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() { SqlFilter.get(() => db.tbl.Ide).create(SqlDbType.UniqueIdentifier, ide)
                                                , SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt()) };
            return db.execScalarInt();
        }

        /// <summary>
        /// Non-deleted rows whose IdIntegracao is in the given list, built with inForString; only
        /// the Status parameter is added.
        /// </summary>
        public static List<PlanoConta1> listByIdIntegracao(List<string> idsIntegracao)
        {
            PlanoContaDAL db = new PlanoContaDAL();
            db.where = SqlFilter.inForString(() => db.tbl.IdIntegracao, idsIntegracao) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() { SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.Excluido.toInt()) };
            return db.list();
        }

    }
}
