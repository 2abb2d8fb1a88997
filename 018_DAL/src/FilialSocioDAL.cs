/*
 * Gives FilialSocio the inherited DbRepository access through FilialSocioDR and declares no
 * members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL
{
    public class FilialSocioDAL : DbRepository<FilialSocio, DataRecords.FilialSocioDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
