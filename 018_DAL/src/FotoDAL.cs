/*
 * Gives Foto the inherited DbRepository access through FotoDR and adds nothing.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class FotoDAL : DbRepository<Foto, DataRecords.FotoDR>
    {
        #region Select - SelectUnion - SelectNext


        #endregion
    }
}
