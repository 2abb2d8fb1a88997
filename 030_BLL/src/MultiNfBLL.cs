/*
 * Sends fiscal documents that are still flagged as pending for Multi-NF and records the outcome in
 * three static fields shared by all callers. runSyncMultiNf resets that state, switches to the
 * local connection and, for each pending movement, tries the NFCe, NFe and CFe models in turn
 * through sendDfe. sendDfe sends the document and always clears its pending flag, and failures are
 * formatted and logged by createExceptionStrings. Progress goes to the given BackgroundWorker,
 * with fixed percentages reported along the way.
 */
using DFe;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.ComponentModel;
using System.Linq;
using Util.Extensions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace BLL
{
    public class MultiNfBLL
    {
        /// <summary>
        /// Accumulates the step-by-step text of the last run; runSyncMultiNf clears it at the start
        /// of each run.
        /// </summary>
        public static string logHistory = string.Empty;

        public static string errorHistory = string.Empty;

        /// <summary>
        /// Step counter printed before each log line: 1 for the check and 2 for the send phase,
        /// then it grows by one for each document actually sent and once more before the correction
        /// pass.
        /// </summary>
        public static int step = 0;

        public static void runSyncMultiNf(Bridge_Config config, BackgroundWorker worker)
        {
            step = 1;
            logHistory = errorHistory = string.Empty;

            // With Multi-NF turned off, the run ends after a single message, with no connection
            // change and no completion line.
            if (!config.isMultiNf)
            {
                logHistory += "A cydaro do Multi-NF está desativada.";
                worker.ReportProgress(10);
                return;
            }
   
            Connection.Instance.changeToLocal();
            logHistory += string.Format("{0}{1}", step, "> Verificando documentos fiscais com o envio pendente...") + Environment.NewLine;
            worker.ReportProgress(20);
            step += 1;

            // The pending flag is checked before the movement list is loaded for
            // config.FilialPadrao, so the list query runs only when pending documents exist.
            if (Movimento_NFeBLL.hasAnyPendenteMultiNf())
            {
                var lideMovimento = MovimentoBLL.listIdeForMultiNf(config.FilialPadrao);
                if (!lideMovimento.Any())
                {
                    logHistory += string.Format("{0}{1}", step, "> Não foram encontradas documentos fiscais para serem enviados.") + Environment.NewLine;
                }
                else 
                {
                    logHistory += string.Format("{0}{1}", step, "> Enviando documentos fiscais pendentes...") + Environment.NewLine;

                    // Each movement is tried as all three models; sendDfe returns early for a
                    // model whose data is not pending.
                    foreach (var ide in lideMovimento)
                    {
                        var obj = MovimentoBLL.get(ide);

                        sendDfe(obj, Movimento_NFe.MODELO.NFCe, worker);
                        sendDfe(obj, Movimento_NFe.MODELO.NFe, worker);
                        sendDfe(obj, Movimento_NFe.MODELO.CFe, worker);
                    }
                }
                step += 1;

                logHistory += string.Format("{0}{1}", step, "> Corrigindo documentos fiscais já autorizados que estejam com o status de pendente...") + Environment.NewLine;
                worker.ReportProgress(30);
                // Runs after the sends, whether or not any document was found for the branch.
                Movimento_NFeBLL.updateAllPendenteMultiNfAutorizadas();
            }
            else 
            {
                logHistory += string.Format("{0}{1}", step, "> Não foram encontradas documentos fiscais para serem enviados.") + Environment.NewLine;
            }

            logHistory += "====== Processo concluído ======" + Environment.NewLine; ;
        }

        /// <summary>
        /// Any exception from sending is caught and logged instead of rethrown, so one failing
        /// document does not stop the loop in runSyncMultiNf.
        /// </summary>
        private static void sendDfe(Movimento selObj, Movimento_NFe.MODELO modelo, BackgroundWorker worker)
        {
            try
            {
                // Setting the model first matters, because Dados_NFe and the pending check below
                // refer to the selected model.
                selObj.setTipo_NFe_Emissao = modelo;

                if (!selObj.Dados_NFe.isPendenteMultiNF())
                    return;

                step += 1;
                logHistory += string.Format("{0}> Enviando {1} do movimento {2} {3}...", step, modelo.toStringDescription(), MovimentoBLL.getTypeSeqOrIde(selObj.getSeqOrIde).ToLower(), selObj.getSeqOrIde) + Environment.NewLine;
                worker.ReportProgress(10);
                NFeBLL.sendAutorizacaoNF(selObj);

                // A document that is still pending after sending is treated as a rejection and
                // logged from its status code and description.
                if (!selObj.Dados_NFe.isPendenteMultiNF())
                    logHistory += string.Format("{0}{1}", step, ">------ Documento fiscal autorizado e disponível para impressão.") + Environment.NewLine;
                else
                    createExceptionStrings(selObj);
            }
            catch (Exception ex)
            {
                createExceptionStrings(selObj, ex);
            }
            finally
            {
                worker.ReportProgress(20);
                // The flag is cleared and saved on success and on failure alike, so a failed
                // document is not picked up again by a later run.
                selObj.Dados_NFe.PendenteMultiNf = false;
                Movimento_NFeBLL.updatePendenteMultiNf(selObj.Dados_NFe);
            }
        }

        #region [Tratativas]

        /// <summary>
        /// Builds one message, writes it back to Descricao_Status, and appends it to logHistory,
        /// errorHistory and the persisted error log.
        /// </summary>
        private static void createExceptionStrings(Movimento selObj, Exception ex = null) 
        {
            var errorAutorizacao = string.Empty;
            // For example, Codigo_Status 225 with Descricao_Status "Falha" gives "Erro: 225 -
            // Falha". The exception's own message is used only when an exception exists and the
            // description is empty.
            if (ex == null)
                errorAutorizacao = string.Format("Erro: {0} - {1}", selObj.Dados_NFe.Codigo_Status, selObj.Dados_NFe.Descricao_Status);
            else
                errorAutorizacao = selObj.Dados_NFe.Descricao_Status.isEmpty() ? ex.getExceptionMessage() : string.Format("Erro: {0} - {1}", selObj.Dados_NFe.Codigo_Status, selObj.Dados_NFe.Descricao_Status);

            selObj.Dados_NFe.Descricao_Status = errorAutorizacao;
            logHistory += string.Format("{0}>------ {1}.", step, errorAutorizacao) + Environment.NewLine;

            var errorMsgLog = errorAutorizacao + ". " + $"{MovimentoBLL.getTypeSeqOrIde(selObj.getSeqOrIde)} {selObj.getSeqOrIde} " + Environment.NewLine;
            errorHistory += errorMsgLog;
            // The error is saved under the Multi-NF error screen as a Gravar entry, with the
            // movement's type label and its sequence or Ide appended.
            LogBLL.save(TipoPermissionEnumerator.Gravar, errorMsgLog, Tela.TelaErroMultiNF);
        }

        #endregion
    }
}
