/*
 * Fetches ResumoVendas rows by a list of Ide values and skips rows whose Status equals COMPRA; the
 * filter and its Status parameter are set on one DAL object before list runs.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace BLL
{
    public class ResumoVendasBLL
    {
        public static List<ResumoVendas> listResumoVendasByIde(List<Guid> listResumoVendasIde)
        {
            // An empty input returns a new empty list without touching the database.
            if (listResumoVendasIde.isEmpty())
                return new List<ResumoVendas>();

            var db = new ResumoVendasDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listResumoVendasIde) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.COMPRA.toInt())
            };

            return db.list();
        }
    }
}
