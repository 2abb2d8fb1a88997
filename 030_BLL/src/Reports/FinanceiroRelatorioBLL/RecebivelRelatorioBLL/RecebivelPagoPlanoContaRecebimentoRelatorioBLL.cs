/*
 * Builds and runs one SQL query that totals received cash by settlement day and account plan,
 * split into one sum per payment form. The DAL record is filled in a fixed order: select, joins,
 * the base filter with its parameters, then the optional plan and branch filters. After those
 * comes a NOT EXISTS clause that is assembled separately, extended by the receipt-type filter and
 * closed last. Group and order clauses follow, and listJoinGroupOrderBy runs the query. Every
 * placeholder added to the filter has a SqlParameter of the same name built with SqlFilter.get.
 */
using System.Collections.Generic;
using DAL.DataRecords;
using DAL.RelatorioDAL.FinanceiroRelatorioDAL.RecebivelRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.Financeiro.RecebivelPagoRelatorioParameter;
using Entity.Reports.FinanceiroRelatorios.RecebivelRelatorio;
using Util;
using Util.Extensions;
using Entity;

namespace BLL.Reports.FinanceiroRelatorioBLL.RecebivelRelatorioBLL
{

    public class RecebivelPagoPlanoContaRecebimentoRelatorioBLL

    {
       
