/*
 * Gives Encarte the inherited DbRepository access through EncarteDR, with no members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class EncarteDAL : DbRepository<Encarte, DataRecords.EncarteDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
