/*
 * Pushes invoicing and custom order status to Mercos for local movements changed within
 * MercosBLL.DateRangeToSync. listMovimentosAlterados selects movements that already have a Mercos
 * id and are either financially settled or have a situation other than NONE, left-joined to their
 * NFe data. upMovimentoMercos fetches each movement's Mercos order and passes it first to
 * FaturamentoMercosBLL and then to StatusPersonalizadoUploadMercosBLL. The outcome is recorded in
 * MercosBLL's shared log fields.
 */
using ApiMercos.Requests;
using ApiMercos.Responses;
using Entity;
using Entity.Models.View.MercosViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class MovimentoUploadMercosBLL
    {
        public static List<Movimento> listMovimentosAlterados()
        {
            var db = new DAL.MovimentoDAL();

            string fields = db.tbl.allFields() + ", " + db.tbl.NFeDR.allFields();

            // The left join keeps movements that have no NFe linked.
            string join = DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.Left, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFe_Identificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS) ?? "";

            // IdMercos greater than 0 limits the list to movements already created in Mercos, and
            // the parentheses make the OR apply only between the two flag conditions.
            string filter =
                           DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao) + " AND\r\n                          " +
                          DALCore.Databases.SqlRecords.SqlFilter.greater(() => db.tbl.IdMercos) + " AND \r\n                          " +
                          $"({DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.EfetivadoFinanceiro)} OR \r\n                          " +
                          DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.SituacaoMovimento) + ")";

            var param = new List<System.Data.SqlClient.SqlParameter>() {

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"),
                System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"),
                System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.IdMercos),
                System.Data.SqlDbType.Int, 0),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.EfetivadoFinanceiro),
                System.Data.SqlDbType.Bit, true),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SituacaoMovimento),
                System.Data.SqlDbType.Int, Movimento.SITUACAO_MOVIMENTO.NONE.toInt())

            };

            return new DAL.MovimentoDAL().listJoinNF(fields, join, filter, param);
        }


        public static void upMovimentoMercos(BackgroundWorker workerMercos)
        {
            try
            {
                List<Movimento> movimentos = listMovimentosAlterados() ?? new List<Movimento>();

                var situacoesMercos = new List<SituacaoMovimentoMercosViewModel>();

                // Custom statuses are prepared only when some movement has a situation to send.
                // Otherwise the list stays empty and enviarStatusPedido sends nothing.
                if (movimentos.Any(i => !i.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.NONE.toInt())))
                    situacoesMercos = StatusPersonalizadoUploadMercosBLL.initializeStatusPedidoPersonalizado();

                foreach (Movimento movimento in movimentos)
                {
                    // Each movement costs one request to fetch its Mercos order, and both senders
                    // then receive that response.
                    MovimentoResponse movimentoResponse = MovimentoMercosBLL.getMovimentoMercos(movimento.IdMercos);

                    FaturamentoMercosBLL.enviarFaturamento(movimento, movimentoResponse);

                    StatusPersonalizadoUploadMercosBLL.enviarStatusPedido(movimento, movimentoResponse, situacoesMercos);
                }

                MercosBLL.step++;

                MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela MOVIMENTO sincronizada com sucesso!{Environment.NewLine}";
            }
            catch (Exception ex)
            {
                // The first failing movement stops the rest. The log keeps the short message and
                // errorHistory the complete one.
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em um movimento - {ex.getExceptionMessage()} {Environment.NewLine}";

                MercosBLL.errorHistory += "Erro: Falha em um movimento - " + ex.getCompleteExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                MercosBLL.worker.ReportProgress(10);
                Entity.Connection.Instance.changeToLocal();
            }
        }
    }
}
