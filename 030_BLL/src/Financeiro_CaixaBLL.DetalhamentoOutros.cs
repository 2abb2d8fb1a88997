/*
 * Builds and runs SQL report queries for the cash register's "Outros" breakdown and its Pix change
 * total. The query methods create their own DAL object, fill in its select, join, where, group and
 * order text plus a parameter list, then execute it, so no state carries over between calls. The
 * private helpers return IIF expression strings that contain filter placeholders, so any query
 * that uses them must register matching parameters.
 */
using Entity;
using DAL;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System.Data;
using System.Collections;
using DAL.DataRecords;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        #region listDetalhamentoCampoOutrosRecebimentoCreditoByCaixaMov



        /// <summary>
        /// Sums settled amounts of receivable accounts linked to "other" cash entries of the given
        /// cash movements, split by movement type and by a credit/cash label. Example: two accounts
        /// settled at 30 and 20 give one row labelled as credit receipt with sum 50.
        /// </summary>
        public static List<DetalhamentoCampoOutrosViewModel> listDetalhamentoCampoOutrosRecebimentoCreditoByCaixaMov(IEnumerable<System.Guid> idesCaixaMov)
        {
            DetalhamentoCampoOutrosDAL db = new DetalhamentoCampoOutrosDAL();

            // The label column is an IIF over Valor_Quitado, aliased under the account's
            // Tipo_Recebimento name so the row filler can read it.
            db.select = $@"{SqlField.get(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao)},
                           {getIifDetalhamentoCampoOutrosRecebimentoCredito(db)} AS {SqlField.asTableAndField(() => db.tbl.FinanceiroContaDR.Tipo_Recebimento)},
                           {SqlFunction.getSum(() => db.tbl.FinanceiroContaDR.Valor_Quitado, () => db.tbl.FinanceiroContaDR.Valor_Quitado, null, "", true, "", true)}";

            // Accounts are matched to cash entries through the account's Ide_Origem pointing at
            // the cash entry's Ide.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FinanceiroCaixaDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Ide_Origem, () => db.tbl.FinanceiroCaixaDR.Ide, db.tbl.FinanceiroContaDR.TABLE_ALIAS) ?? "";
            // Keeps cash entries of the given movements with type CAIXA_OUTROS and a non-zero
            // Outros value, and accounts that are receivables and not marked as deleted.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.FinanceiroCaixaDR.Caixa_MovIde, idesCaixaMov)} AND
                          {SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao)} AND
                          {SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaDR.Outros)} AND
                          {SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Pagar_Receber)} AND
                          {SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Status)}";

            // The Valor_Quitado parameter is not used by the WHERE clause; it feeds the
            // greater-than test inside the label IIF, and without it that placeholder would have
            // no value.
            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao), SqlDbType.VarChar, (Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.CAIXA_OUTROS).toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Outros), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Pagar_Receber), SqlDbType.VarChar, (Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBER).toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Status), SqlDbType.Int, (Util.Enumerators.Registro.Status.EXCLUIDO).toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Valor_Quitado), SqlDbType.Int, 0)
            });

            // The IIF expression is repeated in full rather than referenced by alias, so grouping
            // matches the selected label exactly.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao)},
                           {getIifDetalhamentoCampoOutrosRecebimentoCredito(db)}";

            // Largest totals come first.
            db.orderby = $@"{SqlFunction.getSum(() => db.tbl.FinanceiroContaDR.Valor_Quitado, () => db.tbl.FinanceiroContaDR.Valor_Quitado, null, "", true, "", false)} DESC";

            // The build-index and fill delegates map the joined, grouped rows into view models.
            return db.listJoinGroupOrderBy<DetalhamentoCampoOutrosViewModel>(db.tbl.buildIndexJoinRecebimentosCredito, db.tbl.fillRecebimentosCredito);
        }



        #endregion

        #region somatorioTrocoFinanceiroCaixa



        /// <summary>
        /// Returns the total Dinheiro of cash entries in the date range for one register whose
        /// payment method is flagged PixTroco. Example: entries of 10 and 5.50 give 15.50.
        /// </summary>
        public static decimal somatorioTrocoFinanceiroCaixa(DateRangeVr data, System.Guid ideCaixa)
        {
            Financeiro_CaixaDAL db = new Financeiro_CaixaDAL();

            db.field = SqlFunction.getSum(() => db.tbl.Dinheiro, () => db.tbl.Dinheiro, null, "", true, "", true) ?? "";
            // Chains cash entry, movement, financial movement and payment method so the register
            // and the PixTroco flag can be filtered.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Movimento__Ide, "")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Movimento_FinanceiroDR.Forma_PagamentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Forma_Pagamento__Ide, () => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Forma_PagamentoDR.Ide, "")}";
            // The "IN" and "FN" suffixes give the two bounds of the same Data field distinct
            // parameter names.
            db.where = $@"{SqlFilter.between(() => db.tbl.Data, null, "IN", "FN")}
                          AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Caixa__Ide)}
                          AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Forma_PagamentoDR.PixTroco)}";

            // Assigns a new list, replacing any parameters the DAL held.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, data.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, data.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Caixa__Ide), SqlDbType.UniqueIdentifier, ideCaixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Forma_PagamentoDR.PixTroco), SqlDbType.Bit, true)
            };

            return db.execScalarJoin();
        }



        #endregion

        #region listDetalhamentoCampoOutrosRecebimentos



        /// <summary>
        /// Delegates unchanged to the credit-receipt breakdown.
        /// </summary>
        public static List<DetalhamentoCampoOutrosViewModel> listDetalhamentoCampoOutrosRecebimentos(IEnumerable<System.Guid> idesCaixaMov)
        {
            return listDetalhamentoCampoOutrosRecebimentoCreditoByCaixaMov(idesCaixaMov);
        }

        #endregion

        #region getIifDetalhamentoOutrosSomaValorVendasDevolucoesAndCompras



        /// <summary>
        /// Yields the financial movement's Valor negated when the movement type or the financial
        /// movement type equals its parameter, otherwise unchanged. Example: Valor 50 with a
        /// matching type gives -50.
        /// </summary>
        private static string getIifDetalhamentoOutrosSomaValorVendasDevolucoesAndCompras(DetalhamentoCampoOutrosDAL db)
        {
            return SqlFunction.iif($@"{SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Tipo)} OR {SqlFilter.equal(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo)}",
                        $"{SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor)} * -1",
                        SqlField.tableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor));
        }



        #endregion

        #region getIifDetalhamentoCampoOutrosRecebimentoCredito



        /// <summary>
        /// Labels an account as credit receipt when Valor_Quitado exceeds its parameter, otherwise
        /// as cash receipt. With the caller's parameter of 0, a settled 120 counts as credit and 0
        /// counts as cash. The descriptions are wrapped in single quotes to become SQL string
        /// literals.
        /// </summary>
        private static string getIifDetalhamentoCampoOutrosRecebimentoCredito(DetalhamentoCampoOutrosDAL db)
        {
            return SqlFunction.iif(SqlFilter.greater(() => db.tbl.FinanceiroContaDR.Valor_Quitado) ?? "",
                        $"'{Entity.Financeiro_Conta.TIPO.RECEBIMENTO_CREDITO.toStringDescription()}'",
                        $"'{Entity.Financeiro_Conta.TIPO.RECEBIMENTO_DINHEIRO.toStringDescription()}'");
        }



        #endregion

    }
}
