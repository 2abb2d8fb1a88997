/*
 * Gives ICMS_UFs the inherited DbRepository access through ICMS_UFsDR and adds nothing.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ICMS_UFsDAL : DbRepository<ICMS_UFs, DataRecords.ICMS_UFsDR>
    {
        #region Select - SelectUnion - SelectNext


        #endregion
    }
}
