/*
 * Reads the current stock table for product searches, for the logged-in branch's listing, and for
 * batched sync paging. The first two methods build SQL text and its parameters separately on a DAL
 * instance. Each filter placeholder must have a parameter created from the same column, so where
 * and param have to change together. fillGradeList post-processes joined rows by attaching grade
 * objects and dropping grade products that cannot be resolved. listByBridge instead filters with
 * an expression and pages by the sync window.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// The stock of each product in each of the branches (its grades added together), for the
        /// product search's "Estoque.{branch}" columns; a product with no stock row in a branch
        /// has no entry for it.
        /// </summary>
        public static List<Entity.Models.View.EstoqueAtualViewModels.EstoqueProdutoSearchViewModel> listEstoquePorFilial(List<Guid> produtos, List<int> filiais)
        {
            // Returning early skips the database call and never hands an empty IN list to the
            // filter builders.
            if (produtos.isEmpty() || filiais.isEmpty())
                return new List<Entity.Models.View.EstoqueAtualViewModels.EstoqueProdutoSearchViewModel>();

            var db = new DAL.Estoque_AtualDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtos) + " AND " +
                       SqlFilter.inForInt(() => db.tbl.Filial, filiais) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            // This single parameter serves the notEqual status filter, so rows marked Apagado are
            // excluded.
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()) };

            // Summing per product and branch merges grade rows; e.g. grades with 3 and 5 units in
            // branch 1 yield one entry with Qtde 8.
            return db.list()
                     .GroupBy(i => new { i.Produto__Ide, i.Filial })
                     .Select(g => new Entity.Models.View.EstoqueAtualViewModels.EstoqueProdutoSearchViewModel { Produto__Ide = g.Key.Produto__Ide, Filial = g.Key.Filial, Qtde = g.Sum(i => i.Qtde) })
                     .ToList();
        }

        public static List<Estoque_Atual> listByFilial()
        {
            var db = new DAL.Estoque_AtualDAL();
            // The select lists both the stock and product fields so the join fills objProduto on
            // each row.
            db.select = db.tbl.allFields() +", "+ db.tbl.ProdutoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.equal<int>(() => db.tbl.Filial) + " AND\r\n                          " +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + " AND\r\n                          " +
                       SqlFilter.notEqual<int>(() => db.tbl.ProdutoDR.Status) + " AND\r\n                          " +
                       SqlFilter.equal<int>(() => db.tbl.ProdutoDR.Bloqueado) + " AND \r\n                          " +
                       SqlFilter.equal<int>(() => db.tbl.ProdutoDR.Fator) + " AND\r\n                          " +
                       SqlFilter.notEqual<int>(() => db.tbl.Qtde) + "\r\n                            ";
            db.param = new List<SqlParameter> {SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, Login.get.Filial.Codigo),
                                               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()),
                                               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()),
                                               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoDR.Bloqueado), System.Data.SqlDbType.Bit, false),
                                               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoDR.Fator), System.Data.SqlDbType.Decimal, 0),
                                               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Qtde), System.Data.SqlDbType.Int, 0)
            };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.ProdutoDR.Nome) ?? "";

            return fillGradeList(db.listJoinOrderBy());
        }

        static List<Estoque_Atual> fillGradeList(List<Estoque_Atual> lo)
        {
            // Grades are only looked up when at least one row carries a grade id.
            if (lo.Any(i => i.ProdutoGrade__Ide.isNotEmpty()))
            {
                var loGrade = lo.Where(i => i.ProdutoGrade__Ide.isNotEmpty()).ToList();
                // One code per distinct grade id is taken from the first row having it, so each
                // grade is fetched once.
                var loGradeAux = ProdutoGradeBLL.listByCodigosGrade(loGrade.GroupBy(i => i.ProdutoGrade__Ide).Select(i => i.First().Produto__Codigo_Grade).ToList());
                foreach (var pg in loGradeAux) foreach (var item in loGrade.Where(i => i.ProdutoGrade__Ide.Equals(pg.Ide))) item.objProduto.SelectedGrade = pg;
            }
            // Removing the unresolved rows afterwards means a grade product without a matched
            // grade code never reaches the caller.
            lo.RemoveAll(i => i.objProduto.isGrade() && (i.ProdutoGrade__Ide.isEmpty() || i.objProduto.SelectedGrade.Codigo.isEmpty()));
            return lo;
        }

        public static List<Estoque_Atual> listByBridge()
        {
            Expression<Func<Estoque_Atual, bool>> specification = null;
            specification = i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate;
            // In multi-store mode every branch except 0 is included; otherwise only the logged-in
            // branch.
            specification = Login.get.Bridge.isMultiLoja ? Utility.And(specification, i => i.Filial != 0) : Utility.And(specification, i => i.Filial == Login.get.Filial.Codigo);

            // The Id tiebreak keeps the order fixed across pages when several rows share the same
            // change date.
            return db.Get(specification).OrderBy(i => i.Data_Alteracao).ThenBy(i => i.Id).Skip(BridgeBLL.SKIP).Take(BridgeBLL.TAKE).ToList();
        }
    }
}
