/*
 * Reports sales movements of the logged-in branch to Scanntech, then records on each row that it
 * was reported. Each movement is sent by sendMovimento, which builds a MovimientoRequest,
 * validates it locally, posts it through MovimientoProvider and checks the response. Only after
 * that does it update the row's SincronizadoScanntech flag, which moves the row out of the "to
 * send" queries. sendMovimentos works in two paged passes, first plain movements and then
 * cancellations. checkReenvioMovimentos resends whatever days the service asks for. Both write
 * progress and errors into the static logHistory, errorHistory and worker of ScanntechBLL.
 */
using ApiScanntech.Providers;
using ApiScanntech.Requests;
using ApiScanntech.Response;
using DAL;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Enumerators;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;
using Util.Exceptions;
using Util.Enumerators;
using System;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;


namespace BLL.Scanntech
{
    public class MovimientoScanntechBLL
    {
        public static void sendMovimentos()
        {
            // Holds the Ide of the movement being sent, so the catch block can name the one that
            // failed.
            var ide = string.Empty;
            ScanntechBLL.resetValues();

            try
            {
                var count = countMovimentosToSend();
                // Number of pages, rounded up: count 250 with TAKE 100 gives 250 % 100 = 50, so 2
                // + 1 = 3 pages; count 200 gives exactly 2. The count includes rows already
                // flagged SyncMovimento, so it also sizes the cancellation pass.
                var loop = (count % ScanntechBLL.TAKE).isZero() ? count / ScanntechBLL.TAKE : count / ScanntechBLL.TAKE + 1;
                int qtdSended = 0;

                for (int i = 0; i < loop; i++)
                {
                    // Every row sent below is flagged SyncMovimento, so it no longer matches the
                    // None filter of the next query; the loop ends early once a query returns
                    // nothing.
                    var list = listMovimentosToSend();
                    if (!list.Any()) break;

                    foreach (var obj in list.Where(j => j.SincronizadoScanntech.Equals(MovimentoEnumerators.SyncScanntech.None.toInt())))
                    {
                        ide = obj.Ide.ToString();
                        sendMovimento(obj);
                        qtdSended++;
                    }
                }
                ScanntechBLL.resetValues();

                for (int i = 0; i < loop; i++)
                {
                    var list = listMovimentosToSend(true);
                    if (!list.Any()) break;

                    // Second pass: undone ("Desefetivado") movements not yet reported as
                    // cancellations are sent with cancelamento true. This also covers rows whose
                    // plain movement was sent in an earlier run.
                    foreach (var obj in list.Where(k => k.Desefetivado && !k.SincronizadoScanntech.Equals(MovimentoEnumerators.SyncScanntech.SyncCancelamento.toInt())))
                    {
                        ide = obj.Ide.ToString();
                        sendMovimento(obj, true);
                        qtdSended++;
                    }
                }

                // qtdSended is the total of both passes.
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}{">------ Movimentos enviadas para a Scanntech com sucesso!"} ({qtdSended} {"registros"}) {Environment.NewLine}";
            }
            catch (Exception ex)
            {
                // Any exception stops all remaining sends. Rows sent before the failure keep their
                // updated flags, because each flag is written right after its own successful send.
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}{">------ Erro: Falha no movimento (ide)"} {ide} - {ex.getExceptionMessage()} {Environment.NewLine}";
                ScanntechBLL.errorHistory += "Erro: Falha no movimento (ide) " + ide + " - " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                // Runs whether the sends succeeded or failed, so progress is always reported.
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        public static void checkReenvioMovimentos()
        {
            var dataMovimento = string.Empty;

            try
            {
                // The service returns the days to resend, each with a date (fecha) and an optional
                // cash register (codigoCaja).
                var responses = new MovimientoProvider().checkReenvioMovimiento(new SolicitudeRequest());
                var list = listReenvioMovimentosToSend(responses);

                // Envia os movimentos para a Scanntech
                foreach (var obj in list)
                {
                    dataMovimento = obj.Data.ToString("dd/MM/yyyy");
                    // Resent whatever their current sync flag is; undone movements go out here as
                    // normal movements and again below as cancellations.
                    sendMovimento(obj);
                }

                // Processa os cancelamentos
                foreach (var obj in list.Where(j => j.Desefetivado))
                {
                    dataMovimento = obj.Data.ToString("dd/MM/yyyy");
                    sendMovimento(obj, true);
                }

                // The count is the number of movements loaded, not the number of requests sent,
                // which also includes the cancellations.
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}{">------ Finalizado processo de solicitação de reenvios de movimentos!"} ({list.Count()} {"registros"}) {Environment.NewLine}";
            }
            catch (Exception ex)
            {
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}{">------ Erro: Falha no reenvio dos movimentos do dia (data)"} {dataMovimento} - {ex.getExceptionMessage()} {Environment.NewLine}";
                ScanntechBLL.errorHistory += "Erro: Falha no reenvio dos movimentos do dia (data) " + dataMovimento + " - " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// Order matters: validSendMovimento throws before any network call, and the flag is
        /// updated only after validResponse accepts the reply. A failed send therefore leaves the
        /// row eligible to be picked up again.
        /// </summary>
        public static void sendMovimento(Movimento obj, bool cancelamento = false)
        {
            var request = MovimientoRequest.fillForSendMovimento(obj, cancelamento);
            validSendMovimento(request);

            var response = new MovimientoProvider().sendMovimiento(request);
            response.validResponse();

            updateSincronizadoScanntech(obj, cancelamento ? MovimentoEnumerators.SyncScanntech.SyncCancelamento : MovimentoEnumerators.SyncScanntech.SyncMovimento);
        }

