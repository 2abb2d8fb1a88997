/*
 * Adds no members, so it behaves exactly like CentroCustoCoreDR.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;

namespace DAL.DataRecords
{
    public class CentroCustoDR : DALCore.DataRecords.CentroCustoCoreDR
    {
        
    }
}
