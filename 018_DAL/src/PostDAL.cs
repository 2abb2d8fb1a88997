/*
 * Gives Post the inherited DbRepository access through PostDR and adds nothing.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class PostDAL : DbRepository<Post, DataRecords.PostDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
