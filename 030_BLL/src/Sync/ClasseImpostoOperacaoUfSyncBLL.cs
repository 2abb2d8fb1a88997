/*
 * Selects ClasseImpostoOperacaoUf records whose DataAlteracao falls in a given range, for syncing,
 * either as one page of rows or as a total count. Either query can be narrowed to rows whose
 * SaveWeb is false. Each method builds its own ClasseImpostoOperacaoUfDAL, sets its where text and
 * parameter list, then runs one query on it, so no state carries over between calls.
 */
using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync
{
    class ClasseImpostoOperacaoUfSyncBLL
    {
        public static List<ClasseImpostoOperacaoUf> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();

            db.where  = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            // The two DateTime parameters carry the start and end of the range; each name comes
            // from the DataAlteracao column with an IN or FN marker, one marker per end.
            db.param  = new List<SqlParameter>()
            { 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                // This is appended after the date filter, so both must hold; binding false keeps
                // only rows whose SaveWeb bit is 0.
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit,false));
            }

            // Ordering by Id ascending keeps rows in the same order on every call, so successive
            // take and skip values page through the set without reshuffling.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.take    = take;
            db.skip    = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();

            // The parentheses keep the range as one term once the SaveWeb condition is joined with
            // AND; otherwise the filter matches listRegistrosToSync, so the count covers the rows
            // the paging returns.
            db.where = "(" + SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>()
            { 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            // Table, field and key names from the caller's input model are passed to the DAL
            // unchanged, along with the paging values.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
