/*
 * Pushes receivable installment accounts changed within the sync date range to Mercos. Each one
 * creates a remote record, or updates the existing one, and the Mercos id returned on creation is
 * stored locally. upFinanceiroConta wraps the whole pass and writes into MercosBLL's shared step
 * counter, logHistory and errorHistory. It then reports progress and switches the connection back
 * to local. syncFinanceiroContaMercos queries the candidates, builds a document number for each
 * row and hands each row to saveFinanceiroContaMercos, which retries while Mercos answers with its
 * 502 message. An exception from any single row leaves the loop, so the remaining rows wait for
 * the next run.
 */
using ApiMercos;
using ApiMercos.Providers;
using ApiMercos.Requests;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using Util.Extensions;
using Entity;

namespace BLL.Mercos {
    public class FinanceiroContaMercosBLL {
        /// <summary>
        /// 
        /// Tabela Financeiro_Conta
        /// 
        /// Devem ser sincronizadas todas as nfe da integração que tenham a home_p.syncMercos igual a 1
        /// 
        /// </summary>
        public static void upFinanceiroConta(BackgroundWorker workerMercos) {
            // Any exception, even from one row, skips the step increment and the success line, so
            // the error line reuses the current step number.
            try {
                syncFinanceiroContaMercos();
                MercosBLL.step++;
                MercosBLL.logHistory = MercosBLL.logHistory + String.Format($"{MercosBLL.step}>------ Tabela FINANCEIRO CONTA sincronizada com sucesso!{Environment.NewLine}");

            } catch (Exception ex) {
                MercosBLL.logHistory = MercosBLL.logHistory + String.Format("{0}>------ Erro: Falha em um financeiro conta - {1} {2}", MercosBLL.step, ex.getExceptionMessage(), Environment.NewLine);
                MercosBLL.errorHistory = MercosBLL.errorHistory + "Erro: Falha em um financeiro conta - " + ex.getExceptionMessage() + " " + Environment.NewLine;
            } finally {
                // Progress and the local connection are restored whether the sync succeeded or
                // failed, so the next table's step starts on the local database.
                MercosBLL.worker.ReportProgress(10);
                Entity.Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// The inner join keeps only accounts whose client exists, and the select also loads that
        /// client's Ide and IdMercos. Rows must be receivables of type PARCELAMENTO, changed
        /// between StartDate and EndDate, for a non-cancelled CLIENTE that already has a Mercos id.
        /// Settled (QUITADA) or cancelled accounts pass only when they already carry an IdMercos,
        /// so they are updated remotely but never inserted.
        /// </summary>
        public static List<Entity.Financeiro_Conta> listFinanceiroContaForMercos() {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            db.select = db.tbl.allFields() + @",
                           " + DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ClienteDR.Ide) + @",
                           " + DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ClienteDR.IdMercos);
            db.join = DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Pagar_Receber) + @" AND 
                          (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Situacao) + " OR (" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Situacao) + " AND " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.IdMercos) + @")) AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                          (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + " OR (" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Status) + " AND " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.IdMercos) + @")) AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.ClienteDR.IdMercos) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.ClienteDR.Status) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ClienteDR.Tipo) + @"
                         ";
            // There is one parameter per field and filter suffix. The notEqual/equal pairs on
            // Situacao and Status each share a single value (QUITADA, CANCELADO), so changing a
            // value changes both sides of its OR. Account IdMercos and client IdMercos are each
            // compared with 0.
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Pagar_Receber), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta  .PAGAR_RECEBER.RECEBER.toStringDescription()),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Situacao), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta  .SITUACAO.QUITADA.toStringDescription()),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.IdMercos),System.Data.SqlDbType.Int, 0),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ClienteDR.Tipo), System.Data.SqlDbType.VarChar, Entity.Cli_For.TIPO.CLIENTE.toStringDescription()), 
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ClienteDR.IdMercos),System.Data.SqlDbType.Int, 0),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ClienteDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.CANCELADO.toInt()),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.CANCELADO.toInt())
            };

            return db.listForMercos();
        }

        /// <summary>
        /// The number is the branch code, a dash, the first non-zero or non-empty value among
        /// Sequencia, NFe, NFCe, Fatura and Id followed by a dot, then Parcela_Descricao. For
        /// example, Codigo 3, Sequencia 0, NFe 1520 and Parcela_Descricao "1/3" give "3-1520.1/3".
        /// If all five are empty, the result is "3-1/3" with no dot.
        /// </summary>
        private static string getNumeroDocForMercos(Entity.Financeiro_Conta financeiroConta) {
            string numDoc = String.Format("{0}-", financeiroConta.Filial.Codigo);
            if (financeiroConta.Sequencia.isNotZero())
                numDoc += String.Format("{0}.", financeiroConta.Sequencia);
            else if (financeiroConta.NFe.isNotZero())
                numDoc += String.Format("{0}.", financeiroConta.NFe);
            else if (financeiroConta.NFCe.isNotZero())
                numDoc += String.Format("{0}.", financeiroConta.NFCe);
            else if (financeiroConta.Fatura.isNotEmpty())
                numDoc += financeiroConta.Fatura + ".";
            else if (financeiroConta.Id.isNotZero())
                numDoc += String.Format("{0}.", financeiroConta.Id);
            numDoc += financeiroConta.Parcela_Descricao;
            return numDoc;
        }

        public static void syncFinanceiroContaMercos() {
            // A null result from the query is treated as an empty list, so nothing is sent.
            List<Entity.Financeiro_Conta> listFinanceiroConta = listFinanceiroContaForMercos() ?? new List<Entity.Financeiro_Conta>();
            foreach (Entity.Financeiro_Conta financeiroConta in listFinanceiroConta) {
                string numeroDoc = getNumeroDocForMercos(financeiroConta);
                saveFinanceiroContaMercos(financeiroConta, numeroDoc);
            }
        }

        #region Methods

        /// <summary>
        /// IdMercos 0 selects insert, and any other value selects put. When the exception message
        /// is exactly the 502 text and tentativa is at most 10, the method waits and calls itself
        /// with tentativa + 1. Starting from 1, that allows 11 attempts and 10 waits of a minute
        /// each. Any other failure, or the 11th, is rethrown with the account and client ids,
        /// document number, value and due date.
        /// </summary>
        public static void saveFinanceiroContaMercos(Entity.Financeiro_Conta financeiroConta, string numeroDoc, int tentativa = 1) {
            try {
                //INSERT
                if (financeiroConta.IdMercos.isZero())
                    insertFinanceiroConta(financeiroConta, numeroDoc);
                //UPDATE
                else
                    updateFinanceiroConta(financeiroConta, numeroDoc);
            } catch (Exception ex) {
                //VALIDACAO
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10) {
                    // Blocks the calling thread for 60 seconds before the retry.
                    System.Threading.Thread.Sleep(60000);
                    saveFinanceiroContaMercos(financeiroConta, numeroDoc, ++tentativa);
                } else {
                    throw new Util.Exceptions.ExceptionFP(String.Format("{0} - conta ide: {1} - cliente ide: {2} - Num doc: {3} - valor: {4} - vencimento: {5}", ex.Message, financeiroConta.Ide, financeiroConta.Cliente.Ide, getNumeroDocForMercos(financeiroConta), financeiroConta.Valor, financeiroConta.Vencimento));
                }
            }
        }

        #region Insert

        /// <summary>
        /// The request carries the client's Mercos id and the built document number. A non-empty id
        /// in the response is stored both on the entity and in the database, so later runs take the
        /// update path. An empty id throws, and the caller wraps and rethrows it.
        /// </summary>
        private static void insertFinanceiroConta(Entity.Financeiro_Conta financeiroConta, string numeroDoc) {
            FinanceiroContaProvider financeiroContaProvider = new FinanceiroContaProvider();
            var request = new FinanceiroContaRequest().createFinanceiroContaRequest(financeiroConta, financeiroConta.Cliente.IdMercos, numeroDoc);
            var response = financeiroContaProvider.insertFinanceiroConta(request);
            if (response.IdMercos.isNotEmpty()) {
                // The entity is set first so the in-memory record already holds the new id if the
                // database write fails.
                financeiroConta.IdMercos = response.IdMercos.toInt();
                updateIdMercosFinanceiroConta(financeiroConta.Ide, financeiroConta.IdMercos);
            } else {
                throw new Util.Exceptions.ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
            }
        }

        #endregion

        #region Put

        /// <summary>
        /// Uses the same request builder as insert, and the put response is not inspected.
        /// </summary>
        private static void updateFinanceiroConta(Entity.Financeiro_Conta financeiroConta, string numeroDoc) {
            FinanceiroContaProvider financeiroContaProvider = new FinanceiroContaProvider();
            var request = new FinanceiroContaRequest().createFinanceiroContaRequest(financeiroConta, financeiroConta.Cliente.IdMercos, numeroDoc);
            financeiroContaProvider.putFinanceiroConta(request);
        }

        #endregion

        #endregion

        #region Aux

        /// <summary>
        /// Single-column update that sets IdMercos (Int) on the row whose Ide (UniqueIdentifier)
        /// matches.
        /// </summary>
        public static void updateIdMercosFinanceiroConta(Guid ide, int idMercos) {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.IdMercos) ?? "";
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>() {
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.IdMercos), System.Data.SqlDbType.Int, idMercos),
            };
            db.updateField();
        }

        #endregion
    }
}
