/*
 * Does the same sync queries for Marca records, building filter text and parameters on a new
 * MarcaDAL in each method. The list and count methods filter by a Data_Alteracao range and,
 * optionally, a false SaveWeb bit; the list also orders by Codigo for take/skip paging.
 * existListCodigoDuplicado finds stored rows that share a Codigo with the given items.
 * getListValuesUpdateTable passes the input model's table, field and key names to the DAL.
 */
using ApiGalnoVia.Model;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using DAL;

namespace BLL.Sync
{
    class MarcaSyncBLL
    {
        public static List<Marca> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new MarcaDAL();
            // The range clause sits in parentheses, keeping it a single term when the SaveWeb
            // condition is appended with AND.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // Ordering by Codigo fixes each row's position, so successive take/skip calls return
            // consecutive, non-overlapping pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Mirrors the list method's filters so the count can size the paging loop.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            return db.count();
        }

        /// <summary>
        /// Returns an empty list without a query when no Marca is given. Each item adds a clause,
        /// joined with OR, matching a row with a different Ide and the same Codigo whose Status is
        /// not Apagado. The result therefore holds existing rows that conflict with the inputs.
        /// </summary>
        public static List<Marca> existListCodigoDuplicado(List<Marca> listMarcas)
        {
            var lista = new List<Marca>();
            if (!listMarcas.isEmpty())
            {
                var db = new MarcaDAL();
                int count = 0;
                foreach (var marca in listMarcas)
                {
                    if (count.isGreaterThanZero())
                        db.where += " OR ";

                    ++count;
                    // The marca{count} suffix gives each item's Ide, Codigo and Status parameters
                    // distinct names; for three items, suffixes marca1 to marca3 yield nine
                    // parameters.
                    db.where += $@"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"marca{count}")} AND
                              {SqlFilter.equal(() => db.tbl.Codigo, null, $"marca{count}")} AND
                              {SqlFilter.notEqual(() => db.tbl.Status, null, $"marca{count}")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"marca{count}"), System.Data.SqlDbType.UniqueIdentifier, marca.Ide));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"marca{count}"), System.Data.SqlDbType.Int, marca.Codigo));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"marca{count}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
                }
                lista = db.list();
            }
            return lista;
        }

        /// <summary>
        /// Take and skip page through the generic values, while the table, field and key names come
        /// unchanged from updateTable.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var marcaDAL = new MarcaDAL();
            return marcaDAL.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
