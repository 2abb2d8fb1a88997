/*
 * Keeps the records for OS situations. It validates them, saves them (insert or update), lists and
 * filters them, and removes them. A removal sets Status to Registro.Status.Removido instead of
 * deleting the row, so every read except valNotExists and listAllBridge filters those rows out.
 * Writes share the DbHelper.instance transaction: saveTransaction and del open and close it around
 * save, and save itself opens none. Login.get.IsSyncBridge decides whether save stamps its own
 * change date. listAllBridge selects rows by that change date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Configs;
using DAL;
using DAL.Repositorys;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Linq.Expressions;
using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators;
using System.Data;
using System.Data.SqlClient;
using Util;
using Util.Enumerators;

namespace BLL
{
    public class OS_SituacaoBLL
    {
        /// <summary>
        /// Messages carried by the ExceptionFP thrown from isValid and isValidDelete.
        /// </summary>
        public const string EXCEPTION_OS_SITUACAO_IDE = "Não foi gerado identificador para a situação de OS.";
        public const string EXCEPTION_OS_SITUACAO_UTILIZADA = "Não é possível apagar a situação de OS pois existe(m) OS(s) relacionada(as)";
        public const string EXCEPTION_OS_SITUACAO_UTILIZADA_CONFIG = "Não é possível apagar a situação de OS pois existe(m) configuração(ões) relacionada(as)";
        public const string EXCEPTION_OS_SITUACAO_NOME = "Nome é obrigatório.";
        public const string EXCEPTION_OS_SITUACAO_COR = "Cor é obrigatória.";
        public const string EXCEPTION_OS_SITUACAO_COR_TRANSPARENTE = "Cor não pode conter transparência.";
        public const string EXCEPTION_OS_SITUACAO_COR_BRANCA = "Cor não pode ser branca.";
        
        /// <summary>
        /// The order of the checks matters: Cor is tested for null or empty before Equals and
        /// Substring are called on it. Substring(1,2) reads the two characters after the first. For
        /// example, "#FF3366CC" yields "FF" and passes, while "#80112233" yields "80" and is
        /// rejected as transparent. Pure white "#FFFFFFFF" is rejected by the check before that
        /// one.
        /// </summary>
        private static void isValid(OS_Situacao o)
        {
            if (o.Ide.Equals(Guid.Empty)) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_IDE);
            if (string.IsNullOrEmpty(o.Nome)) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_NOME);
            if (string.IsNullOrEmpty(o.Cor)) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_COR);
            if (o.Cor.Equals("#FFFFFFFF")) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_COR_BRANCA);
            if (!o.Cor.Substring(1,2).Equals("FF"))  throw new ExceptionFP(EXCEPTION_OS_SITUACAO_COR_TRANSPARENTE);   
        }

        /// <summary>
        /// A situation in use is blocked from removal in two cases: a movement refers to it, or a
        /// configuration of the Saida_Config screen stores its Ide as a string value.
        /// </summary>
        private static void isValidDelete(Guid ide)
        {
            if (Movimento_OSBLL.hasAnyBySituacao(ide)) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_UTILIZADA);
            if (ConfiguracaoBLL.listByTelaAndValor(new Saida_Config().TELA, ide.ToString()).Any()) throw new ExceptionFP(EXCEPTION_OS_SITUACAO_UTILIZADA_CONFIG);
        }

        /// <summary>
        /// Returns true when no row has this Ide. Status is not filtered, so a previously removed
        /// row counts as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(OS_Situacao obj)
        {
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            db.where = String.Format("({0})", SqlFilter.equal(() => db.tbl.Ide));
            db.param = new List<SqlParameter>() { SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// An empty Ide is filled before isValid runs, so a new record passes the Ide check. When
        /// running as the sync bridge, the incoming Data_Alteracao and SaveWeb are kept unchanged.
        /// This method checks no permission and opens no transaction; callers supply those.
        /// </summary>
        public static void save(OS_Situacao osSituacao)
        {
            try
            {
                osSituacao.Ide = osSituacao.Ide.genGuidIfEmpty();
                if (!Login.get.IsSyncBridge)
                {
                    osSituacao.Data_Alteracao = DateTime.Now;
                    osSituacao.SaveWeb = false;
                }
                isValid(osSituacao);
                OS_SituacaoDAL dbOS_Situacao = new OS_SituacaoDAL();
                if (valNotExists(osSituacao)) dbOS_Situacao.insert(osSituacao);
                else dbOS_Situacao.update(osSituacao);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the Gravar permission, then runs the save and its log entry in one transaction.
        /// Any exception rolls back and is rethrown.
        /// </summary>
        public static void saveTransaction(OS_Situacao o)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Situacao_OS, TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();
                save(o);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Situacao_OS.logGravou(o.Ide.ToString()), tela: Tela.Situacao_OS, ide: o.Ide);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static OS_Situacao get(Guid ide)
        {
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            // Removed rows are excluded, so a removed Ide behaves like an unknown one.
            db.where = String.Format("({0} AND {1})", SqlFilter.equal(() => db.tbl.Ide), SqlFilter.notEqual(() => db.tbl.Status));
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, (int)Registro.Status.Removido)
            };
            // Never returns null: when nothing matches, it returns a new, empty OS_Situacao.
            return db.get() ?? new OS_Situacao();
        }

        public static List<OS_Situacao> listOnlyAtivos()
        {
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            // Only rows that are not inactive and not removed are returned, sorted by Ordem
            // ascending.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Inativo)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, (int)Registro.Status.Removido),
                SqlDbParameter.create(() => db.tbl.Inativo, SqlDbType.Bit, false),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ordem);
            return db.listOrderBy();
        }

        public static List<OS_Situacao> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, (int)Registro.Status.Removido) };

            if (searchCriteria.isNotEmpty())
            {
                // A leading "*" switches to multi-term matching. The rest is upper-cased and split
                // on '*', so "*abc*def" becomes ["ABC","DEF"] for likeAll. Without "*", the text
                // is a prefix match on Nome, using searchCriteria + "%".
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> part = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where = $"{db.where} AND {SqlFilter.likeAll(() => db.tbl.Nome, part)}";
                }
                else
                {
                    db.where = $"{db.where} AND {SqlFilter.like(() => db.tbl.Nome)}";
                    db.param.Add(SqlDbParameter.create(() => db.tbl.Nome, SqlDbType.VarChar, searchCriteria + "%"));
                }
            }
            // A caller-supplied orderBy is used verbatim; otherwise the list is sorted by Ordem
            // ascending. skip and take are passed to the paginated query as given, including their
            // defaults of 0.
            db.orderby = !orderBy.isEmpty() ? orderBy : SqlOrderBy.ascending(() => db.tbl.Ordem) ?? "";
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Builds a LINQ predicate over the repository instead of an SQL string. It excludes the
        /// empty Ide and removed rows. A leading "*" means Nome contains the rest of the text;
        /// otherwise Nome must start with the criteria. The query is sorted by Ordem, then Nome,
        /// and returned as an unexecuted IQueryable.
        /// </summary>
        public static IQueryable<OS_Situacao> old_list(string criteria)
        {
            Os_SituacaoRepository db = new Os_SituacaoRepository();
            Expression<Func<OS_Situacao, bool>> Predicate = null;
            Expression<Func<OS_Situacao, bool>> FilterPredicate = null;
            Predicate = i => !i.Ide.Equals(Guid.Empty) && !i.Status.Equals((int)Registro.Status.Removido);
            if (!string.IsNullOrEmpty(criteria))
            {
                if (criteria.Substring(0, 1).Equals("*"))
                    FilterPredicate = i => i.Nome.Contains(criteria.Substring(1));
                else
                    FilterPredicate = i => i.Nome.StartsWith(criteria);           
                Predicate = Predicate.And(FilterPredicate);
            }
            return db.Get(Predicate).OrderBy(i=> i.Ordem).ThenBy(i => i.Nome);
        }

        public static List<OS_Situacao> listOsSituacaoByIdes(List<Guid> listOsSituacao)
        {
            // An empty input returns an empty list at once, without building an IN filter that has
            // no values.
            if (listOsSituacao.isEmpty()) return new List<OS_Situacao>();
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, listOsSituacao)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, (int)Registro.Status.Removido) };
            return db.list();
        }
        
        /// <summary>
        /// isValidDelete runs before the transaction starts, so a blocked removal throws without
        /// opening one. The row is then loaded, marked Removido and passed through save. Outside
        /// the bridge, save also refreshes Data_Alteracao.
        /// </summary>
        public static void del(Guid pk)
        {
            isValidDelete(pk);
            DbHelper.instance.BeginTransaction();
            try
            {
                OS_Situacao os_situacao = get(pk);
                os_situacao.Status = (int)Registro.Status.Removido;
                save(os_situacao);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Hands straight to the DAL delAll, with no validation, permission check or transaction in
        /// this method.
        /// </summary>
        public static void delAll()
        {
            new OS_SituacaoDAL().delAll();
        }
        /// <summary>
        /// Returns rows whose Data_Alteracao lies between BridgeBLL.DateRangeToSync.StartDate and
        /// EndDate. The "IN" and "FN" suffixes keep the two parameters for the same column apart.
        /// Status is not filtered, so removed rows are returned too.
        /// </summary>
        public static List<OS_Situacao> listAllBridge()
        {
            OS_SituacaoDAL db = new OS_SituacaoDAL();
            db.where = $"{SqlFilter.between(() => db.tbl.Data_Alteracao)}";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(() => db.tbl.Data_Alteracao, "IN", SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate), SqlDbParameter.create(() => db.tbl.Data_Alteracao, "FN", SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate) };
            return db.list();
        }
    }
}
