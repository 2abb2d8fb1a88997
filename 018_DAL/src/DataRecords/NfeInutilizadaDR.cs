/*
 * Declares NfeInutilizadaDR with no members, so all its column mapping comes from
 * NfeInutilizadaCoreDR.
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
    public class NfeInutilizadaDR : NfeInutilizadaCoreDR
    { }
}
