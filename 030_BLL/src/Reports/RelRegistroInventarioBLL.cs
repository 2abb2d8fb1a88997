/*
 * Builds and runs one SQL query for the stock inventory reports, then filters and orders its rows
 * in memory. The select, join, where and parameter list are built up step by step on one DAL
 * object. Each placeholder named in the text must be matched by an entry in db.param with the same
 * name. The parameter's runtime type sets the query's shape: sums and grouping per product for one
 * branch, or raw stock rows with the branch's code and name for a range. The stock-range filter,
 * the zero-stock filter and the ordering run after the rows come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL.DataRecords;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL.Reports
{
    /// <summary>
    /// The stock inventory reports of EstoqueRelUI (inventory, inventory with two price tables,
    /// inventory by branch).
    /// </summary>
    public class RelRegistroInventarioBLL
    {
        /// <summary>
        /// The current stock of the branch's products (not deleted) with their price in the first
        /// and second price tables; summed per product, or per stock row of each branch of the
        /// range for the inventory by branch. The window's filters apply: classification, market
        /// classification, supplier, inactive products only when asked, registration period, no
        /// sale at the branch in the period, the products' branches, the stock range and products
        /// without stock only when asked; ordered by stock, code, name or class.
        /// </summary>
        public static List<RelRegistroInventario> list(RelEstoqueParameter parameter)
        {
            var db = new RelRegistroInventarioDAL();
            var produto = db.tbl.ProdutoDR;
            var estoque = db.tbl.Estoque_AtualDR;
            var preco = db.tbl.ProdutoPrecoDR;
            // Only the parameter's runtime type tells the by-branch report apart; every other
            // filter is shared with the plain and two-table inventories.
            bool porFilial = parameter is RelEstoqueInventarioPorFilialParameter;
            // For one branch the stock is summed and the prices taken with MAX, so the GROUP BY on
            // product columns gives one row per product. For a range the columns stay raw, giving
            // one row per stock row. For example, soma on the stock quantity gives SUM(field) for
            // one branch and the field unchanged for a range.
            string soma(string campo) => porFilial ? campo : $"SUM({campo})";
            string maior(string campo) => porFilial ? campo : $"MAX({campo})";
            // The third price column reads the second copy of the price table, marked by "2".
            // Qtde, Preco and Preco2 are the aliases the DAL reads back.
            db.select = $@"{SqlField.get(() => produto.Codigo)}, {SqlField.get(() => produto.Nome)}, {SqlField.get(() => produto.NCM)}, {SqlField.get(() => produto.Codigo_Ordenacao)}, {SqlField.get(() => produto.Classe)},
                           {soma(SqlField.tableAndField(() => estoque.Qtde))} AS {SqlField.onlyAlias(() => db.tbl.Qtde)},
                           {maior(SqlField.tableAndField(() => preco.Preco))} AS {SqlField.onlyAlias(() => db.tbl.Preco)},
                           {maior(SqlField.tableAndField(() => preco.Preco, "2"))} AS {SqlField.onlyAlias(() => db.tbl.Preco2)}";
            // Stock rows drive the query through an inner join to the product. Both price joins
            // are LEFT, so a product with no price in a table still appears with a null price.
            // Each price join keeps its table and status conditions in the ON clause, because
            // putting them in WHERE would drop the unpriced products.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, produto.TABLE_ALIAS, () => estoque.Produto__Ide, () => produto.Ide, estoque.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, preco.TABLE_ALIAS, () => produto.Ide, () => preco.Produto__Ide)} AND {SqlFilter.equal(() => preco.TabelaPreco__Ide)} AND {SqlFilter.notEqual(() => preco.Status)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, preco.TABLE_ALIAS, () => produto.Ide, () => preco.Produto__Ide, "", null, "2")} AND {SqlFilter.equal(() => preco.TabelaPreco__Ide, "2")} AND {SqlFilter.notEqual(() => preco.Status, "2")}";
            db.where = $"{SqlFilter.notEqual(() => estoque.Status)} AND {SqlFilter.notEqual(() => produto.Status)}";
            // When no price table is chosen, a new TabelaPreco supplies the Ide, so each price
            // placeholder is still bound.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => preco.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, (parameter.TabelaPreco ?? new TabelaPreco()).Ide),
                SqlDbParameter.create(SqlFilter.get(() => preco.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => preco.TabelaPreco__Ide, "2"), SqlDbType.UniqueIdentifier, (parameter.TabelaPreco2 ?? new TabelaPreco()).Ide),
                SqlDbParameter.create(SqlFilter.get(() => preco.Status, "2"), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => estoque.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => produto.Status), SqlDbType.Int, Status.Apagado.toInt())
            };
            if (porFilial)
            {
                // The range's end defaults to its start; the branch's name comes with each line.
                db.select += $", {SqlField.get(() => db.tbl.FilialDR.Codigo)}, {SqlField.get(() => db.tbl.FilialDR.Nome)}";
                // The branch join is inner, so a stock row whose branch code has no branch record
                // is not listed.
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FilialDR.TABLE_ALIAS, () => estoque.Filial, () => db.tbl.FilialDR.Codigo);
                // The IN and FN suffixes give the two bounds distinct parameter names; the next
                // two lines bind them.
                db.where += " AND " + SqlFilter.greaterEqual(() => estoque.Filial, null, "IN") + " AND " + SqlFilter.lessEqual(() => estoque.Filial, null, "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => estoque.Filial, "IN"), SqlDbType.Int, parameter.Filial.Codigo));
                // Math.Max pulls an end below the start up to the start: start 3 and end 0 give
                // the range 3 to 3, while start 2 and end 5 stay 2 to 5.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => estoque.Filial, "FN"), SqlDbType.Int, Math.Max(parameter.Filial.Codigo, parameter.FilialFinal.Codigo)));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => estoque.Filial);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => estoque.Filial), SqlDbType.Int, parameter.Filial.Codigo));
                // The grouping also includes the product's Ide, so two products that share code
                // and name still come out as separate rows.
                db.groupby = $@"{SqlField.tableAndField(() => produto.Ide)}, {SqlField.tableAndField(() => produto.Codigo)}, {SqlField.tableAndField(() => produto.Nome)}, {SqlField.tableAndField(() => produto.NCM)},
                                {SqlField.tableAndField(() => produto.Codigo_Ordenacao)}, {SqlField.tableAndField(() => produto.Classe)}";
            }
            // Appends the classification and market classification conditions and registers their
            // parameters in the same db.param list.
            db.where += RelFiltroProduto.where(produto, parameter.ClassificacaoCollection, parameter.ClassificacaoMercadologica, db.param);
            // Unless inactive products are asked for, only products whose Inativo is false are
            // kept.
            if (!parameter.Inativo)
            {
                db.where += " AND " + SqlFilter.equal(() => produto.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.Inativo), SqlDbType.Bit, false));
            }
            // The supplier test is an EXISTS subquery, so a product with several rows for that
            // supplier is kept once and its sums are not multiplied.
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                var fornecedor = produto.Produto_FornecedorDR;
                db.where += $@" AND EXISTS (SELECT 1 FROM {fornecedor.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => fornecedor.Produto__Ide)} = {SqlField.tableAndField(() => produto.Ide)}
                                AND {SqlFilter.equal(() => fornecedor.Cli_For__Ide)} AND {SqlFilter.notEqual(() => fornecedor.Status)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fornecedor.Status), SqlDbType.Int, Status.INATIVO.toInt()));
            }
            // The registration period applies only when a start date is set; with no end date it
            // runs up to today.
            if (parameter.DataCadastro.StartDate.isNotDefaultDateCompile())
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => produto.Data_Cadastro);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.Data_Cadastro, "IN"), SqlDbType.Date, parameter.DataCadastro.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.Data_Cadastro, "FN"), SqlDbType.Date, parameter.DataCadastro.EndDate.isNotDefaultDateCompile() ? parameter.DataCadastro.EndDate : DateTime.Today));
            }
            if (parameter.DataSemVenda.StartDate.isNotDefaultDateCompile())
            {
                // No posted sale of the product at the stock row's branch in the period (its end
                // today when none is given).
                var mp = new Movimento_ProdutoDR();
                var mov = new MovimentoDR();
                // The subquery is tied to the outer stock row's branch, so in the by-branch report
                // the same product can pass at one branch and be dropped at another.
                db.where += $@" AND NOT EXISTS (SELECT 1 FROM {mp.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => mp.Movimento__Ide, () => mov.Ide)}
                                WHERE {SqlField.tableAndField(() => mp.Produto__Ide)} = {SqlField.tableAndField(() => produto.Ide)} AND {SqlField.tableAndField(() => mov.Filial__Codigo)} = {SqlField.tableAndField(() => estoque.Filial)}
                                AND {SqlFilter.betweenOnlyDate(() => mov.Data)} AND {SqlFilter.equal(() => mov.Tipo_Operacao)} AND {SqlFilter.equal(() => mp.Efetivado_Estoque)} AND {SqlFilter.equal(() => mp.Desefetivado_Estoque)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Data, "IN"), SqlDbType.Date, parameter.DataSemVenda.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Data, "FN"), SqlDbType.Date, parameter.DataSemVenda.EndDate.isNotDefaultDateCompile() ? parameter.DataSemVenda.EndDate : DateTime.Today));
                // Only movements of the sale operation type count, and only items whose stock
                // posting is in effect and not undone.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mp.Efetivado_Estoque), SqlDbType.Bit, true));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mp.Desefetivado_Estoque), SqlDbType.Bit, false));
            }
            // The products' branches (for Cydaro), as the products to buy report filters them:
            // none chosen, or 0 among them, is every branch.
            if (!parameter.FiliaisFiltroProdutos.Contains(0) && parameter.FiliaisFiltroProdutos.Count.isNotZero())
                db.where += $" AND ({SqlFilter.likeAll(() => produto.ProdutoFilialCodigo, parameter.FiliaisFiltroProdutos.Concat(new[] { 0 }).Select(i => i.convertToStringVirgulas()).ToList(), true, null, "", null, false, true)})";

            // Zero-stock rows stay only when Zerado is set. QtdeDe and QtdeAte bound the quantity,
            // inclusive, only when given: from 5 to 10 keeps 5, 7 and 10 and drops 4. These bounds
            // test the summed quantity in the one-branch report and each stock row in the
            // by-branch one.
            var lista = (porFilial ? db.listInventarioByFilial() : db.listInventario())
                .Where(i => (parameter.Zerado || i.Qtde.isNotZero()) && (parameter.QtdeDe == null || i.Qtde >= parameter.QtdeDe) && (parameter.QtdeAte == null || i.Qtde <= parameter.QtdeAte));
            // Codigo_Ordenacao is the default order; each of the other three choices replaces it.
            Func<RelRegistroInventario, object> ordem = i => i.Produto.Codigo_Ordenacao;
            if (parameter.OrderBy.Equals(RelEstoqueParameter.ORDEM_REL_ESTOQUE.QTDE)) ordem = i => i.Qtde;
            else if (parameter.OrderBy.Equals(RelEstoqueParameter.ORDEM_REL_ESTOQUE.NOME)) ordem = i => i.Produto.Nome;
            else if (parameter.OrderBy.Equals(RelEstoqueParameter.ORDEM_REL_ESTOQUE.CLASSIFICACAO)) ordem = i => i.Produto.Classe;
            // Lines are ordered by branch code first, then by the chosen key, with the product's
            // name breaking ties.
            return lista.OrderBy(i => i.Filial.Codigo).ThenBy(ordem).ThenBy(i => i.Produto.Nome).ToList();
        }
    }
}
