/*
 * Adds no members; all behaviour is inherited from OS_TipoCoreDR.
 */
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class OS_TipoDR : DALCore.DataRecords.OS_TipoCoreDR
    {
    }
}
