/*
 * Declares PostDR with no members of its own, so all its column mapping comes from PostCoreDR.
 */
using System.Data.SqlClient;

using Entity.Models;
using Entity.Models.View.PostViewModels;
using DALCore;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DAL.DataRecords;
using Util;

namespace DAL.DataRecords
{
    public class PostDR : PostCoreDR
    { }
}
