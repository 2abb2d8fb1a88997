/*
 * Declares MovimentoNuvemShopStatusDR with no members of its own; all its behavior comes from
 * MovimentoNuvemShopStatusCoreDR.
 */
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.DataRecords;
using Entity;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class MovimentoNuvemShopStatusDR : MovimentoNuvemShopStatusCoreDR
    {
    }

}
