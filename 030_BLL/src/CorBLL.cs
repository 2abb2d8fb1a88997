/*
 * Business rules and queries for Cor records, each built on a fresh CorDAL whose where, param,
 * field and orderby are set before a single query call. save fills an empty Ide, validates, stamps
 * the change date unless running under the sync bridge, and then inserts or updates depending on
 * whether that Ide already exists. saveTransaction and del wrap save in a DbHelper transaction
 * that is rolled back and rethrown on any exception. Deletion is soft: del sets Status to Apagado,
 * the get, list, listByCodigos and nextCodigo queries exclude that status, and valNotExists and
 * listAllBridge do not.
 */
using DAL;
using Entity;
using Util.Exceptions;
using System;
using System.Linq;
using System.Collections.Generic;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    public class CorBLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP, so a Codigo of 0 reports
        /// the required-field message rather than the range message. Codigo 9999 passes the range
        /// check but is rejected last, so a Cor with that code can never be saved.
        /// </summary>
        public static bool isValid(Cor obj)
        {
            if (GuidExtension.isEmpty(obj.Ide)) throw new ExceptionFP("Ide é obrigatório.");
            if (IntExtension.isZero(obj.Codigo)) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Codigo < 1 || obj.Codigo > 9999) throw new ExceptionFP("Código deve ser entre 1 e 9999.");
            if (StringExtension.isEmpty(obj.Nome)) throw new ExceptionFP("Nome é obrigatório.");
            if (obj.Codigo.Equals(9999)) throw new ExceptionFP("A Cor 9999 não pode ser alterada.");
            return true;
        }
        public static void isValidDelete(Cor cor)
        {
            if (cor.Codigo.Equals(9999)) throw new ExceptionFP("A Cor 9999 não pode ser apagada.");
            // Deletion is also refused when any product grade references this Cor's Ide.
            if (ProdutoGradeBLL.valExistsCor(cor.Ide)) throw new ExceptionFP("Não é possível apagar a Cor, pois existe grade de produto relacionado");
        }
        /// <summary>
        /// Matches on Ide alone with no Status filter, so a soft-deleted row still counts as
        /// existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(Cor obj)
        {
            CorDAL db = new CorDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Ide)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static void save(Cor obj)
        {
            CorDAL db = new CorDAL();
            // The Ide is generated before isValid so that the empty-Ide check passes for new
            // records.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // Under the sync bridge, DataAlteracao and SaveWeb keep the values received with the
            // object.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }
        public static void saveTransaction(Cor obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    // The permission check and the log entry are skipped under the sync bridge;
                    // the log is written inside the same transaction, so it is rolled back if save
                    // fails.
                    PermissionValidatorBLL.valPermissao(Tela.Cor, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Cor.logGravou(obj.Codigo.ToString()), Tela.Cor);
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
                // get filters out Apagado rows, so the Cor is looked up among live records only.
                Cor _cor = get(ide);
                isValidDelete(_cor);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Cor.logApagou(_cor.Nome), Tela.Cor);
                // Soft delete: the row stays, and save revalidates it and, outside the bridge,
                // stamps DataAlteracao, which puts it inside the listAllBridge date range.
                _cor.Status = Util.Enumerators.Registro.Status.Apagado.toInt();
                save(_cor);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Returns the last Codigo among non-deleted rows plus one; if getLast returns 41, the
        /// result is 42. Codes of deleted rows are not considered.
        /// </summary>
        public static int nextCodigo()
        {
            CorDAL db = new CorDAL();
            db.field = $@"{SqlField.tableAndField(() => db.tbl.Codigo)}";
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return db.getLast() + 1;
        }
        public static Cor get(int pk)
        {
            CorDAL db = new CorDAL();
            // Here pk is the Codigo, not the Ide.
            db.where = $@"({SqlFilter.equal(() => db.tbl.Codigo)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, pk),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return db.get();
        }
        public static Cor get(Guid ide)
        {
            CorDAL db = new CorDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        public static List<Cor> list(string search_criteria, string order_by = null, int skip = 0, int take = 0)
        {
            CorDAL db = new CorDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            // order_by is used only when it is non-empty and consists solely of word characters,
            // dots, brackets, whitespace and commas; "Nome DESC" is accepted, while anything
            // containing ';' or quotes falls back to ascending Codigo.
            db.orderby = string.IsNullOrEmpty(order_by) || !System.Text.RegularExpressions.Regex.IsMatch(order_by, @"^[\w\.\[\]\s,]+$") ? $@"{SqlOrderBy.ascending(() => db.tbl.Codigo)}" : order_by;

            db.param = new List<System.Data.SqlClient.SqlParameter>();

            db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));

            if (search_criteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term matching: "*az*ul" is upper-cased, stripped
                // of the star and split into ["AZ","UL"], and likeAll gets those terms for Nome
                // and Codigo, with no parameters added in this branch.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> criteria = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND (({SqlFilter.likeAll(() => db.tbl.Nome, criteria, true)}) OR ({SqlFilter.likeAll(() => db.tbl.Codigo, criteria)}))";
                }
                else
                {
                    // Without a leading star, Nome and Codigo are prefix-matched with the criteria
                    // plus "%".
                    db.where += $@" AND (({SqlFilter.like(() => db.tbl.Nome)}) OR ({SqlFilter.like(() => db.tbl.Codigo)}))";
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            // skip and take default to 0 and are passed unchanged to listOrderByPagination.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Rows whose DataAlteracao falls within the bridge sync range, with no Status filter, so
        /// soft-deleted rows are included.
        /// </summary>
        public static List<Cor> listAllBridge()
        {
            CorDAL db = new CorDAL();
            db.where = $@"{SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }

        public static List<Cor> listByCodigos(List<int> listCor)
        {
            // An empty list returns an empty result without querying. The codes go into the SQL
            // through inForInt, and only Status is bound as a parameter.
            if (listCor.isEmpty()) return new List<Cor>();
            CorDAL db = new CorDAL();
            db.where = $@"{SqlFilter.inForInt(() => db.tbl.Codigo, listCor)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return db.list();
        }
    }
}
