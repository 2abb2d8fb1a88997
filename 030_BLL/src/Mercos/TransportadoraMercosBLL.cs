/*
 * Pushes carriers, the Cli_For rows of type TRANSPORTADORA changed within the sync date range, to
 * Mercos. A record is created remotely when it has no Mercos id and is neither deleted nor
 * inactive, and the new id is saved locally. A record that already has an id is updated.
 * upTransportadora wraps the pass the same way as the other Mercos steps: it advances
 * MercosBLL.step on success, appends to the shared logHistory and errorHistory, reports progress
 * and switches back to the local connection. One failing carrier ends the loop for the rest.
 */
using ApiMercos;
using ApiMercos.Providers;
using ApiMercos.Requests;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Util.Extensions;
using Entity;

namespace BLL.Mercos {
    public class TransportadoraMercosBLL {
        /// <summary>
        /// 
        /// Tabela Transportadora --> Cliente_Fornecedor
        /// Onde vai ser tratado apenas com os registros do tipo "T - TRANSPORTADORA"
        /// 
        /// </summary>
        public static void upTransportadora(BackgroundWorker workerMercos) {
            // An exception from any carrier skips the step increment and the success message.
            try {
                syncTransportadoraMercos();
                MercosBLL.step++;
                MercosBLL.logHistory = MercosBLL.logHistory + String.Format($"{MercosBLL.step}>------ Tabela TRANSPORTADORA sincronizada com sucesso!{Environment.NewLine}");

            } catch (Exception ex) {
                MercosBLL.logHistory = MercosBLL.logHistory + String.Format("{0}>------ Erro: Falha em uma transportadora - {1} {2}", MercosBLL.step, ex.getExceptionMessage(), Environment.NewLine);
                MercosBLL.errorHistory = MercosBLL.errorHistory + "Erro: Falha em uma transportadora - " + ex.getExceptionMessage() + " " + Environment.NewLine;
            } finally {
                // Runs on both success and failure so the following step starts on the local
                // connection.
                MercosBLL.worker.ReportProgress(10);
                Entity.Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Only the change date and the TRANSPORTADORA type are filtered here. Deleted or inactive
        /// carriers are still returned, and saveTransportadoraMercos decides what to do with them.
        /// </summary>
        public static List<Entity.Cli_For> listTransportadoraForMercos() {
            DAL.Cli_ForDAL db = new DAL.Cli_ForDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Tipo) + @"
                         ";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Entity.Cli_For.TIPO.TRANSPORTADORA.toStringDescription())
            };
            return db.list();
        }

        public static void syncTransportadoraMercos() {
            // A null list becomes empty, so the loop simply does nothing.
            List<Entity.Cli_For> listTransportadora = listTransportadoraForMercos() ?? new List<Entity.Cli_For>();
            foreach(Entity.Cli_For transportadora in listTransportadora) {
                saveTransportadoraMercos(transportadora);
            }
        }

        #region Methods

        /// <summary>
        /// A carrier with IdMercos 0 that is deleted or inactive matches neither branch and is
        /// skipped without a call. One with an id is updated whatever its status. The 502 retry
        /// allows 11 attempts with 60-second waits between them. Any other error, or the final one,
        /// is rethrown with the record's Ide and the full exception message.
        /// </summary>
        public static void saveTransportadoraMercos(Entity.Cli_For transportadora, int tentativa = 1) {
            try {
                //INSERT
                if (transportadora.IdMercos.isZero() && transportadora.Status.isNotApagado() && !transportadora.Inativo)
                    insertTransportadora(transportadora);
                //UPDATE
                else if (transportadora.IdMercos.isNotZero())
                    updateTransportadora(transportadora);
            } catch (Exception ex) {
                //VALIDACAO
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10) {
                    System.Threading.Thread.Sleep(60000);
                    saveTransportadoraMercos(transportadora, ++tentativa);
                } else {
                    throw new Util.Exceptions.ExceptionFP(String.Format("Financeiro Conta: {0} - error: {1}", transportadora.Ide, ex.getCompleteExceptionMessage()));
                }
            }
        }

        #region Insert

        /// <summary>
        /// A non-empty IdMercos in the response is written to the entity and persisted, so later
        /// runs update instead of insert. An empty id throws.
        /// </summary>
        private static void insertTransportadora(Entity.Cli_For transportadora) {
            TransportadoraProvider transportadoraProvider = new TransportadoraProvider();
            var request = new TransportadoraRequest().createTransportadora(transportadora);
            var response = transportadoraProvider.insertTransportadora(request);
            if (response.IdMercos.isNotEmpty()) {
                transportadora.IdMercos = response.IdMercos.toInt();
                updateIdMercosTransportadora(transportadora);
            } else {
                throw new Util.Exceptions.ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
            }
        }

        #endregion

        #region Put

        private static void updateTransportadora(Entity.Cli_For transportadora) {
            TransportadoraProvider transportadoraProvider = new TransportadoraProvider();
            var request = new TransportadoraRequest().createTransportadora(transportadora);
            transportadoraProvider.putTransportadora(request);
        }

        #endregion

        #endregion

        #region Aux

        /// <summary>
        /// Writes only IdMercos, passed as VarChar, on the Cli_For row whose Ide matches.
        /// </summary>
        public static void updateIdMercosTransportadora(Entity.Cli_For cliente) {
            DAL.Cli_ForDAL db = new DAL.Cli_ForDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.IdMercos) ?? "";
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.IdMercos), System.Data.SqlDbType.VarChar, cliente.IdMercos),
                          DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, cliente.Ide),
            };
            db.updateField();
        }

        #endregion
    }
}
