/*
 * Exposes Filial_FotoCoreDR unchanged under DAL.DataRecords, with no members added.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Filial_FotoDR : DALCore.DataRecords.Filial_FotoCoreDR
    {

    }
}
