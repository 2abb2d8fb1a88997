/*
 * Validates, saves, soft-deletes and queries bank account records, with each record's list of
 * Carteiras loaded alongside it. Every query builds a fresh ContaBancariaDAL, fills its where,
 * param, orderby and paging fields with SQL fragments and named parameters, then calls one DAL
 * read method. Most reads leave out rows whose Status equals Status.Delete. The get-by-Ide lookup,
 * valNotExists and the bridge reads keep those rows. Writes go through save, which inserts or
 * updates depending on whether the Ide already exists. saveTransaction and del wrap their work in
 * a DbHelper transaction that is rolled back and rethrown on any exception.
 */
using ApiCcmPedido;
using ApiNuvemShop;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DFe;
using Entity;
using Entity.Enumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL {
    public class ContaBancariaBLL {
        #region DML

        /// <summary>
        /// Runs the checks in order and throws ExceptionFP at the first one that fails, so only one
        /// message reaches the caller.
        /// </summary>
        public static void isValid(ContaBancaria obj) {
            CommonBLL.verifBlockedByModoBridge();

            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Filial.Codigo.Equals(0)) throw new ExceptionFP("Filial é obrigatório.");
            // Rejects zero and negative codes; nextCodigo produces values starting above zero.
            if (obj.Codigo < 1) throw new ExceptionFP("Código é obrigatório.");
            if (string.IsNullOrEmpty(obj.Nome)) throw new ExceptionFP("Nome é obrigatório.");
            if (obj.Banco.Codigo == 0) throw new ExceptionFP("Banco é obrigatório.");
        }

        /// <summary>
        /// Upserts one record without opening a transaction, so callers that need atomicity go
        /// through saveTransaction or del.
        /// </summary>
        public static void save(ContaBancaria obj) {
            // The new Ide is assigned before isValid runs, so a new object passes the Ide check,
            // and valNotExists then finds no row and inserts.
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            // Outside bridge sync the change time is stamped and SaveWeb is reset. During sync the
            // incoming DataAlteracao and SaveWeb values are stored as received.
            if (!Login.get.IsSyncBridge) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }


            ContaBancariaBLL.isValid(obj);

            ContaBancariaDAL db = new ContaBancariaDAL();

            // The existence test ignores Status, so a soft-deleted row with the same Ide is
            // updated rather than inserted again.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void saveTransaction(ContaBancaria obj) {
            try {
                // The transaction opens before the permission check, so a denied permission also
                // goes through the catch and rolls back.
                DbHelper.instance.BeginTransaction();
                PermissionValidatorBLL.valPermissao(Tela.ContaBancaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                ContaBancariaBLL.save(obj);

                    // Carteiras are saved under the parent's Ide only when the list has entries.
                    // An empty list leaves the stored carteiras untouched.
                    if (obj.Carteiras.Count > 0) ContaBancariaCarteiraBLL.save(obj.Carteiras, obj.Ide);

                DbHelper.instance.Commit();                               
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveOrDelete(ContaBancaria obj) {
            // The delete path runs only when the bridge is off. With the bridge on, an object with
            // Status.Delete is written through saveTransaction with that status and without the
            // isValidDelete checks.
            if (Login.get.BridgeOn == false && obj.Status == Status.Delete.toInt())
                ContaBancariaBLL.del(obj.Ide);
            else
                ContaBancariaBLL.saveTransaction(obj);
        }

        public static bool valNotExists(ContaBancaria obj) {
            var db = new ContaBancariaDAL();
            // Filters only on Ide, with no Status condition, so deleted rows count as existing.
            db.@where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static int nextCodigo() {
            var db = new ContaBancariaDAL();
            db.@field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            // Takes codes above zero from rows that are not deleted. The value getLast returns is
            // incremented: if it gives 7, the next code is 8.
            db.@where = "(" + SqlFilter.greater(() => db.tbl.Codigo) +
                ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 0)
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Soft delete: the row is reloaded, its Status is set to Delete and it is written back
        /// through save. That also restamps DataAlteracao outside sync, so the bridge date-range
        /// reads pick up the deletion.
        /// </summary>
        public static void del(Guid pk) {
            try {
                // The reference checks run before the transaction is opened.
                isValidDelete(pk);

                DbHelper.instance.BeginTransaction();
                var obj = get(pk);
                obj.Status = Status.Delete.toInt();
                save(obj);
                DbHelper.instance.Commit();
            } catch (Exception) {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Passes straight to the DAL with no validation, permission check or transaction.
        /// </summary>
        public static void delAll() {
            ContaBancariaDAL db = new ContaBancariaDAL();
            db.delAll();
        }

        /// <summary>
        /// Blocks deletion while the account is still referenced by financial movements, bank
        /// movements, payment forms, movement carteiras or receivable/payable accounts. The first
        /// reference found decides the message.
        /// </summary>
        static void isValidDelete(Guid ide) {
            CommonBLL.verifBlockedByModoBridge();
            if (Movimento_FinanceiroBLL.valExisteFinanceiroByContaBancaria(ide)) throw new ExceptionFP("Conta bancária utilizada em um movimento.");
            if (ContaBancariaMovBLL.valExisteContaCorrenteMovByContaCorrente(ide)) throw new ExceptionFP("Conta bancária utilizada em movimentação bancária.");
            if (FormaPagamentoBLL.valExisteFormaByContaBancaria(ide)) throw new ExceptionFP("Conta bancária utilizada em uma forma de pagamento.");
            if (Movimento_FinanceiroBLL.valExisteMovFinanceiroByContaBancariaCarteira(ide)) throw new ExceptionFP("Conta bancária utilizada numa carteira de um movimento.");
            if (Financeiro_ContaBLL.valExisteFinanceiroContaByContaBancariaCarteira(ide)) throw new ExceptionFP("Conta bancária utilizada em uma conta de recebível ou pagar.");
        }

        #endregion DML

        #region GET

        /// <summary>
        /// Has no Status filter, so it also returns soft-deleted records; del relies on this when
        /// it reloads by Ide.
        /// </summary>
        public static ContaBancaria get(Guid pk) {
            ContaBancariaDAL db = new ContaBancariaDAL();
            db.@select = db.tbl.selectForJoinDefault();
            db.@join = db.tbl.joinDefault();
            db.@where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk)
            };
            return fill(db.getJoin());
        }

        public static ContaBancaria get(int codigo, bool filtraInativo = true) {
            var db = new ContaBancariaDAL();
            db.@select = db.tbl.selectForJoinDefault();
            db.@join = db.tbl.joinDefault();
            db.@where = SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                          SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };
            // filtraInativo defaults to true, so by default an inactive account is not found by
            // its code.
            if (filtraInativo) {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }
            return fill(db.getJoin());
        }

        public static ContaBancaria get(string agencia, string conta) {
            ContaBancariaDAL db = new ContaBancariaDAL();
            db.@select = db.tbl.selectForJoinDefault();
            db.@join = db.tbl.joinDefault();
            // Agencia is compared after CAST to INT, so stored '0123' matches 123. For Conta,
            // PATINDEX finds the first character that is neither '0' nor a space, and RIGHT keeps
            // from there on. For '00450', '00450a' gives position 3 and RIGHT(…, 5+1-3) yields
            // '450'. The appended 'a' gives PATINDEX a match even when the column holds only
            // zeros. The conta parameter is compared exactly as passed.
            db.@where = "CAST(" + SqlField.tableAndField(() => db.tbl.Agencia) + " AS INT) = " + SqlFilter.get(() => db.tbl.Agencia) + " AND \r\n                          RIGHT(" + SqlField.tableAndField(() => db.tbl.Conta) + ", LEN(" + SqlField.tableAndField(() => db.tbl.Conta) + ")+1 -PATINDEX('%[^0 ]%', " + SqlField.tableAndField(() => db.tbl.Conta) + " + 'a')) = " + SqlFilter.get(() => db.tbl.Conta) +
                          " AND \r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Agencia), SqlDbType.Int, agencia),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Conta), SqlDbType.VarChar, conta),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };
            return fill(db.getJoin());
        }

        /// <summary>
        /// Loads the carteiras with one query for this single record.
        /// </summary>
        public static ContaBancaria fill(ContaBancaria obj) {
            obj.Carteiras = ContaBancariaCarteiraBLL.list(obj.Ide);

            return obj;
        }

        /// <summary>
        /// Loads carteiras for the whole list in one call, then hands them out by
        /// ContaBancaria__Ide, so each record gets only its own.
        /// </summary>
        static List<ContaBancaria> fillList(List<ContaBancaria> lo) {
            var lcarteiras = ContaBancariaCarteiraBLL.list(lo);

            foreach (var obj in lo) {
                obj.Carteiras = lcarteiras.Where(i => i.ContaBancaria__Ide.Equals(obj.Ide)).ToList();
            }
            
            return lo;
        }


        public static List<ContaBancaria> list(string search_criteria, string order_by, int skip, int take, bool allowInativo) {
            var db = new ContaBancariaDAL();
            db.@where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            // A null or empty order_by falls back to Codigo ascending. The non-short-circuit & is
            // harmless here because comparing null with "" does not throw.
            db.orderby = order_by != null & order_by != "" ? order_by : SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };
            if (allowInativo == false) {
                db.@where = db.@where + " AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }
            if (!string.IsNullOrEmpty(search_criteria)) {
                // A leading '*' switches to multi-term search: "*ban*sul" is uppercased and split
                // into BAN and SUL, and likeAll is applied over Nome and Codigo. Reading the first
                // character assumes a non-empty string, which the IsNullOrEmpty check above
                // guarantees.
                if (search_criteria.Substring(0, 1).Equals("*")) {
                    var split = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.@where = db.@where + " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, split, true) + @")
                        OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, split, true) + "))";
                } else {
                    db.@where = db.@where + " AND ((" + SqlFilter.like(() => db.tbl.Nome, ignoreAcentos: true) + @")
                        OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";
                    // Plain search is a prefix match, where "Ban" becomes "Ban%". Nome ignores
                    // accents, and Codigo is matched as text with the same value.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        public static List<ContaBancaria> listAll(bool showOnlyAtivos = true) {
            var db = new ContaBancariaDAL();
            db.@where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";            
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };
            // showOnlyAtivos defaults to true, so inactive accounts are left out unless the caller
            // asks for them.
            if (showOnlyAtivos) {
                db.@where = db.@where + " AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            return db.listOrderBy();
        }

        public static int countContaCorrente() {
            var db = new ContaBancariaDAL();
            // Counts the rows changed inside BridgeBLL.DateRangeToSync, including soft-deleted
            // ones, because no Status filter is added. It uses the same filter as listByBridge, so
            // the count matches what that method pages through.
            db.@where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.count();
        }

        public static List<ContaBancaria> listByBridge() {
            var db = new ContaBancariaDAL();
            db.@where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            // Ordering by Id keeps pages stable between the successive SKIP/TAKE calls.
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.Id)) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }
        #endregion GET       


        public static List<ContaBancaria> listContaBancariaByIdes(List<Guid> ideListContaBancaria) {
            // An empty input returns an empty list without touching the database. Results leave
            // out deleted rows and do not have their Carteiras filled.
            if (ideListContaBancaria.isEmpty()) return new List<ContaBancaria>();

            ContaBancariaDAL db = new ContaBancariaDAL();
            db.@where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListContaBancaria) + " AND \r\n                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };
            return db.list();
        }

        public static void removeAssociacoesContaBancariaMovimento(List<Guid> idesParaRemoverAssociacaoConta) {
            // Requires at least one Ide before delegating the unlinking to
            // Financeiro_Caixa_LinkBLL.
            if (idesParaRemoverAssociacaoConta.isEmpty()) throw new ExceptionFP("Selecione ao menos um registro.");
            Financeiro_Caixa_LinkBLL.removeAssociacoesConta(idesParaRemoverAssociacaoConta);
        }

        /// <summary>
        /// Returns true when a different, non-deleted record (another Ide) already uses obj.Codigo.
        /// The record itself never counts as a duplicate.
        /// </summary>
        public static  bool isValidExisteContaBancariaComMesmoCodigo(ContaBancaria obj) {
            var db = new ContaBancariaDAL();
            db.@where = SqlFilter.notEqual(() => db.tbl.Ide) + @"  
                      AND " + SqlFilter.equal(() => db.tbl.Codigo) + @" 
                      AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Delete.toInt())
            };

            return db.exists();
        }

    }
}
