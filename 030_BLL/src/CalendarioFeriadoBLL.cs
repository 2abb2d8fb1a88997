/*
 * Lists the holidays for the given branches that are relevant to a date range, and drops deleted
 * rows. A holiday that does not recur must have its date inside the range. A recurring one is kept
 * whenever its date is on or after Util.Tool.getDefaultDateTime(), with no range check on it here.
 * The rows come back ordered by date.
 */
using DALCore.Databases.SqlRecords;
using Entity.Calendario;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL
{
    public static class CalendarioFeriadoBLL
    {
        public static List<FeriadoCalendario> listFeriados(Util.Collections.DateRangeVr dates, List<int> listFiliais)
        {
            DAL.CalendarioFeriadoDAL db = new DAL.CalendarioFeriadoDAL();
            // Data is cast to a date, which drops its time, and is aliased to the tbl.Data field
            // so the mapped row reads it there.
            db.select = SqlField.get(() => db.tbl.FeriadoCoreDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.FeriadoCoreDR.Recorrencia) + @",
                           " + SqlFunction.castToDate(() => db.tbl.FeriadoCoreDR.Data) + " AS " + SqlField.asTableAndField(() => db.tbl.Data);
            db.join = db.tbl.FeriadoCoreDR.TABLE_ALIAS ?? "";

            db.where = SqlFilter.inForInt(() => db.tbl.FeriadoCoreDR.Filial__Codigo, listFiliais) + @"
                          AND " + SqlFilter.notEqual(() => db.tbl.FeriadoCoreDR.Status) + @" 
                          AND ((" + SqlFilter.between(() => db.tbl.FeriadoCoreDR.Data, null, "IN", "FN") + @" AND " + SqlFilter.equal(() => db.tbl.FeriadoCoreDR.Recorrencia) + @")
                          OR (" + SqlFilter.greaterEqualOnlyDate(() => db.tbl.FeriadoCoreDR.Data, null, "DataDefault") + @" AND " + SqlFilter.notEqual(() => db.tbl.FeriadoCoreDR.Recorrencia) + @"))";

            // The Recorrencia parameter is bit false, so the equal test selects holidays that
            // don't recur and notEqual selects recurring ones. EndDate is widened to endOfDay so
            // holidays on the last day of the range are kept.
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FeriadoCoreDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FeriadoCoreDR.Recorrencia), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FeriadoCoreDR.Data, "IN"), System.Data.SqlDbType.DateTime, dates.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FeriadoCoreDR.Data, "FN"), System.Data.SqlDbType.DateTime, dates.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FeriadoCoreDR.Data, "DataDefault"), System.Data.SqlDbType.DateTime, Util.Tool.getDefaultDateTime())
            };


            db.orderby = SqlOrderBy.ascending(() => db.tbl.FeriadoCoreDR.Data) ?? "";

            return db.listJoinOrderBy();
        }
    }
}
