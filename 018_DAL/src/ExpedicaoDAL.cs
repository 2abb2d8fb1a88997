/*
 * Gives Expedicao the inherited DbRepository access through ExpedicaoDR and adds nothing.
 */
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class ExpedicaoDAL : DbRepository<Expedicao, DataRecords.ExpedicaoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
