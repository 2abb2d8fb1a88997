/*
 * Selects ProdutoPreco rows changed within a date range for local-to-web sync, optionally keeping
 * only rows with SaveWeb false. It pages them in Id order and counts them with the same filter,
 * and it passes table-update requests to the DAL. existsListCodigoDuplicadoForWeb checks a batch
 * of incoming prices against the table. It returns stored rows that share an item's Produto__Ide
 * and TabelaPreco__Ide, have a different Ide and are not Inativo. Every method uses a fresh DAL
 * instance.
 */
using Entity;
using DAL;
using Util.Extensions;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using Util.CustomClasses;
using static Util.Enumerators.Registro;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    internal class ProdutoPrecoSyncBLL
    {
        //Registros para envio para a web,
        //lados: Local para Web
        //não verifica se foi importado pois nem sempre terá preço.

        public static List<Entity.ProdutoPreco> listRegistrosToSync(DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoPrecoDAL();

            // =======================
            //Where principal
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            // The IN and FN suffixes match those given to between, so dataSync.StartDate and
            // EndDate fill the two date placeholders.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataSync.EndDate)
            };

            // =======================
            //Where
            if (apenasAlteracaoLocal)
            {
                // This is added with AND after the date range, and its parameter is appended
                // rather than replacing the list.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            //Orderby
            //sempre tem que ser por pk para não dar problema de repetição na paginação
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id, null) ?? "";

            // ================================
            //Pagination
            db.take = take;
            db.skip = skip;

            // Ordering by the unique Id keeps pages from repeating or skipping rows between calls.
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter as listRegistrosToSync, so the total agrees with the pages it
        /// returns. Change both together.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoPrecoDAL();

            // =======================
            //Where principal
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // =======================
            //Where
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new ProdutoPrecoDAL();
            // The table, field and key names come from the input model, and take and skip are
            // passed to the DAL.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        public static List<Entity.ProdutoPreco> existsListCodigoDuplicadoForWeb(List<Entity.ProdutoPreco> listProdutoPreco)
        {
            // An empty input returns an empty list without querying, so the method never runs with
            // an empty where built from no items.
            if (listProdutoPreco.isEmpty())
                return new List<Entity.ProdutoPreco>();

            var db = new ProdutoPrecoDAL();
            // i is incremented before use, so the suffixes run produtoPreco1, produtoPreco2 and so
            // on. Each item's parameters get distinct names.
            var i = 0;

            foreach (var item in listProdutoPreco)
            {
                // From the second item on, a new group is joined with OR. For two items the result
                // is group1 OR group2, so a row matching either item is returned.
                if (i.isGreaterThanZero())
                    db.where += " OR ";

                i += 1;
                // Within one group, all four conditions are joined with AND. A match is another
                // record, with an Ide different from the item's, for the same product and price
                // table that is not inactive.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"produtoPreco{i}") + " AND " +
                            SqlFilter.equal(() => db.tbl.Produto__Ide, null, $"produtoPreco{i}") + " AND " +
                            SqlFilter.equal(() => db.tbl.TabelaPreco__Ide, null, $"produtoPreco{i}") + " AND " +
                            SqlFilter.notEqual(() => db.tbl.Status, null, $"produtoPreco{i}");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"produtoPreco{i}"), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, null, $"produtoPreco{i}"), SqlDbType.UniqueIdentifier, item.Produto__Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TabelaPreco__Ide, null, $"produtoPreco{i}"), SqlDbType.UniqueIdentifier, item.TabelaPreco__Ide));
                // Status is compared as an int against Inativo, so rows of any other status count
                // as duplicates.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"produtoPreco{i}"), SqlDbType.Int, Status.Inativo.toInt()));
            }

            // The list holds matching database rows, not the input items. An empty result means no
            // conflicts were found.
            return db.list();
        }

    }
}
