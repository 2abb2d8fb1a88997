/*
 * Reads customer credit, stored as accounts whose Pagar_Receber holds the CREDITO description. It
 * offers a summed credit total from the server, a wrapper that turns any failure into zero, and a
 * paged, filtered list of credit accounts. The sum switches to the bridge connection and sets a
 * 5-second timeout first, then restores both in finally. The list builds its where text and
 * parameter list step by step, adding each filter together with its parameter only when the search
 * object supplies a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static Entity.Financeiro_Conta;
using System.Data.SqlClient;
using System.Data;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlJoin;
using static DALCore.Databases.SqlRecords.SqlOrderBy;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlOrderBy;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        #region Crédito


        #region Server
        /// <summary>
        /// Sums Valor_Final over the customer's credit rows whose Status is not EXCLUIDO. Passing
        /// changeLocalConnectionFinally as false leaves the bridge connection active on return, so
        /// the caller must switch back to local itself.
        /// </summary>
        public static decimal getTotalCreditoServer(Entity.Cli_For cliente, bool changeLocalConnectionFinally = true)
        {
            try
            {
                BridgeBLL.changeToBridgeIfBridgeOn();
                Entity.Login.get.CustomConnectionTimeOut = 5;

                DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
                db.field = SqlFunction.getSum(() => db.tbl.Valor_Final) ?? "";
                db.where = equal(() => db.tbl.Cli_For__Ide) + " AND \r\n                              " + equal(() => db.tbl.Pagar_Receber) + " AND  \r\n                              " + notEqual(() => db.tbl.Status);
                // The Filial__Codigo parameter is always sent, but its placeholder only enters the
                // where text in the branch below.
                db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, PAGAR_RECEBER.CREDITO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Entity.Login.get.Filial.Codigo)
            };
                // When credit from all branches is summed, the logged-in branch's code is ignored;
                // otherwise only that branch's credit counts.
                if (!somaCreditoClienteDeTodasFiliais())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                }

                decimal totalCredito = db.execScalarDecimal();
                return totalCredito;
            }
            catch
            {
                // Any failure, a timeout included, surfaces as an ExceptionFP with this fixed
                // message whatever the cause.
                throw new ExceptionFP("Não foi possível consultar o saldo do cliente no servidor.");
            }
            finally
            {
                // Runs even after a failure, so the 5-second timeout does not carry over to later
                // queries.
                Entity.Login.get.CustomConnectionTimeOut = 0;
                if (changeLocalConnectionFinally)
                    BridgeBLL.changeToLocalIfBridgeOn();
            }
        }
        /// <summary>
        /// Suited to display-only totals, since the caller cannot tell a failed query from a
        /// customer with no credit.
        /// </summary>
        public static decimal tryGetTotalCreditoServer(Entity.Cli_For cliente)
        {
            try
            {
                return getTotalCreditoServer(cliente);
            }
            catch
            {
                // Every error, connection or timeout alike, becomes a zero balance.
                return 0.00m;
            }
        }
        #endregion


        public static List<Entity.Financeiro_ContaWrapper> listByCredito(Entity.Parameter.RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.ClienteDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.Vencimento) + @",
                           " + SqlField.get(() => db.tbl.DataCompetencia) + @",
                           " + SqlField.get(() => db.tbl.Descricao) + @",
                           " + SqlField.get(() => db.tbl.Valor) + @",
                           " + SqlField.get(() => db.tbl.Filial__Codigo);


            // A LEFT join, so credits whose customer row is missing still appear, with an empty
            // name.
            db.join = join(TIPO_JOIN.LEFT, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.ClienteDR.Ide, () => db.tbl.Cli_For__Ide, db.tbl.TABLE_ALIAS) ?? "";

            
            db.where =
                equal(() => db.tbl.Pagar_Receber) + @"
                       AND " + notEqual(() => db.tbl.Status);
                

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, PAGAR_RECEBER.CREDITO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
            };

            // Branch code 0 means no branch filter, so credits from every branch are listed.
            if (recebiveisSuperBuscaParameter.Filial.Codigo.isNotZero())
            {
                db.where =db.where + " AND " + equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, recebiveisSuperBuscaParameter.Filial.Codigo));
            }

            if (recebiveisSuperBuscaParameter.Cliente.Ide.isNotEmpty())
            {
                db.where = db.where + " AND " + equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, recebiveisSuperBuscaParameter.Cliente.Ide));
            }
            // A description starting with "*" is uppercased, the star is dropped and the rest is
            // split on "*" into terms for likeAll. For example, "*abc*def" gives the terms "ABC"
            // and "DEF". No parameter is added in this branch.
            if (recebiveisSuperBuscaParameter.Descricao.isNotEmpty() && recebiveisSuperBuscaParameter.Descricao.Substring(0, 1).Equals("*"))
            {
                List<String> splitText = recebiveisSuperBuscaParameter.Descricao.ToUpper().Substring(1).Split('*').ToList();
                db.where += " AND " + SqlFilter.likeAll(() => db.tbl.Descricao, splitText);
            }
            else if (recebiveisSuperBuscaParameter.Descricao.isNotEmpty())
            {
                // Without a leading "*", the description is passed unchanged as the single like
                // parameter.
                db.where = db.where + " AND " + like(() => db.tbl.Descricao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, recebiveisSuperBuscaParameter.Descricao));
            }

            //DataVencimento


            if (recebiveisSuperBuscaParameter.DataVencimento.StartDate.isNotDefaultDate() && recebiveisSuperBuscaParameter.DataVencimento.EndDate.isNotDefaultDate())
            {
                // The date filter applies only when both ends are set. The two parameters use the
                // IN and FN identifiers, so their names match the placeholders betweenOnlyDate
                // writes.
                db.where = db.where + " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, SqlFilter.IDENTIFIER_PARAM.IN), SqlDbType.DateTime, recebiveisSuperBuscaParameter.DataVencimento.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, SqlFilter.IDENTIFIER_PARAM.FN), SqlDbType.DateTime, recebiveisSuperBuscaParameter.DataVencimento.EndDate));
            }


            // A custom order replaces the default of latest due date first. skip and take then
            // select the page from that order.
            db.orderby = recebiveisSuperBuscaParameter.CustomOrderBy.isNotEmpty() ? recebiveisSuperBuscaParameter.CustomOrderBy : SqlOrderBy.descending(() => db.tbl.Vencimento);
            db.skip = recebiveisSuperBuscaParameter.Skip;
            db.take = recebiveisSuperBuscaParameter.Take;
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinToListCredito, db.tbl.fillJoinToListCredito);
        }
        #endregion

    }
}
