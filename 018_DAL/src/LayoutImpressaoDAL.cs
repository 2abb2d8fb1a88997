/*
 * Repository for LayoutImpressao records, whose behaviour all comes from DbRepository with
 * LayoutImpressaoDR.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using Util;

namespace DAL
{
    public class LayoutImpressaoDAL : DbRepository<LayoutImpressao, LayoutImpressaoDR>
    { }
}
