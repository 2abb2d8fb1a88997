/*
 * Builds and runs a current-stock inventory query for products across a chosen list of branches,
 * then attaches grade data to the rows it returns. The single static method fills the select,
 * where, param, join and orderby fragments of a DAL object. For each filter the parameter object
 * turns on, it appends an AND clause together with a matching named SQL parameter, so each clause
 * and its parameter must be added as a pair. After `listJoinOrderBy` runs the query, rows with a
 * grade id get their product's `SelectedGrade` set from one batch lookup, and grade products left
 * without a grade id are removed.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL
{
    public class InventarioProdutoPorMultiplasFiliaisBLL
    {
        /// <summary>
        /// Returns one row per product/stock combination that passes the filters, ordered by
        /// `Codigo_Ordenacao`; every optional filter is skipped when its input holds a zero, empty
        /// or default value.
        /// </summary>
        public static List<Entity.Reports.EstoqueRelatorio.ProdutoRelatorio.InventarioProdutoPorMultiplasFiliaisRelatorio> list(Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter.InventarioProdutoPorMultiplasFiliaisParameter parameter)
        {
            
            DAL.RelatorioDAL.EstoqueRelatorioDAL.ProdutoRelatorioDAL.InventarioProdutoPorMultiplasFiliaisRelatorioDAL db = new DAL.RelatorioDAL.EstoqueRelatorioDAL.ProdutoRelatorioDAL.InventarioProdutoPorMultiplasFiliaisRelatorioDAL();

            // Product columns plus the branch, grade id and quantity from the current-stock table;
            // the post-processing below depends on `ProdutoGrade__Ide` being selected here.
            db.select = @$"{DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Tipo)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Fracionado)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.ProdutoDR.Qtde_Decimal)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.Estoque_AtualDR.Filial)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide)},
                           {DALCore.Databases.SqlRecords.SqlField.get(() => db.tbl.Estoque_AtualDR.Qtde)}
                        ";
            // Base conditions that always apply: both product and stock status must differ from
            // `Status.ANY`, and the stock branch must be in `parameter.listCodigoFilial()`.
            db.where = @$"{DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)} AND
                          {DALCore.Databases.SqlRecords.SqlFilter.inForInt(() => db.tbl.Estoque_AtualDR.Filial, parameter.listCodigoFilial())} AND
                          {DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}
                         ";
            // Parameters for the two status tests in the base where clause, both bound to
            // `Status.ANY` as an int.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Estoque_AtualDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
            };
            // The `?? string.Empty` keeps `join` non-null, because the no-sale filter further down
            // concatenates more SQL onto it.
            db.join = DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.Estoque_AtualDR.Produto__Ide, db.tbl.ProdutoDR.TABLE_ALIAS) ?? string.Empty;
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Codigo_Ordenacao) ?? string.Empty;

            // Classification filters (class, subclass, group, family) use integer codes where zero
            // means "not chosen", so each equality clause and its parameter are added only for a
            // nonzero code.
            if (parameter.ClassificacaoCollection.Classe.Codigo.isNotZero())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Classe, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Classe), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Classe.Codigo));
            }

            if (parameter.ClassificacaoCollection.Subclasse.Codigo.isNotZero())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Subclasse.Codigo));
            }

            if (parameter.ClassificacaoCollection.Grupo.Codigo.isNotZero())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Grupo.Codigo));
            }

            if (parameter.ClassificacaoCollection.Familia.Codigo.isNotZero())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Familia, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Familia), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Familia.Codigo));
            }

            // Brand and market classification are matched by Guid, so their filters are skipped
            // when the Guid is empty instead of zero.
            if (parameter.ClassificacaoCollection.Marca.Ide.isNotEmpty())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Marca, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Marca), System.Data.SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Marca.Ide));
            }

            if (parameter.ClassificacaoMercadologica.Ide.isNotEmpty())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.ClassificacaoMercadologica.Ide));
            }

            // When `Zerado` is set, quantity is tested as not equal to 0, which drops stock rows
            // whose quantity is exactly zero; the "ZERADO" suffix ties the clause to its
            // parameter.
            if (parameter.Zerado)
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Qtde, null, @$"ZERADO")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Estoque_AtualDR.Qtde, "ZERADO"), System.Data.SqlDbType.Decimal, 0));
            }

            // The registration start date is cut to midnight, so a start of the 3rd at 15:00 still
            // includes products registered early on the 3rd.
            if (parameter.DataCadastro.StartDate.isNotDefaultDate())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.greaterEqual(() => db.tbl.ProdutoDR.Data_Cadastro, null, "IN")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Data_Cadastro, "IN"), System.Data.SqlDbType.DateTime, parameter.DataCadastro.StartDate.Date));
            }

            // The end date is moved to the end of its day, so an end of the 10th at 09:00 includes
            // products registered at any time on the 10th.
            if (parameter.DataCadastro.EndDate.isNotDefaultDate())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.lessEqual(() => db.tbl.ProdutoDR.Data_Cadastro, null, "FN")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Data_Cadastro, "FN"), System.Data.SqlDbType.DateTime, parameter.DataCadastro.EndDate.Date.endOfDay()));
            }

            // Both quantity bounds are added together as soon as either `StartInt` or `EndInt` is
            // nonzero; the "IN" and "FN" suffixes keep the two parameters on the same column
            // apart.
            if (parameter.QtdeRange.StartInt.isNotZero() || parameter.QtdeRange.EndInt.isNotZero())
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.greaterEqual(() => db.tbl.Estoque_AtualDR.Qtde, null, "IN")}
                                AND {DALCore.Databases.SqlRecords.SqlFilter.lessEqual(() => db.tbl.Estoque_AtualDR.Qtde, null, "FN")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Estoque_AtualDR.Qtde, null, "IN"), System.Data.SqlDbType.Decimal, parameter.QtdeRange.StartInt));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Estoque_AtualDR.Qtde, null, "FN"), System.Data.SqlDbType.Decimal, parameter.QtdeRange.EndInt));
            }

            // "No sales in period" filter, used only when a start date is given. It works as an
            // anti-join: stock rows are left-joined to qualifying sale movements, and only rows
            // that found no match are kept.
            if (parameter.DataSemVenda.StartDate.isNotDefaultDate())
            {
                // With no end date, the sales window runs up to today's date.
                System.DateTime endDate = parameter.DataSemVenda.EndDate.isNotDefaultDate() ? parameter.DataSemVenda.EndDate.Date : System.DateTime.Now.Date;
                // The date window, the sale operation type and both stock flags sit inside the ON
                // clause, not the WHERE clause. This way a product without a qualifying sale still
                // yields a row with nulls, which the null test below then keeps. The match uses
                // both product id and grade id, so each grade is judged on its own sales.
                db.join = @$"{db.join}LEFT JOIN ({db.tbl.Movimento_ProdutoDR.TABLE_ALIAS} INNER JOIN {db.tbl.MovimentoDR.TABLE_ALIAS} ON ({DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Movimento__Ide)} = {DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)} AND {DALCore.Databases.SqlRecords.SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "VNDIN", "VNDFN")} AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao, null, null, false, null, false)} AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque, null, null, false, null, false)} AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Desefetivado_Estoque, null, null, false, null, false)})) ON {DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)} = {DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Produto__Ide)} AND {DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide)} = {DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide)}";
                // The window bounds use the "VNDIN"/"VNDFN" suffixes that `betweenOnlyDate` was
                // given above.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Data, "VNDIN"), System.Data.SqlDbType.DateTime, parameter.DataSemVenda.StartDate.Date));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Data, "VNDFN"), System.Data.SqlDbType.DateTime, endDate));
                // The operation type is compared as the description string of `TIPO.VENDA`, not as
                // a number.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), System.Data.SqlDbType.VarChar, Entity.Operacao.TIPO.VENDA.toStringDescription()));
                // Only movements already applied to stock (`Efetivado_Estoque` true) and not
                // reversed (`Desefetivado_Estoque` false) count as sales.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque), System.Data.SqlDbType.Bit, true));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Desefetivado_Estoque), System.Data.SqlDbType.Bit, false));
                // A null movement product id means the left join found no sale in the window for
                // that product and grade.
                db.where = @$"{db.where} AND ({DALCore.Databases.SqlRecords.SqlFilter.isNull(() => db.tbl.Movimento_ProdutoDR.Produto__Ide)})";
            }

            // Unless inactive products are requested, only products with `Inativo` equal to false
            // are returned.
            if (!parameter.Inativo)
            {
                db.where += $@" AND {DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo, null, null, false, null, false)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, false));
            }

            // Runs the assembled query; the two table callbacks build the row index and fill each
            // report row's product and stock data.
            List<Entity.Reports.EstoqueRelatorio.ProdutoRelatorio.InventarioProdutoPorMultiplasFiliaisRelatorio> list = db.listJoinOrderBy(db.tbl.buildIndexProdutoAndEstoque, db.tbl.fillProdutoAndEstoque);
            // Grade lookup runs only if at least one row carries a grade id, which avoids a
            // needless call when no product has grades.
            if (list.Any(i => i.ProdutoGrade__Ide.isNotEmpty()))
            {
                List<Entity.Reports.EstoqueRelatorio.ProdutoRelatorio.InventarioProdutoPorMultiplasFiliaisRelatorio> hasGradeList = list.Where(i => i.ProdutoGrade__Ide.isNotEmpty()).ToList();
                // `GroupBy` followed by `First` removes duplicate grade ids, so
                // `ProdutoGradeBLL.listByIde` receives each id once even when the same grade
                // appears in several branches.
                List<Entity.ProdutoGrade> listGrade = ProdutoGradeBLL.listByIde(hasGradeList.GroupBy(i => i.ProdutoGrade__Ide).Select(i => i.First().ProdutoGrade__Ide).ToList());
                // Every row with a matching grade id gets the same `ProdutoGrade` instance as its
                // `SelectedGrade`, for example one instance shared by three branch rows.
                foreach (Entity.ProdutoGrade pg in listGrade)
                    foreach (Entity.Reports.EstoqueRelatorio.ProdutoRelatorio.InventarioProdutoPorMultiplasFiliaisRelatorio i in hasGradeList.Where(i => i.ProdutoGrade__Ide.Equals(pg.Ide)))
                        i.Produto.SelectedGrade = pg;

            }

            // A product that uses grades but came back with an empty grade id cannot be tied to a
            // specific grade, so its row is dropped; products without grades are kept whatever
            // their grade id.
            list.RemoveAll(i => i.Produto.isGrade() && i.ProdutoGrade__Ide.isEmpty());
            return list;
        }
    }
}
