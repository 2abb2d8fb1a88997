/*
 * Builds a daily report of sale amounts split by payment method and serves it in pages.
 * listRegistrosToSync first calls listRelVendasPorRecebimentoDiario, which picks the movement days
 * to read (only today, or the days that listDatasAlteradas returns). It then groups the movement
 * and financial rows of those days by branch, day and operation type, and sums each payment kind
 * into its own column. calculaAbatimentos then nets each return group into the sale group of the
 * same day and branch, and derives net cash, net others, subtotal and final total.
 * getCountRegistrosToSync repeats the same day choice, joins, filters and grouping to count the
 * grouped rows. No state is shared: each method builds its own DAL object.
 */
using ApiGalnoVia.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Collections;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;
using DAL;
using DAL.DataRecords;
using Util.Enumerators;
using Entity.GalnoVia;
using Util.CustomClasses;

namespace BLL.Sync
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly. It holds only static methods and
    /// keeps no fields.
    /// </summary>
    class RelVendasPorRecebimentoSyncBLL
    {
        /// <summary>
        /// Paging is applied to the grouped query rows before netting. calculaAbatimentos therefore
        /// works only on the sale and return groups inside the page it receives. The returned list
        /// can be shorter than take, because return groups are merged into sale groups.
        /// </summary>
        public static List<RelVendasPorRecebimentoWeb> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // The order matters: the raw per-type sums must exist before calculaAbatimentos can
            // merge returns and apply its formulas.
            return calculaAbatimentos(listRelVendasPorRecebimentoDiario(dataAlteracaoRange, take, skip, apenasAlteracaoLocal));
        }

        /// <summary>
        /// Returns one row per branch, calendar day and operation type (sale or return), with one
        /// summed column per payment kind. Only the take rows after skipping skip rows, in the
        /// fixed order set below, are returned. Returns an empty list, without querying the grouped
        /// rows, when no day qualifies.
        /// </summary>
        public static List<RelVendasPorRecebimentoWeb> listRelVendasPorRecebimentoDiario(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new RelVendasPorRecebimentoDAL();
            // If the range starts today, only today's movements are read: EndDate is ignored and
            // listDatasAlteradas is not called. Otherwise the days to read are the movement dates
            // of records whose change date lies in the range. So a movement dated last week but
            // changed inside the range brings back that whole past day.
            List<DateTime> DatasVerificar = dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today) ? new List<DateTime>() { DateTime.Today } : listDatasAlteradas(dataAlteracaoRange);

            // With no days, the IN filter below would have no values, so the method stops here.
            if (DatasVerificar.isEmpty())
                return new List<RelVendasPorRecebimentoWeb>();

            // Each summed column uses the same CASE pattern. A row of movement type 'S' that is
            // not desefetivado and whose financial type matches the column adds its Valor. The
            // same match with type 'E' adds minus Valor, and anything else adds 0. For example,
            // with financial rows 'S' DINHEIRO 80, 'E' DINHEIRO 30 and 'S' PIX 50 in one group,
            // TotalDinheiro comes out as 50 and TotalPix as 50. The card columns also require the
            // card administrator type to be CREDITO or DEBITO.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Tipo_Operacao)},
                           {SqlFunction.getSum(() => db.tbl.TotalDinheiro, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalCheque, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CHEQUE.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CHEQUE.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalCartaoCred, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)})  WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalCartaoDeb, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)})  WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CARTAO.toStringDescription()}' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Tipo)} = '{AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalParcelamento, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PARCELAMENTO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.PARCELAMENTO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalOutros, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTRO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTRO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.Troco, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.Credito, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_CLIENTE.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_CLIENTE.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.ContaBancaria, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.EntradaDinheiro, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO_ENTRADA.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.DINHEIRO_ENTRADA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.ContaPagar, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_PAGAR.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_PAGAR.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TrocoEntrada, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO_ENTRADA.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.TROCO_ENTRADA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.CreditoTroca, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_DE_TROCA.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_DE_TROCA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalOutros, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTRO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.OUTRO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.ContaBancariaEntrada, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_BANCARIA_ENTRADA.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CONTA_BANCARIA_ENTRADA.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.CreditoDevolucao, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.TotalPix, null, null,
                                $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.Pix.toStringDescription()}' THEN ({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)}) WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo)} = '{Movimento_Financeiro.TIPO.Pix.toStringDescription()}' THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Valor)} * - 1 ELSE 0 END", true, "", true)}
                        ";
            // The inner join keeps only movements that have at least one financial row. The left
            // join keeps financial rows with no card administrator: their administrator type is
            // NULL, so they never match the two card columns.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartao__Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Ide, "")}";


            // Rows must fall on one of the chosen days, have an operation type in the sale/return
            // list, be effective, and have neither the movement nor the financial row marked
            // EXCLUIDO.
            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, DatasVerificar)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev())} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)}";

            // Values bound to the filters: Efetivado must be true, and both status checks exclude
            // the EXCLUIDO code.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            // This grouping defines what one result row is. getCountRegistrosToSync uses the same
            // grouping, so its count matches the rows this method pages over. Change both
            // together.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}";
            // A fixed ordering by day, then branch, then operation type keeps skip and take
            // consistent between calls for the same dates.
            db.orderby = $@"{SqlOrderBy.ascendingCastToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Tipo_Operacao)}";
            // take and skip count grouped rows under the ordering above, not individual movements.
            db.take = take;
            db.skip = skip;

            // The DAL runs the assembled select, join, where, group by, order by and paging, then
            // maps each result row into a RelVendasPorRecebimentoWeb using the table's index
            // builder and fill delegates.
            return db.listJoinGroupOrderByPaginationFill<RelVendasPorRecebimentoWeb>(db.tbl.buildIndexRelVendasPorRecebimentoForWeb, db.tbl.fillRelVendasPorRecebimentoForWeb);
        }

        /// <summary>
        /// Changes the row objects it receives, in place, and returns only sale rows, plus new rows
        /// created for returns with no matching sale. Rows of any other operation type are dropped.
        /// It is not idempotent: a second call on the same list would subtract Troco, the entrada
        /// amounts and the credit amounts again.
        /// </summary>
        public static List<RelVendasPorRecebimentoWeb> calculaAbatimentos(List<RelVendasPorRecebimentoWeb> listRecebimentos)
        {
            // Sale rows are those whose operation type equals the VENDA description. The same
            // objects are changed in place below.
            var vendas = listRecebimentos.Where(i => i.Tipo_Operacao.Equals(Operacao.TIPO.VENDA.toStringDescription())).ToList();
            // Returns are ordered by day; each one is folded into exactly one sale row.
            var devolucoes = listRecebimentos.Where(i => i.Tipo_Operacao.Equals(Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription())).OrderBy(i => i.Data).ToList();
            RelVendasPorRecebimentoWeb vendasInsert;

            // Example: a sale row with TotalDinheiro 500 and a return row on the same day and
            // branch with TotalDinheiro -50 leave the sale row at 450.
            foreach (var dev in devolucoes)
            {
                // A match needs the same calendar day and the same branch code. Because the query
                // groups by day, branch and operation type, a page holds at most one sale row for
                // each such pair.
                vendasInsert = vendas.FirstOrDefault(i => i.Data.Date.Equals(dev.Data.Date) && i.Filial__Codigo.Equals(dev.Filial__Codigo));
                // A return with no sale row on its day and branch in this list still has to appear
                // in the result, so a row is created for it.
                if (vendasInsert == null)
                {
                    // The new row carries only the day and branch. Its amount columns start from
                    // their default values and then receive the return's amounts, and its
                    // Tipo_Operacao is left unset.
                    vendasInsert = new RelVendasPorRecebimentoWeb { Data = dev.Data, Filial__Codigo = dev.Filial__Codigo };
                    vendas.Add(vendasInsert);
                }
                // Every amount column is netted, including the auxiliary ones, so the formulas
                // below work on net values. Return rows already come negated from the query.
                vendasInsert.TotalDinheiro       += dev.TotalDinheiro;
                vendasInsert.TotalCheque         += dev.TotalCheque;
                vendasInsert.TotalCartaoCred     += dev.TotalCartaoCred;
                vendasInsert.TotalCartaoDeb      += dev.TotalCartaoDeb;
                vendasInsert.TotalParcelamento   += dev.TotalParcelamento;
                vendasInsert.TotalOutros         += dev.TotalOutros;
                vendasInsert.Troco               += dev.Troco;
                vendasInsert.Credito             += dev.Credito;
                vendasInsert.EntradaDinheiro     += dev.EntradaDinheiro;
                vendasInsert.CreditoTroca        += dev.CreditoTroca;
                vendasInsert.CreditoDevolucao    += dev.CreditoDevolucao;
                vendasInsert.ContaBancaria       += dev.ContaBancaria;
                vendasInsert.ContaBancariaEntrada+= dev.ContaBancariaEntrada;
                vendasInsert.TrocoEntrada        += dev.TrocoEntrada;
                vendasInsert.ContaPagar          += dev.ContaPagar;
                vendasInsert.TotalPix            += dev.TotalPix;
            }
            // Runs only after all returns have been merged, so the formulas see the net amounts.
            foreach(var item in vendas)
            {
                // Net cash is cash minus change given, minus cash entries less change received.
                // Example: TotalDinheiro 100, Troco 10, EntradaDinheiro 20 and TrocoEntrada 5 give
                // 100 - 10 - (20 - 5) = 75.
                item.TotalDinheiro = item.TotalDinheiro - item.Troco - (item.EntradaDinheiro - item.TrocoEntrada);
                // Bank account and exchange credit are added to the others column. Customer
                // credit, return credit, bank account entries and payables are subtracted.
                // Example: TotalOutros 40, ContaBancaria 10, CreditoTroca 5, Credito 8,
                // CreditoDevolucao 2, ContaBancariaEntrada 0 and ContaPagar 15 give 40 + 10 + 5 -
                // 25 = 30.
                item.TotalOutros = item.TotalOutros + item.ContaBancaria + item.CreditoTroca - (item.Credito + item.CreditoDevolucao + item.ContaBancariaEntrada + item.ContaPagar);
                // SubTotal uses the adjusted cash from above plus cheque, both card kinds,
                // installments and Pix. It does not include TotalOutros. Example: 75 + 0 + 120 +
                // 30 + 0 + 25 = 250.
                item.SubTotal = item.TotalDinheiro + item.TotalCheque + item.TotalCartaoCred + item.TotalCartaoDeb + item.TotalParcelamento + item.TotalPix;
                // The final total adds the adjusted others column to the subtotal. With the
                // examples above, that is 250 + 30 = 280.
                item.TotalFinal = item.SubTotal + item.TotalOutros;
            }

            // This is the list that listRegistrosToSync returns.
            return vendas;
        }
        /// <summary>
        /// Returns, in ascending order and without repeats, the movement dates (not the change
        /// dates) of effective, non-deleted movements that have at least one financial row and
        /// whose Data_Alteracao lies between StartDate and the end of EndDate. An empty list means
        /// nothing changed in the range, and both callers then return early.
        /// </summary>
        public static List<DateTime> listDatasAlteradas(DateRangeVr dataAlteracaoRange)
        {
            var db = new MovimentoDAL();
            db.tbl    = new MovimentoDR();
            // Only the movement day is selected. Grouping by that same cast collapses all
            // movements of one day into one date.
            db.select = $"{SqlFunction.castToDate(() => db.tbl.Data)}";
            // The inner join limits the dates to movements that have financial rows, as the report
            // query also requires.
            db.join   = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.TABLE_ALIAS)}";
            db.groupby = $"{SqlFunction.castToDate(() => db.tbl.Data)}";
            
            // The "IN" and "FN" suffixes tie the two range bounds to the two parameters of the
            // same suffix below. The financial row status is not filtered here, only the
            // movement's.
            db.where = $@"{SqlFilter.betweenOnlyDate(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.Efetivado)}";
            // The upper bound is pushed to the end of EndDate so that changes made during that
            // last day count.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.Date, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.Date, dataAlteracaoRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true)
            };
            // Ascending order returns the dates oldest first.
            db.orderby = $"{SqlFunction.castToDate(() => db.tbl.Data)} ASC";

            // The DAL returns the single selected date column as a list of DateTime values.
            return db.listDateTimeFieldJoinGroupOrderBy();
        }

        /// <summary>
        /// Counts the grouped rows (branch, day, operation type) that
        /// listRelVendasPorRecebimentoDiario would page over for the same range. This is the count
        /// before returns are merged, so it can exceed the number of rows listRegistrosToSync
        /// yields over all pages. Returns 0 when no day qualifies.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new RelVendasPorRecebimentoDAL();
            // Chooses the days exactly as the listing method does, so both calls cover the same
            // days for the same input.
            List<DateTime> DatasVerificar = dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today) ? new List<DateTime>() { DateTime.Today} : listDatasAlteradas(dataAlteracaoRange);

            // No qualifying day means no grouped rows to count.
            if (DatasVerificar.isEmpty())
                return 0;

            // Only a date column is selected, because just the number of groups is needed, not the
            // sums.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS DataMovimento";
            // The same joins as the listing, so the same movements are counted.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartao__Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.AdministradoraCartaoDR.Ide, "")}";
          
            // This filter must stay identical to the listing's filter, or the count and the pages
            // would disagree.
            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, DatasVerificar)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev())} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status)}";
            // The same parameter values as the listing: effective only, and EXCLUIDO excluded for
            // both the movement and the financial row.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };
            // The same grouping as the listing, so each group counts as one row.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}";

            // The DAL runs the assembled join, filter and grouping and returns the number of rows
            // it yields.
            return db.countJoinGroupBy();
        }

        /// <summary>
        /// Passes the caller's local table, field and key names, with paging, straight to the DAL's
        /// generic update-table lookup. The report queries above are not used here.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new RelVendasPorRecebimentoDAL();
            // take and skip are forwarded unchanged, and this method adds no checks on the names
            // supplied in updateTable.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
