/*
 * Totals each customer's signed sales and returns over a date range with one grouped SQL query,
 * then tags every customer row with an A, B or C class by cumulative share. listVendaPorClienteABC
 * first runs isValidRel, then fills the select, join, where, param, groupby and orderby strings of
 * a RelVendaClienteAbcDAL before calling listJoinGroupOrderBy. Each optional filter appends a
 * where clause and, where it uses a named placeholder, the matching SqlParameter. Rows are then
 * walked in returned order, accumulating quantity or value against the grand total.
 */
using DAL.DataRecords.Reports;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Parameters.Reports.Comercial;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendaPorClienteAbcBLL
    {
        /// <summary>
        /// Throws a plain Exception on the first failed rule. ClasseA may be at most 98 and ClasseB
        /// at least ClasseA. It ends by passing the DIRETORIA access level and the chosen filial to
        /// the logged user's checkFilial.
        /// </summary>
        private static void isValidRel(RelVendaParameter parameter) {
            if (parameter.ReportBase.Filial.Codigo.isZero()) throw new Exception("Filial é obrigatório.");
            if (parameter.ReportBase.DateRange.StartDate.isDefaultDate()) throw new Exception("Data inicial é obrigatória.");
            if (parameter.ReportBase.DateRange.EndDate.isDefaultDate()) throw new Exception("Data final é obrigatória.");
            if (parameter.ClasseA > 98) throw new Exception("Classificação A não pode ser superior a 98");
            // Equal values pass, but then no row can get B: a share below ClasseA gets A, and any
            // other share also fails the ClasseB test and gets C.
            if (parameter.ClasseB < parameter.ClasseA) throw new Exception("Classificação B não pode ser menor que A");
            Entity.Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.DIRETORIA, parameter.ReportBase.Filial);
        }

        public static List<Entity.Reports.RelVendaPorClienteAbc> listVendaPorClienteABC(RelVendaPorClienteAbcParameter parameter) {
            isValidRel(parameter);

            var db = new RelVendaClienteAbcDAL();

            // Rows of type SAIDA add to the sums and all other types subtract, so returns net out.
            // For example, 10 units sold and 3 returned give QtdeProdutos 7. QtdeVendas counts
            // distinct movement ids, so one movement with several product lines counts once.
            db.select = SqlField.get(() => db.tbl.Cli_ForDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.Cli_ForDR.Codigo) + @",
                           " + SqlFunction.getCount(() => db.tbl.QtdeVendas, null, null, @"DISTINCT " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide) + @"", "") + @",
                           " + SqlFunction.getSum(() => db.tbl.QtdeProdutos, null, null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @" WHEN '" + Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + @"' THEN " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde) + @" ELSE " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde) + @" * - 1 END", true, "", true) + @",
                           " + SqlFunction.getSum(() => db.tbl.ValorTotal, null, null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @" WHEN '" + Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + @"' THEN " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Final) + @" ELSE " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Final) + @" * - 1 END", true, "", true);

            // Product lines join to their movement, and the movement joins to the customer through
            // Cli_For__Ide. Grouping is by that customer.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, "");

            // The IN and FN suffixes name the date placeholders. The names SqlFilter.get builds in
            // the param list must match these exactly.
            db.where = SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN") + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado, null) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado, null) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status, null) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida()) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao());
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Int, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Int, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt())
            };

            // isValidRel has already thrown for a zero filial code, so a request that reaches this
            // point is filtered by filial.
            if (parameter.ReportBase.Filial.Codigo.isNotZero()) {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            //Operacao
            if (parameter.Operacao.Any())
                db.where += $@" AND ({SqlFilter.inForInt(() => db.tbl.MovimentoDR.Operacao__Codigo, parameter.listCodOperacao())})";

            //Fornecedor
            if (parameter.Fornecedor.Codigo.isNotZero()) {
                // The Fornecedor parameter filters on the Cli_For code, the same customer column
                // that the query groups by.
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.Cli_ForDR.Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_ForDR.Codigo), System.Data.SqlDbType.Int, parameter.Fornecedor.Codigo));
            }

            //Vendedor
            if (parameter.Vendedor.Codigo.isNotZero()) {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.MovimentoProdutoDR.Vendedor__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.Vendedor__Codigo), System.Data.SqlDbType.Int, parameter.Vendedor.Codigo));
            }

            db.groupby = SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo );

                        db.orderby = string.Empty;

            // Every ordering is descending by the chosen aggregate. If no option matches, orderby
            // stays empty and rows arrive in whatever order the database returns.
            if(parameter.OrdemRelatorioClienteAbc.Equals(RelVendaPorClienteAbcParameter.ORDEM_REL_VENDA_CLIENTE_ABC.QUANTIDADE)) {
                db.orderby += SqlOrderBy.descendingOnlyField(() => db.tbl.QtdeProdutos);
            } else if(parameter.OrdemRelatorioClienteAbc.Equals(RelVendaPorClienteAbcParameter.ORDEM_REL_VENDA_CLIENTE_ABC.TOTAL)) {
                db.orderby += SqlOrderBy.descendingOnlyField(() => db.tbl.ValorTotal);
            } else if(parameter.OrdemRelatorioClienteAbc.Equals(RelVendaPorClienteAbcParameter.ORDEM_REL_VENDA_CLIENTE_ABC.QTDE_VENDAS)) {
                db.orderby += SqlOrderBy.descendingOnlyField(() => db.tbl.QtdeVendas);
            }
            var lstVendas = db.listJoinGroupOrderBy();
            var pedido = new List<Entity.Reports.RelVendaPorClienteAbc>();
            // aux holds the running sum of the classifying metric. total uses ValorTotal only for
            // the TOTAL ordering and Qtde for every other ordering, including QTDE_VENDAS.
            decimal aux = 0;

            //Total venda
            var total = !parameter.OrdemRelatorioClienteAbc
                .Equals(RelVendaParameter.ORDEM_REL_VENDA_CLIENTE_ABC.TOTAL)
                ? lstVendas.Sum(x => x.Qtde)
                : lstVendas.Sum(x => x.ValorTotal);
            foreach (var item in lstVendas) {
                aux += !parameter.OrdemRelatorioClienteAbc
                    .Equals(RelVendaParameter.ORDEM_REL_VENDA_CLIENTE_ABC.TOTAL)
                    ? item.Qtde
                    : item.ValorTotal;

                //Regra da classificação
                if (total > 0) {

                    // For example, with a total of 200, rows of 120, 50 and 30 reach 60%, 85% and
                    // 100%. With ClasseA 70 and ClasseB 90 they become A, B and C. When total is
                    // zero or negative, Classificacao is left as returned.
                    decimal perc = aux / total * 100;
                    item.Classificacao = perc < parameter.ClasseA ? "A" : perc < parameter.ClasseB ? "B" : "C";
                }
                pedido.Add(item);

            }
            // The list holds the same row objects that the DAL call returned, in query order.
            return pedido;
        }
    }
}
