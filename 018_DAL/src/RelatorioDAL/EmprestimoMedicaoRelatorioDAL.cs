/*
 * Pairs EmprestimoMedicaoRelatorio with its record in DbRepository, adding no members.
 */
using DALCore.Databases;
using Entity.Reports;

namespace DAL.RelatorioDAL
{
    public class EmprestimoMedicaoRelatorioDAL : DbRepository<EmprestimoMedicaoRelatorio, DataRecords.RelatorioDR.EmprestimoMedicaoRelatorioDR>
    {
    }
}
