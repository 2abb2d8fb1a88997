/*
 * Gives AdministradoraCartaoParcela the inherited DbRepository access through its DR record and
 * declares no members.
 */
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class AdministradoraCartaoParcelaDAL : DbRepository<AdministradoraCartaoParcela, DataRecords.AdministradoraCartaoParcelaDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
