/*
 * Builds one grouped SQL query over sale and return items for the sales totalizer report, then
 * orders its rows in memory. Shared RelVendasFiltro pieces supply the product columns, the sale
 * filters and the period condition, and each adds its parameters to db.param. Every later
 * condition appends to the same where text, with a parameter of matching name. Sales and returns
 * are told apart inside the sums by the movement's operation type, so one query gives both totals
 * for each product.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Holds no state; each call builds its own DAL.
    /// </summary>
    public class RelTotalizadorVendasBLL
    {
        /// <summary>
        /// One row per product sold or returned in the period: quantity and value of the sales and
        /// of the returns apart, and the branch's stock when asked, over the window's filters, in the
        /// chosen order. The date type chooses the date the period applies to (the sale's day, the
        /// sale's date and time, or the items' stock posting); any other throws.
        /// </summary>
        public static List<RelTotalizadorVendas> list(RelTotalizadorVendaParameter parameter)
        {
            var db = new RelTotalizadorVendasDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;
            var estoque = db.tbl.Estoque_AtualDR;
            // The two conditions send each item row to exactly one pair of sums. A row whose
            // operation type equals the sale description adds to the sale totals, and any other
            // row adds to the return ones.
            string venda = $"{SqlField.tableAndField(() => mov.Tipo_Operacao)} = '{Operacao.TIPO.VENDA.toStringDescription()}'";
            string devolucao = $"{SqlField.tableAndField(() => mov.Tipo_Operacao)} <> '{Operacao.TIPO.VENDA.toStringDescription()}'";

            // Each getSumIff sums the item field only where its condition holds. A product sold in
            // 3 units and returned in 1 gets QtdeVenda 3 and QtdeDevolucao 1 in the same row.
            db.select = $@"{RelVendasFiltro.produto(prod)},
                           {SqlFunction.getSumIff(() => db.tbl.QtdeVenda, venda, () => item.Qtde)},
                           {SqlFunction.getSumIff(() => db.tbl.TotalVenda, venda, () => item.Valor_Final)},
                           {SqlFunction.getSumIff(() => db.tbl.QtdeDevolucao, devolucao, () => item.Qtde)},
                           {SqlFunction.getSumIff(() => db.tbl.TotalDevolucao, devolucao, () => item.Valor_Final)}";
            // Items drive the query; each is joined to its movement and to its product.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide);
            // Items are also limited to the entry and exit item types that Movimento_Produto
            // lists, and deleted products are dropped.
            db.where = RelVendasFiltro.vendas(mov, db.param, parameter.ReportBase, parameter.listCodOperacao(), RelVendasFiltro.vendaOuDevolucao(), porData: false) + $@" AND
                       {SqlFilter.inForString(() => item.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                       {SqlFilter.notEqual(() => prod.Status)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));

            // The period: the sale's day; the sale's date and time as typed (the window widens
            // the days to whole days); or the items' stock posting.
            switch (parameter.TipoData)
            {
                case Util.Enumerators.TipoData.Data:
                    db.where += $" AND {RelVendasFiltro.periodo(() => mov.Data, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate)}";
                    break;
                case Util.Enumerators.TipoData.DataHora:
                    db.where += $" AND {RelVendasFiltro.periodo(() => mov.Data, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate, porDia: false)}";
                    break;
                case Util.Enumerators.TipoData.DataHoraEfetivado:
                    // For the stock posting date the end is moved to the end of its day, so
                    // postings made during the last day still count; the start is used as given.
                    db.where += $" AND {RelVendasFiltro.periodo(() => item.Efetivado_Estoque_Data, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate.endOfDay(), porDia: false)}";
                    break;
                // Any other date type stops the report with a message asking for a valid one.
                default: throw new ExceptionFP("Selecione um tipo de data válido");
            }

            // Each classification level filters only when a code is set, and the levels combine
            // with AND: a class and a group chosen together must both match.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Classe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }
            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Subclasse)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }
            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Grupo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }
            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Familia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }
            // The brand compares by Ide, while the other levels compare by code.
            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Marca)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }
            if (parameter.OperadorCaixa.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Operador__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Operador__Ide), SqlDbType.UniqueIdentifier, parameter.OperadorCaixa.Ide));
            }
            // A chosen product is matched by its code text.
            if (parameter.Produto.getCodigo.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => prod.Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => prod.Codigo), SqlDbType.VarChar, parameter.Produto.getCodigo));
            }
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                // Products the supplier supplies (a supplier row not deleted for the product's code).
                var fornecedor = prod.Produto_FornecedorDR;
                // EXISTS keeps each item once however many supplier rows match, so the sales sums
                // are not multiplied.
                db.where += $@" AND EXISTS (SELECT 1 FROM {fornecedor.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => fornecedor.Produto__Codigo)} = {SqlField.tableAndField(() => prod.Codigo)}
                                AND {SqlFilter.equal(() => fornecedor.Cli_For__Ide)} AND {SqlFilter.notEqual(() => fornecedor.Status)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }

            // The stock: the product's current stock rows (every grade) of the branch, or of every
            // branch when none is chosen.
            if (parameter.ExibirEstoque)
            {
                // The branch condition and its parameter are added together, based on whether this
                // text is empty.
                string filial = parameter.ReportBase.Filial.Codigo.isNotZero() ? $" AND {SqlFilter.equal(() => estoque.Filial)}" : string.Empty;
                // A subquery instead of a join keeps the stock from repeating on each item row and
                // being summed with the sales. COALESCE gives 0 for a product with no stock rows.
                db.select += $@", (SELECT COALESCE(SUM({SqlField.tableAndField(() => estoque.Qtde)}), 0) FROM {estoque.TABLE_ALIAS}
                                   WHERE {SqlField.tableAndField(() => estoque.Produto__Ide)} = {SqlField.tableAndField(() => prod.Ide)} AND {SqlFilter.notEqual(() => estoque.Status)}{filial}) AS {SqlField.asTableAndField(() => db.tbl.Estoque)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => estoque.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
                if (filial.isNotEmpty()) db.param.Add(SqlDbParameter.create(SqlFilter.get(() => estoque.Filial), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }
            else db.select += $", 0 AS {SqlField.asTableAndField(() => db.tbl.Estoque)}";

            // The grouping comes from the same helper as the select's product columns, which keeps
            // the two lists in step.
            db.groupby = RelVendasFiltro.produto(prod, agrupar: true);
            db.orderby = SqlField.tableAndField(() => prod.Codigo_Ordenacao);

            // Rows come back in Codigo_Ordenacao order, which the default case keeps.
            var lista = db.listJoinGroupOrderBy();
            switch (parameter.Ordem)
            {
                // Quantity and value sort from largest down; name sorts ascending.
                case RelTotalizadorVendaParameter.ORDEM_REL_VENDA.QTDE: return lista.OrderByDescending(i => i.Qtde).ToList();
                case RelTotalizadorVendaParameter.ORDEM_REL_VENDA.VALOR: return lista.OrderByDescending(i => i.Total).ToList();
                case RelTotalizadorVendaParameter.ORDEM_REL_VENDA.NOME: return lista.OrderBy(i => i.Produto.getNome).ToList();
                default: return lista;
            }
        }
    }
}
