/*
 * Gives Filial_Foto the inherited DbRepository access through Filial_FotoDR, with no members of
 * its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class Filial_FotoDAL : DbRepository<Filial_Foto, DataRecords.Filial_FotoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
