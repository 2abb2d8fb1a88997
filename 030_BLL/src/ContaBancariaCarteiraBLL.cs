/*
 * Reads and writes bank-account wallet records (ContaBancariaCarteira) through
 * ContaBancariaCarteiraDAL, which each method configures by setting where, param and sometimes
 * select, join, orderby, skip and take before making one query call. Filter text and its
 * SqlParameter entries are built in pairs, with SqlFilter.get naming the parameter that the filter
 * text refers to, so a condition and its parameter must be added or removed together. Deletion is
 * a status change to Excluido made by del, and many reads exclude that status. Counters for
 * Codigo, NossoNumero and UltimaRemessa are read as next values and written back by separate
 * calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Exceptions;
using DAL;
using System.Data.SqlClient;
using Entity;
using Util.Enumerators;
using Util.Extensions;
using DALCore.Databases;

namespace BLL
{
    public class ContaBancariaCarteiraBLL
    {

        #region "Get"

        /// <summary>
        /// Looks up one record by its Ide with no status filter, so a record already marked
        /// Excluido is still returned; del depends on this to load the record it marks.
        /// </summary>
        public static ContaBancariaCarteira get(Guid pk)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
            };
            return db.get();
        }

        /// <summary>
        /// Looks up by Codigo but skips records whose Status equals Excluido, so a deleted record's
        /// code no longer resolves here.
        /// </summary>
        public static ContaBancariaCarteira get(int codigo)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ")" +
                        " AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
           };

            return db.get();
        }

        /// <summary>
        /// Joins to the bank account and always requires a carteira that is not deleted, not
        /// inactive, and whose account is not inactive. Each other argument adds a condition only
        /// when it carries a value: an empty Guid, zero convenio, empty strings, and agencia or
        /// conta of zero or less are ignored. With every optional argument empty, the result is
        /// whichever single record getJoin gives among all active carteiras.
        /// </summary>
        public static ContaBancariaCarteira get(Guid ideContaCorrente, int convenio, string carteira, string codTransmissao, int agencia, int conta)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.select = db.tbl.selectDefaultJoin();
            db.join = db.tbl.joinDefault();
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.Inativo)} AND
                          {SqlFilter.equal(() => db.tbl.ContaBancariaDR.Inativo)}";

            db.param = new List<SqlParameter>
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Inativo), System.Data.SqlDbType.Bit, false)
            };

            if (ideContaCorrente.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, ideContaCorrente));
            }

            if (codTransmissao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.CodTransmissao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodTransmissao), System.Data.SqlDbType.VarChar, codTransmissao));
            }

            if (convenio.isNotZero())
            {
                // The column is cast to INT before comparing, so convenio is compared as a number;
                // e.g. 123 matches any stored value that casts to 123.
                db.where += " AND CAST(" + SqlField.tableAndField(() => db.tbl.Convenio) + " AS INT) = " + SqlFilter.get(() => db.tbl.Convenio);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Convenio), System.Data.SqlDbType.Int, convenio));
            }

            if (carteira.isNotEmpty())
            {
                // The same value is bound to two parameters because a match on either Carteira or
                // CarteiraRemessa is accepted.
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Carteira) + " OR " + SqlFilter.equal(() => db.tbl.CarteiraRemessa) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Carteira), System.Data.SqlDbType.VarChar, carteira));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CarteiraRemessa), System.Data.SqlDbType.VarChar, carteira));
            }

            if (agencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ContaBancariaDR.Agencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Agencia), System.Data.SqlDbType.Int, agencia));
            }

            if (conta.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ContaBancariaDR.Conta);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Conta), System.Data.SqlDbType.Int, conta));
            }

            return db.getJoin();
        }

        #endregion

        #region Verificacoes

        /// <summary>
        /// Throws ExceptionFP on the first broken rule: empty Ide, Codigo below 1, or a negative
        /// UltimaRemessa. It is called after save has filled Ide and Codigo, so new records pass
        /// those two checks.
        /// </summary>
        public static void isValid(ContaBancariaCarteira o)
        {
            if (o.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (o.Codigo < 1) throw new ExceptionFP("Código é obrigatório.");
            if (o.UltimaRemessa < 0) throw new ExceptionFP("Remessa negativa.");
        }

        #endregion

        #region Salvar

        /// <summary>
        /// Applies a whole edited list for one account: items marked Excluido are soft-deleted by
        /// Ide, and every other item is attached to ideContaCorrente and saved. Items are handled
        /// one at a time, so a failure on one leaves earlier items already written.
        /// </summary>
        public static void save(List<ContaBancariaCarteira> listCarteiras, Guid ideContaCorrente)
        {
            foreach (var item in listCarteiras)
            {
                if (item.Status.Equals(Registro.Status.Excluido.toInt())) del(item.Ide);
                else
                {
                    item.ContaBancaria__Ide = ideContaCorrente;
                    save(item);
                }
            }
        }

        public static void save(ContaBancariaCarteira obj)
        {
            // When the sync bridge is off, a record arriving with status Excluido goes through
            // del, which runs the delete checks and writes the status itself. With the bridge on,
            // the deleted status is written as a normal update instead.
            if (!Login.get.BridgeOn && obj.Status == Registro.Status.Excluido.toInt())
                del(obj.Ide);
            else
            {
                // Under the sync bridge the incoming DataAlteracao is kept instead of being
                // replaced with the local time.
                if (!Login.get.IsSyncBridge)
                    obj.DataAlteracao = DateTime.Now;

                // A new Ide and a Codigo are assigned only when missing, before validation, so
                // isValid sees the final values.
                if (obj.Ide.isEmpty())
                    obj.Ide = System.Guid.NewGuid();

                if (obj.Codigo == 0)
                    obj.Codigo = nextCodigo();
                
                isValid(obj);

                var db = new ContaBancariaCarteiraDAL();
                // Insert or update is chosen by whether a row with this Ide already exists, not by
                // whether the Ide was just generated.
                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
            }
        }

        /// <summary>
        /// True when no row at all has this Ide, whatever its status, so a soft-deleted record with
        /// the same Ide is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(ContaBancariaCarteira obj)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        #endregion

        /// <summary>
        /// Soft delete: the row stays and only Status, plus DataAlteracao outside the bridge,
        /// changes. Outside the bridge, isValidDelete runs first and throws if the carteira is
        /// still in use, leaving the record untouched.
        /// </summary>
        public static void del(Guid pk)
        {
            if (!Login.get.IsSyncBridge)
                isValidDelete(pk);

            var obj = get(pk);
            obj.Status = Registro.Status.Excluido.toInt();
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            new ContaBancariaCarteiraDAL().update(obj);
        }

        /// <summary>
        /// Returns one more than the Codigo value getLast reports among rows with Codigo above zero
        /// that are not deleted; e.g. 41 gives 42.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new ContaBancariaCarteiraDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.where = "(" + SqlFilter.greater(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 0)
            };

            return db.getLast() + 1;
        }

        /// <summary>
        /// Reads NossoNumero of the given carteira, if it is not deleted, as a long and returns
        /// that number plus one as a string; e.g. 1500 gives "1501". Nothing is stored here: the
        /// caller sets the object's NossoNumero and calls upLastNossoNumero.
        /// </summary>
        public static string lastNossoNumero(Guid ideCarteira)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.field = SqlField.tableAndField(() => db.tbl.NossoNumero) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideCarteira)
            };

            return (db.getLastLong() + 1).ToString();
        }

        /// <summary>
        /// Updates only NossoNumero and DataAlteracao on the row with the object's Ide, leaving
        /// every other column as stored. DataAlteracao is always set to the local time here, even
        /// under the bridge.
        /// </summary>
        public static void upLastNossoNumero(ContaBancariaCarteira selObj)
        {
            var db = new ContaBancariaCarteiraDAL();
            // equalOnlyField produces field-to-parameter assignments, joined by a comma into the
            // SET part of updateField.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.NossoNumero) + $", {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NossoNumero), System.Data.SqlDbType.VarChar, selObj.NossoNumero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, selObj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now)
            };

            db.updateField();
        }

        /// <summary>
        /// Same pattern as lastNossoNumero for UltimaRemessa, returning an int: a stored 7 gives 8,
        /// to be written back with upLastRemessa.
        /// </summary>
        public static int lastRemessa(Guid pk)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.field = SqlField.tableAndField(() => db.tbl.UltimaRemessa) ?? "";
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
            };

            return db.getLast() + 1;
        }

        /// <summary>
        /// Writes UltimaRemessa and the current time as DataAlteracao for the matching Ide, without
        /// touching other columns or running isValid.
        /// </summary>
        public static void upLastRemessa(ContaBancariaCarteira selObj)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.UltimaRemessa) + $@",
                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.UltimaRemessa), System.Data.SqlDbType.Int, selObj.UltimaRemessa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, selObj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now)
            };

            db.updateField();
        }

        /// <summary>
        /// Fills the ContaBancaria property from the foreign key ContaBancaria__Ide, replacing
        /// whatever it held.
        /// </summary>
        public static void carregarContaCorrente(ContaBancariaCarteira obj) =>
            obj.ContaBancaria = ContaBancariaBLL.get(obj.ContaBancaria__Ide);

        #region Lists

        /// <summary>
        /// Returns every carteira of one account with no status or Inativo filter, so deleted and
        /// inactive ones are included.
        /// </summary>
        public static List<ContaBancariaCarteira> list(Guid ideContaBancaria)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, ideContaBancaria)
            };
            return db.list();
        }

        public static List<ContaBancariaCarteira> list(List<ContaBancaria> loContas)
        {
            var db = new ContaBancariaCarteiraDAL();
            // The account Ides go to inForString as strings and no parameters are added. Status
            // and Inativo are not filtered.
            db.where = $"({SqlFilter.inForString(() => db.tbl.ContaBancaria__Ide, loContas.Select(i => i.Ide.ToString()).ToList())})";
            db.param = new List<SqlParameter>();
            return db.list();
        }

        /// <summary>
        /// Active carteiras of active accounts, not deleted, ordered by account name, with the
        /// joined account columns selected.
        /// </summary>
        public static List<ContaBancariaCarteira> listAllAtivo()
        {
            ContaBancariaCarteiraDAL db = new ContaBancariaCarteiraDAL();
            db.select = db.tbl.selectDefaultJoin();
            db.join = db.tbl.joinDefault();
            db.orderby = SqlOrderBy.ascending(() => db.tbl.ContaBancariaDR.Nome) ?? "";
            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancariaDR.Inativo) + ") AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.listJoinOrderBy();
        }

        /// <summary>
        /// Paged search over the same active set as listAllAtivo. filtrarInativos appends the two
        /// Inativo conditions and their parameters once more.
        /// </summary>
        public static List<ContaBancariaCarteira> list(string search_criteria, string order_by, int skip, int take, bool filtrarInativos = true)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.select = db.tbl.selectDefaultJoin();
            db.join = db.tbl.joinDefault();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancariaDR.Inativo) + ") AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = SqlOrderBy.ascending(() => db.tbl.ContaBancariaDR.Nome) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!string.IsNullOrEmpty(search_criteria))
            {
                // A leading '*' switches to multi-term mode: the rest is upper-cased and split on
                // '*', e.g. "*abc*12" gives the terms ABC and 12, matched with likeAll against the
                // account name or the code. IsNullOrEmpty above keeps Substring(0, 1) from running
                // on an empty string.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var loTermos = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where = $@"{db.where} AND (({SqlFilter.likeAll(() => db.tbl.ContaBancariaDR.Nome, loTermos)})
                        OR ({SqlFilter.likeAll(() => db.tbl.Codigo, loTermos, false)}))";
                }
                else
                {
                    // Without a leading '*', the text is a prefix: "abc" is bound as "abc%" to
                    // both the account name and the code parameters.
                    db.where = $@"{db.where} AND (({SqlFilter.like(() => db.tbl.ContaBancariaDR.Nome)})
                        OR ({SqlFilter.like(() => db.tbl.Codigo, null, null, "", false)}))";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            if (filtrarInativos)
            {
                db.where = $@"{db.where} AND ({SqlFilter.equal(() => db.tbl.ContaBancariaDR.Inativo)}) AND ({SqlFilter.equal(() => db.tbl.Inativo)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaDR.Inativo), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            // skip and take go to listJoinOrderByPagination, which pages the result ordered by
            // account name.
            db.skip = skip;
            db.take = take;
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Returns one page of rows changed at or after data_alteracao, whatever their status,
        /// ordered by Codigo; the page size is BridgeBLL.TAKE and skip chooses the offset.
        /// </summary>
        public static List<ContaBancariaCarteira> listByBridge(DateTime data_alteracao, int skip)
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = "(" + SqlFilter.greaterEqual(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, data_alteracao) };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            db.skip = skip;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// An empty list returns a new empty list without querying. Otherwise rows whose Ide is in
        /// the list and whose status is not Excluido are returned, so deleted Ides simply drop out.
        /// </summary>
        public static List<ContaBancariaCarteira> listContaBancariaCarteiraByIdes(List<Guid> listIdesContaBancariaCarteira)
        {
            if (listIdesContaBancariaCarteira.isEmpty()) return new List<ContaBancariaCarteira>();
            var db = new ContaBancariaCarteiraDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, listIdesContaBancariaCarteira)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.list();
        }

        #endregion

        /// <summary>
        /// Throws ExceptionFP when a payment form or a receivable or payable account still refers
        /// to the carteira, checking payment forms first.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
            if (FormaPagamentoBLL.valExisteFormaByCarteira(ide))
                throw new ExceptionFP("Carteira utilizada na forma de pagamento.");

            if (Financeiro_ContaBLL.valExisteFinanceiroContaByCarteira(ide))
                throw new ExceptionFP("Carteira utilizada em conta recebivel ou pagar.");
        }

        /// <summary>
        /// Counts rows whose DataAlteracao lies within BridgeBLL.DateRangeToSync, whatever their
        /// status. It uses the same window as listByBridge() below, so the two agree for the same
        /// range.
        /// </summary>
        public static int countContaBancariaCarteira()
        {
            var db = new ContaBancariaCarteiraDAL();
            // The suffixes "IN" and "FN" give the two bounds on DataAlteracao distinct parameter
            // names; the same suffixes are passed to SqlFilter.get below to build matching names.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.StartDate),

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.count();
        }

        /// <summary>
        /// Returns one page of rows changed inside BridgeBLL.DateRangeToSync, ordered by Id, with
        /// offset and size taken from BridgeBLL.SKIP and BridgeBLL.TAKE, so paging is driven by
        /// those shared values rather than by an argument.
        /// </summary>
        public static List<ContaBancariaCarteira> listByBridge()
        {
            var db = new ContaBancariaCarteiraDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.StartDate),

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime,
                    BridgeBLL.DateRangeToSync.EndDate)
            };

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }
    }
}
