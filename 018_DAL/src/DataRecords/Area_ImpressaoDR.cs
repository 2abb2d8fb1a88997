/*
 * Exposes Area_ImpressaoCoreDR unchanged under DAL.DataRecords, adding no members.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Area_ImpressaoDR : DALCore.DataRecords.Area_ImpressaoCoreDR
    {
    }
}
