/*
 * Builds one grouped SQL query over sale and return movement items and runs it through
 * RelVendasDAL.listVendasProdutos. The query yields one row per product and grid, with signed
 * quantity and value totals. The select, join, where and group-by texts on the DAL object are put
 * together step by step. Each placeholder a clause uses gets a matching entry in Rel.param, so a
 * clause and its parameter are always added together. After the query runs, grid details are
 * attached to the rows in memory and the list is sorted by the order the caller chose.
 */
using DAL.Reports;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendasBLL
    {
        private static MovimentoRepository db = new MovimentoRepository();

        /// <summary>
        /// Returns the per-product sales report for the given filters. It throws ExceptionFP when
        /// TipoData is not Emissao, Alteracao or Efetivacao. Optional filters count as unset when
        /// their code is zero or their Ide is empty, and unset filters add nothing to the query.
        /// </summary>
        public static List<Entity.Reports.RelVendas> list(RelVendaProdutoParameter parameter)
        {
            var Rel = new RelVendasDAL();
            // Item types that are always reported; the A type is added below only when
            // IncluirAdicionais is set. The list is written straight into the SQL by inForString,
            // so it needs no parameters.
            var arrTipoMovimentoProduto = new List<string> {
                Movimento_Produto.TIPO.E.toStringDescription(),
                Movimento_Produto.TIPO.S.toStringDescription(),
            };

            // Used only by the IncluirAdicionais filter near the end of the WHERE clause.
            var arrTipoAdicional = new List<int> { Adicional.TIPO_ADICIONAL.Incremento.toInt(), Adicional.TIPO_ADICIONAL.Desconto.toInt() };

            // This flag on the table descriptor follows ExibirEstoque. The stock column, join and
            // group-by entry for the same option are appended later in the method.
            Rel.tbl.joinEstoqueAtual = parameter.ExibirEstoque;

            // A items count toward Qtde, but the Total expression below turns their value into 0.
            if (parameter.IncluirAdicionais) arrTipoMovimentoProduto.Add(Movimento_Produto.TIPO.A.toStringDescription());

            // Product columns plus two sums signed by the movement type. A movement of type S adds
            // its amount and any other type subtracts it, so selling 5 and getting 2 back gives
            // Qtde 3. Total follows the same rule on Valor_Final and skips A items. For example, a
            // sale of 100, a return of 30 and an additional item of 10 give a Total of 70.
            Rel.select = $@"{SqlField.get(() => Rel.tbl.ProdutoDR.Tipo)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_Ordenacao)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Codigo_EAN_Ordenacao)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Fracionado)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Utiliza_Mais_De_2_Casas_Decimais)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Qtde_Decimal)},
                           {SqlField.get(() => Rel.tbl.ProdutoDR.Preco_Decimal)},
                           {SqlField.get(() => Rel.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                           {SqlFunction.getSum(() => Rel.tbl.Qtde, field: "CASE " + SqlField.tableAndField(() => Rel.tbl.MovimentoDR.Tipo) + " WHEN 'S' THEN " + SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Qtde) + " ELSE " + SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Qtde) + " * - 1 END" )},
                           {SqlFunction.getSum(() => Rel.tbl.Total, field: "(CASE " + SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Tipo) + " WHEN 'A' THEN 0 ELSE (CASE " + SqlField.tableAndField(() => Rel.tbl.MovimentoDR.Tipo) + " WHEN 'S' THEN " + SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Valor_Final) + " ELSE " + SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Valor_Final) + " * - 1 END) END)")}
                           ";

            // Inner joins link each item to its movement and its product, so items without a
            // matching movement or product are left out of the report.
            Rel.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER,
                                    Rel.tbl.MovimentoDR.TABLE_ALIAS,
                                    () => Rel.tbl.Movimento_ProdutoDR.Movimento__Ide,
                                    () => Rel.tbl.MovimentoDR.Ide,
                                    tabelaAliasFrom: Rel.tbl.Movimento_ProdutoDR.TABLE_ALIAS) + $@"
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, Rel.tbl.ProdutoDR.TABLE_ALIAS, () => Rel.tbl.Movimento_ProdutoDR.Produto__Ide, () => Rel.tbl.ProdutoDR.Ide)}";
            // Picks the date column for the period filter and starts the WHERE clause with it.
            // Each case adds exactly two parameters, the start and the end of the range.
            switch (parameter.TipoData)
            {
                case Util.Enumerators.TipoData.Emissao:
                    {
                        // Emissao filters on the movement date. The start and end parameters are
                        // built from the same field with the IN and FN filter kinds, which pairs
                        // them with the bounds of the between clause.
                        Rel.where = $@"{SqlFilter.between(() => Rel.tbl.MovimentoDR.Data)}";
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Data, filter: SqlFilter.TIPO_FILTER.IN), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                        // Only Emissao moves the end date to endOfDay, so movements timed later on
                        // the last day are still inside the range.
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Data, filter: SqlFilter.TIPO_FILTER.FN), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                        break;
                    }
                    
                case Util.Enumerators.TipoData.Alteracao:
                    {
                        // Alteracao uses the same movement date column as Emissao but takes
                        // EndDate as it is given.
                        Rel.where = $@"{SqlFilter.between(() => Rel.tbl.MovimentoDR.Data)}";
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Data, filter: SqlFilter.TIPO_FILTER.IN), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Data, filter: SqlFilter.TIPO_FILTER.FN), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                        break;
                    }
                        
                case Util.Enumerators.TipoData.Efetivacao:
                    {
                        // Efetivacao filters on the item's own stock-posting date instead of the
                        // movement date.
                        Rel.where = $@"{SqlFilter.between(() => Rel.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data)}";
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, filter: SqlFilter.TIPO_FILTER.IN), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                        Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, filter: SqlFilter.TIPO_FILTER.FN), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                        break;
                    }
                        
                // Any other TipoData stops the report before a query is built.
                default: throw new ExceptionFP("Selecione um tipo de data válido");
            }


            // This text starts with AND, so it must come after the switch has set the date clause.
            // It keeps posted, not un-posted, not deleted movements whose operation type is in
            // Operacao.getTipoVndDev(), items of the chosen types, and products that are not
            // deleted.
            Rel.where += $@" AND {SqlFilter.equal(() => Rel.tbl.MovimentoDR.Efetivado)} AND
                                {SqlFilter.equal(() => Rel.tbl.MovimentoDR.Desefetivado)} AND
                                {SqlFilter.notEqual(() => Rel.tbl.MovimentoDR.Status)} AND
                                {SqlFilter.inForString(() => Rel.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev())} AND
                                {SqlFilter.inForString(() => Rel.tbl.Movimento_ProdutoDR.Tipo, arrTipoMovimentoProduto)} AND
                                {SqlFilter.notEqual(() => Rel.tbl.ProdutoDR.Status)}";

            // Values for the four placeholders above. The deleted status is given to the notEqual
            // clauses, so deleted movements and products are left out.
            Rel.param.AddRange(new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt())
            });

            // Filtros >>
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                // A branch code of zero means every branch is included.
                Rel.where += $@" AND {SqlFilter.equal(() => Rel.tbl.MovimentoDR.Filial__Codigo)}";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            // The classification filters below stack with AND, so each one that is set narrows the
            // result further; a zero code skips that level.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Classe)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Subclasse)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Grupo)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Familia)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }

            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                // Marca is matched by its unique identifier and is used only when that Ide is not
                // empty.
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Marca)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            if (parameter.Operacao.Any())
            {
                // The operation codes are written into the SQL as an IN list, so this filter adds
                // no parameter.
                Rel.where += $" AND ({SqlFilter.inForInt(() => Rel.tbl.MovimentoDR.Operacao__Codigo, parameter.listCodOperacao())})";
            }

            if (parameter.OperadorCaixa.Ide.isNotEmpty())
            {
                // Limits the report to movements made by the chosen cash operator.
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.MovimentoDR.Operador__Ide)})";
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Operador__Ide), SqlDbType.UniqueIdentifier, parameter.OperadorCaixa.Ide));
            }

            if (parameter.Produto.getCodigo.isNotEmpty())
            {
                Rel.where += $" AND ({SqlFilter.equal(() => Rel.tbl.ProdutoDR.Codigo)})";
                // Product code is an exact string match on the product's main code.
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Codigo),SqlDbType.VarChar, parameter.Produto.getCodigo));
            }

            // This clause is added to the whole WHERE clause, so it applies to every item row and
            // not only to A items.
            if (parameter.IncluirAdicionais)
                Rel.where += $" AND {SqlFilter.inForInt(() => Rel.tbl.Movimento_ProdutoDR.Adicional__Tipo, arrTipoAdicional)}";
            // <<

            Rel.groupby = $@"{SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_Ordenacao)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_Fabricante1)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_Fabricante2)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_EAN)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Codigo_EAN_Ordenacao)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Fracionado)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Utiliza_Mais_De_2_Casas_Decimais)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Preco_Decimal)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Qtde_Decimal)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Classe)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Subclasse)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Grupo)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Familia)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Marca)},
                            {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                            {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Tipo)}
                            ";


            // The supplier filter joins one Produto_Fornecedor row under the alias JOIN. The row
            // is picked by a TOP 1 subquery that matches on the grid code for products of type G
            // and on the plain product code otherwise. It also requires the chosen supplier and a
            // status other than deleted. Because TOP 1 allows at most one supplier link per item,
            // the join cannot repeat rows and inflate the sums.
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                Rel.join += $@"INNER JOIN {Rel.tbl.ProdutoDR.Produto_FornecedorDR.customTable_Alias("JOIN")} ON {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Ide, "JOIN")} = (SELECT TOP 1 {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Ide)} FROM {Rel.tbl.ProdutoDR.Produto_FornecedorDR.TABLE_ALIAS} WHERE (((CASE WHEN {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Tipo)} = '{Entity.Produto.TIPO.G.toStringDescription()}' THEN {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Produto__Codigo_Grade)} ELSE {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Produto__Codigo)} END) = (CASE WHEN {SqlField.tableAndField(() => Rel.tbl.ProdutoDR.Tipo)} = '{Entity.Produto.TIPO.G.toStringDescription()}' THEN {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Produto__Codigo_Grade)} ELSE {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.Produto__Codigo)} END)) 
                                        AND {SqlFilter.equal(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide)}
                                        AND {SqlFilter.notEqual(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Status)}))";

                // The same supplier and status conditions are checked again on the joined JOIN row
                // in the outer WHERE clause.
                Rel.where += $@" AND {SqlFilter.equal(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide, "JOIN")} 
                                AND {SqlFilter.notEqual(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Status, "JOIN")}";

                // The JOIN-prefixed names feed the outer WHERE conditions and the plain names feed
                // the subquery, so both pairs must be added.
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide, "JOIN"), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Status, "JOIN"), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.ProdutoDR.Produto_FornecedorDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }

            // Stock adds the current quantity for the item's product, branch and grid. The join is
            // inner, so items with no stock record drop out of the report. The stock column is
            // grouped so it can sit beside the sums.
            if (parameter.ExibirEstoque)
            {
                Rel.select += $", {SqlField.get(() => Rel.tbl.EstoqueAtualDR.Qtde)}";
                Rel.join += SqlJoin.join(SqlJoin.TIPO_JOIN.INNER,
                                     Rel.tbl.EstoqueAtualDR.TABLE_ALIAS,
                                     new List<System.Linq.Expressions.Expression<Func<int>>> { () => Rel.tbl.Movimento_ProdutoDR.Produto__Ide, () => Rel.tbl.MovimentoDR.Filial__Codigo, () => Rel.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide },
                                     new List<System.Linq.Expressions.Expression<Func<int>>> { () => Rel.tbl.EstoqueAtualDR.Produto__Ide, () => Rel.tbl.EstoqueAtualDR.Filial, () => Rel.tbl.EstoqueAtualDR.ProdutoGrade__Ide });

                Rel.groupby += $", {SqlField.tableAndField(() => Rel.tbl.EstoqueAtualDR.Qtde)}";
            }

            // PIS/COFINS mode shows one CST per row: PIS_COFINS_ST when it differs from the
            // empty-string parameter, otherwise PIS_CST when that is not empty, and otherwise
            // COFINS_CST.
            if (parameter.PisCofinsCst.isNotEmpty())
            {
                Rel.tbl.includePisCofins = true;
                Rel.select += $", {SqlFunction.iif(SqlFilter.notEqual(() => Rel.tbl.Movimento_ProdutoDR.PIS_COFINS_ST), SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.PIS_COFINS_ST), SqlFunction.iif(SqlFilter.notEqual(() => Rel.tbl.Movimento_ProdutoDR.PIS_CST), SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.PIS_CST), SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.COFINS_CST)))} AS {SqlField.asTableAndField(() => Rel.tbl.Movimento_ProdutoDR.PIS_COFINS_ST)}";
                // A first element of zero means no CST filter. Otherwise a row is kept when any of
                // its three CST columns is in the list.
                if (parameter.PisCofinsCst.First().isNotZero())
                {
                    Rel.where += $@" AND ({SqlFilter.inForInt(() => Rel.tbl.Movimento_ProdutoDR.PIS_COFINS_ST, parameter.PisCofinsCst)}
                                    OR {SqlFilter.inForInt(() => Rel.tbl.Movimento_ProdutoDR.PIS_CST, parameter.PisCofinsCst)}
                                    OR {SqlFilter.inForInt(() => Rel.tbl.Movimento_ProdutoDR.COFINS_CST, parameter.PisCofinsCst)})";
                }

                // Empty-string values for the notEqual tests inside the select expression above.
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Movimento_ProdutoDR.PIS_COFINS_ST), SqlDbType.VarChar, string.Empty));
                Rel.param.Add(SqlDbParameter.create(SqlFilter.get(() => Rel.tbl.MovimentoDR.Movimento_ProdutoDR.PIS_CST), SqlDbType.VarChar, string.Empty));
                // Grouping by all three CST columns splits a product into one row per CST
                // combination.
                Rel.groupby += $@", {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.PIS_COFINS_ST)}
                                 , {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.PIS_CST)}
                                 , {SqlField.tableAndField(() => Rel.tbl.Movimento_ProdutoDR.COFINS_CST)}";
            }

            // Runs the query. All select, join, where, group-by and parameter text must be
            // complete before this call.
            var listReport = Rel.listVendasProdutos();

            // Grid details are loaded only when at least one row has a grid Ide.
            if (listReport.Any(i => i.Movimento_Produto.ProdutoGrade__Ide.isNotEmpty()))
            {
                var listWithGrid = listReport.Where(i => i.Movimento_Produto.ProdutoGrade__Ide.isNotEmpty()).ToList();
                // GroupBy followed by First gives each grid Ide once, so listByIde is called a
                // single time with distinct ids.
                var ides = listWithGrid.GroupBy(i => i.Movimento_Produto.ProdutoGrade__Ide).Select(i => i.First().Movimento_Produto.ProdutoGrade__Ide).ToList();
                var listGrade = ProdutoGradeBLL.listByIde(ides);

                // A grid Ide that finds no match gets an empty ProdutoGrade, so SelectedGrade is
                // never null on grid rows.
                foreach (var relatorioVenda in listWithGrid)
                    relatorioVenda.Produto.SelectedGrade = listGrade.FirstOrDefault(i => i.Ide.Equals(relatorioVenda.Movimento_Produto.ProdutoGrade__Ide)) ?? new ProdutoGrade();

            }


            // Sorting is done in memory. Quantidade and Total sort from highest to lowest, and
            // Codigo and Nome sort A to Z. Any other Ordem keeps the order the DAL returned.
            if (parameter.Ordem.Equals(RelVendaProdutoParameter.ORDEM_REL_VENDA.Quantidade))
                listReport = listReport.OrderByDescending(i => i.Qtde).ToList();
            else if (parameter.Ordem.Equals(RelVendaProdutoParameter.ORDEM_REL_VENDA.Total))
                listReport = listReport.OrderByDescending(i => i.Total).ToList();
            else if (parameter.Ordem.Equals(RelVendaProdutoParameter.ORDEM_REL_VENDA.Codigo))
                listReport = listReport.OrderBy(i => i.Produto.getCodigo_PadraoFilialOrdenado).ToList();
            else if (parameter.Ordem.Equals(RelVendaProdutoParameter.ORDEM_REL_VENDA.Nome))
                listReport = listReport.OrderBy(i => i.Produto.getNome).ToList();

            // Rows carry signed sums, so a product with more returns than sales shows a negative
            // Qtde and Total.
            return listReport;
        }
    }
}
