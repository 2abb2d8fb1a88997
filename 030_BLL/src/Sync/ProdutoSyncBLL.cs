/*
 * Queries local products for a sync process through ProdutoDAL. One method looks for other,
 * non-deleted products that share a code with any product in a given list. It matches on Codigo
 * plus at most one further code chosen by the logged-in branch's priority setting. Two more
 * methods share a filter on Ultima_Alteracao inside a date range, optionally limited to rows whose
 * SaveWeb bit is false, and return the total and one page ordered by Id. The last passes table,
 * field and key names from the input model to the DAL's generic update-table listing.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Util.Collections;
using DAL;
using Entity;
using System.Data;
using Util.CustomClasses;
using Util.Enumerators;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    class ProdutoSyncBLL
    {
        public static List<Produto> exitsListCodigosDuplicadosForWeb(List<Produto> listProdutos)
        {
            // An empty list returns a new empty list without touching the database, so the OR
            // chain below never runs with no terms.
            if (listProdutos.isEmpty()) return new List<Produto>();
            var db = new ProdutoDAL();
            int cont = 0;

            // Each product adds one parenthesised group, joined to the previous one by OR. The
            // counter goes into every parameter name so groups don't collide; for example, the
            // second product binds names suffixed produto2.
            foreach (var item in listProdutos)
            {
                if (cont.isGreaterThanZero()) db.where += " OR ";
                cont++;
                // The group requires a different Ide, a Status other than Apagado and a matching
                // Codigo. The inner parenthesis stays open so one branch below can add an OR on a
                // further code before closing both with '))'.
                db.where += $@"({SqlFilter.notEqual(() => db.tbl.Ide, null, $"produto{cont}")} AND
                                {SqlFilter.notEqual(() => db.tbl.Status, null, $"produto{cont}")} AND
                                ({SqlFilter.equal(() => db.tbl.Codigo, null, $"produto{cont}")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"produto{cont}"), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"produto{cont}"), SqlDbType.VarChar, item.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"produto{cont}"), SqlDbType.Int, Registro.Status.Apagado.toInt()));

                // Only the first true priority, checked in the order Fabricante1, Fabricante2,
                // EAN, adds its code. With none, the group closes matching on Codigo alone, e.g.
                // (Ide <> .. AND Status <> .. AND (Codigo = ..)).
                if (Login.get.Filial.isPriorizarCodigoFabricante1())
                {
                    db.where += $@" OR {SqlFilter.equal(()=>db.tbl.Codigo_Fabricante1, null, $"produtoFabricante1{cont}")}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante1, null, $"produtoFabricante1{cont}"), SqlDbType.VarChar, item.Codigo_Fabricante1));
                }
                else if (Login.get.Filial.isPriorizarCodigoFabricante2())
                {
                    db.where += $@" OR {SqlFilter.equal(() => db.tbl.Codigo_Fabricante2, null, $"produtoFabricante2{cont}")}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante2, null, $"produtoFabricante2{cont}"), SqlDbType.VarChar, item.Codigo_Fabricante2));
                }
                else if (Login.get.Filial.isPriorizarCodigoEan())
                {
                    db.where += $@" OR {SqlFilter.equal(() => db.tbl.Codigo_EAN, null, $"produtoEan{cont}")}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN, null, $"produtoEan{cont}"), SqlDbType.VarChar, item.Codigo_EAN));
                }
                else db.where += "))";
            }

            return db.list();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoDAL();
            // Same range filter and SaveWeb option as listRegistrosToSync, so the count matches
            // the rows that paging over that method returns.
            db.where = SqlFilter.between(() => db.tbl.Ultima_Alteracao);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<Produto> listRegistrosToSync(DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoDAL();
            db.where = SqlFilter.between(() => db.tbl.Ultima_Alteracao);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataSync.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Ordering by Id keeps pages stable as skip advances by take.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new ProdutoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
