/*
 * Pairs VendaPorPeriodoRelatorio with VendaPorPeriodoRelatorioDR through DbRepository and declares
 * no members, so all queries come from the base.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaRelatorioDR;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorPeriodoRelatorioDAL
{
    public class VendaPorPeriodoRelatorioDAL : DbRepository<VendaPorPeriodoRelatorio, VendaPorPeriodoRelatorioDR>
    {
    }
}
