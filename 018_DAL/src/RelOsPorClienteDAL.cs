/*
 * Report repository for RelOsPorCliente, with no members beyond what DbRepository and
 * RelOsPorClienteDR supply.
 */
using DALCore.Databases;
using Entity.Reports;
using DAL.DataRecords;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class RelOsPorClienteDAL : DbRepository<RelOsPorCliente, RelOsPorClienteDR>
    { }
}
