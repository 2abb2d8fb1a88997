/*
 * Gives CampanhaPromocional the inherited DbRepository access through CampanhaPromocionalDR and
 * adds no members here.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class CampanhaPromocionalDAL : DbRepository<CampanhaPromocional, DataRecords.CampanhaPromocionalDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
