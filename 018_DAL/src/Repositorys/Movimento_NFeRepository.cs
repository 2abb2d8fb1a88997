/*
 * Writes one Movimento_NFe's Liberar_Movimento, matched by its Ide, through a fresh
 * Movimento_NFeDAL whose field, where and param are set before updateField runs.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_NFe for the unit-of-work paths.
    /// </summary>
    public class Movimento_NFeRepository : Repository<Movimento_NFe>
    {
        /// <summary>
        /// Writes the note's release state (Liberar_Movimento).
        /// </summary>
        public void upLiberarMovimento(Movimento_NFe obj)
        {
            var db = new Movimento_NFeDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Liberar_Movimento);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            // Liberar_Movimento is sent as Int and Ide as UniqueIdentifier, each named from the
            // same expression as its clause.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Liberar_Movimento), SqlDbType.Int, obj.Liberar_Movimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            // A new DAL per call, so no filter or parameter from another query reaches this
            // update.
            db.updateField();
        }
    }
}
