/*
 * Exposes NcmCoreDR under DAL.DataRecords without adding members.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class NcmDR : DALCore.DataRecords.NcmCoreDR
    {
    }
}