        /// <summary>
        /// Sets the sync state and Data_Alteracao to the current time on the single row matched by
        /// Ide.
        /// </summary>
        private static void updateSincronizadoScanntech(Movimento obj, MovimentoEnumerators.SyncScanntech syncScanntech)
        {
            var db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.SincronizadoScanntech) + $", \r\n                          {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoScanntech), SqlDbType.Int, syncScanntech.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));

            db.updateField();
        }

        /// <summary>
        /// Uses the same filters as listMovimentosToSend, with the flag condition widened to "not
        /// SyncCancelamento". Rows with flag None and rows with flag SyncMovimento are both
        /// counted.
        /// </summary>
        public static int countMovimentosToSend()
        {
            var db = new MovimentoDAL();
            db.where = $" {SqlFilter.equal(() => db.tbl.Tipo_Operacao)}   \r\n                       AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}\r\n                       AND {SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data)}\r\n                       AND {SqlFilter.equal(() => db.tbl.Efetivado)}\r\n                       AND {SqlFilter.notEqual(() => db.tbl.Status)}\r\n                       AND {SqlFilter.notEqual(() => db.tbl.SincronizadoScanntech)}";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, ScanntechBLL.DateToSync.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.CANCELADO.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoScanntech), SqlDbType.Int, MovimentoEnumerators.SyncScanntech.SyncCancelamento.toInt()));

            return db.count();
        }

        /// <summary>
        /// Both modes share the sale, branch, date (from DateToSync), effective and not-cancelled
        /// filters. With false it selects rows with flag None. With true it selects undone rows not
        /// yet flagged SyncCancelamento.
        /// </summary>
        public static List<Movimento> listMovimentosToSend(bool filtrarCancelados = false)
        {
            var db = new MovimentoDAL();
            db.select = db.tbl.selectForScanntech();
            db.join = db.tbl.joinForScanntech();
            db.where = $" {SqlFilter.equal(() => db.tbl.Tipo_Operacao)}   \r\n                       AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}\r\n                       AND {SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data)}\r\n                       AND {SqlFilter.equal(() => db.tbl.Efetivado)}\r\n                       AND {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, ScanntechBLL.DateToSync.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.CANCELADO.toInt()));

            if (filtrarCancelados)
            {
                db.where += $" AND {SqlFilter.notEqual(() => db.tbl.SincronizadoScanntech)} AND \r\n                                    {SqlFilter.equal(() => db.tbl.Desefetivado)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoScanntech), SqlDbType.Int, MovimentoEnumerators.SyncScanntech.SyncCancelamento.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, true));
            }
            else
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SincronizadoScanntech)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoScanntech), SqlDbType.Int, MovimentoEnumerators.SyncScanntech.None.toInt()));
            }

            // Ordering by Id keeps the pages stable between calls; SKIP and TAKE come from
            // ScanntechBLL.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = ScanntechBLL.SKIP;
            db.take = ScanntechBLL.TAKE;

            var list = db.listForScanntech();

            // Products and financial entries are loaded only when some movements were found.
            if (list.Any())
            {
                Movimento_ProdutoBLL.fillMovimentoProdutoInMovimento(list);
                Movimento_FinanceiroBLL.fillMovimentoFinanceiroInMovimento(list);
            }

            return list;
        }

        public static List<Movimento> listReenvioMovimentosToSend(List<SolicitudeResponse> reenvios)
        {
            // Returning here avoids running a query with an empty "AND ()" group.
            if (reenvios.isEmpty()) return new List<Movimento>();

            var db = new MovimentoDAL();
            db.where = $" {SqlFilter.equal(() => db.tbl.Tipo_Operacao)}   \r\n                       AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}\r\n                       AND {SqlFilter.equal(() => db.tbl.Efetivado)}\r\n                       AND {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.CANCELADO.toInt()));

            db.where += " AND (";

            var clausuleOR = string.Empty;
            var loop = 0;
            foreach (var item in reenvios)
            {
                // A register code of zero means the whole day across all registers. Parameter
                // names carry the loop index so each request's date and register stay distinct.
                var whereCaixa = item.codigoCaja.isZero() ? string.Empty : $" AND {SqlFilter.equal(() => db.tbl.Caixa__Codigo, $"{loop}")}";
                // Only the first clause goes in without a leading OR.
                clausuleOR += clausuleOR.isEmpty() ? $"({SqlFilter.equalOnlyDate(() => db.tbl.Data, $"{loop}")} {whereCaixa})" : $" OR ({SqlFilter.equalOnlyDate(() => db.tbl.Data, $"{loop}")} {whereCaixa})";

                db.param.AddRange(new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, $"{loop}"), SqlDbType.DateTime, item.fecha),
                });

                // The register parameter is added only when its clause was written, so the
                // parameter list matches the placeholders.
                if (whereCaixa.isNotEmpty())
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo, $"{loop}"), SqlDbType.Int, item.codigoCaja));

                loop++;
            }

            db.where += $"{clausuleOR})";

            // Movements of the requested days are sent in ascending Sequencia order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Sequencia) ?? "";

            var list = db.listOrderBy();

            if (list.Any())
            {
                Movimento_ProdutoBLL.fillMovimentoProdutoInMovimento(list);
                Movimento_FinanceiroBLL.fillMovimentoFinanceiroInMovimento(list);
            }

            return list;
        }

        /// <summary>
        /// The checks run in order and the first failure throws an ExceptionFP with a Portuguese
        /// message. They reject a zero total or an empty date. They reject any item with no
        /// description, naming the first such item's code. They reject any item with no code, and a
        /// negative overall or per-item discount.
        /// </summary>
        private static void validSendMovimento(MovimientoRequest request)
        {
            if (request.total.isZero()) throw new ExceptionFP($"O valor total do movimento é obrigatória.\nMovimento: {request.numero}");
            if (request.fecha.isEmpty()) throw new ExceptionFP($"A data do movimento é obrigatória.\nMovimento: {request.numero}");
            if (request.detalles.Any(i => i.descripcionArticulo.isEmpty())) throw new ExceptionFP($"A descrição do item é obrigatória.\nMovimento: {request.numero}, Item: {request.detalles.FirstOrDefault(i => i.descripcionArticulo.isEmpty()).codigoArticulo}");
            if (request.detalles.Any(i => i.codigoArticulo.isEmpty())) throw new ExceptionFP($"O código do item é obrigatório.");
            if (request.descuentoTotal.isLessThanZero() || request.detalles.Any(i => i.descuento.isLessThanZero())) throw new ExceptionFP("O valor do desconto não pode ser negativo.");
        }
    }
}
