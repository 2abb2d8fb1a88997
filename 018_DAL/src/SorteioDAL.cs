/*
 * Gives Sorteio the inherited DbRepository access through SorteioDR and adds nothing.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class SorteioDAL : DbRepository<Sorteio, DataRecords.SorteioDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
