/*
 * Pairs RelLucratividade with its record in DbRepository; no members are added.
 */
using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity.Reports;

namespace DAL.Reports
{
    public class RelLucratividadeDAL : DbRepository<RelLucratividade, RelLucratividadeDR>
    {
    }
}
