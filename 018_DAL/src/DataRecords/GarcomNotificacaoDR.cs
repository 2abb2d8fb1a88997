/*
 * Declares GarcomNotificacaoDR with no members of its own; everything comes from
 * GarcomNotificacaoCoreDR.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity;
using Entity.Models.View;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class GarcomNotificacaoDR : GarcomNotificacaoCoreDR
    {
    }
}
