using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Marks deleted the receivables and payables a movement generated, when its posting is
        /// reversed (settled ones are refused before, by isValidDesefetivar).
        /// </summary>
        public static void delByMovimento(Guid ideMovimento)
        {
            var db = new Financeiro_ContaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento)
            };
            db.updateField();
        }
    }
}
