/*
 * Builds a daily "ticket médio" report of received amounts and counts per payment type for one
 * branch and date range. The method sets SQL select, join, filter, parameter, grouping and
 * ordering strings on a RelTicketMedioDAL and then runs its query. Sale and return rows come back
 * separately for each day. Returns are then folded into that day's sale totals. Each day is then
 * split into one output row per payment type with a nonzero total, and the flat list is returned
 * in date order.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Stateless report logic: one public entry point and one private helper, with each call using
    /// its own DAL instance and lists.
    /// </summary>
    public class RelTicketMedioBLL
    {
        /// <summary>
        /// Método GET responsável por retornar uma lista com Ticket Médio
        /// </summary>
        /// <param name="parameter">Objeto da classe de parametro</param>
        /// <returns>Retorna uma lista com Ticket Médio</returns>
        public static List<RelTicketMedio> listTicketMedio(RelVendasTicketMedioParameter parameter)
        {
            // A new DAL per call holds the query pieces set below, so concurrent calls never share
            // select, where or parameter state; listJoinMovimentoFinanceiro must run only after
            // every piece is assigned.
            var db = new RelTicketMedioDAL();

            // Each money column is a conditional SUM over financial rows of one payment type, with
            // the value sign-flipped when the movement's operation is DEVOLUCAO. So a day with a
            // 100 cash sale and a 30 cash return yields Dinheiro 100 on the sale row and -30 on
            // the return row. Card rows are split into Cartao and CartaoDebito by the card
            // administrator's Tipo. FINAN_CHEQUE and FINAN_DINHEIRO both feed Credito. The Qtd
            // columns add +1 per matching financial row (-1 for returns). QtdMovDia counts
            // distinct movements, so one sale paid with cash 50 plus pix 20 gives QtdDinheiro 1,
            // QtdPix 1 and QtdMovDia 1.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} AS {SqlField.asTableAndField(() => db.tbl.Tipo_Operacao)}, 
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Dinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CHEQUE.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cheque)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Cartao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.CartaoDebito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PARCELADO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Parcelado)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTROS.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Outro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PIX.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Pix)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Troco)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} IN ('{Movimento_Financeiro.TIPO.FINAN_CHEQUE.toStringDescription()}', '{Movimento_Financeiro.TIPO.FINAN_DINHEIRO.toStringDescription()}') THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTABANCARIA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaBancaria)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_ENTRADADINHEIRO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Entrada_Dinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTAPAGAR.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaPagar)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_TROCOENTRADA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.TrocoEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CREDITOTROCA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito_Troca)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_OUTROS.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Outro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTABANCARIAENTRADA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.ContaBancariaEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CREDITODEVOLUCAO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1) ELSE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.Credito_Devolucao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdDinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CHEQUE.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCheque)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCartao)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCartaoDebito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PARCELADO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdParcelado)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PIX.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdPix)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTROS.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdOutro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdTroco)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} IN ('{Movimento_Financeiro.TIPO.FINAN_CHEQUE.toStringDescription()}', '{Movimento_Financeiro.TIPO.FINAN_DINHEIRO.toStringDescription()}') THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCredito)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTABANCARIA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdContaBancaria)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_ENTRADADINHEIRO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdEntrada_Dinheiro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTAPAGAR.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdContaPagar)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_TROCOENTRADA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdTrocoEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CREDITOTROCA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCredito_Troca)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_OUTROS.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdOutro)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CONTABANCARIAENTRADA.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdContaBancariaEntrada)},
                            SUM(CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.FINAN_CREDITODEVOLUCAO.toStringDescription()}' THEN (CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} WHEN '{Operacao.TIPO.DEVOLUCAO.toStringDescription()}' THEN -1 ELSE 1 END) ELSE 0 END) AS {SqlField.asTableAndField(() => db.tbl.QtdCredito_Devolucao)},
                            COUNT(DISTINCT {SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)}) AS {SqlField.asTableAndField(() => db.tbl.QtdMovDia)}
                            ";

            // The INNER join keeps only movements that have at least one financial row, and each
            // such row becomes a separate input to the SUMs. The LEFT join keeps non-card rows
            // whose administrator is absent; their administrator Tipo is then NULL, so the
            // credit/debit CASE conditions are false and add 0.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartao__Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Ide, "");

            // Filters on branch, a date range whose bound placeholders use the "IN"/"FN" suffixes,
            // operation type limited to the sale-or-return set from
            // Movimento.tipoOperacaoVendaOuDevolucao, the effectuated and de-effectuated flags,
            // and the status of both the movement and its financial row. Each placeholder here
            // must have a parameter below built from the same field lambda and suffix, or the
            // query will lack a value for it.
            db.where = SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + $@" AND
                           {SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")} AND
                           {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                           {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                           {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                           {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                           {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)}";

            // Values for the placeholders above: Efetivado must be true, Desefetivado false, and
            // neither the movement nor its financial row may carry the EXCLUIDO status. The date
            // bounds come straight from the report's DateRange, and the branch from
            // ReportBase.Filial.Codigo.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
            };

            // Grouping by calendar date, branch and operation type gives at most one sale row and
            // one return row per day, because the branch is fixed by the filter. Tipo_Operacao
            // must stay here because it is selected without aggregation, and it is what the C#
            // code below splits on.
            db.groupby = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}";

            // Sorts by calendar date only. The C# list is sorted again after merging, because days
            // with returns only are appended at the end.
            db.orderby = $@"CAST({SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)} AS DATE)";

            // Runs the assembled query; every later step works only on these in-memory rows.
            var lstUnion = db.listJoinMovimentoFinanceiro();
            var lstVendas = new List<RelTicketMedio>();
            var lstTicket = new List<RelTicketMedio>();

            // Sale rows become the base records that returns are merged into. Their QtdMovDia
            // therefore stays the day's movement count.
            lstVendas.AddRange(lstUnion.Where(i => i.Tipo__Operacao.Equals(Operacao.TIPO.VENDA.toStringDescription())).ToList());

            // Return rows already carry negated sums and counts from the SQL CASE, so adding them
            // reduces the matching sale totals.
            var lstDevolucao = lstUnion.Where(i => i.Tipo__Operacao.Equals(Operacao.TIPO.DEVOLUCAO.toStringDescription())).ToList();

            // Folds each return row into the sale row of the same date. For example, a sale row
            // with Dinheiro 100 and QtdDinheiro 4, merged with a return row of Dinheiro -30 and
            // QtdDinheiro -1, becomes 70 and 3.
            foreach (var item in lstDevolucao)
            {
                // Compares only the Date part. Because the query groups by calendar date, there is
                // at most one sale row per day, so FirstOrDefault picks that single candidate.
                var relDevolucaoInVenda = lstVendas.FirstOrDefault(i => i.Data.Date.Equals(item.Data.Date));

                // A day that has returns but no sales has no base row; one is created so its
                // negative totals still appear in the report.
                if (relDevolucaoInVenda == null)
                {
                    // Only Data is set here. The amounts start at whatever RelTicketMedio
                    // initializes them to, and QtdMovDia is never copied from the return row.
                    relDevolucaoInVenda = new RelTicketMedio
                    {
                        Data = item.Data
                    };

                    // Added to lstVendas right away, so a later return row with the same date
                    // finds this record instead of creating a second one.
                    lstVendas.Add(relDevolucaoInVenda);
                }


                // Adds every money column of the return row. QtdMovDia is deliberately not among
                // them, so the day keeps the sale row's distinct-movement count.
                relDevolucaoInVenda.Dinheiro += item.Dinheiro;
                relDevolucaoInVenda.Cheque += item.Cheque;
                relDevolucaoInVenda.Cartao += item.Cartao;
                relDevolucaoInVenda.CartaoDebito += item.CartaoDebito;
                relDevolucaoInVenda.Parcelado += item.Parcelado;
                relDevolucaoInVenda.Outro += item.Outro;
                relDevolucaoInVenda.Pix += item.Pix;
                relDevolucaoInVenda.Troco += item.Troco;
                relDevolucaoInVenda.Credito += item.Credito;
                relDevolucaoInVenda.Entrada_Dinheiro += item.Entrada_Dinheiro;
                relDevolucaoInVenda.Credito_Troca += item.Credito_Troca;
                relDevolucaoInVenda.Credito_Devolucao += item.Credito_Devolucao;
                relDevolucaoInVenda.ContaBancaria += item.ContaBancaria;
                relDevolucaoInVenda.ContaBancariaEntrada += item.ContaBancariaEntrada;
                relDevolucaoInVenda.TrocoEntrada += item.TrocoEntrada;
                relDevolucaoInVenda.ContaPagar += item.ContaPagar;

                // Adds the signed counts the same way, so each payment type's quantity becomes
                // sales minus returns for that day.
                relDevolucaoInVenda.QtdDinheiro += item.QtdDinheiro;
                relDevolucaoInVenda.QtdCheque += item.QtdCheque;
                relDevolucaoInVenda.QtdCartao += item.QtdCartao;
                relDevolucaoInVenda.QtdCartaoDebito += item.QtdCartaoDebito;
                relDevolucaoInVenda.QtdParcelado += item.QtdParcelado;
                relDevolucaoInVenda.QtdOutro += item.QtdOutro;
                relDevolucaoInVenda.QtdTroco += item.QtdTroco;
                relDevolucaoInVenda.QtdCredito += item.QtdCredito;
                relDevolucaoInVenda.QtdEntrada_Dinheiro += item.QtdEntrada_Dinheiro;
                relDevolucaoInVenda.QtdCredito_Troca += item.QtdCredito_Troca;
                relDevolucaoInVenda.QtdCredito_Devolucao += item.QtdCredito_Devolucao;
                relDevolucaoInVenda.QtdContaBancaria += item.QtdContaBancaria;
                relDevolucaoInVenda.QtdContaBancariaEntrada += item.QtdContaBancariaEntrada;
                relDevolucaoInVenda.QtdTrocoEntrada += item.QtdTrocoEntrada;
                relDevolucaoInVenda.QtdContaPagar += item.QtdContaPagar;
                relDevolucaoInVenda.QtdPix += item.QtdPix;
            }

            // Re-sorts by date because rows created for return-only days were appended after all
            // the sale rows.
            lstVendas = lstVendas.OrderBy(i => i.Data).ToList();

            // Expands each merged day into one row per payment type with a nonzero total, keeping
            // the days in date order.
            foreach (var relTicket in lstVendas)
                lstTicket.AddRange(fillTipoMovimentoFinanceiro(relTicket));

            // The list is empty when the query returns no rows or every day's totals net to zero.
            return lstTicket;
        }

        /// <summary>
        /// Função para preencher o tipo do movimento financeiro
        /// </summary>
        /// <param name="relTicket">Movimento finaneiro</param>
        /// <returns>Retorna o Movimento financeiro com o tipo preenchido</returns>
        static List<RelTicketMedio> fillTipoMovimentoFinanceiro(RelTicketMedio relTicket)
        {
            // Builds up to seven rows for one day: cash, cheque, credit card, debit card,
            // installment, others and pix. Each row gets the type's amount, its count and the
            // day's QtdMovDia. Cash and others are read through the getDinheiro/getQtdDinheiro and
            // getOutros/getQtdOutros accessors rather than the raw fields. Other aggregated
            // columns such as Troco, Credito or ContaBancaria are not emitted as rows of their own
            // here; they can reach the output only through those accessors, if at all.
            var lst = new List<RelTicketMedio>();

            // A type is skipped only when its net amount is exactly zero. A 50 cheque sale
            // cancelled by a 50 cheque return leaves Cheque 0 and no cheque row, while a net
            // negative amount such as -30 still produces a row.
            if (relTicket.getDinheiro.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.DINHEIRO, relTicket.getDinheiro, relTicket.getQtdDinheiro, relTicket.QtdMovDia));
            // Cheque uses the raw Cheque and QtdCheque columns.
            if (relTicket.Cheque.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.CHEQUE, relTicket.Cheque, relTicket.QtdCheque, relTicket.QtdMovDia));
            // Credit-card amounts are those whose administrator Tipo matched CREDITO in the SQL,
            // reported under TIPO_RECEBIMENTO.CREDITO.
            if (relTicket.Cartao.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.CREDITO, relTicket.Cartao, relTicket.QtdCartao, relTicket.QtdMovDia));
            // Debit-card amounts come from the administrator Tipo DEBITO split done in the SQL.
            if (relTicket.CartaoDebito.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.DEBITO, relTicket.CartaoDebito, relTicket.QtdCartaoDebito, relTicket.QtdMovDia));
            // Installment sales use the PARCELADO sums and counts unchanged.
            if (relTicket.Parcelado.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.PARCELADO, relTicket.Parcelado, relTicket.QtdParcelado, relTicket.QtdMovDia));
            // Others is read through getOutros and getQtdOutros, so the row shows whatever those
            // accessors return rather than the raw Outro column.
            if (relTicket.getOutros.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.OUTROS, relTicket.getOutros, relTicket.getQtdOutros, relTicket.QtdMovDia));
            // Pix is the last type checked, so within one day its row comes after all the others.
            if (relTicket.Pix.isNotZero())
                lst.Add(new RelTicketMedio(relTicket.Data, RelTicketMedio.TIPO_RECEBIMENTO.PIX, relTicket.Pix, relTicket.QtdPix, relTicket.QtdMovDia));

            // When every type nets to zero, the list is empty and the day adds no rows to the
            // final report.
            return lst;
        }
    }
}
