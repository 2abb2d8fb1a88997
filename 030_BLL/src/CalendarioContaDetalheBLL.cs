/*
 * Lists the logged-in branch's payable and receivable entries for one calendar day, as detail rows
 * for cash flow. A CalendarioContaDetalheDAL instance is filled with select, join, where, param
 * and orderby text. listJoinOrderBy then runs the query and returns
 * ContaPagarReceberCalendarioDetalhe rows. The isAberto flag chooses between open entries matched
 * on their due date and settled entries matched on their settlement date.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Calendario;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace BLL
{
    public static class CalendarioContaDetalheBLL
    {
        /// <summary>
        /// Each condition built through SqlFilter is paired with a parameter named by SqlFilter.get
        /// on the same field and suffix. Adding a condition without its parameter, or a parameter
        /// without its condition, leaves the query with an unbound or unused name.
        /// </summary>
        public static List<ContaPagarReceberCalendarioDetalhe> listFluxoCaixaDetahe(DateTime date, bool isAberto)
        {
            DAL.CalendarioContaDetalheDAL db = new DAL.CalendarioContaDetalheDAL();
            db.select = SqlField.get(() => db.tbl.FinanceiroContaDR.Valor) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Pagar_Receber) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.ClienteDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Sequencia) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Descricao) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.NotaEntrada) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Emissao) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.DataCompetencia) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Desconto) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Juros) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Multa) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Ide) + @"
            ";
            // The inner join keeps only entries whose Cli_For__Ide matches a ClienteDR row, so
            // entries without a matching client are left out. The ?? turns a null join into empty
            // text.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.FinanceiroContaDR.TABLE_ALIAS) ?? "";
            // The base filter keeps the current branch and drops deleted rows. It also limits
            // Pagar_Receber to the PAGAR and RECEBER descriptions. The branches below append to it
            // with AND.
            db.where = "(" + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Filial__Codigo) +
                         @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Status) +
                          @") AND
                          (" + SqlFilter.inForString(() => db.tbl.FinanceiroContaDR.Pagar_Receber, new List<string>() { Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(), Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription() }) + @")
            ";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt())
            };


            // Both branches bound the day from date to date.endOfDay(). If date carries a time,
            // say 14:00, rows from earlier that same day fall outside the window.
            if (isAberto)
            {
                db.where += "AND (" + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Situacao) + @")
                               AND " + SqlFilter.between(() => db.tbl.FinanceiroContaDR.Vencimento, null, "IN", "FN") + @"
                ";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Vencimento, "IN"), SqlDbType.DateTime, date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Vencimento, "FN"), SqlDbType.DateTime, date.endOfDay()));
            }
            else
            {
                // Settled entries are matched on Quitacao rather than Vencimento. An entry due on
                // another day therefore shows on the day it was settled.
                db.where += "AND (" + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Situacao) + @")
                               AND (" + SqlFilter.between(() => db.tbl.FinanceiroContaDR.Quitacao, null, "IN", "FN") + @")
                ";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "IN"), SqlDbType.DateTime, date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "FN"), SqlDbType.DateTime, date.endOfDay()));
            }


            // The largest amounts come first.
            db.orderby = SqlOrderBy.descending(() => db.tbl.FinanceiroContaDR.Valor) + @"
            ";

            return db.listJoinOrderBy();
        }
    }
}
