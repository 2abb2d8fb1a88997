/*
 * Adds no members, so every member and behavior comes from BudgetCoreDR.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class BudgetDR : DALCore.DataRecords.BudgetCoreDR
    {
        
    }
}
