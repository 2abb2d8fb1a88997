/*
 * Gives BandeiraCartao the inherited DbRepository access through BandeiraCartaoDR and declares
 * nothing else.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class BandeiraCartaoDAL : DbRepository<BandeiraCartao, DataRecords.BandeiraCartaoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
