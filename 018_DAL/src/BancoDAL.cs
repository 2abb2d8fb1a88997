/*
 * Gives Banco rows the inherited DbRepository access through BancoDR, with no members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class BancoDAL : DbRepository<Banco, DataRecords.BancoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion

    }
}
