/*
 * Business rules for FuncionarioFuncao records, layered over FuncionarioFuncaoDAL: validation,
 * insert-or-update saving, a transactional save with permission check and log, deletion, lookups,
 * paged search, bridge sync listing and next-code generation. Each data method builds a fresh DAL
 * object, writes its WHERE clause as SQL text with named placeholders produced by SqlFilter, and
 * fills param with values whose names come from SqlFilter.get for the same column. Reads exclude
 * rows whose Status is DELETADO, except valNotExists and listAllBridge. Transactions go through
 * the shared DbHelper.instance, so save joins whatever transaction its caller opened.
 */
using Entity.Enumerators;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Util.Enumerators.Registro;

namespace BLL
{
    public class FuncionarioFuncaoBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first failing rule, so only one message reaches the caller.
        /// Codigo must be greater than zero.
        /// </summary>
        public static void isValid(FuncionarioFuncao obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Codigo.isLessThanEqualToZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
            if (Tool.isNotValidCpfCnpj(obj.CnpjSindicato)) throw new ExceptionFP("CNPJ não é valido.");
        }

        /// <summary>
        /// Blocks deletion while FuncionarioBLL reports any funcionário still linked to this
        /// função.
        /// </summary>
        public static void isValidDelete(Guid funcaoIde)
        {
            if (FuncionarioBLL.hasAnyFuncao(funcaoIde)) throw new ExceptionFP("Não é possível excluir a função! Ela está sendo utilizada por um ou mais funcionários/sócios.");
        }

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a soft-deleted row still counts as
        /// existing and save will update it rather than insert a duplicate.
        /// </summary>
        public static bool valNotExists(FuncionarioFuncao obj)
        {
            var db = new FuncionarioFuncaoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static void save(FuncionarioFuncao obj)
        {
            // The Ide is filled before isValid runs, so a new object with an empty Ide passes the
            // Ide check.
            obj.Ide = GuidExtension.genGuidIfEmpty(obj.Ide);

            // Rows written by the sync bridge keep their incoming DataAlteracao; only local edits
            // are stamped, and listAllBridge selects by this column.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            isValid(obj);

            var db = new FuncionarioFuncaoDAL();
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Permission check, log entry and save share one transaction; any exception rolls it back
        /// and is rethrown with `throw;`, keeping the original stack.
        /// </summary>
        public static void saveComLogTransaction(FuncionarioFuncao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Under the sync bridge both the permission check and the log are skipped.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.FuncionarioFuncao, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.FuncionarioFuncao.logGravou(obj.Ide.ToString()), Tela.FuncionarioFuncao, false);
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
        /// Unlike the save path, the delete log is written whether or not a bridge flag is set.
        /// </summary>
        public static void del(Guid ideFuncionarioFuncao)
        {
            try
            {
                // Usage is checked before the transaction begins.
                isValidDelete(ideFuncionarioFuncao);
                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.FuncionarioFuncao.logApagou(ideFuncionarioFuncao.ToString()), Tela.FuncionarioFuncao, false);

                // Without the bridge the row is physically removed; with it, the row is kept and
                // marked DELETADO so the change is saved through save and its DataAlteracao is
                // stamped as on any other save.
                if (!Login.get.BridgeOn)
                {
                    var db = new FuncionarioFuncaoDAL();
                    db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";
                    db.param = new List<SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideFuncionarioFuncao)
                    };
                    db.del();
                }
                else 
                { 
                    // get skips rows already marked DELETADO.
                    var obj = get(ideFuncionarioFuncao);
                    obj.Status = Status.DELETADO.toInt();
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
        /// Returns the row with this Ide unless it is marked DELETADO.
        /// </summary>
        public static FuncionarioFuncao get(Guid ideFuncionarioFuncao)
        {
            var db = new FuncionarioFuncaoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ") AND (" + 
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideFuncionarioFuncao),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.DELETADO.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Same as the Guid lookup but keyed by Codigo.
        /// </summary>
        public static FuncionarioFuncao get(int codigo)
        {
            var db = new FuncionarioFuncaoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.DELETADO.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Paged search. A non-empty orderBy is used as raw ORDER BY text; otherwise rows are
        /// sorted by Codigo ascending.
        /// </summary>
        public static List<FuncionarioFuncao> list(String searchCriteria, String orderBy, int skip, int take)
        {
            var db = new FuncionarioFuncaoDAL();

            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.orderby = (orderBy.isNotEmpty()) ? orderBy : SqlOrderBy.ascending<int>(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.DELETADO.toInt())
            };

            if (searchCriteria.isNotEmpty())
            {
                // A leading "*" switches to multi-term matching: "*abc*def" is upper-cased to
                // "*ABC*DEF", the first character is dropped and the rest is split into ["ABC",
                // "DEF"], and each term list is tested against Nome, Codigo, CnpjSindicato and
                // CodigoCbo.
                if (searchCriteria.Substring(0,1).Equals("*"))
                {
                    var criteria = searchCriteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND ((" + SqlFilter.likeAll<int>(() => db.tbl.Nome, criteria, true, null, "", null, true, false) + ")\r\n" +
                        $"                        OR (" + SqlFilter.likeAll<int>(() => db.tbl.Codigo, criteria, false, null, "", null, true, false) + ")\r\n" +
                        $"                        OR (" + SqlFilter.likeAll<int>(() => db.tbl.CnpjSindicato, criteria, false, null, "", null, true, false) + ")\r\n" +
                        $"                        OR (" + SqlFilter.likeAll<int>(() => db.tbl.CodigoCbo, criteria, false, null, "", null, true, false) + "))";
                }
                else
                {
                    // Without "*", the text is a prefix match on any of the four columns: "12"
                    // becomes "12%" for each of them.
                    db.where += " AND ((" + SqlFilter.like<int>(() => db.tbl.Nome) + ")\r\n" +
                        $"                        OR (" + SqlFilter.like<int>(() => db.tbl.Codigo) + ")\r\n" +
                        $"                        OR (" + SqlFilter.like<int>(() => db.tbl.CnpjSindicato) + ")\r\n" +
                        $"                        OR (" + SqlFilter.like<int>(() => db.tbl.CodigoCbo) + "))";

                    // One parameter per column, named after the column so each LIKE placeholder
                    // finds its value.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CnpjSindicato), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CodigoCbo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns rows whose DataAlteracao falls within BridgeBLL.DateRangeToSync; the "IN" and
        /// "FN" suffixes give the start and end parameters distinct names. There is no Status
        /// filter, so DELETADO rows are included.
        /// </summary>
        public static List<FuncionarioFuncao> listAllBridge()
        {
            var db = new FuncionarioFuncaoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }

        /// <summary>
        /// Takes the last Codigo among positive codes on rows not marked DELETADO and adds one: if
        /// getLast returns 7, the next code is 8. Codes held only by deleted rows are not counted.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new FuncionarioFuncaoDAL();
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) ?? "";
            db.where = $"({SqlFilter.greater<int>(() => db.tbl.Codigo)}) AND\r\n" +
                       $"                          ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.DELETADO.toInt())
            };
            return db.getLast() + 1;
        }
    }
}
