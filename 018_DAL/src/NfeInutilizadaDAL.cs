/*
 * Gives NfeInutilizada the inherited DbRepository access through NfeInutilizadaDR, with no members
 * of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class NfeInutilizadaDAL : DbRepository<NfeInutilizada, DataRecords.NfeInutilizadaDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
