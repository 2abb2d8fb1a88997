/*
 * Exposes Subclasse_FotoCoreDR unchanged under DAL.DataRecords, adding no members.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Subclasse_FotoDR : DALCore.DataRecords.Subclasse_FotoCoreDR
    {

    }
}
