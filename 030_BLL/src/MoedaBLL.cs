/*
 * Business rules for Moeda currency records: validation, saving, deleting and querying, all
 * through a fresh MoedaDAL whose where text, parameters, order, skip and take are set before each
 * call. Each filter fragment from SqlFilter is paired with a parameter created under the name
 * SqlFilter.get gives for the same field. Deleted records are normally only marked with Status
 * Apagado and hidden by a Status filter, but the bridge queries skip that filter so deletions
 * still sync. Login.get flags decide whether permissions, logging, timestamps and duplicate checks
 * apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.Exceptions;
using System.Web;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DAL;
using Entity;
using System.Data.SqlClient;
using System.Data;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;

namespace BLL
{
    public class MoedaBLL
    {
        #region isValid MoedaBLL

        /// <summary>
        /// Throws ExceptionFP on the first rule that fails, so only one message is reported. An
        /// empty Ide is tolerated only for the BRL code; when called from save the Ide has already
        /// been filled.
        /// </summary>
        public static void isValid(Moeda obj)
        {
            if (obj.Ide.isEmpty() && !obj.Currency__Code.Equals("BRL")) throw new ExceptionFP("Ide é obrigatória.");
            if (obj.Codigo.isEmpty()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Currency__Code.isEmpty()) throw new ExceptionFP("Moeda é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório.");

            // The duplicate check is skipped while IsSyncBridge is set, so records arriving from a
            // sync are accepted as they are.
            if (!Login.get.IsSyncBridge) if (valExistsMoeda(obj)) throw new ExceptionFP("Essa moeda já está cadastrada.");
        }

        public static bool valExistsMoeda(Moeda obj)
        {
            MoedaDAL db = new MoedaDAL();
            // Matches another live record with the same code: a different Ide, the same
            // Currency__Code, and Status not Apagado. Excluding the record's own Ide lets an
            // update of an existing currency pass its own check.
            db.where = $@"({SqlFilter.notEqual<int>(() => db.tbl.Ide)}) AND
                          ({SqlFilter.equal<int>(() => db.tbl.Currency__Code)}) AND
                          ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Currency__Code), SqlDbType.VarChar, obj.Currency__Code),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            return db.exists();
        }
        #endregion

        #region isValidDelete MoedaBLL

        public static void isValidDelete(Moeda obj)
        {
            // Both conditions must hold, so a BRL record that has an Ide is not blocked here.
            if (   obj.Ide.isEmpty()
                && obj.Currency__Code.Equals("BRL")) throw new ExceptionFP("A moeda BRL não pode ser excluída.");
        }
        #endregion

        #region save MoedaBLL

        /// <summary>
        /// Verifica se não existe um item registrado com esse ID.
        /// </summary>
        public static bool valNotExists(Moeda obj)
        {
            MoedaDAL db = new MoedaDAL();
            // The `?? ""` gives an empty where text if the filter builder returns null.
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(Moeda obj)
        {
            // A new Guid is set before validation and before the existence check, so a new record
            // is always inserted with a key.
            if (obj.Ide.isEmpty()) obj.Ide = Guid.NewGuid();
            isValid(obj);
            // During a sync the incoming DataAlteracao is kept; otherwise it is stamped now, which
            // places the record in the bridge date range.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            MoedaDAL db = new MoedaDAL();
            // Insert or update is chosen only by whether a row with this Ide exists, whatever its
            // Status.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void saveTransaction(Moeda obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                
                // Permission check and log entry apply only to user saves, not sync saves; both
                // run after the transaction opens, so a refused permission goes through the catch
                // and rolls back.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Moeda, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    // The log entry is written before the save; if save throws, the catch rolls
                    // back and rethrows.
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Moeda.logGravou(obj.Ide.ToString()), Tela.Moeda);
                }

                save(obj);

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception) { DALCore.Databases.DbHelper.instance.Rollback(); throw; }
        }
        #endregion

        #region del MoedaBLL

        public static void del(Moeda obj)
        {
            try
            {
                isValidDelete(obj);
                CommonBLL.verifBlockedByModoBridge();

                PermissionValidatorBLL.valPermissao(Tela.Moeda, TipoPermissionEnumerator.Apagar);

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Two log entries are written, one with the Ide and one with the currency code.
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Moeda.logApagou(obj.Ide.ToString()), Tela.Moeda);

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Moeda.logApagou(obj.Currency__Code), Tela.Moeda);

                // With the bridge off the row is removed; with it on, the record is only marked
                // Apagado and saved, so the change gets a new DataAlteracao and is picked up by
                // the bridge queries.
                if (!Login.get.BridgeOn)
                {
                    MoedaDAL db = new MoedaDAL();
                    db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) ?? "";
                    db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
                    db.del();
                }
                else
                {
                    obj.Status = Registro.Status.Apagado.toInt();
                    save(obj);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception) { DALCore.Databases.DbHelper.instance.Rollback(); throw; }
        }

        public static void delAll()
        {
            // Deletes through the DAL directly, with no validation, permission check, log or
            // transaction.
            new MoedaDAL().delAll();
        }
        #endregion

        #region get MoedaBLL

        public static Moeda get(Guid ide)
        {
            MoedaDAL db = new MoedaDAL();
            // Finds the record by Ide only if it is not marked Apagado; a soft-deleted record is
            // treated like a missing one.
            db.where = $@"({SqlFilter.equal<int>(() => db.tbl.Ide)}) AND 
                          ({SqlFilter.notEqual<int>(() => db.tbl.Status)})
                         ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }
        #endregion

        #region list MoedaBLL

        public static List<Moeda> list(string search_criteria, string order_by, int skip, int take)
        {
            MoedaDAL db = new MoedaDAL();
            db.where = $@"{SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            // Without an order_by from the caller, results are sorted by Nome ascending.
            db.orderby = order_by.isNotEmpty() ? order_by : $@"{SqlOrderBy.ascending<int>(() => db.tbl.Nome)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            // Substring(0, 1) is only reached after this non-empty check, so it cannot fail on an
            // empty string.
            if (search_criteria.isNotEmpty())
            {
                //Essa pesquisa é técnica pois a ferramenta de impressão força o envio do caractere "*" 
                //na hora de chamar a lista de um determinado item, como por exemplo o comando [LIST_Contato()] na mala direta, 
                //sendo este método chamado de inicialização, que traz os primeiros registros para o combo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    // The search is upper-cased, the leading asterisk dropped and the rest split
                    // on asterisks; for example "*eur*do" gives slices "EUR" and "DO", and a lone
                    // "*" gives one empty slice.
                    List<string> slices = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += $@" AND (({SqlFilter.likeAll<int>(() => db.tbl.Nome, slices, true)})
                                    OR ({SqlFilter.likeAll<int>(() => db.tbl.Codigo, slices)}))
                                  ";
                }
                else
                {
                    db.where += $@" AND (({SqlFilter.like<int>(() => db.tbl.Nome)})
                                    OR ({SqlFilter.like<int>(() => db.tbl.Codigo)}))
                                  ";

                    // Plain searches are prefix matches on Nome or Codigo: "Dol" is bound as
                    // "Dol%" to both parameters.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        public static List<Moeda> listAll()
        {
            MoedaDAL db = new MoedaDAL();
            db.where = $@"{SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };

            // Every record not marked Apagado, in no set order.
            return db.list();
        }

        public static List<Moeda> listAll_Bridge(DateTime data_alteracao)
        {
            MoedaDAL db = new MoedaDAL();
            // Uses an exact match on DataAlteracao, not a range, and has no Status filter, so
            // soft-deleted records are included.
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.DataAlteracao)}";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), SqlDbType.DateTime, data_alteracao) };

            return db.list();
        }

        public static int countMoedas()
        {
            MoedaDAL db = new MoedaDAL();
            // Counts records whose DataAlteracao lies between BridgeBLL.DateRangeToSync.StartDate
            // and EndDate, bound under the "IN" and "FN" suffixes. There is no Status filter, so
            // the count uses the same filter as listByBridge.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.count();
        }

        public static List<Moeda> listByBridge()
        {
            MoedaDAL db = new MoedaDAL();
            
            db.where = $@"{SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN")}";
            
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            // Ordering by Id gives the pages a fixed sequence, so BridgeBLL.SKIP and TAKE walk the
            // same date range without repeating or missing rows between calls.
            db.orderby = $@"{SqlOrderBy.ascending<int>(() => db.tbl.Id)}";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;

            return db.listOrderByPagination();
        }
        #endregion
    }
}
