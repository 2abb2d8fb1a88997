/*
 * Sends daily sales closings to the Scanntech service and writes each outcome to the shared log
 * and error strings on ScanntechBLL. There are two entry points. One sends every day from the last
 * sync up to yesterday. The other asks the service which days, and optionally which registers,
 * must be resent, and sends those. Both list their records through FechamentoDiarioDAL, limited to
 * effected sale movements of the logged-in branch and using the table's own grouping and order,
 * then post each record in turn through sendFechamentoDiario.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Xml.Linq;
using System.Data.SqlClient;

using Entity;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using BLL;
using Util;
using Util.Extensions;
using ApiScanntech.Requests;
using ApiScanntech.Response;
using ApiScanntech.Providers;
using Entity.Scanntech;

namespace BLL.Scanntech
{
    public class CierreDiarioScanntechBLL
    {
        public static void sendFechamentosDiarios(DateTime ultimaSyncFechamento)
        {
            // Holds the date of the record being sent when an exception occurs. It stays empty if
            // the failure happens while listing, so the log then shows no date.
            string dataErro = string.Empty;
            try
            {
                List<FechamentoDiario> fechamentoList = listFechamentosDiariosToSend(ultimaSyncFechamento);
                foreach (FechamentoDiario obj in fechamentoList)
                {
                    dataErro = obj.Data.ToString("dd/MM/yyyy");
                    // The try wraps the whole loop, so an exception from one record stops the
                    // records after it, and the success message is never logged.
                    sendFechamentoDiario(obj);
                }
                ScanntechBLL.logHistory += string.Format("{0}{1} ({2} {3}) {4}", ScanntechBLL.step, ">------ Fechamentos diários enviados para a Scanntech com sucesso!", fechamentoList.Count, "registros", Environment.NewLine);
            }
            catch (Exception ex)
            {
                ScanntechBLL.logHistory += string.Format("{0}{1} {2} - {3} {4}", ScanntechBLL.step, ">------ Erro: Falha no reenvio do fechamento do dia (data)", dataErro, Entity.Extensions.getExceptionMessage(ex), Environment.NewLine);
                ScanntechBLL.errorHistory += "Erro: Falha no fechamento do dia (data) " + dataErro + " - " + Entity.Extensions.getExceptionMessage(ex) + " " + Environment.NewLine;
            }
            finally
            {
                // Reports a progress value of 10 whether or not sending failed. This needs
                // ScanntechBLL.worker to be set before the call.
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        public static void checkReenvioFechamentosDiarios()
        {
            string dataErro = string.Empty;
            try
            {
                // The resend requests come from the service for an empty SolicitudeRequest. A
                // failure here is logged with an empty date.
                List<FechamentoDiario> fechamentoList = listReenvioFechamentosDiariosToSend(new CierreDiarioProvider().checkReenvioCierreDiarios(new SolicitudeRequest()));
                foreach (FechamentoDiario obj in fechamentoList)
                {
                    dataErro = obj.Data.ToString("dd/MM/yyyy");
                    sendFechamentoDiario(obj);
                }
                ScanntechBLL.logHistory += string.Format("{0}{1} ({2} {3}) {4}", ScanntechBLL.step, ">------ Finalizado processo de solicitação de reenvios de fechamentos de caixa!", fechamentoList.Count, "registros", Environment.NewLine);
            }
            catch (Exception ex)
            {
                ScanntechBLL.logHistory += string.Format("{0}{1} {2} - {3} {4}", ScanntechBLL.step, ">------ Erro: Falha no reenvio do fechamento do dia (data)", dataErro, Entity.Extensions.getExceptionMessage(ex), Environment.NewLine);
                ScanntechBLL.errorHistory += "Erro: Falha no reenvio do fechamento do dia (data) " + dataErro + " - " + Entity.Extensions.getExceptionMessage(ex) + " " + Environment.NewLine;
            }
            finally
            {
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        public static void sendFechamentoDiario(FechamentoDiario obj)
        {
            BaseResponseScanntech response = new CierreDiarioProvider().sendCierreDiario(CierreDiarioRequest.fillForSendMovimento(obj));
            // Any exception raised while validating the response goes up to the caller's catch,
            // which logs the date of this record.
            response.validResponse();
        }

        public static List<FechamentoDiario> listFechamentosDiariosToSend(DateTime ultimaSyncFechamento)
        {
            FechamentoDiarioDAL db = new FechamentoDiarioDAL();
            db.select = db.tbl.selectFechamentoDiario;
            // The date range uses the parameter suffixes IN and FN, which must match the names
            // given to the Data parameters below.
            db.where = $@" {SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Tipo_Operacao))}   
                       AND {SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Filial__Codigo))}
                       AND {SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Efetivado))}
                       AND {SqlFilter.betweenOnlyDate((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), null, "IN", "FN")}
                        ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Tipo_Operacao)), SqlDbType.VarChar, Entity.Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Filial__Codigo)), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), "IN"), SqlDbType.DateTime, ultimaSyncFechamento.Date),
                SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), "FN"), SqlDbType.DateTime, DateTime.Now.AddDays(-1).Date),
                SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Efetivado)), SqlDbType.Bit, true)
            };
            db.groupby = db.tbl.groupByFechamentoDiario;
            db.orderby = db.tbl.orderByFechamentoDiario;
            return db.listGroupByOrderBy();
        }

        public static List<FechamentoDiario> listReenvioFechamentosDiariosToSend(List<SolicitudeResponse> reenvios)
        {
            // An empty request list returns an empty list without querying.
            if (reenvios.Any())
            {
                FechamentoDiarioDAL db = new FechamentoDiarioDAL();
                db.select = db.tbl.selectFechamentoDiario;
                // The fixed conditions are put in parentheses so that the OR chain added later
                // stays inside its own group and cannot loosen the branch, operation or effected
                // filters.
                db.where = "(" + $@"{SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Tipo_Operacao))}   
                       AND {SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Filial__Codigo))}
                       AND {SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Efetivado))}) ";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Tipo_Operacao)), SqlDbType.VarChar, Entity.Operacao.TIPO.VENDA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Filial__Codigo)), SqlDbType.Int, Login.get.Filial.Codigo),
                    SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Efetivado)), SqlDbType.Bit, true)
                };

                // The counter i is appended to each parameter name so every request gets its own
                // Data and Caixa parameters, named with 0, 1 and so on.
                int i = 0;
                string where = string.Empty;
                db.where += " AND (";
                foreach (SolicitudeResponse reenvio in reenvios)
                {
                    // A register code of zero adds no register condition, so every register on
                    // that date matches.
                    var caixa = reenvio.codigoCaja.isZero() ? string.Empty : " AND " + SqlFilter.equal((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Caixa__Codigo), null, $@"{i}");
                    where += where.isEmpty() ? "(" + SqlFilter.equalOnlyDate((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), null, $@"{i}") + " " + caixa + ")" : " OR (" + SqlFilter.equalOnlyDate((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), null, $@"{i}") + " " + caixa + ")";
                    db.param.AddRange(new List<SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Data), null, $@"{i}"), SqlDbType.DateTime, reenvio.fecha)

                    });
                    // The register parameter is added only when its condition was written, which
                    // keeps the parameters matching the placeholders in the where text.
                    if (caixa.isNotEmpty())
                        db.param.Add(SqlDbParameter.create(SqlFilter.get((Expression<Func<int>>)(() => db.tbl.MovimentoDR.Caixa__Codigo), null, $@"{i}"), SqlDbType.Int, reenvio.codigoCaja));
                    i += 1;
                }
                // This closes the " AND (" opened before the loop. There is always at least one
                // group, because the list was checked to be non-empty.
                db.where += where + ")";
                db.groupby = db.tbl.groupByFechamentoDiario;
                db.orderby = db.tbl.orderByFechamentoDiario;

                return db.listGroupByOrderBy();
            }
            else
                return new List<FechamentoDiario>();

        }
    }
}
