/*
 * Adds no members; all behaviour is inherited from OS_SituacaoCoreDR.
 */
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class OS_SituacaoDR : DALCore.DataRecords.OS_SituacaoCoreDR
    {
    }
}
