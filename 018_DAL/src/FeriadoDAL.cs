/*
 * Gives Feriado the inherited DbRepository access through FeriadoDR, with no members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class FeriadoDAL : DbRepository<Feriado, DataRecords.FeriadoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
