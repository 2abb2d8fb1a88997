/*
 * Pairs NfePorCstRelatorio with NfePorCstRelatorioDR through DbRepository; it has no members of
 * its own, so every operation is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.DfeRelatorioDR;
using Entity.Reports.ComercialRelatorio.DfeRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.DfeRelatorioDAL
{
    public class NfePorCstRelatorioDAL : DbRepository<NfePorCstRelatorio, NfePorCstRelatorioDR>
    {
    }
}
