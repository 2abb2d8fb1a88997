using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL.Reports
{
    /// <summary>
    /// The products of the branch whose validity ends within the given number of days from today
    /// (the start page's "Produtos a vencer"), the nearest first.
    /// </summary>
    public static class RelEstoqueProdutoVencerBLL
    {
        public static List<ProdutoValidade> listByAgenda(int dias)
        {
            var db = new ProdutoValidadeDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.Validade)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)}) AND ({SqlFilter.equal(() => db.tbl.Filial)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Validade, "IN"), SqlDbType.DateTime, DateTime.Today),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Validade, "FN"), SqlDbType.DateTime, DateTime.Today.AddDays(dias + 1).AddTicks(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Validade) ?? "";
            return db.listOrderBy();
        }
    }
}