        /// <summary>
        /// The parameter gives the date range, the branch, the account plan, Tipo and, for receipt
        /// accounts, the instalment kinds to keep.
        /// </summary>
        public static List<RecebivelPagoPlanoContaRecebimentoRelatorio> list(RecebivelPagoPlanoContaRecebimentoRelatorioParameter parameter) 
        {
            RecebivelPagoPlanoContaRecebimentoRelatorioDAL db = new RecebivelPagoPlanoContaRecebimentoRelatorioDAL();

            // The joins and the subquery below read TABLE_ALIAS and TABLE_NAME from this link
            // record, so it has to be set before any of them are built.
            db.tbl.FinanceiroCaixaDR.FinanceiroCaixaLinkDR = new Financeiro_Caixa_LinkDR();

            // Quitacao is cast to a date so that all settlements of one day fall into one group;
            // each payment column, Troco included, is summed on its own.
            db.select = @"" + SqlFunction.castToDate(() => db.tbl.FinanceiroContaDR.Quitacao) + @" AS " + SqlField.asTableAndField(() => db.tbl.FinanceiroContaDR.Quitacao) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.PlanoConta1DR.Nome) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Dinheiro) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Dinheiro) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Troco) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Troco) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Cheque) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Cheque) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Cartao_Credito) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Cartao_Credito) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Cartao_Debito) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Cartao_Debito) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Boleto) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Boleto) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carne) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carne) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carteira) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carteira) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Pix) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Pix) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Outros) + @") " + SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaDR.Outros);
            // The chain runs from account to link (Ide_Pai = account Ide), then link to cash row
            // (Ide_Filho = cash Ide), then account to its plan record for the plan name.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FinanceiroContaDR.TABLE_ALIAS, (() => db.tbl.FinanceiroCaixaDR.FinanceiroCaixaLinkDR.Ide_Pai), (() => db.tbl.FinanceiroContaDR.Ide), db.tbl.FinanceiroCaixaDR.FinanceiroCaixaLinkDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FinanceiroCaixaDR.TABLE_ALIAS, (() => db.tbl.FinanceiroCaixaDR.FinanceiroCaixaLinkDR.Ide_Filho), (() => db.tbl.FinanceiroCaixaDR.Ide)) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FinanceiroContaDR.PlanoConta1DR.TABLE_ALIAS, (() => db.tbl.FinanceiroContaDR.PlanoConta1__Ide), (() => db.tbl.FinanceiroContaDR.PlanoConta1DR.Ide));
            // The IN and FN suffixes give the two range ends separate parameter names, which the
            // first two parameters below reuse.
            db.where = SqlFilter.between(() => db.tbl.FinanceiroContaDR.Quitacao, null, "IN", "FN") + " AND " + @"
                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Status) + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao) + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Tipo);
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao), System.Data.SqlDbType.VarChar, Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Tipo), System.Data.SqlDbType.VarChar, parameter.Tipo),
            };

            // Plano de Conta
            if (parameter.PlanoConta.Ide.isNotEmpty())
            {
                // The clause and its parameter are added together; an empty plan Ide adds neither
                // and keeps all plans.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.PlanoConta1DR.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.PlanoConta1DR.Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.PlanoConta.Ide));
            }

            // Filial
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                // A branch code of zero skips this filter, so every branch is reported.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            // A receipt that settled several accounts of a category is linked to each of them: it is
            // summed once, with the first of them (by Ide) that the report keeps.
            var conta = db.tbl.FinanceiroContaDR;
            var link = db.tbl.FinanceiroCaixaDR.FinanceiroCaixaLinkDR;
            // Alias suffix 2 names a second copy of the link and account tables. A cash row is
            // dropped for the current account when it is also linked to an account with a smaller
            // Ide, the same plan code and Tipo, and a status unequal to the Status parameter. For
            // example, if one receipt settles accounts 5 and 9 of one plan, the row for 9 finds 5
            // and is excluded, while the row for 5 finds nothing smaller and is kept.
            var outraConta = $" AND NOT EXISTS (SELECT 1 FROM {link.TABLE_NAME} AS {SqlField.onlyTableAlias(() => link.Ide_Pai, "2")} INNER JOIN {conta.TABLE_NAME} AS {SqlField.onlyTableAlias(() => conta.Ide, "2")}"
                + $" ON {SqlField.tableAndField(() => conta.Ide, "2")} = {SqlField.tableAndField(() => link.Ide_Pai, "2")} WHERE {SqlField.tableAndField(() => link.Ide_Filho, "2")} = {SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Ide)}"
                + $" AND {SqlField.tableAndField(() => conta.Ide, "2")} < {SqlField.tableAndField(() => conta.Ide)} AND {SqlField.tableAndField(() => conta.Plano_Conta__Codigo, "2")} = {SqlField.tableAndField(() => conta.Plano_Conta__Codigo)}"
                + $" AND {SqlField.tableAndField(() => conta.Tipo, "2")} = {SqlField.tableAndField(() => conta.Tipo)} AND {SqlField.tableAndField(() => conta.Status, "2")} <> {SqlFilter.get(() => conta.Status)}";

            // Tipo Parcelamento (Entrada e/ou Parcelas)
            if (parameter.Tipo.Equals(Entity.Financeiro_Conta.TIPO.RECEBIMENTO.toString()))
            {
                // The instalment-kind filter goes into both the outer query and the subquery, so
                // an account that fails it cannot be picked as the smaller match.
                db.where += " AND " + SqlFilter.inForString(() => db.tbl.FinanceiroContaDR.Tipo_Conta, parameter.TiposParcelamento);
                outraConta += " AND " + SqlFilter.inForString(() => conta.Tipo_Conta, parameter.TiposParcelamento, "2");
            }
            // This closes the parenthesis opened by NOT EXISTS, so it must come after every
            // addition to the subquery.
            db.where += outraConta + ")";

            // The grouping repeats the select's non-aggregated columns, giving one row per
            // settlement day and plan.
            db.groupby = SqlFunction.castToDate(() => db.tbl.FinanceiroContaDR.Quitacao) + @",
                            " + SqlField.tableAndField(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo) + @",
                            " + SqlField.tableAndField(() => db.tbl.FinanceiroContaDR.PlanoConta1DR.Nome);

            db.orderby = SqlFunction.castToDate(() => db.tbl.FinanceiroContaDR.Quitacao) + @",
                            " + SqlField.tableAndField(() => db.tbl.FinanceiroContaDR.Plano_Conta__Codigo);

            return db.listJoinGroupOrderBy();
        }
    }
}
