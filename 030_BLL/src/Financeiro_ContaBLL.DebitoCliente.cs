/*
 * Queries the financial entries table for several answers: payables to report in a date range, a
 * client's open receivables (an overdue check and a summed debt), whether one entry may be
 * reversed, and a movement's open boleto receivables. Each method builds a fresh
 * Financeiro_ContaDAL, sets its select or field, join, where and parameter list, then runs one
 * execution call on it. Equal, notEqual and between filters in the where text expect a parameter
 * created through SqlFilter.get with the same column expression. Most queries skip rows whose
 * Status equals APAGADO and read the Filial or its Carencia from the shared Login state.
 * getTotalDebitoServer wraps getTotalDebito in a temporary bridge connection and timeout that it
 * restores afterwards.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using Entity;
using DAL;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using DALCore;
using DAL.DataRecords;
using Util.Collections;
using System.Linq.Expressions;
using DAL.Repositorys;
using DALCore.Databases;
using Util;
using Util.Extensions;
using BLL;
using Util.Enumerators;

namespace BLL {
    public partial class Financeiro_ContaBLL {

        /// <summary>
        /// Returns payable (P) entries of the logged-in Filial that are open or settled and not
        /// deleted. An entry is admitted either by DataHoraEntradaDfe within rangeEntrada or, when
        /// its DadosGnre differs from the empty-string parameter, by Vencimento within the same
        /// range. Rows carry client, city, country and card issuer columns and are read through
        /// listJoinForSpedSintegra.
        /// </summary>
        public static List<Financeiro_Conta> listContaPagaForSintegra(DateRangeVr rangeEntrada) {
            // No SqlParameter is created for this Situacao filter below, unlike the equal and
            // between filters.
            List<string> listTipoConta = new List<string>() { Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Financeiro_Conta.SITUACAO.QUITADA.toStringDescription() };
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            // The select lists every column of the entry plus every column of each joined table,
            // so each alias used here must also be brought in by a join below.
            db.select = $@"{db.tbl.allFields()}, {db.tbl.ClienteDR.allFields()}, {db.tbl.ClienteDR.CidadesDR.allFields()}, {db.tbl.ClienteDR.PaisDR.allFields()}, {db.tbl.AdministradoraCartaoDR.allFields()}";
            // The client and card issuer joins are INNER, so an entry is left out when either has
            // no matching row; the client's city (matched on both UF and Cidade) and country are
            // LEFT, as a supplier may be saved without them.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS)} 
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ClienteDR.CidadesDR.TABLE_ALIAS, new List<Expression<Func<int>>>() { () => db.tbl.ClienteDR.UF, () => db.tbl.ClienteDR.Cidade }, new List<Expression<Func<int>>>() { () => db.tbl.ClienteDR.CidadesDR.UF, () => db.tbl.ClienteDR.CidadesDR.Cidade })}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ClienteDR.PaisDR.TABLE_ALIAS, () => db.tbl.ClienteDR.Pais__Ide, () => db.tbl.ClienteDR.PaisDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide)}";

            // The OR is parenthesised so the Filial, Pagar_Receber, Situacao and Status conditions
            // apply to both date branches.
            db.where = $@"
                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND
                          {SqlFilter.equal(() => db.tbl.Pagar_Receber)} AND
                          {SqlFilter.inForString(() => db.tbl.Situacao, listTipoConta)} AND
                          ({SqlFilter.betweenOnlyDate(() => db.tbl.DataHoraEntradaDfe)} OR
                          ({SqlFilter.notEqual(() => db.tbl.DadosGnre)} AND
                          {SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento)})) AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}
                         ";

            // Both date ranges take their bounds from rangeEntrada, with the "IN" parameter as the
            // start and "FN" as the end, matching the date-only between filters above.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.P.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataHoraEntradaDfe, "IN"), SqlDbType.DateTime, rangeEntrada.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataHoraEntradaDfe, "FN"), SqlDbType.DateTime, rangeEntrada.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadosGnre), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), SqlDbType.DateTime, rangeEntrada.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), SqlDbType.DateTime, rangeEntrada.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };

            return db.listJoinForSpedSintegra();
        }

        /// <summary>
        /// Tells whether the client's oldest open receivable of Tipo P or C is past the Filial
        /// grace period. Only Vencimento is fetched, ordered ascending, so the value read is the
        /// earliest due date.
        /// </summary>
        public static bool checkClienteContaAtraso(Guid cliente) {
            DateTime vencimento;
            TimeSpan tempoDiferenca;
            List<SqlParameter> param;
            bool hasCarenciaTraso;
            try {
                Financeiro_ContaDAL db = new Financeiro_ContaDAL();
                db.field = SqlField.get(() => db.tbl.Vencimento) ?? "";
                db.orderby = SqlOrderBy.ascending(() => db.tbl.Vencimento);
                db.where = $@"{SqlFilter.equal(() => db.tbl.Cli_For__Ide)} 
                              AND {SqlFilter.equal(() => db.tbl.Pagar_Receber)} 
                              AND {SqlFilter.equal(() => db.tbl.Situacao)} 
                              AND {SqlFilter.inForString(() => db.tbl.Tipo, new List<string> { Financeiro_Conta.TIPO.P.toStringDescription(), Financeiro_Conta.TIPO.C.toStringDescription() })}
                              AND {SqlFilter.notEqual(() => db.tbl.Status)}";

                param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.R.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
                };
                db.param = param;
                vencimento = db.execScalarDateTimeOrderBy();
                // DateTime.Now.Date drops the time of day and TimeSpan.Days keeps whole days. A
                // due date 10 days ago with a Carencia of 7 gives 10 > 7, overdue, while exactly 7
                // days gives false.
                tempoDiferenca = DateTime.Now.Date - vencimento;
                // The default-date check comes first, so a client with no open entry is not
                // reported as overdue by the large difference a default date would give.
                hasCarenciaTraso = !vencimento.isDefaultDate() && tempoDiferenca.Days > Login.get.Filial.Carencia;
            } catch (Exception) {
                throw;
            }
            return hasCarenciaTraso;
        }

        /// <summary>
        /// Sums Valor_Final over the client's open, non-deleted receivables. An empty tipo limits
        /// the sum to Tipo P and C; any other value limits it to that one Tipo.
        /// </summary>
        public static decimal getTotalDebito(Cli_For cliente, string tipo = "") {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.field = SqlFunction.getSum(() => db.tbl.Valor_Final, () => db.tbl.Valor_Final) ?? "";
            db.where = $@"{SqlFilter.equal(() => db.tbl.Cli_For__Ide)} AND 
                          {SqlFilter.equal(() => db.tbl.Pagar_Receber)} AND 
                          {SqlFilter.equal(() => db.tbl.Situacao)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.R.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };

            // The Tipo filter is appended after the parameter list is built. The single-Tipo
            // branch must therefore add its own parameter to db.param, while the P/C branch needs
            // none.
            if (tipo.isEmpty()) {
                List<string> listTipoConta = new List<string>() { Financeiro_Conta.TIPO.P.toStringDescription(), Financeiro_Conta.TIPO.C.toStringDescription() };
                db.where += " AND " + SqlFilter.inForString(() => db.tbl.Tipo, listTipoConta);
            } else {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }

            return db.execScalarDecimal();
        }

        /// <summary>
        /// Runs getTotalDebito over the bridge connection when one is enabled, with a custom
        /// connection timeout of 5.
        /// </summary>
        public static decimal getTotalDebitoServer(Cli_For cliente, string tipo = "") {
            decimal valor;
            try {
                // Login.get is shared state, so the connection switch and timeout affect every
                // query made until the finally block resets them.
                BridgeBLL.changeToBridgeIfBridgeOn();
                Login.get.CustomConnectionTimeOut = 5;
                valor = getTotalDebito(cliente, tipo);
            } catch (Exception) {
                throw;
            } finally {
                // These resets run even when the query throws, so later queries do not keep the
                // bridge connection or the short timeout.
                Login.get.CustomConnectionTimeOut = 0;
                BridgeBLL.changeToLocalIfBridgeOn();
            }

            return valor;
        }

        /// <summary>
        /// True only when an entry with this Ide exists with Situacao QUITADA or RENEGOCIADA. No
        /// Status filter is applied here, so a deleted entry in either state still counts.
        /// </summary>
        public static bool isEstornavel(Financeiro_Conta financeiroConta) {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();

            List<string> listaSituacao = new List<string> { Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription() };
            db.where = $@"{SqlFilter.equal(() => db.tbl.Ide)} AND
                          {SqlFilter.inForString(() => db.tbl.Situacao, listaSituacao)}";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, financeiroConta.Ide)
            };
            // exists only reports whether a row matches; no entry data is loaded.
            return db.exists();
        }

        /// <summary>
        /// This is also true when no entry with the Ide is stored, since isEstornavel then finds no
        /// row.
        /// </summary>
        public static bool isNotEstornavel(Financeiro_Conta financeiroConta) {
            return !isEstornavel(financeiroConta);
        }

        /// <summary>
        /// Lists the open boleto receivables linked to one movement, leaving out deleted ones.
        /// </summary>
        public static List<Financeiro_Conta> listBoletasByMovimento(Guid movimentoIde) {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND " +
                       SqlFilter.equal(() => db.tbl.Pagar_Receber) + " AND " +
                       SqlFilter.equal(() => db.tbl.Situacao) + " AND " +
                       SqlFilter.equal(() => db.tbl.Tipo_Conta) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            // The codes are the one-character values the string columns hold: receivable (R),
            // open (A), boleto (B).
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.R.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Conta), SqlDbType.VarChar, Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            // The rows from db.list() pass through fillList to produce the returned list.
            return fillList(db.list());
        }
    }
}
