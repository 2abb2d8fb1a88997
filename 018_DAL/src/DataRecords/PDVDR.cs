/*
 * Adds no members; all behaviour is inherited from PDVCoreDR.
 */
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class PDVDR : DALCore.DataRecords.PDVCoreDR
    {
    }
}
