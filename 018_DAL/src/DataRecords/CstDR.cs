/*
 * Exposes CstCoreDR under DAL.DataRecords without adding members.
 */
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class CstDR : DALCore.DataRecords.CstCoreDR
    {
    }
}
