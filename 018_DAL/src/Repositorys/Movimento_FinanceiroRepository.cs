/*
 * Writes one Movimento_Financeiro's Liberar_Movimento, matched by its Ide, through a fresh
 * Movimento_FinanceiroDAL whose field, where and param are filled before updateField runs.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_Financeiro for the unit-of-work paths.
    /// </summary>
    public class Movimento_FinanceiroRepository : Repository<Movimento_Financeiro>
    {
        /// <summary>
        /// Writes the payment's release state (Liberar_Movimento).
        /// </summary>
        public void upLiberarMovimento(Movimento_Financeiro obj)
        {
            var db = new Movimento_FinanceiroDAL();
            // Only Liberar_Movimento is set, so no other value of obj is read or written.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Liberar_Movimento);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            // Each parameter's name comes from the same property expression as its clause above,
            // so each placeholder gets its value.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Liberar_Movimento), SqlDbType.Int, obj.Liberar_Movimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            db.updateField();
        }
    }
}
