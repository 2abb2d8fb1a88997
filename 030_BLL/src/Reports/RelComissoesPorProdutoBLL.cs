/*
 * Builds and runs a grouped SQL query that totals signed quantity, value and commission for each
 * product and grade, then fills in grade details and sorts the rows in memory. The static list
 * method fills the select, join, where, param and groupby strings of one RelComissoesPorProdutoDAL
 * instance and then calls listJoinGroupBy, so every clause and its parameters must be set before
 * that call. Optional filters are appended to where together with their SqlParameters, driven by
 * the fields of RelComissaoPorProdutoParameter. After the query, grade products get their
 * ProdutoGrade from ProdutoGradeBLL.listByIde, unmatched grade rows are dropped, and the list is
 * ordered by parameter.OrderBy.
 */
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Linq;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelComissoesPorProdutoBLL
    {
        /// <summary>
        /// Returns one RelComissoesPorProduto per product and grade, with Qtde, Valor, Comissao and
        /// ComissaoVendedor2 summed over the matching movement items.
        /// </summary>
        public static List<RelComissoesPorProduto> list(RelComissaoPorProdutoParameter parameter)
        {
            // A new DAL per call holds the query parts as strings, so nothing is shared between
            // calls.
            var db = new RelComissoesPorProdutoDAL();
            // Every non-aggregated column here must also appear in groupby below. The sums are
            // signed: an item whose movement Tipo is 'S' adds, any other Tipo subtracts, so a sale
            // of 5 units and a return of 2 give Qtde 3.
            db.select = @$"{SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Tipo)},
                           {SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} WHEN 'S' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} ELSE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END")},
                           {SqlFunction.getSum(() => db.tbl.Valor, null, null, $"CASE {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} WHEN 'S' THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} ELSE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END")}
                            ";

            // The commission columns depend on which seller slot is paid. If VendedoresForComissao
            // matches none of the three values, neither commission column is added to the select.
            if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Venda.toInt()))
            {
                // Venda sums the first seller's Comissao, signed by comparing Tipo with the Tipo
                // parameter added below, which holds the SAIDA description. The second seller's
                // column is a constant 0.0 sum.
                db.select += $@", {SqlFunction.getSum(() => db.tbl.Comissao, null, null, $"{SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao)} * {SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo), "1", "-1")}")},
                                  {SqlFunction.getSum(() => db.tbl.ComissaoVendedor2, null, null, "0.0")}";
            }
            else if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Fatura.toInt()))
            {
                // Fatura mirrors Venda: Comissao is zero and ComissaoVendedor2 is the signed sum
                // of the second seller's commission.
                db.select += $@", {SqlFunction.getSum(() => db.tbl.Comissao, null, null, "0.0")},
                                  {SqlFunction.getSum(() => db.tbl.ComissaoVendedor2, null, null, $"{SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ComissaoVendedor2)} * {SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo), "1", "-1")}")}";
            }
            else if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Ambos.toInt()))
            {
                // For Ambos, each commission counts only on items where that slot's seller equals
                // the requested Vendedor.Ide. Other items multiply by 0, so a row where the seller
                // is only Vendedor2 adds nothing to Comissao.
                db.select += $@", {SqlFunction.getSum(() => db.tbl.Comissao, null, null, $"{SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao)} * {SqlFunction.iif(SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide), SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo), "1", "-1"), "0")}")},
                                  {SqlFunction.getSum(() => db.tbl.ComissaoVendedor2, null, null, $"{SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ComissaoVendedor2)} * {SqlFunction.iif(SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide), SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo), "1", "-1"), "0")}")}";
            }

            // The INNER join keeps only items that have a movement header. The LEFT join keeps
            // items whose product row is missing, with null product columns.
            db.join = @$"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "")}
                        ";

            // Base filters: the report's branch, effective and not un-effected movements, a status
            // other than Excluido, and the operation and item types from the listed sets. The
            // equal and notEqual placeholders are bound by the parameters created next.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida())}";

            // The seller and Tipo parameters are always created, even when where does not use
            // them, because the select's iif expressions reference them. Parameter names come from
            // SqlFilter.get, matching the placeholders that SqlFilter.equal writes.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription())
             };

            // The seller filter is applied only for a non-empty Vendedor.Ide and reuses the seller
            // parameters already in the list, so nothing is added to param here.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Venda.toInt()))
                {
                    db.where += $@" AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide)}";
                }
                else if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Fatura.toInt()))
                {
                    db.where += $@" AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide)}";
                }
                else if (parameter.VendedoresForComissao.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Ambos.toInt()))
                {
                    // The parentheses keep the OR from binding with the preceding AND conditions,
                    // which would otherwise return rows from other sellers.
                    db.where += $@" AND ({SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide)} OR {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide)})";
                }
            }

            // The IN and FN suffixes give the two bounds of one column distinct parameter names.
            // If TipoData matches none of the three values, no date filter is applied.
            if (parameter.TipoData.Equals(Util.Enumerators.TipoData.Emissao))
            {
                db.where += $@" AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                // endOfDay moves the upper bound to the end of the last day, so movements later on
                // that day are included for Emissao.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.Entregue))
            {
                // Entregue filters the same movement Data column but passes EndDate as given.
                db.where += $@" AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(Util.Enumerators.TipoData.Efetivado))
            {
                // Efetivado filters on the item's stock-effective date rather than on the movement
                // date.
                db.where += $@" AND {SqlFilter.between(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, null, "IN", "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }

            // Each classification filter is independent and is skipped when its code is zero. The
            // clause and its parameter are always added together and must stay paired.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Classe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }
            if(parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }
            if(parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }
            if(parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Familia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }
            // Marca is identified by Ide rather than by code, so emptiness rather than zero
            // disables it.
            if(parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Marca)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            if(parameter.Produto.Ide.isNotEmpty())
            {
                // Filtering by product also pins the grade to SelectedGrade.Ide, so a chosen
                // product returns only its selected grade row.
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Produto__Ide)} AND {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Produto__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.SelectedGrade.Ide));
            }

            // A zero TipoItem skips the filter entirely. Produto accepts any type in
            // getTipoProduto, while Servico compares Tipo with the SERVICO description through a
            // parameter.
            if (parameter.TipoItem.isNotZero())
            {
                if (parameter.TipoItem.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.TipoItemFiltroProdutoServico.Produto.toInt()))
                {
                    db.where += $@" AND {SqlFilter.inForString(() => db.tbl.ProdutoDR.Tipo, Entity.Produto.getTipoProduto())}";
                }
                else if(parameter.TipoItem.Equals(Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.TipoItemFiltroProdutoServico.Servico.toInt()))
                {
                    db.where += $@" AND {SqlFilter.equal(() => db.tbl.ProdutoDR.Tipo)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Tipo), SqlDbType.VarChar, Entity.Produto.TIPO.SERVICO.toStringDescription()));
                }
            }

            // This must list the same non-aggregated columns as the select, in table-qualified
            // form. Adding a column to one without the other makes the SQL invalid.
            db.groupby = @$"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Ordenacao)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN_Ordenacao)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Tipo)},
                            {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)}";

            // No SQL ordering is used, because the rows are sorted in memory after the grade
            // filtering.
            db.orderby = string.Empty;

            // Runs the joined, grouped query built from the strings above and maps each row to a
            // RelComissoesPorProduto.
            List<RelComissoesPorProduto> list = db.listJoinGroupBy();

            // Grade details are not part of the query, so they are fetched in a second step, only
            // when at least one row is a grade product.
            if (list.Any(i => i.Produto.isGrade()))
            {
                var listGrade = list.Where(i => i.Produto.isGrade()).ToList();

                // GroupBy plus First collects distinct grade Ides, so one listByIde call covers
                // all rows. For example, three rows over two grades make a single lookup of two
                // Ides.
                var listProdutoGrade = ProdutoGradeBLL.listByIde(listGrade.GroupBy(i => i.Movimento_Produto__ProdutoGrade__Ide).Select(i => i.First().Movimento_Produto__ProdutoGrade__Ide).ToList());

                foreach (var pg in listProdutoGrade)
                {
                    // Several rows can share a grade Ide, and each of them receives the same
                    // ProdutoGrade instance.
                    foreach (var i in listGrade.Where(i => i.Movimento_Produto__ProdutoGrade__Ide.Equals(pg.Ide)))
                        i.Produto.SelectedGrade = pg;
                }

                // Grade products whose SelectedGrade still has an empty Codigo after the
                // assignment are dropped from the report.
                list.RemoveAll(i => i.Produto.isGrade() && i.Produto.SelectedGrade.Codigo.isEmpty());
            }

            // Quantidade and Valor sort descending, while Codigo and Descricao sort ascending. Any
            // other OrderBy keeps the order returned by the query, which has no ORDER BY.
            if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelComissaoParameter.ORDEM.Quantidade.toInt()))
                list = list.OrderByDescending(i => i.Qtde).ToList();
            else if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelComissaoParameter.ORDEM.Valor.toInt()))
                list = list.OrderByDescending(i => i.Valor).ToList();
            else if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelComissaoParameter.ORDEM.Codigo.toInt()))
                list = list.OrderBy(i => i.Produto.getCodigo_PadraoFilialOrdenado).ToList();
            else if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelComissaoParameter.ORDEM.Descricao.toInt()))
                list = list.OrderBy(i => i.Produto.getNome).ToList();

            // The returned list holds one row per product and grade left after the grade filter,
            // sorted as chosen above.
            return list;
        }
    }
}
