/*
 * Manages stored currency exchange quotes: it validates and saves them, soft- or hard-deletes
 * them, looks them up by key or by currency pair and day, pages through them, and refreshes them
 * from an exchange-rate provider. Every query builds a MoedaCotacaoDAL, sets its where text and a
 * parameter list whose names come from SqlFilter.get on the same column, then runs a single DAL
 * call. save is the shared write path: saveTransaction, del (in its soft-delete branch) and
 * updateCurrencyExchange all end in it. The refresh path runs updateCotacoes, then
 * fillCurrencyExchanges per currency, then updateCurrencyExchange per pair, and needs no
 * transaction.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace BLL
{
    public class MoedaCotacaoBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first failing rule, so only one message reaches the caller
        /// even when several fields are bad.
        /// </summary>
        public static void isValid(MoedaCotacao obj)
        {
            if (obj.MoedaFrom__Code.isEmpty()) throw new ExceptionFP("Selecione uma moeda válida para cotação.");
            if (obj.MoedaTo__Code.isEmpty()) throw new ExceptionFP("Selecione uma moeda válida para cotação.");
            // Only a default date is rejected here; any other date passes, past or future.
            if (obj.Data.isDefaultDate()) throw new ExceptionFP("A data da cotação deve ser atual.");
            if (obj.Rate.isZero()) throw new ExceptionFP("O valor da cotação deve ser maior que zero.");
        }

        /// <summary>
        /// The filter is on Ide alone with no Status condition, so a row soft-deleted as Inativo
        /// still counts as existing and save updates it rather than inserting a duplicate key.
        /// </summary>
        public static bool valNotExists(MoedaCotacao obj)
        {
            var db = new MoedaCotacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) +")";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        /// <summary>
        /// Upsert: validation runs before any database access, and the insert-or-update choice
        /// costs one extra existence query per call.
        /// </summary>
        public static void save(MoedaCotacao obj)
        {
            // The Guid has to be set before valNotExists runs, because a fresh object with an
            // empty Ide would otherwise be looked up under the empty key.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // When the login is the sync bridge, DataAlteracao keeps the value the object arrived
            // with, which is the column listAllBridge and countCotacao filter on.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var db = new MoedaCotacaoDAL();
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Opens a transaction on the shared DbHelper instance; the permission check, the log entry
        /// and the save either commit together or are rolled back together.
        /// </summary>
        public static void saveTransaction(MoedaCotacao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Sync-bridge saves skip both the permission check and the audit log entry.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.MoedaCotacao, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.MoedaCotacao.logGravou(obj.Ide.ToString()), Tela.MoedaCotacao);
                }

                save(obj);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                // The bare throw rethrows the original exception with its stack intact, after the
                // rollback has run.
                throw;
            }
        }

        /// <summary>
        /// The permission check runs before BeginTransaction, and the log entry is written inside
        /// the transaction, so it is rolled back if the delete fails.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.MoedaCotacao, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.MoedaCotacao.logApagou(pk.ToString()), Tela.MoedaCotacao);

                // Without the bridge the row is physically deleted; with the bridge it is marked
                // Inativo and saved. This keeps the row so it can still be synced, and every get
                // and list here filters it out.
                if (!Login.get.BridgeOn)
                {
                    var db = new MoedaCotacaoDAL();

                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                    };

                    db.del();
                }
                else
                {
                    // get excludes rows that are already Inativo; the save below goes through
                    // validation again and refreshes DataAlteracao unless the login is the sync
                    // bridge.
                    var obj = get(pk);

                    obj.Status = Status.Inativo.toInt();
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
        /// Runs with no filter, transaction or permission check of its own.
        /// </summary>
        public static void delAll()
        {
            var db = new MoedaCotacaoDAL();
            db.delAll();
        }

        /// <summary>
        /// Returns the active row for the key; Status is compared with notEqual against Inativo, so
        /// any other status value is returned.
        /// </summary>
        public static MoedaCotacao get(Guid pk)
        {
            var db = new MoedaCotacaoDAL();
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Ide) +@") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) +")";
            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Inativo.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Finds the active quote for a currency pair on one day. The Data parameter goes through
        /// equalOnlyDate, so callers may pass a value with a time part.
        /// </summary>
        public static MoedaCotacao get(string moedaFrom__Code, string moedaTo__Code, DateTime data)
        {
            var db = new MoedaCotacaoDAL();
            db.where = @"(" + SqlFilter.equal(() => db.tbl.MoedaTo__Code) +@") AND
                          (" + SqlFilter.equal(() => db.tbl.MoedaFrom__Code) +@") AND
                          (" + SqlFilter.equalOnlyDate(() => db.tbl.Data) +@") AND
                          (" + SqlFilter.notEqual(() => db.tbl.Status) +")";
            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.MoedaTo__Code), System.Data.SqlDbType.VarChar, moedaTo__Code),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.MoedaFrom__Code), System.Data.SqlDbType.VarChar, moedaFrom__Code),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), System.Data.SqlDbType.DateTime, data),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Inativo.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Pages through active quotes, optionally filtered by currency code; skip and take are
        /// handed straight to the DAL's paginated query.
        /// </summary>
        public static List<MoedaCotacao> list(string search_criteria, string order_by, int skip, int take)
        {
            var db = new MoedaCotacaoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            // An empty order_by falls back to ascending Data; any other value is put in as given.
            db.orderby = (order_by.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.Data) ?? "") : order_by);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Inativo.toInt())
            };

            if(search_criteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term mode. For example, "*usd*br" is upper-cased
                // and split after the star into ["USD", "BR"], and those terms are matched against
                // MoedaTo__Code or MoedaFrom__Code with useAnd set.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var criterioLista = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where = db.where + @" AND ((" + SqlFilter.likeAll(() => db.tbl.MoedaTo__Code, criterioLista, true, useAnd: true) +@")
                                    OR (" + SqlFilter.likeAll(() => db.tbl.MoedaFrom__Code, criterioLista, false, useAnd: true) + @"))
                                  ";
                }
                else
                {
                    // Plain mode is a prefix match: "US" becomes the parameter value "US%" for
                    // both the To and the From code, OR-ed together, and the text is not
                    // upper-cased.
                    db.where = db.where + @" AND ((" + SqlFilter.like(() => db.tbl.MoedaTo__Code) +@")
                                    OR (" + SqlFilter.like(() => db.tbl.MoedaFrom__Code) + @"))
                                  ";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MoedaTo__Code), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MoedaFrom__Code), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }

            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        public static List<MoedaCotacao> listAll()
        {
            var db = new MoedaCotacaoDAL();
            return db.listAll();
        }

        /// <summary>
        /// Returns the rows, inactive ones included, whose DataAlteracao falls within
        /// BridgeBLL.DateRangeToSync. The "IN" and "FN" suffixes keep the start and end parameters
        /// apart on the same column.
        /// </summary>
        public static List<MoedaCotacao> listAllBridge()
        {
            var db = new MoedaCotacaoDAL();
            db.where = "(" + SqlFilter.betweenOnlyDate(() => db.tbl.DataAlteracao, null, "IN", "FN") +")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            return db.list();
        }

        /// <summary>
        /// Counts rows over the same sync window as listAllBridge, including inactive ones, but
        /// through SqlFilter.between rather than betweenOnlyDate.
        /// </summary>
        public static int countCotacao()
        {
            var db = new MoedaCotacaoDAL();
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") +")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            return db.count();
        }

        #region Métodos - UpdateCurrencyExchange
        /// <summary>
        /// Loads every currency and every stored quote once, so each pair lookup in
        /// fillCurrencyExchanges runs in memory.
        /// </summary>
        public static void updateCotacoes()
        {
            var lce = new List<Entity.Moeda>();
            var lcu = new List<Entity.MoedaCotacao>();

            lce = BLL.MoedaBLL.listAll();
            lcu = listAll();

            foreach (var item in lce)
                fillCurrencyExchanges(item, lce, lcu);
        }

        /// <summary>
        /// Rebuilds from.MoedaCotacao with one entry for each other currency. With three
        /// currencies, each call handles two pairs, and updateCotacoes handles six pairs in all.
        /// </summary>
        public static void fillCurrencyExchanges(Entity.Moeda from, List<Entity.Moeda> lcu, List<Entity.MoedaCotacao> lce)
        {
            //Limpa a lista de cotações da moeda de origem.
            from.MoedaCotacao.Clear();

            //Retirando a própria moeda de origem da lista de moedas de destino.
            var to = lcu.Where(i => !i.Currency__Code.Equals(from.Currency__Code)).ToList();

            foreach (var obj in to)
            {
                // Reuses the first stored quote for the exact from-to direction; if there is none,
                // a new unsaved quote is created that has only the two codes set.
                var currencyEx = lce.FirstOrDefault(i => i.MoedaFrom__Code.Equals(from.Currency__Code) && i.MoedaTo__Code.Equals(obj.Currency__Code)) ?? new Entity.MoedaCotacao() { MoedaFrom__Code = from.Currency__Code, MoedaTo__Code = obj.Currency__Code };

                //A atualização da cotação só será feita quando a data da última cotação for menor/igual à data corrente.
                if (currencyEx.Data.Date <= DateTime.Now.Date)
                    updateCurrencyExchange(currencyEx);

                // The quote is added even if the refresh did not save it, so the in-memory list
                // can carry values that were never persisted.
                from.MoedaCotacao.Add(currencyEx);
            }
        }

        /// <summary>
        /// Calls the provider up to five times, stopping at the first non-zero rate. A zero rate
        /// costs a one-second sleep, including after the fifth attempt, so a pair that never gets a
        /// rate blocks for about five seconds.
        /// </summary>
        public static void updateCurrencyExchange(MoedaCotacao currencyEx)
        {
            int qtdeDeTestes = 0;

            var cep = new ApiStock.Providers.CurrencyExchangeProvider();

           ApiStock.Responses.CurrencyExchangeRateResponse edata = new ApiStock.Responses.CurrencyExchangeRateResponse();

            while (true)
            {
                edata = cep.getCurrencyExchangeRate(new ApiStock.CurrencyExchangeRateRequest()
                {
                    FromCurrency = currencyEx.MoedaFrom__Code,
                    ToCurrency = currencyEx.MoedaTo__Code
                });

                qtdeDeTestes++;

                if (edata.CurrencyExRate.Rate.isZero())
                    System.Threading.Thread.Sleep(1000);

                if (edata.CurrencyExRate.Rate.isZero() && qtdeDeTestes < 5)
                    continue;

                break;
            };

            // Data and Rate are overwritten in memory even when the result is not saved below, for
            // example with a zero rate after five attempts.
            currencyEx.Data = edata.CurrencyExRate.Date;
            currencyEx.Rate = edata.CurrencyExRate.Rate;

            //Só salva o valor das cotações caso a data de retorno seja diferente da data padrão e o valor seja diferente de 0
            if (!currencyEx.Data.isDefaultDate() && currencyEx.Rate.isNotZero())
                save(currencyEx);
        }
        #endregion
    }
}
