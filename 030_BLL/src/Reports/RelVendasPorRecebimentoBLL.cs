/*
 * Builds the sales-by-payment-type reports. Each query is assembled as select, join, group-by,
 * filter and parameter strings on a new DAL object, which runs it and returns daily rows with one
 * total per payment type. The caixa path (list, listAgrupadoCaixa and
 * listGraficoVendaPorRecebimento) reads sale and reversal rows through
 * listRelVendasPorRecebimentoDiario, then folds the reversals into same-day sales with
 * calculaAbatimentos. The fiscal-document path (relatNFAutorizadas) takes its query from
 * createDalForRelatorio, which filters by document date, series, number and status. It then moves
 * any part of each day's total not covered by the itemized columns into Outro. Every member is
 * static and each call creates its own DAL, so calls share no state.
 */
using DAL;
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendasPorRecebimentoBLL
    {

        /// <summary>
        /// Returns daily rows across every caixa the filter allows, with reversals already netted
        /// into the sale rows of the same date.
        /// </summary>
        public static List<RelVendasPorRecebimentoDiario> list(RelVendaPorRecebimentoParameter parameter)
        {
            return calculaAbatimentos(listRelVendasPorRecebimentoDiario(parameter));

        }

        /// <summary>
        /// Produces one entry per caixa, ordered by code, each holding that caixa's daily rows. The
        /// query runs once and the rows are split in memory.
        /// </summary>
        public static List<RelVendasPorRecebimento> listAgrupadoCaixa(RelVendaPorRecebimentoParameter parameter)
        {
            List<RelVendasPorRecebimentoDiario> listRelVendasPorRecebimentoDiario = RelVendasPorRecebimentoBLL.listRelVendasPorRecebimentoDiario(parameter);
            List<RelVendasPorRecebimento> lista = new List<RelVendasPorRecebimento>();
            // Grouping by code and name yields the distinct caixas. Only Codigo and Nome are
            // copied here; Total_Diario is filled in the loop below.
            lista.AddRange(
                listRelVendasPorRecebimentoDiario.GroupBy(i => new { i.Caixa.Codigo, i.Caixa.Nome })
                .Select(i => new RelVendasPorRecebimento()
                {
                    Caixa = new Caixa()
                    {
                        Codigo = i.Key.Codigo,
                        Nome = i.Key.Nome
                    }
                })
                .OrderBy(i => i.Caixa.Codigo).ToList());

            // Each entry gets its own list, but the row objects in it come from the single query
            // result and are changed in place by calculaAbatimentos.
            foreach (RelVendasPorRecebimento item in lista)
            {
                // Rows are narrowed to this caixa before calculaAbatimentos, so a reversal can
                // only fold into a sale of the same caixa. A day that had only reversals is
                // appended after the date-sorted rows, so the final list is not guaranteed to stay
                // in date order.
                item.Total_Diario = RelVendasPorRecebimentoBLL.calculaAbatimentos(listRelVendasPorRecebimentoDiario
                    .Where(i => i.Caixa.Codigo.Equals(item.Caixa.Codigo))
                    .OrderBy(i => i.Data)
                    .ToList());
            }

            return lista;
        }

        /// <summary>
        /// Returns raw aggregated rows in which sale and reversal rows stay separate, because
        /// Tipo_Operacao is part of the grouping. Callers pass the result through
        /// calculaAbatimentos to net the two.
        /// </summary>
        public static List<RelVendasPorRecebimentoDiario> listRelVendasPorRecebimentoDiario(RelVendaPorRecebimentoParameter parameter)
        {
            // Each SUM column picks one payment type. A row whose Tipo_Operacao is the Estorno
            // value contributes its Valor negated, so reversal rows come back with negative
            // amounts. Credit and debit cards share the CartaoCredito type and are told apart by
            // the card administrator's Tipo. The Data column is appended later, depending on
            // TipoData.
            RelVendasPorRecebimentoDiarioDAL db = new RelVendasPorRecebimentoDiarioDAL();

            //Campos
            db.select = $@" {SqlField.get(() => db.tbl.CaixaDR.Codigo)},
                            {SqlField.get(() => db.tbl.CaixaDR.Nome)},
                            {SqlField.get(() => db.tbl.MovimentoDR.Tipo_Operacao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.Dinheiro.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Dinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.Cheque.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cheque)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CartaoCredito.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cartao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CartaoCredito.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.CartaoDebito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CrediarioFechadoAVista.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Parcelado)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.Outros.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Outro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TrocoDinheiro.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Troco)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.NotaCreditoUtilizadaVenda.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.ContaBancaria.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaBancaria)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.NotaCreditoEntradaDinheiro.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Entrada_Dinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.EntradaDinheiro.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaPagar)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TrocoEntrada.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.TrocoEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.NotaCreditoEntradaTroca.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito_Troca)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OutrosEntrada.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Outro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.ContaBancariaEntrada.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaBancariaEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.NotaCreditoEntradaDevolucao.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito_Devolucao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PIX.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.Estorno.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Pix)}
                        ";
            // Movements are inner-joined to their financial lines and their caixa, so a movement
            // lacking either is dropped. The card administrator is a LEFT join, so non-card lines
            // survive. A CartaoCredito line with no administrator matches neither card column.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Caixa__Ide, () => db.tbl.CaixaDR.Ide, "")}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartao__Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Ide, "")}";
            // The filters are applied in HAVING, which may only refer to grouped columns or
            // aggregates. Every filtered column is therefore listed here, and dropping one would
            // make the HAVING clause invalid.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Status)},
                            {SqlField.tableAndField(() => db.tbl.CaixaDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.CaixaDR.Nome)}";
            // Keeps only Saida and Estorno movements of the report's branch that are Efetivado and
            // not Desefetivado, and whose movement and financial-line statuses differ from
            // Registro.Status.Exclusao. The Tipo_Operacao list is written into the text; the other
            // conditions use parameters bound just below.
            db.having = $@"({SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)}) AND
                            ({SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, new List<string>() { Operacao.TIPO.Saida.toStringDescription(), Operacao.TIPO.Estorno.toStringDescription() })}) AND
                            ({SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)}) AND
                            ({SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}) AND
                            ({SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}) AND
                            ({SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)})
                        ";
            // There is one parameter per named placeholder above. Any condition added later has to
            // add its own parameter with the same placeholder name.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), System.Data.SqlDbType.Int, Registro.Status.Exclusao.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Exclusao.toInt())
            };

            // A caixa code of zero means all caixas. Otherwise the extra HAVING term can use the
            // caixa code, which is already in GROUP BY.
            if (parameter.Caixa.Codigo.isNotZero())
            {
                db.having += " AND " + SqlFilter.equal(() => db.tbl.CaixaDR.Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CaixaDR.Codigo), System.Data.SqlDbType.Int, parameter.Caixa.Codigo));
            }

            // The operation code joins the grouping only when a filter is given, which splits each
            // day into one row per operation code. The codes are written into the clause text by
            // inForInt, so no parameter is added.
            if (parameter.Operacao.Any())
            {
                db.groupby += $@", {SqlField.tableAndField(() => db.tbl.MovimentoDR.Operacao__Codigo)}";
                db.having += $@" AND ({SqlFilter.inForInt(() => db.tbl.MovimentoDR.Operacao__Codigo, parameter.listCodOperacao())})";
            }

            // Follows the same pattern as the operation filter: the seller id joins the grouping
            // and is bound as a uniqueidentifier.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.groupby += $@", {SqlField.tableAndField(() => db.tbl.MovimentoDR.Vendedor__Ide)}";
                db.having += $@" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }

            // In efetivação mode rows carry the effect date, and the end bound is extended with
            // endOfDay so the whole last day is included.
            if (parameter.TipoData.Equals(TipoData.DataEfetivacao))
            {
                db.select += $@", {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Efetivado_Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)}";
                // Grouping uses the stored value rather than its date part. Distinct timestamps on
                // the same day therefore give separate rows that all show the same Data.
                db.groupby += $@", {SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)}";

                // The IN and FN suffixes name the two placeholders; the parameters created below
                // must use the same suffixes to bind.
                db.having += $@" AND {SqlFilter.between(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN", "FN")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else
            {
                // Otherwise Movimento.Data is used. For DataCadastro, grouping and filtering work
                // on the date part only. Any other mode groups and filters on the full value, and
                // the end date is passed unchanged, without endOfDay.
                db.select += $@", {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)}";
                db.groupby += $@", {(parameter.TipoData.Equals(TipoData.DataCadastro) ? SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) : SqlField.tableAndField(() => db.tbl.MovimentoDR.Data))}";
                db.having += $@" AND {(parameter.TipoData.Equals(TipoData.DataCadastro) ? SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN") : SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN"))}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }

            // Rows come back ordered by caixa code, then by a date expression matching the chosen
            // mode.
            db.orderby = $@"{SqlOrderBy.ascending(() => db.tbl.CaixaDR.Codigo)}, {(parameter.TipoData.Equals(TipoData.DataEfetivacao) ? SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data) : SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data))}";

            return db.listRelVendasPorRecebimentoDiario();
        }

        /// <summary>
        /// Daily rows for the fiscal-document report, read with the query that
        /// createDalForRelatorio assembles.
        /// </summary>
        public static List<RelVendasPorRecebimentoDiario> listReceb_DiarioNFAut(RelNfeParameter parameter)
        {

            return createDalForRelatorio(parameter).listJoinGroupOrderBy();
        }

        /// <summary>
        /// Assembles the fiscal-document query without running it. It sets the date column by
        /// TipoData and adds filters for series, number range and status. It also adds one SUM per
        /// payment type plus movTotalFinal, and the join to the document column chosen by
        /// ModeloDfe.
        /// </summary>
        public static VendaPorRecebimentoDAL createDalForRelatorio(RelNfeParameter parameter)
        {
            var db = new VendaPorRecebimentoDAL();

            // Each branch sets the select date column, aliased as Movimento.Data, with matching
            // GROUP BY, ORDER BY and date-range WHERE. When Serie is zero or more the WHERE starts
            // empty, so the date range is not applied and the series condition added below becomes
            // the first term.
            if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.emissao))
            {
                db.select = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data) + " AS DATE) AS " + SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data) + ", ";
                db.groupby = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data) + " AS DATE) ";
                db.where = parameter.Serie.isGreaterThanEqualToZero() ? string.Empty : "(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data) + " BETWEEN " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN") + " AND " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN") + ")";
                db.orderby = $@"CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)} AS DATE)";
            }
            else if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.autorizacao) && Movimento_NFe.listStatusSemAutorizacao.Contains(parameter.Status))
            {
                // An authorization year of 1900 is treated as no authorization, so such documents
                // fall back to their emission date. The WHERE mirrors this: it accepts an
                // authorization date in range, or an emission date in range with authorization
                // equal to 1900-01-01.
                db.select = "IIF(YEAR(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + ") = 1900, CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " AS DATE), CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " AS DATE)) AS " + SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data) + ", ";
                db.groupby = "IIF(YEAR(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + ") = 1900, CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " AS DATE), CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " AS DATE)) ";
                db.where = parameter.Serie.isGreaterThanEqualToZero() ? string.Empty : "(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " BETWEEN " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN") + " AND " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN") +
                    " OR (" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " BETWEEN " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN") + " AND " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN") + " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " = '1900-01-01'))";
                db.orderby = $@"IIF(YEAR({SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao)}) = 1900, CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao)} AS DATE), CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao)} AS DATE))";
            }
            else if (parameter.TipoData.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.autorizacao))
            {
                // In plain authorization mode documents are dated and filtered by Data_Autorizacao
                // alone.
                db.select = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " AS DATE) AS " + SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data) + ", ";
                db.groupby = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " AS DATE) ";
                db.where = parameter.Serie.isGreaterThanEqualToZero() ? string.Empty : "(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + " BETWEEN " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN") + " AND " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN") + ")";
                db.orderby = $@"CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao)} AS DATE)";
            }
            else
            {
                // Any other TipoData uses the document's own Data_Emissao, whereas the emissao
                // branch uses the movement's Data.
                db.select = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " AS DATE) AS " + SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data) + ",";
                db.groupby = "CAST(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " AS DATE) ";
                db.where = parameter.Serie.isGreaterThanEqualToZero() ? string.Empty : "(" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + " BETWEEN " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN") + " AND " + SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN") + ")";
                db.orderby = $@"CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao)} AS DATE)";
            }

            // No AND is prepended, because in this case the WHERE is still empty.
            if (parameter.Serie.isGreaterThanEqualToZero())
            {
                db.where += SqlFilter.equal(() => db.tbl.MovimentoDR.NFeDR.Serie);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Serie), SqlDbType.Int, parameter.Serie));
            }

            // The two number bounds are independent, and a bound of zero leaves that side open.
            // For example, start 10 with end 0 keeps documents numbered 10 or higher.
            if (parameter.NumeroRange.StartInt.isGreaterThanZero())
            {
                // The AND prefix needs a non-empty WHERE, and that holds here: the WHERE already
                // contains either the date range or the series term.
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota, null, "IN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota, null, "IN"), SqlDbType.Int, parameter.NumeroRange.StartInt));
            }
            if (parameter.NumeroRange.EndInt.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota, null, "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota, null, "FN"), SqlDbType.Int, parameter.NumeroRange.EndInt));
            }

            // Status 0 (all) or any unlisted value adds no filter; cancelled, disabled and
            // authorised are the values the NF-e report window sends (authorised also 3, which
            // the Gourmet's XML bot sends). Cases 5 and 6 also bind the
            // Descricao_Status LIKE parameter, with the pattern "%Rejeicao%" for 5 and
            // "%Denegado%" for 6.
            switch (parameter.Status)
            {
                case (int)RelNfeParameter.STATUS_NFE.CANCELADAS:
                    db.where += " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Cancelado) + " = 1 ";
                    break;
                case (int)RelNfeParameter.STATUS_NFE.INUTILIZADAS:
                    db.where += " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Inutilizada) + " = 1 ";
                    break;
                // Both authorized values share one condition: Codigo_Status is one of the three
                // listed codes and the document is not cancelled.
                case (int)RelNfeParameter.STATUS_NFE.AUTORIZADAS:
                case (int)RelNfeParameter.STATUS_NFE.AUTORIZADA:
                    db.where += " AND ((" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 100 OR " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 150 OR " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 6000) AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Cancelado) + " = 0) ";
                    break;
                // Value 4 has no named constant. It keeps documents with Tipo_Emissao 9 whose
                // status is neither 100 nor 150 and that are not marked Inutilizada.
                case 4:
                    db.where += " AND (" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao) + " = 9 AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " <> 100 AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " <> 150 AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Inutilizada) + " = 0) ";
                    break;
                case 5:
                    // Keeps documents with status zero, or with a status in listStatusDenegada and
                    // a matching description. It is further restricted to numbered documents that
                    // are not Tipo_Emissao 9 and not marked Inutilizada.
                    db.where += " AND ((" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 0 OR (" + SqlFilter.inForInt(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status, Movimento_NFe.listStatusDenegada) + " AND " + SqlFilter.like(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status, null, null, "") + "))" +
                            "AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota) + " > 0 AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao) + " <> 9 AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Inutilizada) + " = 0) ";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status), System.Data.SqlDbType.VarChar, "%Rejeicao%"));
                    break;
                case 6:
                    // Keeps status 301 or 302 with a matching description, excluding cancelled
                    // documents.
                    db.where += " AND ((" + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 301 OR " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status) + " = 302) AND " + SqlFilter.like(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status, null, null, "") + " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Cancelado) + " = 0) ";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Descricao_Status), System.Data.SqlDbType.VarChar, "%Denegado%"));
                    break;
                default:
                    db.where += string.Empty;
                    break;
            }
            // fieldDoc is the bare name of the movement column pointing at the fiscal document.
            // The model picks the NF-e, NFC-e or NFS-e column, and any other model falls through
            // to the CF-e column.
            string fieldDoc;
            if (parameter.ModeloDfe.Equals(Movimento_NFe.MODELO.NFe))
                fieldDoc = SqlField.onlyField(() => db.tbl.MovimentoDR.NFe_Identificador) ?? "";
            else if (parameter.ModeloDfe.Equals(Movimento_NFe.MODELO.NFCe))
                fieldDoc = SqlField.onlyField(() => db.tbl.MovimentoDR.NFCe_Identificador) ?? "";
            else if (parameter.ModeloDfe.Equals(Movimento_NFe.MODELO.NFSe))
                fieldDoc = SqlField.onlyField(() => db.tbl.MovimentoDR.NFSeIdentificador) ?? "";
            else
                fieldDoc = SqlField.onlyField(() => db.tbl.MovimentoDR.CFeIdentificador) ?? "";

            // Payment columns are summed with no sign change, since only Saida movements pass the
            // WHERE. Outros and NotaCreditoEntradaTroca both go into Outro. movTotalFinal sums
            // every line but negates TrocoDinheiro and NotaCreditoUtilizadaVenda. For example,
            // Dinheiro 120, TrocoDinheiro 20 and NotaCreditoUtilizadaVenda 10 give 90.
            db.select += $@"
                            SUM(CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} WHEN '{Movimento_Financeiro.TIPO.Dinheiro.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Dinheiro)}, 
                            SUM(CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} WHEN '{Movimento_Financeiro.TIPO.Cheque.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cheque)}, 
	                        SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CartaoCredito.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cartao)},
						    SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CartaoCredito.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.CartaoDebito)},
                            SUM(CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} WHEN '{Movimento_Financeiro.TIPO.CrediarioFechadoAVista.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Parcelado)},
                            SUM(CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} WHEN '{Movimento_Financeiro.TIPO.PIX.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Pix)}, 
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} IN ('{Movimento_Financeiro.TIPO.Outros.toStringDescription()}', '{Movimento_Financeiro.TIPO.NotaCreditoEntradaTroca.toStringDescription()}') THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Outro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TrocoDinheiro.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Troco)},                            
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.ContaBancaria.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaBancaria)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.NotaCreditoUtilizadaVenda.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito)},
                            SUM(CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} WHEN '{Movimento_Financeiro.TIPO.EntradaDinheiro.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Entrada_Dinheiro)},
                            SUM({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * IIF({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} IN('{Movimento_Financeiro.TIPO.TrocoDinheiro.toStringDescription()}', '{Movimento_Financeiro.TIPO.NotaCreditoUtilizadaVenda.toStringDescription()}'), -1, 1)) AS {SqlField.asTableAndField(() => db.tbl.movTotalFinal)}";
            // The join text starts with the movement table alias, so it forms the FROM source
            // followed by its joins. The document join pairs the alias of the table holding
            // NFe_Identificador with the column in fieldDoc, so the chosen column must exist on
            // that same table.
            db.join += db.tbl.MovimentoDR.TABLE_ALIAS + $@"
                          INNER JOIN {db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS} ON {SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)} = {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide)}
                          LEFT JOIN {db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS} ON {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartao__Ide)} = {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Ide)}
                          INNER JOIN {db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS} ON {SqlField.onlyTableAlias(() => db.tbl.MovimentoDR.NFe_Identificador)}.{fieldDoc} = {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Ide)}";
            // This begins with AND, relying on the WHERE already holding a date or series term. It
            // excludes three financial types from every column and from movTotalFinal, and keeps
            // only lines of the branch that are not Exclusao and belong to Saida movements.
            db.where += $@" AND ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} NOT IN ('{Movimento_Financeiro.TIPO.CarteiraClienteUsadaPedidoVenda.toStringDescription()}', '{Movimento_Financeiro.TIPO.NotaCreditoEntradaDinheiro.toStringDescription()}', '{Movimento_Financeiro.TIPO.NotaCreditoUsadaNegociacao.toStringDescription()}'))
                            AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)}
                            AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)}
                            AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao)}";
            // IN and FN are always bound, even when a series filter has dropped the date range.
            // The start is cut to midnight with .Date and the end is extended with endOfDay.
            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), System.Data.SqlDbType.Int, Registro.Status.Exclusao.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), System.Data.SqlDbType.VarChar, Operacao.TIPO.Saida.toStringDescription()),
            });

            return db;
        }

        /// <summary>
        /// Nets reversals against sales of the same calendar date and returns only the sale rows,
        /// plus any new rows created for reversal-only days. Reversal amounts arrive from the query
        /// already negative, so adding them subtracts. For example, a Saida row with Dinheiro 100
        /// and an Estorno row of the same day with -30 leave 70.
        /// </summary>
        public static List<RelVendasPorRecebimentoDiario> calculaAbatimentos(List<RelVendasPorRecebimentoDiario> listRecebimentos)
        {
            // Rows with any other Tipo_Operacao are dropped. The kept rows are the same objects as
            // in the input list, so they are modified in place.
            List<RelVendasPorRecebimentoDiario> recebimentos = listRecebimentos.Where(i => i.Tipo__Operacao.Equals(Operacao.TIPO.Saida.toStringDescription())).ToList();
            List<RelVendasPorRecebimentoDiario> devolucoes = listRecebimentos.Where(i => i.Tipo__Operacao.Equals(Operacao.TIPO.Estorno.toStringDescription())).OrderBy(i => i.Data).ToList();
            RelVendasPorRecebimentoDiario rec;
            foreach (RelVendasPorRecebimentoDiario dev in devolucoes)
            {
                // The first sale row with the same date wins and the caixa is not compared. When
                // rows were split by operation code, the other rows of that day are left
                // untouched.
                rec = recebimentos.FirstOrDefault(i => i.Data.Date.Equals(dev.Data.Date));
                // A day with only reversals gets a new row carrying the reversal's date and caixa.
                // It is added to the result so later reversals of that date fold into it as well,
                // and its amounts end up negative.
                if (rec == null)
                {
                    rec = new RelVendasPorRecebimentoDiario() { Data = dev.Data, Caixa = dev.Caixa };
                    recebimentos.Add(rec);
                }

                rec.Dinheiro += dev.Dinheiro;
                rec.Cheque += dev.Cheque;
                rec.Cartao += dev.Cartao;
                rec.CartaoDebito += dev.CartaoDebito;
                rec.Parcelado += dev.Parcelado;
                rec.Outro += dev.Outro;
                rec.Troco += dev.Troco;
                rec.Credito += dev.Credito;
                rec.Entrada_Dinheiro += dev.Entrada_Dinheiro;
                rec.Credito_Troca += dev.Credito_Troca;
                rec.Credito_Devolucao += dev.Credito_Devolucao;
                rec.ContaBancaria += dev.ContaBancaria;
                rec.ContaBancariaEntrada += dev.ContaBancariaEntrada;

                rec.TrocoEntrada += dev.TrocoEntrada;
                rec.ContaPagar += dev.ContaPagar;
            }

            return recebimentos;
        }

        /// <summary>
        /// Returns a single entry with no caixa holding every daily row, or an empty list when the
        /// query returns nothing.
        /// </summary>
        public static List<RelVendasPorRecebimento> relatNFAutorizadas(RelNfeParameter parameter)
        {
            List<RelVendasPorRecebimento> lista = new List<RelVendasPorRecebimento>();
            RelVendasPorRecebimento item = new RelVendasPorRecebimento();
            item.Total_Diario = RelVendasPorRecebimentoBLL.listReceb_DiarioNFAut(parameter);
            if (item.Total_Diario.Any())
            {
                foreach (RelVendasPorRecebimentoDiario itemRecebimento in item.Total_Diario)
                {
                    // Makes the itemized columns add up to movTotalFinal by putting the difference
                    // into Outro. Types counted in movTotalFinal but missing from this sum, such
                    // as Entrada_Dinheiro, therefore show up in Outro. For example, movTotalFinal
                    // 100, Dinheiro 70, Outro 10 and the rest zero give a sum of 80, so Outro
                    // becomes 30. With a zero sum, Outro simply takes movTotalFinal.
                    if ((itemRecebimento.Dinheiro - itemRecebimento.Troco - itemRecebimento.Credito + itemRecebimento.Cheque + itemRecebimento.Cartao + itemRecebimento.CartaoDebito + itemRecebimento.Parcelado + itemRecebimento.Pix + itemRecebimento.ContaBancaria + itemRecebimento.Outro).isZero())
                        itemRecebimento.Outro = itemRecebimento.movTotalFinal;
                    else
                        itemRecebimento.Outro += itemRecebimento.movTotalFinal - (itemRecebimento.Dinheiro - itemRecebimento.Troco - itemRecebimento.Credito + itemRecebimento.Cheque + itemRecebimento.Cartao + itemRecebimento.CartaoDebito + itemRecebimento.Parcelado + itemRecebimento.Pix + itemRecebimento.ContaBancaria + itemRecebimento.Outro);
                }
                // The single entry carries no caixa, since the document query does not group by
                // one.
                item.Caixa = null;
                lista.Add(item);
            }

            return lista;
        }

        /// <summary>
        /// Builds chart data by summing each payment column of list() over every row and caixa,
        /// with reversals already netted. An empty result raises ExceptionFP instead of returning
        /// an empty chart.
        /// </summary>
        public static List<VendaPorRecebimentoGraficoRelatorio> listGraficoVendaPorRecebimento(RelVendaPorRecebimentoParameter parameter)
        {
            List<RelVendasPorRecebimentoDiario> list = RelVendasPorRecebimentoBLL.list(parameter);
            if (list.isEmpty())
                throw new ExceptionFP("Não foram encontrados registros para o relatório.");

            List<VendaPorRecebimentoGraficoRelatorio> listGrafico = new List<VendaPorRecebimentoGraficoRelatorio>();
            // There are seven slices in a fixed order. Dinheiro and Outro go through getDinheiro
            // and getOutros rather than the raw fields, so those totals follow whatever the two
            // properties compute.
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = TipoRecebimentoMovimentoFinanceiroEnumerator.SCR_Dinheiro.toStringDescription(),
                ValorTotal = list.Sum(i => i.getDinheiro)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = TipoRecebimentoMovimentoFinanceiroEnumerator.SCR_Cheque.toStringDescription(),
                ValorTotal = list.Sum(i => i.Cheque)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = "Cartão de crédito",
                ValorTotal = list.Sum(i => i.Cartao)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = "Cartão de débito",
                ValorTotal = list.Sum(i => i.CartaoDebito)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = TipoRecebimentoMovimentoFinanceiroEnumerator.SCR_Crediario.toStringDescription(),
                ValorTotal = list.Sum(i => i.Parcelado)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = TipoRecebimentoMovimentoFinanceiroEnumerator.SCR_Boleto.toStringDescription(),
                ValorTotal = list.Sum(i => i.Pix)
            });
            listGrafico.Add(new VendaPorRecebimentoGraficoRelatorio()
            {
                Nome = TipoRecebimentoMovimentoFinanceiroEnumerator.SCR_Outros.toStringDescription(),
                ValorTotal = list.Sum(i => i.getOutros)
            });

            return listGrafico;
        }
    }
}
