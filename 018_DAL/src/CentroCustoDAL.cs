/*
 * Gives CentroCusto the inherited DbRepository access through CentroCustoDR, with no members of
 * its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class CentroCustoDAL : DbRepository<CentroCusto, DataRecords.CentroCustoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
