/*
 * Gives Budget the inherited DbRepository access through BudgetDR and adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class BudgetDAL : DbRepository<Budget, DataRecords.BudgetDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
