/*
 * Declares NfeWebServiceDR with no members, so all its column mapping comes from
 * NfeWebServiceCoreDR.
 */
using System.Data.SqlClient;

using Entity.Models;
using DALCore;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DAL.DataRecords;
using Util;

namespace DAL.DataRecords
{
    public class NfeWebServiceDR : NfeWebServiceCoreDR
    { }
}
