/*
 * Writes a Movimento_OS's Codigo_OS and Status in one update, matched by its Ide, through a fresh
 * Movimento_OSDAL filled before updateField.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_OS for the unit-of-work paths.
    /// </summary>
    public class Movimento_OSRepository : Repository<Movimento_OS>
    {
        /// <summary>
        /// Writes the order's number (Codigo_OS) and record status.
        /// </summary>
        public void upSequenciaAndStatus(Movimento_OS o)
        {
            var db = new Movimento_OSDAL();
            // The two assignments joined by ", " form one list, so both columns change in the same
            // statement.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Codigo_OS) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Status);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            // There are three parameters, one per placeholder, each named from the same expression
            // as its clause; Codigo_OS and Status are sent as Int.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_OS), SqlDbType.Int, o.Codigo_OS),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, o.Status),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, o.Ide)
            };
            db.updateField();
        }
    }
}
