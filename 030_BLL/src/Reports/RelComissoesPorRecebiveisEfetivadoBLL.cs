/*
 * Builds and runs a grouped query over settled receivable accounts, summing Valor_Quitado per
 * settlement date, account type, situation, seller pair and card administrator type and Pix flag.
 * The single static method fills the select, join, where, param and groupby members of a
 * RelComissoesRecebiveisEfetivadoDAL in turn, then calls listJoinGroupBy to run them. Each
 * optional filter appends both its where text and its parameter, so filter and value are added
 * together.
 */
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Extensions;
using Entity.Parameters.Reports.Comercial;
using DAL.Reports;
using RelatorioComissaoEnumerators = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators;

namespace BLL.Reports
{
    public class RelComissoesPorRecebiveisEfetivadoBLL
    {
        public static List<RelComissaoRecebiveisEfetivado> list(RelComissaoRecebivelNaoEfetivadoParameter parameter)
        {
            // The end date is replaced by its endOfDay() value only when TipoData is QUITACAO; any
            // other TipoData keeps the end date exactly as supplied.
            if (parameter.TipoData.Equals(Util.Enumerators.TipoData.QUITACAO) == true)
                parameter.ReportBase.DateRange.EndDate = parameter.ReportBase.DateRange.EndDate.endOfDay();

            // Only accounts whose Tipo matches one of these three description strings reach the
            // report; the list feeds the inForString filter below.
            var lstTipoContaReceber = new List<string>(){ Entity.Financeiro_Conta.TIPO.AVISTA.toStringDescription(),
                                                          Entity.Financeiro_Conta.TIPO.TITULO.toStringDescription(),
                                                          Entity.Financeiro_Conta.TIPO.CARTAO.toStringDescription(),
                                                        };
            var db = new RelComissoesRecebiveisEfetivadoDAL();
            // Every plain column here must also appear in groupby below, because SQL rejects a
            // non-aggregated column that is not grouped; only Valor_Quitado is summed.
            db.select = $@"{SqlField.get(() => db.tbl.Financeiro_ContaDR.Quitacao)}, 
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Tipo)}, 
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Tipo_Conta)}, 
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Situacao)}, 
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Pagar_Receber)},                            
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Vendedor__Ide)}, 
                           {SqlField.get(() => db.tbl.Financeiro_ContaDR.Vendedor2__Ide)}, 
                           {SqlField.get(() => db.tbl.AdministradoraCartaoDR.Tipo)},
                           {SqlField.get(() => db.tbl.AdministradoraCartaoDR.Pix)},
                           {SqlFunction.getSum(() => db.tbl.Financeiro_ContaDR.Valor_Quitado, () => db.tbl.Financeiro_ContaDR.Valor_Quitado)}";

            // A left join keeps accounts with no card administrator, whose AdministradoraCartaoDR
            // Tipo and Pix come back null. The ?? "" keeps join from being null if SqlJoin.join
            // returns null.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () =>  db.tbl.Financeiro_ContaDR.AdministradoraCartao__Ide, ()=> db.tbl.AdministradoraCartaoDR.Ide,
                                                              db.tbl.Financeiro_ContaDR.TABLE_ALIAS) ?? "";

            // Fixed filters: the Status parameter is CANCELADO, so cancelled accounts are left
            // out, and Pagar_Receber is pinned to RECEBER.
            db.where = $@"{SqlFilter.notEqual(()=> db.tbl.Financeiro_ContaDR.Status)} AND
                          {SqlFilter.equal(()=> db.tbl.Financeiro_ContaDR.Pagar_Receber)} AND
                          {SqlFilter.equal(()=> db.tbl.Financeiro_ContaDR.Situacao)} AND
                          {SqlFilter.betweenOnlyDate(()=> db.tbl.Financeiro_ContaDR.Quitacao)} AND
                          {SqlFilter.inForString(()=> db.tbl.Financeiro_ContaDR.Tipo, lstTipoContaReceber)}
                         ";

            // The two Quitacao entries use the IN and FN suffixes in SqlFilter.get to tell the
            // start bound from the end bound of the betweenOnlyDate filter.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.CANCELADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Situacao), System.Data.SqlDbType.VarChar, parameter.Situacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Pagar_Receber), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Quitacao, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Quitacao, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate),
            };

            // A Filial code of zero adds no branch filter, so every branch is included.
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            // An empty seller Ide adds no seller filter, so all sellers are included.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                // COMITENTE matches only the first seller column and SECUNDARIO only the second.
                // Any other value matches a row where either column holds the seller.
                if (parameter.VendedoresForComissao.Equals(RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.COMITENTE.toInt()))
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Vendedor__Ide)}";
                }
                else if (parameter.VendedoresForComissao.Equals(RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.SECUNDARIO.toInt()))
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Vendedor2__Ide)}";
                }
                else
                {
                    db.where += $" AND ({SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Vendedor__Ide)} OR {SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Vendedor2__Ide)})";
                }

                // Both seller parameters are added whatever branch ran above, so the parameter
                // list holds one value for each seller column the chosen filter can name.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Vendedor2__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }

            // Lists the same nine columns as the select in the same order, so each result row is
            // one distinct combination with its summed Valor_Quitado.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Quitacao)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Tipo)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Tipo_Conta)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Situacao)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Pagar_Receber)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Vendedor__Ide)}, 
                            {SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Vendedor2__Ide)}, 
                            {SqlField.tableAndField(() => db.tbl.AdministradoraCartaoDR.Tipo)},
                            {SqlField.tableAndField(() => db.tbl.AdministradoraCartaoDR.Pix)}";
            // Runs the assembled query and returns one report entry per group.
            return db.listJoinGroupBy();
        }
    }
}
