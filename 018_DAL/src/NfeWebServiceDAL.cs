/*
 * Gives NFe_WebService the inherited DbRepository access through NfeWebServiceDR, with no members
 * of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class NfeWebServiceDAL : DbRepository<NFe_WebService, DataRecords.NfeWebServiceDR>
    {
        #region Select - SelectUnion - SelectNext
        #endregion
    }
}
