/*
 * Gives Area_Impressao the inherited DbRepository access through Area_ImpressaoDR and adds no
 * members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class Area_ImpressaoDAL : DbRepository<Area_Impressao, DataRecords.Area_ImpressaoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
