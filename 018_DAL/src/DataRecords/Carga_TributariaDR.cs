/*
 * Exposes Carga_TributariaCoreDR unchanged under DAL.DataRecords, with no members added here.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Carga_TributariaDR : DALCore.DataRecords.Carga_TributariaCoreDR
    {
    }
}
